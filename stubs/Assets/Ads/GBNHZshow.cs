// Stand-in for the GBNHZ interstitial ad script: showing an ad only logs that one was shown.
using UnityEngine;

public class GBNHZshow : MonoBehaviour
{
    static GBNHZshow _instance;

    public static GBNHZshow Instance
    {
        get
        {
            if (_instance == null) _instance = FindObjectOfType<GBNHZshow>();
            return _instance;
        }
    }

    public void Show()
    {
        Debug.Log("Ad shown");
    }

    public void ShowNow()
    {
        Debug.Log("Ad shown now");
    }
}
