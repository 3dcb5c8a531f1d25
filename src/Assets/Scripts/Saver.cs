/*
 * Runs the periodic autosave. While isSaving is set, every timeToSave seconds it saves items
 * through GameController and builds through BuildSaver. It also starts a coroutine that animates a
 * progress fill.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Saver : MonoBehaviour
{
	
	private static Saver _instance;
	public static Saver Instance
	{
		get
		{
			// If _instance hasn't been set yet, we grab it from the scene!
			// This will only happen the first time this reference is used.
			if (_instance == null) 
			{
                _instance = FindObjectOfType<Saver>();
                if (_instance == null) 
				{
					// With no Saver in the scene, one is created on a new GameObject named
					// "AutoSaver".
					var go = new GameObject("AutoSaver");
                    _instance = go.AddComponent<Saver>();
				}
			}
			return _instance;
		}
	}

    public bool isSaving = false;
    public Image fillArea;
    public GameObject indicator;
    public float timeToSave = 180;
    
    float timer = 0;

    public float timeNeedToLoad = 1;
    private float load = 0;

    IEnumerator Save()
    {

        // Progress is paced by random delays, not by the save calls, which finish in the frame
        // that started this. Example with timeNeedToLoad 1: fills of 0, 0.4 and 0.8 might show
        // before load passes 1 and resets to 0.
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.5f));
        if (load<timeNeedToLoad)
        {
            fillArea.fillAmount = load / timeNeedToLoad;
            load += UnityEngine.Random.Range(0.2f, 0.6f);
            StartCoroutine(Save());
        }
        else
        {
            load = 0;
        }
    }

	void Update ()
    {
		if (isSaving)
        {
            timer += Time.deltaTime;
            if (timer>=timeToSave)
            {
                timer = 0;
                StartCoroutine(Save());
                GameController.Instance.SaveAllItems();
                BuildSaver.Instance.SaveAllBuilds();
            }
        }
	}
}
