/*
 * Drives a full-screen black panel and the global audio volume from one fader, where 1 means black
 * and silent. Awake leaves that fader idle at 1, so the scene stays dark and mute until FadeIn
 * starts it; Update advances it each frame and applies it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ASFadeInOut : MonoBehaviour
{
    public static bool mute;

    private Texture2D fadeOutTexture;
    public float fadeSpeed = 3.5f;

    private ASUtility.Fader alphaFader;

   public static   ASFadeInOut instance;

    private Image blackImage;

    // Use this for initialization

    void Awake()
    {
        instance = this;
        AudioListener.volume = 0f;
        mute = false;
        // The three-argument constructor leaves the fader stopped, so its value holds at 1 until
        // FadeIn or FadeOut calls StartFading.
        alphaFader = new ASUtility.Fader(1f, ASUtility.Fader.Directions.down, fadeSpeed);

        GameObject GOMCanvas = GameObject.Find("GOMCanvasOculus");

        if (!GOMCanvas)
        {
            GOMCanvas = GameObject.Find("GOMCanvasDesktop");
        }

        if (GOMCanvas)
        {
            blackImage = GOMCanvas.transform.Find("FadePanel").GetComponent<Image>();
        }

    }


    void Update()
    {
        alphaFader.Update(Time.deltaTime);
        // Volume follows the fader linearly while the panel uses the eased curve below: at fader
        // 0.25 volume is 0.75. Mute forces silence whatever the fader holds.
        AudioListener.volume = !mute ? (1 - alphaFader.GetValue()) : 0f;
        //if we've lost the fade image, search it
        if (!blackImage)
        {
            GameObject GOMCanvas = GameObject.Find("GOMCanvasOculus");

            if (!GOMCanvas)
            {
                GOMCanvas = GameObject.Find("GOMCanvasDesktop");
            }
            if (GOMCanvas)
            {
                blackImage = GOMCanvas.transform.Find("FadePanel").GetComponent<Image>();
            }
        }

        Color tempC = new Color(0, 0, 0, 0);
        if (alphaFader.GetCosValue() > 0)
        {
            tempC.a = alphaFader.GetCosValue();
        }
        if (blackImage)
            blackImage.color = tempC;

    }


    public void FadeIn(float duration)
    {
        alphaFader.StartFading(1, ASUtility.Fader.Directions.down, duration);
    }

    public void FadeOut(float duration = -1)
    {
        float tempDuration = fadeSpeed;

        if (duration != -1)
        {
            tempDuration = duration;
        }

        // Passing -1, or nothing, falls back to fadeSpeed seconds.
        alphaFader.StartFading(0, ASUtility.Fader.Directions.up, tempDuration);
    }


}
