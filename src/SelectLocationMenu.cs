/*
 * Each time the menu is enabled, it fills every location element by index from GameLogicState's
 * locations and image arrays and leaves all of them unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectLocationMenu : MonoBehaviour
{
	public SelectLocationUIElement[] elements;

	void OnEnable()
	{
		UpdateInfo();
	}

	void UpdateInfo()
	{
		Debug.Log(elements.Length);
		for(int i = 0; i < elements.Length; i++)
		{
			// Both arrays must be at least as long as elements.
			elements[i].id= i;
			elements[i].nameText.text = GameLogicState.Instance.locations[i];
			elements[i].locationImage.sprite = GameLogicState.Instance.image[i];
			elements[i].SetLock(false);
		}
	}
}
