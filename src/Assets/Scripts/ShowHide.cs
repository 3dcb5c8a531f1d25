/*
 * Each frame, btn1 and btn2 are shown when any menu object is active and hidden when none is.
 */
using UnityEngine;

public class ShowHide : MonoBehaviour
{
    public GameObject[] menu;
    public GameObject btn1;
    public GameObject btn2;

    bool b;
    int i;
    void Update()
    {
        b = false;
        foreach (GameObject obj in menu)
        {
            // activeSelf reads only the object's own flag and ignores whether its parents are
            // active.
            if(obj.activeSelf == true)
            {
                b = true;
            }
        }

        if(b == true)
        {
            // Each button is only toggled when its state differs from the wanted one.
            if(btn1.activeSelf == false)
                btn1.SetActive(true);
            if(btn2.activeSelf == false)
                btn2.SetActive(true);
        }
        else
        {
            if (btn1.activeSelf == true)
                btn1.SetActive(false);

            if (btn2.activeSelf == true)
                btn2.SetActive(false);
        }
    }
}
