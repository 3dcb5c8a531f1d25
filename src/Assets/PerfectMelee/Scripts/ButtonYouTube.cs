/*
 * Opens a fixed channel page through the platform's URL handler.
 */
using UnityEngine;

public class ButtonYouTube : MonoBehaviour
{
    public void OpenUrlYouTube()
    {
        Application.OpenURL("https://www.youtube.com/channel/UCexampleChannel0000000000?sub_confirmation=1");
    }
    
}
