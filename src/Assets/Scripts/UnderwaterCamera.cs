/*
 * Switches the scene between above-water and underwater looks as the camera crosses the height of
 * WaterUp. isUnder makes each branch run once per crossing. Each branch changes clip distance,
 * fog, background clearing, sounds and oxygen bar visibility, and, when NeedEffects is set, the
 * bloom and blur components on this object.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class UnderwaterCamera : MonoBehaviour {  
	public GameObject[] barOxygenObjects;
	public Color fogColorUnder,fogColorOver;
	public bool isUnder;
	public GameObject WaterUp,WaterDown;
	public AudioClip splash;
	public AudioSource seagull;
	public AudioSource[] waterBreeze;
	public GameObject underwaterobject;
	public bool NeedEffects;
	
	private Camera cam;
	private AudioSource waterSound;
	void Start()
	{
		waterSound = GetComponent<AudioSource>();
		if(cam == null)
		{
			cam = GetComponent<Camera>();
		}
		if(underwaterobject != null)
		{
			underwaterobject.SetActive(false);
		}
	}
	void Update()
	{
		// At or below the surface counts as underwater: fog runs from 0 to 20, the far plane is
		// 25, and a solid colour replaces the skybox.
		if(transform.position.y <= WaterUp.transform.position.y && !isUnder)
		{
			if(underwaterobject != null)
			{
				underwaterobject.SetActive(true);
			} 
			Camera.main.far = 25;
			WaterDown.SetActive(true);
			RenderSettings.fogColor = fogColorUnder;
			RenderSettings.fogStartDistance = 0;
			RenderSettings.fogEndDistance = 20;
			cam.clearFlags = CameraClearFlags.SolidColor;
			isUnder = true;
			waterSound.Play();
			waterSound.PlayOneShot(splash, 0.6f);

			// The oxygen bar objects are visible only while under water; the wind sounds and the
			// seagull stop.
			foreach(GameObject o in barOxygenObjects){
				o.SetActive(true);
			}
			foreach(AudioSource a in waterBreeze){
				a.Stop();
			}
			seagull.Stop();
			if (NeedEffects)
			{
				GetComponent<BloomOptimized>().enabled = true;
				GetComponent<BlurOptimized>().enabled = true;
			}
		}
		
		// Rising strictly above the surface restores far plane 85, fog from 60 to 90 and the
		// skybox, with a quieter splash.
		if(transform.position.y > WaterUp.transform.position.y && isUnder)
		{
			if(underwaterobject != null)
			{
				underwaterobject.SetActive(false);
			} 
			Camera.main.far = 85;
			WaterDown.SetActive(false);
			RenderSettings.fogColor = fogColorOver;
			RenderSettings.fogStartDistance = 60;
			RenderSettings.fogEndDistance = 90;
			cam.clearFlags = CameraClearFlags.Skybox;
			isUnder = false;
			waterSound.Stop();
			waterSound.PlayOneShot(splash, 0.3f);
			
			foreach(GameObject o in barOxygenObjects){
				o.SetActive(false);
			}
			foreach(AudioSource a in waterBreeze){
				a.Play();
			}
			seagull.Play();
			if (NeedEffects)
			{
				GetComponent<BloomOptimized>().enabled = false;
				GetComponent<BlurOptimized>().enabled = false;
			}
		}
	}
}
