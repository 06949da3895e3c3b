/*
 * Runs the in-lesson interface of a safety coaching scene: the retry-or-continue,
 * repeat-why-or-try and reward menus, the hint button, pause, screen fades and the music, effects
 * and subtitle toggles. Each user-choice handler passes the decision to RuleEngineAI.instance and
 * most then close every menu with ShowMenu(null). Fade requests report back through
 * RuleEngineAI.instance.ConsequenceCompleted, either once the fade animation is nearly done or at
 * once when no fade can be started. Audio and subtitle preferences are read from PlayerPrefs in
 * Awake and written back on every toggle, keeping the mixer, the flags and the icons in step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UIManager;

public class SafetyTourMenuManager : MenuManager
{
    /// <summary>
    /// Set in Awake to the object being awakened, so it points at the most recently awakened
    /// manager.
    /// </summary>
    public static SafetyTourMenuManager instance;
    
    public Menu retryOrContinueMenu;
    public Menu repeatWhyOrTryMenu;
    public Menu rewardScreenMenu;

    /// <summary>
    /// AudioSource on this same GameObject, used only for one-shot button clicks.
    /// </summary>
    private AudioSource audio;
    public AudioClip onClip;
    public AudioClip offClip;
    public AudioClip buttonClip;

    public Animator hintAnimator;
    public Button hintButton;

    /// <summary>
    /// Animator of the scene object named "FadeInOut"; stays null when that object is absent, and
    /// the fade methods then report completion immediately.
    /// </summary>
    private Animator fadeScreenAnimator;

    //MIXER VALUES

    const float normalMusicVolume = -10f;
    const float normalEffectsVolume = -9f;
    /// <summary>
    /// -80 dB is the floor of a Unity AudioMixer, so these values silence the groups rather than
    /// lowering them.
    /// </summary>
    const float muteMusicVolume = -80f;
    const float muteEffectsVolume = -80f;

    /// <summary>
    /// Must expose the parameters "MusicVolume" and "EffectsVolume"; SetFloat on a name the mixer
    /// does not expose has no effect.
    /// </summary>
    public AudioMixer safetyCoachMixer;

    public bool bgmActive, sfxActive, subtitlesActive;

    public Image musicImage;
    public Image effectsImage;
    public Image subtitlesImage;

    public Sprite musicOnSprite;
    public Sprite musicOffSprite;
    public Sprite effectsOnSprite;
    public Sprite effectsOffSprite;
    public Sprite subtitlesOnSprite;
    public Sprite subtitlesOffSprite;
    public Sprite exitSprite, nextSprite;

    public Text numTrialText;

    public GameObject pauseButton;
    public GameObject pausePanel;

    void Awake()
    {
        instance = this;
        DBManager.sendData();

        audio = GetComponent<AudioSource>();

        // currentMenu comes from MenuManager; when it is set in the scene it is shown as soon as
        // the object wakes.
        if (currentMenu != null)
        {
            ShowMenu(currentMenu);
        }

        GameObject fadeScreen = GameObject.Find("FadeInOut");

        if (fadeScreen)
        {
            fadeScreenAnimator = fadeScreen.GetComponent<Animator>();
        }

        //Check music saved preferences

        if (PlayerPrefs.GetInt("bgmActive", 1) >= 1)
        {
            // A missing "bgmActive" key reads as 1, so music starts on by default, and any stored
            // value of 1 or more counts as on.
            this.bgmActive = true;
            safetyCoachMixer.SetFloat("MusicVolume", normalMusicVolume);
            if(musicImage)
            {
                musicImage.sprite = musicOnSprite;
            }
        }
        else
        {
            this.bgmActive = false;
            safetyCoachMixer.SetFloat("MusicVolume", muteMusicVolume);
            if(musicImage)
            {
                musicImage.sprite = musicOffSprite;
            }
        }
            
        //Check sfx saved preferences
        if(PlayerPrefs.GetInt("sfxActive", 1) >= 1)
        {
            this.sfxActive = true;
            safetyCoachMixer.SetFloat("EffectsVolume", normalEffectsVolume);
            if(effectsImage)
            {
                effectsImage.sprite = effectsOnSprite;
            }
        }
        else
        {
            this.sfxActive = false;
            safetyCoachMixer.SetFloat("EffectsVolume", muteEffectsVolume);
            if(effectsImage)
            {
                effectsImage.sprite = effectsOffSprite;
            }
        }


        //Finally, check subs saved preferences
        if(PlayerPrefs.GetInt("UseSubtitles", 1) >= 1)
        {
            // Only the flag and the icon are set here; unlike ToggleSubtitles, SubtitleManager is
            // not told about the saved choice.
            this.subtitlesActive = true;
            if(subtitlesImage)
            {
                subtitlesImage.sprite = subtitlesOnSprite;
            }
        }
        else
        {
            this.subtitlesActive = false;
            if(subtitlesImage)
            {
                subtitlesImage.sprite = subtitlesOffSprite;
            }
        }
    }

    void Update()
    {
        // Escape toggles pause using the pause panel's visibility as the state, so the panel must
        // be assigned for this to work.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(this.pausePanel.activeSelf)
            {
                this.Resume();
            }
            else
            {
                this.Pause();
            }
        }
    }

    public void ReturnToTerminal()
    {   
        // Pause sets timeScale to 0, so it is restored here before the logger session resumes and
        // the rule engine is closed.
        Time.timeScale = 1f;
        AirSafetyWorldLogger.instance.ResumeSession();
        RuleEngineAI.instance.ForceClosing();
    }

    public void PlayButtonOn()
    {
        audio.PlayOneShot(onClip);
    }

    public void PlayButtonOff()
    {
        audio.PlayOneShot(offClip);
    }

    public void SetNumTrial(int num, int maxNum)
    {
        // A num of 0 hides the counter's parent object; otherwise, for example, num 2 and maxNum 3
        // show "2/3".
        if(num == 0)
        {
            this.numTrialText.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            this.numTrialText.transform.parent.gameObject.SetActive(true);
            this.numTrialText.text = num + "/" + maxNum;
        }
    }

    public void ShowRetryOrContinueRequest(bool isNextLesson)
    {
        // The same menu is reused for both cases, so every branch sets the label, the sprite and
        // the rotation. NEXT mirrors its image 180 degrees around Y, and EXIT resets the rotation
        // so no earlier flip is left behind. The "Continue/Text" and "Continue/Image" children
        // must exist under the menu.
        if(isNextLesson)
        {
            this.retryOrContinueMenu.transform.Find("Continue/Text").GetComponent<Text>().text = "NEXT";
            this.retryOrContinueMenu.transform.Find("Continue/Image").GetComponent<Image>().sprite = this.nextSprite;
            this.retryOrContinueMenu.transform.Find("Continue/Image").GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 180, 0);
        }
        else
        {
            this.retryOrContinueMenu.transform.Find("Continue/Text").GetComponent<Text>().text = "EXIT";
            this.retryOrContinueMenu.transform.Find("Continue/Image").GetComponent<Image>().sprite = this.exitSprite;
            this.retryOrContinueMenu.transform.Find("Continue/Image").GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 0);
        }

        ShowMenu(this.retryOrContinueMenu);
    }

    public void ShowRepeatWhyOrTryRequest()
    {
        ShowMenu(this.repeatWhyOrTryMenu);
    }

    public void ShowRewardScreen(int amount, string motivation, bool shouldActivateBonus)
    {
        // Paths are looked up under this manager's own transform, not under rewardScreenMenu.
        this.transform.Find("Interface/RewardMenu/Reward/RewardNum").GetComponent<Text>().text = amount.ToString();
        this.transform.Find("Interface/RewardMenu/MotivationText").GetComponent<Text>().text = motivation;

        if(shouldActivateBonus)
        {
            this.transform.Find("Interface/RewardMenu/Bonus").gameObject.SetActive(true);
        }
        else
        {
            this.transform.Find("Interface/RewardMenu/Bonus").gameObject.SetActive(false);
        }

        ShowMenu(this.rewardScreenMenu);
    }

    /// <summary>
    /// Each of these handlers forwards the choice to the rule engine and then passes null to
    /// ShowMenu to close the open menu.
    /// </summary>
    public void UserHasTakenRetryDecision(bool acceptedToRetry)
    {
        RuleEngineAI.instance.UserHasTakenRetryDecision(acceptedToRetry);
        ShowMenu(null);
    }

    public void UserDecidedToTry()
    {
        RuleEngineAI.instance.UserDecidedToTry();
        ShowMenu(null);
    }

    public void UserAcknowledgedRewardScreen()
    {
        RuleEngineAI.instance.UserAcknowledgedRewardScreen();
        ShowMenu(null);
    }

    public void UserAskedToRepeat()
    {
        RuleEngineAI.instance.UserAskedToRepeat();
        ShowMenu(null);
    }

    public void UserAskedWhy()
    {
        RuleEngineAI.instance.UserAskedWhy();
        ShowMenu(null);
    }

    /// <summary>
    /// Unlike the other handlers, this one starts the rule engine without closing any menu.
    /// </summary>
    public void UserDecidedToStart()
    {
        RuleEngineAI.instance.InitRuleEngine();
    }

    public void UserRequestedHint()
    {
        RuleEngineAI.instance.UserRequestedHint();
    }

    /// <summary>
    /// Opens the animation before enabling the button; HideHintButton disables it first, so it
    /// cannot be clicked while it closes.
    /// </summary>
    public void ShowHintButton()
    {
        this.hintAnimator.SetBool("Open", true);
        this.hintButton.interactable = true;
    }

    public void HideHintButton()
    {
        this.hintButton.interactable = false;
        this.hintAnimator.SetBool("Open", false);
    }

    public void FadeInScreen()
    {
        // The fade is triggered only when the animator exists, is not mid-transition and is not
        // already in a fade-in state; in every other case completion is reported at once so the
        // rule engine is never left waiting.
        if(this.fadeScreenAnimator && !this.fadeScreenAnimator.IsInTransition(0) 
         && !this.fadeScreenAnimator.GetCurrentAnimatorStateInfo(0).IsName("FadeIn") && !this.fadeScreenAnimator.GetCurrentAnimatorStateInfo(0).IsName("InitialFadeIn"))
        {
            this.fadeScreenAnimator.SetTrigger("FadeIn");
            StartCoroutine(this.CompleteAfterFadeIn());
        }
        else
        {
            RuleEngineAI.instance.ConsequenceCompleted();
        }
    }

    public void FadeOutScreen()
    {
        // Same guard as FadeInScreen, with "StartWithBlackScreen" also counting as already faded
        // out.
        if(this.fadeScreenAnimator && !this.fadeScreenAnimator.IsInTransition(0) 
         && !this.fadeScreenAnimator.GetCurrentAnimatorStateInfo(0).IsName("FadeOut") && !this.fadeScreenAnimator.GetCurrentAnimatorStateInfo(0).IsName("StartWithBlackScreen"))
        {
            this.fadeScreenAnimator.SetTrigger("FadeOut");
            StartCoroutine(this.CompleteAfterFadeOut());
        }
        else
        {
            RuleEngineAI.instance.ConsequenceCompleted();
        }
    }

    IEnumerator CompleteAfterFadeIn()
    {
        // Waits until the layer-0 state settles in FadeIn or InitialFadeIn and normalizedTime
        // passes 0.95, that is 95 percent of one play of the clip.
        yield return new WaitUntil(() => !this.fadeScreenAnimator.IsInTransition(0) 
         && (this.fadeScreenAnimator.GetCurrentAnimatorStateInfo(0).IsName("FadeIn") || this.fadeScreenAnimator.GetCurrentAnimatorStateInfo(0).IsName("InitialFadeIn"))
         && this.fadeScreenAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f);
        
        RuleEngineAI.instance.ConsequenceCompleted();
    }

    IEnumerator CompleteAfterFadeOut()
    {
        // Waits the same way for the FadeOut state alone before reporting completion.
        yield return new WaitUntil(() => !this.fadeScreenAnimator.IsInTransition(0) 
         && this.fadeScreenAnimator.GetCurrentAnimatorStateInfo(0).IsName("FadeOut")
         && this.fadeScreenAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f);
        
        RuleEngineAI.instance.ConsequenceCompleted();
    }

    public void ToggleBgm()
    {
        // Flips the flag, stores 0 or 1, and sets the mixer and the icon to match.
        // PlayerPrefs.Save then writes the choice to disk right away.
        if(this.bgmActive)
        {
            this.bgmActive = false;

            PlayerPrefs.SetInt("bgmActive", 0);
            safetyCoachMixer.SetFloat("MusicVolume", muteMusicVolume);
            if(musicImage)
            {
                musicImage.sprite = musicOffSprite;
            }
        }
        else
        {
            this.bgmActive = true;

            PlayerPrefs.SetInt("bgmActive", 1);
            safetyCoachMixer.SetFloat("MusicVolume", normalMusicVolume);
            if(musicImage)
            {
                musicImage.sprite = musicOnSprite;
            }
        }

        PlayerPrefs.Save();
    }

    public void ToggleSfx()
    {
        if(this.sfxActive)
        {
            this.sfxActive = false;

            PlayerPrefs.SetInt("sfxActive", 0);
            safetyCoachMixer.SetFloat("EffectsVolume", muteEffectsVolume);
            if(effectsImage)
            {
                effectsImage.sprite = effectsOffSprite;
            }
        }
        else
        {
            this.sfxActive = true;

            PlayerPrefs.SetInt("sfxActive", 1);
            safetyCoachMixer.SetFloat("EffectsVolume", normalEffectsVolume);
            if(effectsImage)
            {
                effectsImage.sprite = effectsOnSprite;
            }
        }

        PlayerPrefs.Save();
    }

    public void ToggleSubtitles()
    {
        // Besides the flag, the stored value and the icon, this toggle also switches
        // SubtitleManager, so the change applies during the scene.
        if(this.subtitlesActive)
        {
            this.subtitlesActive = false;

            SubtitleManager.subtitleManagerInstance.SetSubtitles(false);

            PlayerPrefs.SetInt("UseSubtitles", 0);

            if(subtitlesImage)
            {
                subtitlesImage.sprite = subtitlesOffSprite;
            }
        }
        else
        {
            this.subtitlesActive = true;

            SubtitleManager.subtitleManagerInstance.SetSubtitles(true);

            PlayerPrefs.SetInt("UseSubtitles", 1);

            if(subtitlesImage)
            {
                subtitlesImage.sprite = subtitlesOnSprite;
            }
        }

        PlayerPrefs.Save();
    }

    public void Pause()
    {
        // The lip sync and the logger session are paused before timeScale drops to 0; Resume
        // restores timeScale first and then undoes the same steps.
        pausePanel.SetActive(true);
        pauseButton.SetActive(false);

        ProceduresManager.instance.demonstrator.communicationManager.PauseLipSync();

        AirSafetyWorldLogger.instance.PauseSession();

        Time.timeScale = 0f;
    }

    public void Resume()
    {
        Time.timeScale = 1f;
        
        pausePanel.SetActive(false);
        pauseButton.SetActive(true);

        ProceduresManager.instance.demonstrator.communicationManager.ResumeLipSync();

        AirSafetyWorldLogger.instance.ResumeSession();
    }
}
