/*
 * Runs the main menu: it tracks horizontal swipes, shows one menu panel at a time by index, and
 * routes the start button to the steering choice or the level list. Scene loads are handed to the
 * loading scene. A static instance set in Awake lets buttons elsewhere reach it. The swipe
 * callbacks default to no-ops and can be replaced by other scripts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour {

	public static MenuController instance;

	System.Action _doNothing;
	public System.Action MoveToLeft;
	public System.Action MoveToRight;


	[HideInInspector]
	public Vector3 cameraStartPosition;
	public GameObject levelsMenu;

	[HideInInspector]
	public Quaternion cameraStartRotation;

	public Button StartMenuButton;

	public GameObject SelectSteeringMenu;
	public GameObject StartMenu;

	public GameObject[] EarnButtons;
	public GameObject[] menus;
	public GameObject rewardSpinGO;
	public GameObject loadingScreenGO;

	Vector3 startTouchPosition;

	public bool isEarnButtonNeeded = true;

	void Awake() 
	{
		// Both swipe actions start as the same empty delegate, so Update can call them without a
		// null check.
		_doNothing = () => {};
		MoveToLeft = _doNothing;
		MoveToRight = _doNothing;
		 instance = this;
	}

	void Start()
	{
		cameraStartPosition = Camera.main.transform.position;
		cameraStartRotation = Camera.main.transform.rotation;
	}

	void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			startTouchPosition = Input.mousePosition;
		}
		else if(Input.GetMouseButtonUp(0))
		{
			// The threshold is 50 pixels. Pressing at x 400 and releasing at 300 gives 100, a
			// swipe to the left; a drag shorter than 50 pixels does nothing.
			if(startTouchPosition.x - Input.mousePosition.x > 50)
			{		
				MoveToLeft();
			}
			else if(startTouchPosition.x - Input.mousePosition.x < -50)
			{
				MoveToRight();
			}
		}
	}

	public void LoadScene(string s)
	{
		// The target name is stored in GameLogicState, where the loading scene reads it.
		loadingScreenGO.SetActive(true);
		GameLogicState.Instance.loadSceneName = s;
		SceneManager.LoadScene("loading");
	}

	public void OnStartMenuButtonClick()
	{
		
		// Steering is asked for only once; after a type is saved, the level list opens directly.
		if(!PlayerPrefs.HasKey("SteeringType"))
		{
			SelectSteeringMenu.SetActive(true);
			StartMenu.SetActive(false);
		}
		else
		{
			levelsMenu.SetActive(true);
			StartMenu.SetActive(false);
		}
	}

	/// <summary>
	/// Called by the steering menu's buttons: saves the picked type, then shows the level list in
	/// place of the steering menu.
	/// </summary>
	public void OnSteeringButtonClick(int steeringType)
	{
		PlayerPrefs.SetInt("SteeringType", steeringType);
		SelectSteeringMenu.SetActive(false);
		levelsMenu.SetActive(true);
	}

	void SetActiveEarnButtons(bool isActive)
	{
		for(int i = 0; i < EarnButtons.Length;i ++)
		{
			// When isEarnButtonNeeded is false, every earn button is hidden whatever isActive
			// says.
			if(isEarnButtonNeeded)
			{
				EarnButtons[i].SetActive(isActive);
			}
			else
			{
				EarnButtons[i].SetActive(false);
			}
		}
	}

	void ShowMenu(int id)
	{
		// Hides every panel, then shows the one at id; the Show methods below map to these
		// indices.
		for(int i = 0; i < menus.Length; i++)
		{
			menus[i].SetActive(false);
		}
		menus[id].SetActive(true);
	}

	public void ShowStartMenu()
	{
		ShowMenu(0);
	}

	public void ShowSelectLocationMenu()
	{
		ShowMenu(1);
	}

	public void ShowShowSelectRaceMenu(int id)
	{
		// Location ids 0, 1 and 2 open panels 2, 6 and 7; any other id leaves the menus unchanged.
		switch(id)
		{
			case 0:
				ShowMenu(2);
				break;
			case 1:
				ShowMenu(6);
				break;
			case 2:
				ShowMenu(7);
				break;
			default:
				break;
		}
	}

	public void ShowChooseSteeringMenu()
	{
		ShowMenu(3);
	}

	public void ShowGarageMenu()
	{
		ShowMenu(4);
	}

	public void ShowUpgradesMenu()
	{
		ShowMenu(5);
	}
}
