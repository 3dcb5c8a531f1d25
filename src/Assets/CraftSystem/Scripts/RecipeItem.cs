/*
 * List entry for one crafting recipe: clicking it loads its recipe into the RecipeDetails panel.
 * Its button and label are found lazily on this object and its children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RecipeItem : MonoBehaviour 
{
    [SerializeField] private Button _button;
    public Button button
    {
        get
        {
            if (_button == null) _button = GetComponent<Button>();
            return _button;
        }
    }

	private Text _text;
    
    public Text text
    {
        get
        {
            if (_text == null) _text = GetComponentInChildren<Text>();
            return _text;
        }
    }

	public CraftingRecipe craftingRecipe;
	

    public void ItemClick()
    {
        RecipeDetails.Instance.Set(craftingRecipe);
    }

    public void UpdateText(string str)
    {
        StartCoroutine(UpdateTextAfterAFrame(str));
    }

    System.Collections.IEnumerator UpdateTextAfterAFrame(string str)
    {
        // Delays the label change until the end of the frame; StartCoroutine needs this object to
        // be active.
        yield return new WaitForEndOfFrame();
        text.text = str;
    }
}
