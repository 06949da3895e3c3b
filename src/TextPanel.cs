/*
 * Shows a text with its background image, or hides both when given an empty string.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextPanel : MonoBehaviour {

	Text myText;
	Image myImage;

	// Use this for initialization
	void Start () {
		// Needs children named "Text" and "Image".
		myText = GetComponent<Transform>().Find("Text").GetComponent<Text>();
		myImage = GetComponent<Transform>().Find("Image").GetComponent<Image>();
	}
	
	public void ShowText(string textToShow)
	{
		if(textToShow == string.Empty)
		{
			myImage.enabled = false;
			myText.enabled = false;
		}
		else
		{
			myImage.enabled = true;
			myText.enabled = true;
			myText.text = textToShow;
		}
	}
}
