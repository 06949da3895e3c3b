/*
 * Shows subtitle text one sentence at a time on a SubtitleText child, hiding the background Image
 * when done. Text is split on the literal two characters backslash and n, not on a newline. Awake
 * publishes the instance through a static field, and at Start the UseSubtitles preference, on by
 * default, decides whether subtitles show.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubtitleManager : MonoBehaviour {

	string[] separator = new string[] {"\\n"};
	Text subtitleText;
	Image myImage;
	string[] subtitleSentences;
	int currentSentence;
	float sentenceDuration = 3.5f;
	float currentSentenceTime;
	bool areActive;

	public static SubtitleManager subtitleManagerInstance;

	// Use this for initialization
	void Awake () {
		subtitleManagerInstance = this;
	}

	void Start() {
		myImage = GetComponent<Image> ();
		subtitleText = transform.Find ("SubtitleText").GetComponent<Text> ();
		if (PlayerPrefs.GetInt("UseSubtitles",1) >= 1) {
			areActive = true;
		} else {
			areActive = false;
		}
	}

	// Update is called once per frame
	void Update () {
		// Each sentence stays for sentenceDuration, then the next is shown; after the last one the
		// display clears.
		if(subtitleSentences != null)
		{
			if(currentSentenceTime>sentenceDuration)
			{
				if(currentSentence < subtitleSentences.Length-1)
				{
					currentSentence++;
					subtitleText.text = subtitleSentences[currentSentence];
					currentSentenceTime = 0.0f;
					// At least 3.5 seconds, otherwise 17.5 characters per second; 70 characters
					// give 4 seconds.
					sentenceDuration = Mathf.Max(3.5f, subtitleSentences[currentSentence].Length / 17.5f);
				}
				else
				{
					subtitleText.text = string.Empty;
					subtitleSentences = null;
					myImage.enabled = false;
				}

			}else{
				currentSentenceTime += Time.deltaTime;
			}
		}
	}

	public void StartNewSubtitle (string text) {
		if (!areActive)
			return;
		if (text != string.Empty) {
			myImage.enabled = true;
			// Empty parts between separators are dropped.
			subtitleSentences = text.Split (separator, System.StringSplitOptions.RemoveEmptyEntries);
			currentSentence = 0;
			subtitleText.text = subtitleSentences [currentSentence];
			currentSentenceTime = 0;
			sentenceDuration = Mathf.Max (3.5f, subtitleSentences [currentSentence].Length / 17.5f);
		} else {
			subtitleText.text = string.Empty;
			subtitleSentences = null;
			myImage.enabled = false;
		}
	}

	public void StartNewSubtitle (string text, float duration) {
		if (!areActive)
			return;
		if (text != string.Empty) {
			myImage.enabled = true;
			subtitleSentences = text.Split (separator, System.StringSplitOptions.RemoveEmptyEntries);
			currentSentence = 0;
			subtitleText.text = subtitleSentences [currentSentence];
			currentSentenceTime = 0;
			// The given duration is shared evenly, so 9 seconds over 3 sentences gives 3 for the
			// first one. Update then applies the per-character rule to later sentences.
			sentenceDuration = duration / subtitleSentences.Length;
		} else {
			subtitleText.text = string.Empty;
			subtitleSentences = null;
			myImage.enabled = false;
		}
	}

	/// <summary>
	/// Turning off clears any running subtitle; turning on affects only later calls.
	/// </summary>
	public void SetSubtitles(bool active) {
		areActive = active;
		if (!active) {
			if (subtitleSentences != null) {
				subtitleText.text = string.Empty;
				subtitleSentences = null;
				myImage.enabled = false;
			}
		}
	}
}
