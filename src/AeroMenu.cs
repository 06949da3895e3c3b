/*
 * Drives the menu's main panel, level select and multi-page instructions, and plays a click sound
 * on each button. Progress is read from PlayerPrefs under keys built from gameVersion. Per-level
 * Score keys add up to the star total, the instructions-read flag decides where Play leads, and
 * per-level Star keys unlock buttons. A chosen level is written into a persistent AeroLevelChoice
 * object, found or created at Start, before a faded load of the game scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class AeroMenu : MonoBehaviour {
	
	public AeroLevelChoice.AeroGameVersion gameVersion;
	private GameObject mainPanel;
	private GameObject levelPanel;
	private GameObject instructionPanel;
	private AeroLevelChoice levelChoice;
	private int currentInstructionPanel;
	public int lastInstructionPanel = 3;
	public Sprite fullStar;
	
	private AudioClip clickAudioClip;
	private AudioSource aero2DFeedback;

	void Start () {
		DBManager.sendData();
	
		mainPanel = transform.Find("MainPanel").gameObject;
		mainPanel.SetActive(true);

		int totalstars=0;
		// Covers levels 0 to 9, and a missing key counts as 0.
		for(var levelIndex=0; levelIndex <= 9; levelIndex++)
			totalstars += PlayerPrefs.GetInt("AeroSims" + gameVersion.ToString() + "Level" + levelIndex + "Score", 0);
		
		mainPanel.transform.Find("BestLabel/Value").GetComponent<Text>().text = totalstars.ToString();
		
		levelPanel = transform.Find("LevelPanel").gameObject;
		levelPanel.transform.Find("BestLabel/Value").GetComponent<Text>().text = totalstars.ToString();
		levelPanel.SetActive(false);
		
		instructionPanel = transform.Find("InstructionPanel").gameObject;
		instructionPanel.SetActive(false);

		// The "(Clone)" name matches the instance created below, which survives scene loads, so
		// returning to the menu reuses it rather than creating a second one.
		var levelChoiceGo = GameObject.Find("AeroLevelChoice(Clone)");
		if(levelChoiceGo)
			levelChoice = levelChoiceGo.GetComponent<AeroLevelChoice>();
		else {
			levelChoiceGo = (GameObject) Instantiate(Resources.Load("AeroLevelChoice"));
			levelChoice = levelChoiceGo.GetComponent<AeroLevelChoice>();
		}

		aero2DFeedback = GameObject.Find ("Aero2DFeedback").GetComponent<AudioSource>();
		clickAudioClip = Resources.Load<AudioClip>("Sounds/AeroSims/Click_Active");

		currentInstructionPanel = 0;
	}
	
	void Update () {
		// Escape steps back inside instructions or level select; otherwise it leaves to the
		// Terminal scene.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(instructionPanel.activeSelf || levelPanel.activeSelf) 
				BackButtonClicked();
			else
				ExitButtonClicked();
		}
	}

	public void PlayButtonClicked(){
		aero2DFeedback.PlayOneShot(clickAudioClip, 0.3f);

		// The flag is set once the player passes the last instruction page, so later Play presses
		// go straight to level select.
		if(PlayerPrefs.GetInt("AeroSims"+gameVersion+"_InstructionsRead", 0) == 1)
			ShowLevels();
		else
			ShowInstructions();
	}

	public void HelpButtonClicked(){
		aero2DFeedback.PlayOneShot(clickAudioClip, 0.3f);
		ShowInstructions();
	}

	public void ExitButtonClicked(){
		aero2DFeedback.PlayOneShot(clickAudioClip, 0.3f);
		StartCoroutine(FadeAndExit());
	}

	IEnumerator FadeAndExit ()
	{
		yield return UIManager.FadeLoading.Instance.Out(1.0f);
		SceneManager.LoadScene("Terminal");
		yield return UIManager.FadeLoading.Instance.In(1.0f);
	}
	
	public void NextButtonClicked(){
		aero2DFeedback.PlayOneShot(clickAudioClip, 0.3f);

		// Pages are children IPanel0 to IPanel{lastInstructionPanel}. E.g. with 3, pressing Next
		// on page 2 shows page 3 and swaps Next for Play.
		if(currentInstructionPanel < lastInstructionPanel){
			instructionPanel.GetComponent<Transform>().Find("IPanel" + (currentInstructionPanel + 1)).gameObject.SetActive(true);
			instructionPanel.GetComponent<Transform>().Find("IPanel" + (currentInstructionPanel)).gameObject.SetActive(false);
			currentInstructionPanel++;

			if(currentInstructionPanel == lastInstructionPanel){
				instructionPanel.GetComponent<Transform>().Find("PlayButton").gameObject.SetActive(true);
				instructionPanel.GetComponent<Transform>().Find("NextButton").gameObject.SetActive(false);
			}
		} else {
			// Past the last page: mark instructions read, reset to page 0, and start level 0 as a
			// tutorial run.
			PlayerPrefs.SetInt("AeroSims"+gameVersion+"_InstructionsRead", 1);
			
			currentInstructionPanel = 0;
			instructionPanel.SetActive(false);

			PlayLevel(0, true);
		}

		// Clears the UI selection so the pressed button does not stay selected.
		EventSystem.current.SetSelectedGameObject(null);
	}

	public void BackButtonClicked() {
		aero2DFeedback.PlayOneShot(clickAudioClip, 0.3f);

		// Any backward step leaves the last page, so Next is restored in place of Play.
		instructionPanel.GetComponent<Transform>().Find("PlayButton").gameObject.SetActive(false);
		instructionPanel.GetComponent<Transform>().Find("NextButton").gameObject.SetActive(true);

		// On page 0, Back returns to the main panel and hides both other panels, so the same
		// handler also closes level select.
		if(currentInstructionPanel == 0) {
			mainPanel.SetActive(true);
			levelPanel.SetActive(false);
			instructionPanel.SetActive(false);
		} else {
			instructionPanel.GetComponent<Transform>().Find("IPanel" + (currentInstructionPanel - 1)).gameObject.SetActive(true);
			instructionPanel.GetComponent<Transform>().Find("IPanel" + (currentInstructionPanel)).gameObject.SetActive(false);
			currentInstructionPanel--;
		}

		EventSystem.current.SetSelectedGameObject(null);
	}

	public void LevelButtonClicked(){
		var levelSelectedGameObject = EventSystem.current.currentSelectedGameObject;
		aero2DFeedback.PlayOneShot(clickAudioClip, 0.3f);
		// The level number is the last character of the selected button's name, e.g. "Button7"
		// gives 7, so only single digits parse.
		PlayLevel(int.Parse(levelSelectedGameObject.name.Substring(levelSelectedGameObject.name.Length - 1, 1)), false);
	}

	public void ShowInstructions(){
		instructionPanel.SetActive(true);
		mainPanel.SetActive(false);
	}

	public void ShowLevels() {
		for(var levelIndex=0; levelIndex <= 9; levelIndex++){
			// A level with Star1 saved shows its stars, filling Star2 and Star3 only if earned,
			// shows its score, hides "New", and unlocks the next button. If no next button exists,
			// the lookup is null and is skipped.
			if(PlayerPrefs.GetInt("AeroSims"+gameVersion+"Level"+levelIndex+"Star1", 0) > 0) {
				var levelButton = levelPanel.transform.Find("Button" + levelIndex);
				levelButton.Find("Star1").gameObject.SetActive(true);
				levelButton.Find("Star2").gameObject.SetActive(true);
				levelButton.Find("Star3").gameObject.SetActive(true);
				
				if(PlayerPrefs.GetInt("AeroSims"+gameVersion+"Level"+levelIndex+"Star2", 0) > 0)
					levelButton.Find("Star2").GetComponent<Image>().sprite = fullStar;
				
				if(PlayerPrefs.GetInt("AeroSims"+gameVersion+"Level"+levelIndex+"Star3", 0) > 0)
					levelButton.Find("Star3").GetComponent<Image>().sprite = fullStar;
				
				levelButton.Find("Score").gameObject.SetActive(true);
				levelButton.Find("Score").GetComponent<Text>().text = PlayerPrefs.GetInt("AeroSims"+gameVersion+"Level"+levelIndex+"Score", 0).ToString();
				levelButton.Find("New").gameObject.SetActive(false);
				
				var nextlevelButton = levelPanel.transform.Find("Button" + (levelIndex + 1));
				if(nextlevelButton){
					nextlevelButton.GetComponent<Button>().interactable = true;
					nextlevelButton.Find("Level").gameObject.SetActive(true);
					nextlevelButton.Find("Lock").gameObject.SetActive(false);
					nextlevelButton.Find("New").gameObject.SetActive(true);
				}
			}
		}
		
		levelPanel.SetActive(true);
		mainPanel.SetActive(false);
	}

	public void PlayLevel(int levelNum, bool preceededByTutorial){
		// Written into the persistent object before loading so the game scene can read it; the
		// scene name follows gameVersion, e.g. "AeroSimsLuggage".
		levelChoice.gameVersion = gameVersion;
		levelChoice.chosenLevel = levelNum;
		levelChoice.preceededByTutorial = preceededByTutorial;
		StartCoroutine(WaitAndLoad(levelNum));
	}

	private IEnumerator WaitAndLoad(int levelNumber)
	{
		yield return UIManager.FadeLoading.Instance.Out(1.0f);
		SceneManager.LoadScene("AeroSims" + gameVersion.ToString());
		yield return UIManager.FadeLoading.Instance.In(1.0f);
	}
}
