/*
 * Tracks the state of the tree-cutting and log-hooking interaction by handling ActionsManager
 * events for saws, part angle limits, zones and hooking. It reacts by re-parenting the current
 * tree, switching its Rigidbody between kinematic and dynamic, and raising follow-up events. All
 * handlers share one tree reference, and whichever zone or hook event fired last overwrites it.
 * Dictionaries keyed by name record each saw's on state and each part's minimum or maximum state.
 * A single instance persists across scene loads and stores the mission chosen through LoadMission.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameLogicState : MonoBehaviour
{
	/// <summary>
	/// Maps a part name to false after that part's minimum event and to true after its maximum
	/// event. It is created in Start.
	/// </summary>
	public Dictionary<string, bool> carPartState;
	public Dictionary<string, bool> sawState;
	
	public bool isTreeHooked;
	public bool isSawInTreeZone;
	public bool isTreeInPlaceZone;
	public bool isArmInPlaceZone;
	public bool isTreeInHookZone;
	public bool isSawRotating;
	public bool isTreeCuted;
	public bool isTreeGrabedBySawParent;

	public Transform tree;
	public GameObject logPrefub;

	private static GameLogicState _instance;

	// Lazy initialization
	public static GameLogicState Instance
	{
		get
		{
			// Unlike the Start path, this getter calls Init on the instance it finds, which also
			// marks it DontDestroyOnLoad.
			if (_instance == null)
			{
				_instance = FindObjectOfType<GameLogicState>();
				_instance.Init();
			}
			return _instance;
		}
	}
    
	public string loadSceneName;
	
	public String[] locations;
    public Sprite[] image;
    public int maxLevel;
    public int maxLevelAllowed;
    public int currentLevel;

	/// <summary>
	/// The first instance to run Start claims the static slot and calls Init. A later instance
	/// destroys its own GameObject when a different instance is already held.
	/// </summary>
	public void Start()
	{
		carPartState = new Dictionary<string, bool>();
		sawState = new Dictionary<string, bool>();
		
		// If no instance is assigned yet:
		if (_instance == null)
		{
			//if not, set instance to this
			_instance = this;
			Init();
		}
		// If instance already exists and it's not this:
		else if (Instance != this)
		{
			// Then destroy this. This enforces our singleton pattern,
			// meaning there can only ever be one instance.
			Destroy(gameObject);
		}

		
		
		
	}

	/// <summary>
	/// Resets five of the flags. isArmInPlaceZone, isTreeInHookZone and isTreeGrabedBySawParent
	/// keep their values. Both callers assign _instance before calling Init, so Instance returns it
	/// without searching again.
	/// </summary>
	public void Init()
	{
		isTreeHooked = false;
		isSawInTreeZone = false;
		isTreeInPlaceZone = false;
		isSawRotating = false;
		isTreeCuted = false;
		
		// Sets this to not be destroyed when reloading scene
		DontDestroyOnLoad(Instance.gameObject);
	}
    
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
		ActionsManager.SawIsOn += sawIsOn;
		ActionsManager.SawIsOff += sawIsOff;

		ActionsManager.OnAngleMin += carPartStateIsMin;
		ActionsManager.OnAngleMax += carPartStateIsMax;

		ActionsManager.TreeWasHooked += treeWasHooked;
		ActionsManager.TreeWasUnhooked += treeWasUnhooked;

		ActionsManager.TreeInSawZone += sawEnterTreeZone;
		ActionsManager.TreeOutSawZone += sawLeaveTreeZone;
        
		ActionsManager.TreeInPlaceZone += treeWasEnterPlacingZone;
		ActionsManager.TreeOutPlaceZone += treeWasOutPlacingZone;

		ActionsManager.TreeInHookZone += treeInHookZone;
		ActionsManager.TreeOutHookZone += treeOutHookZone;

		ActionsManager.TreeFallAfterCutting += treeIsFalling;
		ActionsManager.TreeWasPlacedInCorrectZone += treeWasPlacedInCorrectZone;
	}

	void Unsubscribe()
	{
		ActionsManager.SawIsOn -= sawIsOn;
		ActionsManager.SawIsOff -= sawIsOff;

		ActionsManager.OnAngleMin -= carPartStateIsMin;
		ActionsManager.OnAngleMax -= carPartStateIsMax;

		ActionsManager.TreeWasHooked -= treeWasHooked;
		ActionsManager.TreeWasUnhooked -= treeWasUnhooked;
		
		ActionsManager.TreeInSawZone -=  sawEnterTreeZone;
		ActionsManager.TreeOutSawZone -= sawLeaveTreeZone;
		
		ActionsManager.TreeInPlaceZone -=  treeWasEnterPlacingZone;
		ActionsManager.TreeOutPlaceZone -=  treeWasOutPlacingZone;
        
		ActionsManager.TreeInHookZone -=  treeInHookZone;
		ActionsManager.TreeOutHookZone -=  treeOutHookZone;

		ActionsManager.TreeFallAfterCutting -=  treeIsFalling;
		ActionsManager.TreeWasPlacedInCorrectZone -= treeWasPlacedInCorrectZone;
	}
	
	private void treeWasPlacedInCorrectZone(Transform tree, string zone)
	{
		isTreeInPlaceZone = false;
	}

	void sawIsOn(string sawName)
	{
		// Adds or overwrites the entry, so repeated events for one saw keep a single key.
		if (!sawState.ContainsKey(sawName))
		{
			sawState.Add(sawName, true);
		}
		else
		{
			sawState[sawName] = true;
		}

		// A single flag is shared by all saws; it stays set while any saw is on.
		isSawRotating = true;
		
		// add tree to blade parent
		if (tree != null && isSawInTreeZone && isTreeGrabedBySawParent)
		{
			// A tree is cut here only after carPartStateIsMax has marked it grabbed while the saw
			// was in its zone.
			isTreeCuted = true;
			Debug.Log("AddTreeToParent");
			// Looks up the blade parent on the selected car's Skidder_Tigercat by the saw's name.
			// A null result leaves the tree where it is, even though isTreeCuted is already set.
			Transform parent = CarManager.Instance.GetCarByType(CarManager.Instance.currentCarSelected).GetComponent<Skidder_Tigercat>().findBladeParent(sawName);
			if (parent != null)
			{
				tree.parent = parent;
				tree.GetComponent<Collider>().enabled = false;
			}
		}
	}

	void sawIsOff(string sawName)
	{
		if (!sawState.ContainsKey(sawName))
		{
			sawState.Add(sawName, false);
		}
		else
		{
			sawState[sawName] = false;
		}

		// The flag stays true while any other saw is still on. For example, with saws A and B on,
		// turning A off gives {A:false, B:true} and the flag stays true. Turning B off then clears
		// it.
		isSawRotating = sawState.ContainsValue(true);
	}

	/// <summary>
	/// Reaching the minimum on any part releases what the current tree is held by. A hooked log is
	/// detached, dropped under physics for two seconds and announced as unhooked. Otherwise, a tree
	/// held by the clamps is released. The separate check below also drops a cut tree, regardless
	/// of which branch ran.
	/// </summary>
	void carPartStateIsMin(string partName, Transform part)
	{
		
		if (!carPartState.ContainsKey(partName))
		{
			carPartState.Add(partName, false);
		}
		else
		{
			carPartState[partName] = false;
		}
		
		
		// The component on the tree decides the case: LogLogic marks a log that can be hooked, and
		// TreeLogic marks a standing tree that can be cut.
		if (tree != null && tree.GetComponent<LogLogic>() && isTreeHooked)
		{
			tree.parent = null;
			StartCoroutine(cr_LogPhysics(tree));
			// While this object is subscribed, raising TreeWasUnhooked also runs its own
			// treeWasUnhooked handler, which clears isTreeHooked.
			ActionsManager.TreeWasUnhooked();
			
		}
		else if (tree != null && tree.GetComponent<TreeLogic>() && isTreeGrabedBySawParent)
		{
			isTreeGrabedBySawParent = false;
			ActionsManager.ClampsWasRelesed();
		}
		
		

		if (tree != null && tree.GetComponent<TreeLogic>() && isTreeCuted)
		{
			tree.parent = null;
			TreePhysics(tree);
		}
	}

	/// <summary>
	/// Reaching the maximum on any part either hooks a log or, for a standing tree with the saw in
	/// its zone, marks the tree as grabbed. sawIsOn requires that grab before it will cut.
	/// </summary>
	void carPartStateIsMax(string partName, Transform part)
	{
		if (!carPartState.ContainsKey(partName))
		{
			carPartState.Add(partName, true);
		}
		else
		{
			carPartState[partName] = true;
		}
		
		// Reaching the maximum hooks a log in the hook zone that is not yet hooked. It attaches to
		// hookedTreePosition if one is set, otherwise to the moving part.
		if (tree != null && tree.GetComponent<LogLogic>() && !isTreeHooked && isTreeInHookZone)
		{
			Transform hookPoint = CarManager.Instance.GetCarByType(CarManager.Instance.currentCarSelected).GetComponent<Skidder_Tigercat>().hookedTreePosition;
			if (hookPoint)
			{
				tree.parent = hookPoint;
			}
			else
			{
				tree.parent = part;
			}
			// Raising TreeWasHooked comes back into treeWasHooked, which sets isTreeHooked and
			// stores the tree again.
			ActionsManager.TreeWasHooked(tree);
			
		}
		else
			if (tree != null && tree.GetComponent<TreeLogic>() && isSawInTreeZone)
			{
				isTreeGrabedBySawParent = true;
			}
	}

	void treeWasHooked(Transform tree)
	{
		isTreeHooked = true;
		this.tree = tree;
	}

	void treeWasUnhooked()
	{
		isTreeHooked = false;
	}

	/// <summary>
	/// If the saw is already running when it enters the zone, the tree is marked cut at once,
	/// without the grab condition that sawIsOn checks.
	/// </summary>
	void sawEnterTreeZone(Transform tree)
	{
		isSawInTreeZone = true;
		this.tree = tree;
		if (isSawRotating)
		{
			isTreeCuted = true;
		}
	}

	/// <summary>
	/// Leaving the saw zone clears the tree reference and both the grab and cut flags, even if that
	/// tree is hooked.
	/// </summary>
	void sawLeaveTreeZone()
	{
		isSawInTreeZone = false;
		tree = null;
		isTreeGrabedBySawParent = false;
		isTreeCuted = false;

	}

	void treeWasEnterPlacingZone(Transform tree)
	{
		isTreeInPlaceZone = true;
		this.tree = tree;
	}

	void treeWasOutPlacingZone()
	{
		isTreeInPlaceZone = false;
	}

	void treeInHookZone(Transform tree)
	{
		isTreeInHookZone = true;
		this.tree = tree;
	}

	/// <summary>
	/// A hooked log stays the current tree after it leaves the hook zone, so a later minimum event
	/// can still release it.
	/// </summary>
	void treeOutHookZone()
	{
		isTreeInHookZone = false;
		if (!isTreeHooked)
		{
			tree = null;
		}
	}

	/// <summary>
	/// Replaces the falling tree with a log prefab at the same position and rotation, then destroys
	/// the tree's GameObject.
	/// </summary>
	void treeIsFalling(Transform tree)
	{
		Instantiate(logPrefub, tree.position, tree.rotation);
		Destroy(tree.gameObject);
	}

	/// <summary>
	/// Lets the log fall under gravity for two seconds, then makes it kinematic again, unless it
	/// was destroyed during the wait.
	/// </summary>
	public IEnumerator cr_LogPhysics(Transform log)
	{
		Rigidbody rb = log.GetComponent<Rigidbody>();
		rb.useGravity = true;
		rb.isKinematic = false;
		yield return new WaitForSeconds(2);
		if (log)
		{
			rb.useGravity = false;
			rb.isKinematic = true;
			// Clears the reference only if no other tree was assigned during the wait.
			if (tree == log)
			{
				tree = null;
			}
		}
	}
	
	/// <summary>
	/// Unlike cr_LogPhysics, this leaves the tree dynamic with no timer to freeze it again.
	/// </summary>
	public void TreePhysics(Transform tree)
	{
		Rigidbody rb = tree.GetComponent<Rigidbody>();
		rb.useGravity = true;
		rb.isKinematic = false;
	}

	/// <summary>
	/// Stores the level number on this persistent object before loading the scene, so the value
	/// survives the load.
	/// </summary>
	public void LoadMission(int missionNumber)
	{
		currentLevel = missionNumber;
		SceneManager.LoadScene("game");
	}
    /// <summary>
    /// Adds an editor context-menu action that deletes all saved PlayerPrefs keys.
    /// </summary>
    [ContextMenu("ClearPrefs")]
    public void ClearPrefs()
    {
        PlayerPrefs.DeleteAll();
    }
}
