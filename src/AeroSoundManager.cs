using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

/// <summary>
/// Each switch keeps three things in step: the bool, the PlayerPrefs key and the mixer level, plus
/// the icon when one is assigned.
/// </summary>
public class AeroSoundManager : MonoBehaviour
{
    // The volume levels when the sound is on
    const float normalMusicVolume = 0f;
    /// <summary>
    /// Exposed mixer parameters take decibels, so 0 is the group's own level and effects play 10 dB
    /// quieter than that when on.
    /// </summary>
    const float normalEffectsVolume = -10f;

    // The volume levels when the sound is muted
    const float muteMusicVolume = -80f;
    /// <summary>
    /// -80 dB is the lowest value an AudioMixer attenuation accepts, so this is used as silence
    /// rather than stopping the sources.
    /// </summary>
    const float muteEffectsVolume = -80f;

    // Add reference to Aero's Mixer
    public AudioMixer aeroMixer;
    /// <summary>
    /// Mirrors the saved "bgmActive" preference; Start sets it and only ToggleBgm changes it
    /// afterwards.
    /// </summary>
    public bool bgmActive;
    public bool sfxActive;

    // Get a reference to this script as a singleton
    public static AeroSoundManager instance;

    // AeroStart buttons
    public Image musicImage;
    public Image effectsImage;

    // Sprites for changing the mute/toggle buttons
    public Sprite musicOnSprite;
    public Sprite musicOffSprite;
    public Sprite effectsOnSprite;
    public Sprite effectsOffSprite;

    void Awake()
    {
        // Each new instance overwrites the static reference, so it always points at the most
        // recently awoken manager.
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Check PlayerPrefs to set initial music preference
        if (PlayerPrefs.GetInt("bgmActive", 1) >= 1)
        {
            // True (> 0) or doesn't exist so turn on BGM
            bgmActive = true;
            // Change mixer group volumes
            aeroMixer.SetFloat("MusicVolume", normalMusicVolume);
            // If we are in the AeroStart scene, ensure we change the sprite as well
            if (musicImage)
            {
                // Images are only assigned in scenes that show the buttons; elsewhere the mixer is
                // still set and the icon step is skipped.
                musicImage.sprite = musicOnSprite;
            }
        }
        else
        {
            // False (0) so turn off BGM
            bgmActive = false;
            // Change mixer group volumes
            aeroMixer.SetFloat("MusicVolume", muteMusicVolume);
            // If we are in the AeroStart scene, ensure we change the sprite as well
            if (musicImage)
            {
                musicImage.sprite = musicOffSprite;
            }
        }

        // Check PlayerPrefs to set initial sfx preference
        if (PlayerPrefs.GetInt("sfxActive", 1) >= 1)
        {
            // True (> 0) or doesn't exist so turn on SFX
            sfxActive = true;
            // Change mixer group volumes
            aeroMixer.SetFloat("EffectsVolume", normalEffectsVolume);
            // If we are in the AeroStart scene, ensure we change the sprite as well
            if (effectsImage)
            {
                effectsImage.sprite = effectsOnSprite;
            }
        }
        else
        {
            // False (0) so turn off SFX
            sfxActive = false;
            // Change mixer group volumes
            aeroMixer.SetFloat("EffectsVolume", muteEffectsVolume);
            // If we are in the AeroStart scene, ensure we change the sprite as well
            if (effectsImage)
            {
                effectsImage.sprite = effectsOffSprite;
            }
        }
    }

    // Function that toggles music on/off
    public void ToggleBgm()
    {
        // Toggling decides from this field, not from PlayerPrefs, so the field must already match
        // the saved value, which Start ensures.
        if (bgmActive)
        {
            // Currently on so we want to turn off
            bgmActive = false;
            // Store into PlayerPrefs
            PlayerPrefs.SetInt("bgmActive", 0);
            // Change mixer group volumes
            aeroMixer.SetFloat("MusicVolume", muteMusicVolume);
            // Change the botton sprite
            if (musicImage)
            {
                musicImage.sprite = musicOffSprite;
            }
        }
        else
        {
            // Currently off so we want to turn on
            bgmActive = true;
            // Store into PlayerPrefs
            PlayerPrefs.SetInt("bgmActive", 1);
            // Change mixer group volumes
            aeroMixer.SetFloat("MusicVolume", normalMusicVolume);
            // Change the botton sprite
            if (musicImage)
            {
                musicImage.sprite = musicOnSprite;
            }
        }
        // Saving here, not only on quit, keeps the choice if the game is closed abruptly.
        PlayerPrefs.Save();
    }

    // Function that toggles sfx on/off
    public void ToggleSfx()
    {
        if (sfxActive)
        {
            // Currently on so we want to turn off
            sfxActive = false;
            // Store into PlayerPrefs
            PlayerPrefs.SetInt("sfxActive", 0);
            // Change mixer group volumes
            aeroMixer.SetFloat("EffectsVolume", muteEffectsVolume);
            // Change the botton sprite
            if (effectsImage)
            {
                effectsImage.sprite = effectsOffSprite;
            }
        }
        else
        {
            // Currently off so we want to turn on
            sfxActive = true;
            // Store into PlayerPrefs
            PlayerPrefs.SetInt("sfxActive", 1);
            // Change mixer group volumes
            aeroMixer.SetFloat("EffectsVolume", normalEffectsVolume);
            // Change the botton sprite
            if (effectsImage)
            {
                effectsImage.sprite = effectsOnSprite;
            }
        }
        PlayerPrefs.Save();
    }
}
