/*
 * Caches the blur effect and animator on this object at Start; FinishCamera removes whichever of
 * them exist and then this component, so it works only once.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class PlayIntro : MonoBehaviour {

    public BlurOptimized bo;
    public Animator a;
    // Use this for initialization
    void Start () {
        bo = GetComponent<BlurOptimized>();
        a = GetComponent<Animator>();
    }

    public void FinishCamera()
    {
        if (bo != null)
        {
            Destroy(bo);
        }
        if (a != null)
        {
            Destroy(a);
        }
        Destroy(this);
    }
}
