/*
 * Sets GameLogicState.maxLevelAllowed from the saved "OpenedLevels" value and applies it to the
 * child LevelButtons. It numbers them in hierarchy order and enables those up to that index.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockLevels : MonoBehaviour {
	public bool allLevelsUnlockaed = false;

	[ContextMenu("ClearSaveData")]
	public void ClearSaveFile()
	{
		// Removes every PlayerPrefs key, including the steering choice as well as level progress.
		PlayerPrefs.DeleteAll();
	}

	void Start () {
		
		if(PlayerPrefs.HasKey("OpenedLevels"))
		{
			
			GameLogicState.Instance.maxLevelAllowed = PlayerPrefs.GetInt("OpenedLevels");
		}
		else
		{
			
			// On a first run, level 0 is saved as opened.
			PlayerPrefs.SetInt("OpenedLevels",0);
			GameLogicState.Instance.maxLevelAllowed = 0;
		}
		LevelButton[] buttons = GetComponentsInChildren<LevelButton>();

		if(allLevelsUnlockaed)
		{
		// The unlock flag overrides saved progress with the last button index.
		GameLogicState.Instance.maxLevelAllowed = buttons.Length-1;
		}
		for(int i = 0; i < buttons.Length; i++)
		{

			
			buttons[i].id = i;
			if(i <= GameLogicState.Instance.maxLevelAllowed)
			{
				buttons[i].GetComponent<Button>().interactable = true;
				// Unlocked buttons have "TRACK" in their label replaced by "MISSION".
				buttons[i].transform.GetChild(0).GetComponent<Text>().text = buttons[i].transform.GetChild(0).GetComponent<Text>().text.Replace("TRACK","MISSION");
				buttons[i].transform.GetChild(1).GetChild(0).GetComponent<Image>().color = Color.white;
				buttons[i].transform.GetChild(2).gameObject.SetActive(false);
			}
			else
			{
				
				buttons[i].GetComponent<Button>().interactable = false;
			}
		}
	}
}
