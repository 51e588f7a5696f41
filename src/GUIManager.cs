/*
 * Drives the in-game UI. One GUIManager switches between the screens listed in screens, pauses and
 * resumes time, shows the map, mission text and victory screen, and moves between levels by
 * reloading scenes. SwitchScreen is the hub: each screen change also sets the main control
 * overlay, the mode switchers, the saw button, the selected car's Rigidbody and some tutorial
 * events. ActionsManager events, received while the component is enabled, report blade parts
 * reaching angle limits and mission completion. These toggle the saw button and open the win
 * screen. Level progress is kept in GameLogicState and in the PlayerPrefs key "OpenedLevels".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CnControls;

public class GUIManager : MonoBehaviour {

	public enum Screen
	{
		RCCControl,
		CarControl,
		Pause,
		Win,
		Lose,
		Mission
	}

	/// <summary>
	/// Filled lazily by Instance or by Start; both find the scene's GUIManager and call Init on it.
	/// </summary>
	static GUIManager _instance;
	public GameObject mainGUI;
	public Screen currentScreen;
	public List<GUIScreen> screens;

	[Header("Mode switcher")]
	public GameObject ModeSwitcher;
	public GameObject ModeSwitcherRCC;
	public GameObject ModeSwitcherConstraction;

	[Header("Map")]
	public GameObject Map;
	public Camera MapCamera;
	public GameObject MapCurrentMissionPoint;
	public GameObject MapPlayerPosition;
	public NavigationArrow NavigationArrow;

	[Header("BladeButtonOptions")]
	public List<string> bladesNames;
	public Button saw;
	/// <summary>
	/// Records whether a blade part is at its maximum angle, so SwitchScreen keeps the saw button
	/// visible on the CarControl screen.
	/// </summary>
	bool showSaw;

	[Header ("RCC Variables")]
	public Camera camera;

	[Header ("Mission text")]
	public int currentTextId = 0;
	public Text missionText;
	public Text fullMissionText;
	public TextList texts;

	[Header ("Sounds")]
	public GameObject winSound;
	
	[Header ("Left JoiSticks")]
	public SimpleJoystick leftJoi;
	public Image leftJoi_Left;
	public Image leftJoi_Right;
	public Image leftJoi_Up;
	public Image leftJoi_Down;

	[Header ("Right JoiSticks")]
	public SimpleJoystick rightJoi;
	public Image rightJoi_Left;
	public Image rightJoi_Right;
	public Image rightJoi_Up;
	public Image rightJoi_Down;

	[Header("Tutorial")]
	public Text tutorialText;

	/// <summary>
	/// The first access finds the GUIManager in the scene and runs Init, so other scripts can use
	/// it before this object's Start has run.
	/// </summary>
	public static GUIManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<GUIManager>();
				_instance.Init();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Subscribe and Unsubscribe are paired with enable and disable, so a disabled or destroyed
	/// manager stops receiving ActionsManager events.
	/// </summary>
	void OnEnable()
	{
		Subscribe();
	}

	void OnDisable()
	{
		Unsubscribe();
	}



	void Subscribe()
	{
		ActionsManager.OnAngleMax += OnAngleMax;
		ActionsManager.OnAngleMin += OnAngleMin;
		ActionsManager.MissionComplited +=ShowVictoryScreen;
	}

	void Unsubscribe()
	{
		ActionsManager.OnAngleMax -= OnAngleMax;
		ActionsManager.OnAngleMin -= OnAngleMin;
		ActionsManager.MissionComplited -=ShowVictoryScreen;
	}

	void Start()
	{
		if(_instance == null)
		{
			_instance = FindObjectOfType<GUIManager>();
			_instance.Init();
		}
		
	}

	public void Init()
	{
		// Applies the screen chosen in the inspector through the full SwitchScreen path, then
		// hides the saw button and closes the map.
		SwitchScreen(currentScreen);
		chechForSaw();
		Map.SetActive(false);
		MapCamera.gameObject.SetActive(false);
	}

	public void checkForMovingParts()
	{
		// The mode switcher is shown only when the selected car has the blade component checked
		// here.
		if(CarManager.Instance.GetCarByType(CarManager.Instance.currentCarSelected).GetComponent<Skidder_Tigercat>())
		{
			ModeSwitcher.SetActive(true);
		}
		else
		{
			ModeSwitcher.SetActive(false);
		}
	}

	public void chechForSaw()
	{
		// In every branch the saw button ends hidden and showSaw ends false. With blades present
		// it is also left disabled at half alpha, so OnAngleMax only has to re-enable it.
		showSaw = false;
		if(CarManager.Instance.GetCarByType(CarManager.Instance.currentCarSelected).GetComponent<Skidder_Tigercat>())
		{
			if(CarManager.Instance.GetCarByType(CarManager.Instance.currentCarSelected).GetComponent<Skidder_Tigercat>().blades.Count >0)
			{

				saw.gameObject.SetActive(true);
				saw.enabled = false;
				saw.GetComponent<Image>().color = new Color(saw.GetComponent<Image>().color.r,saw.GetComponent<Image>().color.g,saw.GetComponent<Image>().color.b,0.5f);
				saw.gameObject.SetActive(false);
			}
			else
			{
				saw.gameObject.SetActive(false);
			}
		}
		else
		{
			saw.gameObject.SetActive(false);
		}
	}	

	public void ShowMap()
	{
		UpdatePlayerMapPosition(CarManager.Instance.GetCarByType(CarManager.Instance.currentCarSelected).transform.position);
		Map.SetActive(true);
		MapCamera.gameObject.SetActive(true);
		// Showing the map pauses time and HideMap resumes it, so the two are meant to be called in
		// pairs.
		PauseGame();
	}

	public void HideMap()
	{
		Map.SetActive(false);
		MapCamera.gameObject.SetActive(false);
		ResumeGame();
	}

	public void ShowNavigationArrow()
	{
		NavigationArrow.gameObject.SetActive(true);
	}

	public void HideNavigationArrow()
	{
		NavigationArrow.gameObject.SetActive(false);
	}

	/// <summary>
	/// Locking an axis restricts the joystick and hides the arrow images for that axis on the left
	/// or right stick. A joystick that is neither stick only has its axis changed. Arrows hidden
	/// here are not shown again by a later call.
	/// </summary>
	public void LockJoiStick(bool Horizontal, bool Vertical,SimpleJoystick joi)
	{
		if(Horizontal && Vertical)
		{
			
			joi.JoystickMoveAxis = ControlMovementDirection.AllAxes;
		}
		else if(Horizontal && !Vertical)
		{
			joi.JoystickMoveAxis = ControlMovementDirection.Horizontal;
			if(joi.Equals(leftJoi))
			{
				leftJoi_Up.gameObject.SetActive(false);
				leftJoi_Down.gameObject.SetActive(false);
			}
			else if(joi.Equals(rightJoi))
			{
				rightJoi_Up.gameObject.SetActive(false);
				rightJoi_Down.gameObject.SetActive(false);
			}
		}
		else if(!Horizontal && Vertical)
		{
			joi.JoystickMoveAxis = ControlMovementDirection.Vertical;
			if(joi.Equals(leftJoi))
			{
				leftJoi_Left.gameObject.SetActive(false);
				leftJoi_Right.gameObject.SetActive(false);
			}
			else if(joi.Equals(rightJoi))
			{
				rightJoi_Left.gameObject.SetActive(false);
				rightJoi_Right.gameObject.SetActive(false);
			}
		}
		else if(!Horizontal && !Vertical)
		{
			if(joi.gameObject)
			{
				joi.gameObject.SetActive(false);
			}
			Debug.LogError("Both axies of " + joi.name + " locked!");
		}
	}

	public void ShowVictoryScreen()
	{
		
		winSound.SetActive(true);
		MIBEVO_Show.Instance.ShowNow();
		SwitchScreen(Screen.Win);
		PauseGame();
	}

	public void ShowPauseMenu()
	{
		SwitchScreen(Screen.Pause);
		PauseGame();
	}

	public void HidePauseMenu()
	{
		ResumeGame();
		SwitchScreen(Screen.RCCControl);
	}

	public void RestartMission()
	{
		// Time.timeScale is global and survives scene loads, so it is set back to 1 before
		// reloading; otherwise the new scene would start frozen.
		ResumeGame();
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	/// <summary>
	/// Wraps to level 0 when currentLevel+1 reaches the mission count. The saved OpenedLevels
	/// value only ever grows, so replaying an old level never relocks later ones.
	/// </summary>
	public void NextMission()
	{
		ResumeGame();
		// Example with 5 missions: at level 4, 4+1 >= 5 wraps to 0. At level 2 the level becomes
		// 3, and OpenedLevels rises to 3 if it was lower. GetInt yields 0 when the key is absent.
		if(GameLogicState.Instance.currentLevel+1 >= MultiMissionController.Instance.missions.Length)
		{
			GameLogicState.Instance.currentLevel = 0;
		}
		else
		{
			GameLogicState.Instance.currentLevel++;
			if(PlayerPrefs.GetInt("OpenedLevels") < GameLogicState.Instance.currentLevel)
			{
				PlayerPrefs.SetInt("OpenedLevels",GameLogicState.Instance.currentLevel);
			}
		}
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	public void OpenMenu()
	{
		ResumeGame();
		SceneManager.LoadScene("menu");
	}
	
	public void UpdatePlayerMapPosition(Vector3 position)
	{
		// Keeps the world x and z and pins the marker height at 300.
		MapPlayerPosition.transform.position = new Vector3(position.x,300,position.z);
	}

	public void UpdateMissionMapPosition(Vector3 position)
	{
		MapCurrentMissionPoint.transform.position = new Vector3 (position.x,300,position.z);
	}

	public void ShowMissionDescription()
	{
		// Time stays paused while the text is stepped through. HideMissionDescription resumes it,
		// including when there is no text at all.
		PauseGame();

		currentTextId = 0;
		SwitchScreen(Screen.Mission);
		texts = TextManager.Instance.GetMissionText();
		string txt = string.Empty;
		foreach(string x in texts.textPart)
		{
			// Joins every part with a space after each, so the full text ends with a trailing
			// space; for example, ["Go","Cut"] gives "Go Cut ".
			txt = txt + x + " ";
		}
		fullMissionText.text = txt;

		if(texts.textPart.Length >0)
		{
			missionText.text = texts.textPart[currentTextId];
		}
		else
		{
			HideMissionDescription();
		}
	}

	public void NextStepMissionText()
	{
		// Stepping past the last part closes the description; with 3 parts, the call made while
		// index 2 is shown hides it.
		if(currentTextId + 1 >= texts.textPart.Length)
		{
			HideMissionDescription();
		}
		else
		{
			currentTextId ++ ;
			// The text list is fetched again for the current level before it is indexed.
			texts = TextManager.Instance.GetMissionText();
			if(texts.textPart.Length >0)
			{
				missionText.text = texts.textPart[currentTextId];
			}
			else
			{
				HideMissionDescription();
			}
		}
	}

	public void HideMissionDescription()
	{
		ResumeGame();
		SwitchScreen(Screen.RCCControl);
		// Closing the description at tutorial step 0 starts the tutorial through Step(0).
		if(SawTutorialController.isTutorial() && SawTutorialController.currentStep == 0)
		{
			SawTutorialController.Step(0);
		}
	}

	public void PauseGame()
	{
		// A timeScale of 0 stops time-scaled updates and physics, but UI button callbacks still
		// run.
		Time.timeScale = 0;
	}

	public void ResumeGame()
	{
		Time.timeScale = 1;
	}

	public void SwitchScreen(Screen screen)
	{
		currentScreen = screen;

		// The main control overlay is visible only on the two control screens.
		if(screen == Screen.RCCControl || screen == Screen.CarControl)
		{
			mainGUI.SetActive(true);
		}
		else
		{
			mainGUI.SetActive(false);
		}

		// Tutorial hooks: entering CarControl at step 1, or returning to RCCControl during steps 1
		// to 3, raises the matching ActionsManager event.
		if(SawTutorialController.isTutorial() &&  screen == Screen.CarControl && SawTutorialController.currentStep == 1)
		{
			ActionsManager.ChangeModeToWork();
		}
		else if(SawTutorialController.isTutorial() && screen == Screen.RCCControl && SawTutorialController.currentStep > 0 && SawTutorialController.currentStep < 4)
		{
			ActionsManager.NearTheTree();
		}


		if(showSaw && screen == Screen.CarControl)
		{
			saw.gameObject.SetActive(true);
		}
		else
		{
			saw.gameObject.SetActive(false);
		}

		// Any other screen leaves both mode switchers as they were.
		if(screen == Screen.RCCControl)
		{
			ModeSwitcherRCC.SetActive(true);
			ModeSwitcherConstraction.SetActive(false);
		}
		else if(screen == Screen.CarControl)
		{
			ModeSwitcherConstraction.SetActive(true);
			ModeSwitcherRCC.SetActive(false);
		}

		if(screen == Screen.CarControl)
		{
			// The car is made kinematic in CarControl so physics no longer moves it.
			CarManager.Instance.GetCarByType(CarManager.Instance.currentCarSelected).GetComponent<Rigidbody>().isKinematic = true;
		}
		else if(screen == Screen.RCCControl)
		{
			// Back in driving mode, physics is restored unless the saw holds a tree that is not
			// yet cut.
			if(!GameLogicState.Instance.isTreeGrabedBySawParent || (GameLogicState.Instance.tree!=null &&  GameLogicState.Instance.isTreeCuted))
			{
				CarManager.Instance.GetCarByType(CarManager.Instance.currentCarSelected).GetComponent<Rigidbody>().isKinematic = false;
			}
				
			
		}

		// All screens are hidden first, then only the first entry matching the requested screen is
		// shown. If no entry matches, no screen object stays visible.
		foreach(var scr in screens)
		{
			scr.GUIobject.SetActive(false);
		}

		
		foreach(var scr in screens)
		{
			var screenObject = scr.isScreen(screen);
			if(screenObject)
			{
				screenObject.SetActive(true);
				break;
			}
		}
	}

	public void OnClickSwitchScreen(string screenName)
	{
		// The name must match a Screen member exactly, including case; Enum.Parse throws
		// otherwise.
		SwitchScreen((Screen)System.Enum.Parse(typeof(Screen),screenName));
	}

	public void OnClickSwitch2Screens(string screensToParse)
	{
		// Expects two names written as "A|B" and flips between them. If the current screen is
		// neither, nothing changes.
		var screenNames = screensToParse.Split('|');
		var p1 = (Screen)System.Enum.Parse(typeof(Screen),screenNames[0]);
		var p2 =  (Screen)System.Enum.Parse(typeof(Screen),screenNames[1]);

		if(currentScreen.Equals(p1))
		{
			currentScreen = p2;
			SwitchScreen(currentScreen);
		}
		else if(currentScreen.Equals(p2))
		{
			currentScreen = p1;
			SwitchScreen(currentScreen);
		}
	}
	//camera setup
	public void SwitchCameraMode()
	{
		// Toggles between the follow and orbit camera components; if neither is enabled, nothing
		// happens. Orbit's Init runs each time orbit is turned on.
		RCCCameraOrbit orbit = camera.GetComponent<RCCCameraOrbit>();
		RCCCarCamera follow = camera.GetComponent<RCCCarCamera>();
		if(follow.enabled)
		{
			follow.enabled = false;
			orbit.enabled = true;
			orbit.Init();
			if(SawTutorialController.isTutorial() &&  SawTutorialController.currentStep == 2)
			{
				ActionsManager.ChangeCamera();
			}
		}
		else if(orbit.enabled)
		{
			follow.enabled = true;
			orbit.enabled = false;
		}
	}

	/// <summary>
	/// Only a part inside a named blade's hierarchy makes the saw button usable at full alpha.
	/// GetComponentsInChildren returns the parent too, so the parent counts. The search stops at
	/// the first match.
	/// </summary>
	public void OnAngleMax(string name,Transform part)
	{
		foreach(string x in bladesNames)
		{
			var bladeParent = CarManager.Instance.GetCarByType(CarManager.Instance.currentCarSelected).GetComponent<Skidder_Tigercat>().findBladeParent(x);
			if(bladeParent)
			{
				Transform[] children = bladeParent.GetComponentsInChildren<Transform>();
				foreach(var child in children)
				{
					if(part.Equals(child))
					{
						
						saw.gameObject.SetActive(true);
						saw.enabled=true;
						showSaw = true;
						saw.GetComponent<Image>().color = new Color(saw.GetComponent<Image>().color.r,saw.GetComponent<Image>().color.g,saw.GetComponent<Image>().color.b,1f);
						if(SawTutorialController.isTutorial() && SawTutorialController.currentStep == 3 && GameLogicState.Instance.tree!=null)
						{
							ActionsManager.TreeWasGrbbedInTutorialMode();
						}
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// The reverse of OnAngleMax: a blade part at its minimum angle hides and disables the saw
	/// button, then turns every named blade off.
	/// </summary>
	public void OnAngleMin(string name, Transform part)
	{
		foreach(string x in bladesNames)
		{
			var bladeParent = CarManager.Instance.GetCarByType(CarManager.Instance.currentCarSelected).GetComponent<Skidder_Tigercat>().findBladeParent(x);
			if(bladeParent)
			{
				Transform[] children = bladeParent.GetComponentsInChildren<Transform>();
				foreach(var child in children)
				{
					if(part.Equals(child))
					{
						saw.gameObject.SetActive(false);
						saw.enabled=false;
						showSaw = false;
						saw.GetComponent<Image>().color = new Color(saw.GetComponent<Image>().color.r,saw.GetComponent<Image>().color.g,saw.GetComponent<Image>().color.b,0.5f);
						foreach(string n in bladesNames)
						{
							ActionsManager.SawIsOff(n);
						}
						return;
					}
				}
			}
		}
	}

	public void BladesOnOff()
	{

		// isSawRotating decides the direction for all blades at once.
		if(GameLogicState.Instance.isSawRotating)
		{
			foreach(string name in bladesNames)
			{
				ActionsManager.SawIsOff(name);
			}
		}
		else if(!GameLogicState.Instance.isSawRotating)
		{
			foreach(string name in bladesNames)
			{
				ActionsManager.SawIsOn(name);
				// This check sits inside the loop, so with two blade names the tutorial event
				// fires twice.
				if(SawTutorialController.isTutorial() && SawTutorialController.currentStep == 4)
				{
					ActionsManager.PlayerOnSawTutorialMode();
				}
			}
		}
	}
}

[System.Serializable]
public class GUIScreen
{
	public GUIManager.Screen screen;
	public GameObject GUIobject;
	/// <summary>
	/// Returns this entry's object when its screen matches, else null, which SwitchScreen treats as
	/// no match.
	/// </summary>
	public GameObject isScreen(GUIManager.Screen s)
	{
		if(s.Equals(screen))
		{
			return GUIobject;
		}
		return null;
	}
}
