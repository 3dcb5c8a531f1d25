/*
 * Fills a bar image to a value and hides the bar's object whenever the value is negative.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBarResources : MonoBehaviour {

	public Image bar;

	public void SetValue(float value)
	{
		gameObject.SetActive(value >= 0);
		bar.fillAmount = value;
	}
}
