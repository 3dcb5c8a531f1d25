/// <summary>
/// Enumerations naming a bot's kind, its current action and how it behaves toward the player.
/// </summary>
public enum BotType
{
	Animal,
	Bird,
	Fish
}

public enum BotState
{
	Idle,
	Walk,
	Run,
	Attack,
	Death
}

public enum BotAggressiveness
{
	Calm,
	Aggressive,
	Weak,
	Flee
}
