// Stand-in for the GBNHZ rewarded video ad: the video plays to its end at once and grants its reward (1: a new life).
using UnityEngine;

public class GBNHZshowReward : MonoBehaviour
{
    public int rewardType;

    void Start()
    {
        Debug.Log("Rewarded video watched: reward " + rewardType);
        if (rewardType == 1) GameController.Instance.RecurrectPlayer();
        Destroy(gameObject);
    }
}
