// Stand-in for the publisher's LANRIDORFlurry analytics wrapper: events are logged, not sent.
using UnityEngine;

public class LANRIDORFlurry
{
    public static readonly LANRIDORFlurry Instance = new LANRIDORFlurry();

    public void pSetEventKeyVal(string eventName, string value)
    {
        Debug.Log("Flurry event: " + eventName + " = " + value);
    }

    public void pSetEventStr(string eventName)
    {
        Debug.Log("Flurry event: " + eventName);
    }
}
