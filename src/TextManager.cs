/*
 * Holds one mission text list per level and returns the one for GameLogicState.currentLevel.
 */
using UnityEngine;

public class TextManager : MonoBehaviour
{
	static TextManager _instance; 
	public static TextManager Instance
	{
		get
		{
			// Searches the scene on every access rather than reusing the stored instance.
			_instance = FindObjectOfType<TextManager>();
			return _instance;
		}
	}

	[SerializeField]
	TextList[] missionText;

	[SerializeField]
	public string[] sawTutorialText;

	public TextList GetMissionText()
	{
		// currentLevel must be a valid index into missionText.
		return missionText[GameLogicState.Instance.currentLevel];
	}
}

[System.Serializable]
public class TextList
{
	public string[] textPart;
}
