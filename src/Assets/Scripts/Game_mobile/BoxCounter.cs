/*
 * Every frame, shows BoxPack's current and maximum size as "current / max", in white below the
 * maximum and red once it is full.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoxCounter : MonoBehaviour
{
    private Text text;

    public float CoafSize = 1.000005f;

    private bool cantloot = false;

    private float t;

    private float cupT;

    private void Start()
    {
        text = GetComponent<Text>();
    }

    private void Update()
    {
        UpdateCount();
    }

    public void UpdateCount()
    {
        if (BoxPack.Instance.CurrentSize < BoxPack.Instance.MaxSize)
        {
            text.color = Color.white;
        }
        else
        {
            text.color = Color.red;
            cantloot = true;
            t = 4f;
            cupT = t / 2f;
        }
        text.text = string.Format("{0} / {1}", BoxPack.Instance.CurrentSize, BoxPack.Instance.MaxSize);
    }
}
