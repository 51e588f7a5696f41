/*
 * A level-list button. On click it stores its id as the current level and loads the game through
 * the menu's loading screen, or through GameLogicState.LoadMission when no menu exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
	public int id = -1;

	public void Init()
	{
		GetComponent<Button>().onClick.AddListener(()=>{
			// id is read at click time, so ids assigned later by UnlockLevels still apply.
			GameLogicState.Instance.currentLevel = id;
			if(MenuController.instance)
				MenuController.instance.LoadScene("game");
			else
			GameLogicState.Instance.LoadMission(id);
		});
	}

	void Start ()
	{
		Init();
	}
}
