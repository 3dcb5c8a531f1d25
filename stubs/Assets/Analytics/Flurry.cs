// Stand-in for the Flurry analytics SDK: events are logged, not sent.
using UnityEngine;

namespace Analytics
{
    public class Flurry
    {
        public static readonly Flurry Instance = new Flurry();

        public void BeginLogEvent(string eventName)
        {
            Debug.Log("Flurry begin: " + eventName);
        }

        public void EndLogEvent(string eventName)
        {
            Debug.Log("Flurry end: " + eventName);
        }
    }
}
