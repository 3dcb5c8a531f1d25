/*
 * Bot variant whose CanAttack prints a debug message and always returns true.
 */
using UnityEngine;

public class HumanoidBotController : BotController {
    protected override bool CanAttack()
    {
        print("canattack");
        return true;
    }
}
