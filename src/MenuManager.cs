/*
 * Menu actions load a scene by name or open a URL. On start, ShowNow is called when the stored
 * ADS_EXITTOMENU count is even and non-zero, e.g. 2 or 4 but not 0 or 3.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    void Start()
    {
        int count = PlayerPrefs.GetInt("ADS_EXITTOMENU", 0);
        if (count % 2 == 0)
            if (count != 0)
            {
                GBNHZshow.Instance.ShowNow();
            }
    }

    public void LoadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }
    public void OpenGameURL(string sURL)
    {
        Application.OpenURL(sURL);
    }
}
