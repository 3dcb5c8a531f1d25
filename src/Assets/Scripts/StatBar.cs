/*
 * Draws a filled bar from a current and a maximum value, with an optional label that shows either
 * "current/max" or a rounded percentage.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatBar : MonoBehaviour {
	
	public int pcur;
	public int pmax;
	private float dx;

	public GameObject BarIndicator;
	public GameObject BarBack;

	public Color barColor = Color.white;
	public Image indicatorImage;
	public bool isCurrentAndMax;
	public Text textIndicator;

	void Awake()
	{
		indicatorImage = BarIndicator.GetComponent<Image>();
		indicatorImage.color = barColor;
	}
	
	/// <summary>
	/// Clamps the value into 0..pmax before showing it, so the max must be set first; for example,
	/// with pmax 50 an input of 70 stores 50.
	/// </summary>
	public void SetCurrent(int a)
	{
		if(a < 0){
			pcur = 0;
		}else if(a > pmax){
			pcur = pmax;
		}else{
			pcur = a;
		}
		
		dx = (float)pcur / pmax;
		if(dx > 1){dx = 1;}else if(dx < 0){dx = 0;}
		indicatorImage.fillAmount =  dx;
	}

	/// <summary>
	/// A maximum of zero or less is ignored and the previous one is kept.
	/// </summary>
	public void SetMax(int a)
	{
		if(a > 0){
			pmax = a;
		}
	}
	
	/// <summary>
	/// This is recomputed every frame, so direct writes to pcur or pmax also show; for example, 37
	/// of 50 fills 0.74 and displays "74".
	/// </summary>
	void Update()
	{
		dx = (float)pcur / pmax;
		if(dx > 1){dx = 1;}else if(dx < 0){dx = 0;}
		indicatorImage.fillAmount =  dx;

		if(textIndicator != null){
			if(isCurrentAndMax){
				textIndicator.text = string.Format("{0}/{1}", pcur, pmax) ;
			}else{
				textIndicator.text = Mathf.Round(dx*100).ToString() ;
			}
		}
	}
}
