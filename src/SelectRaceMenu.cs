/*
 * Lists race buttons taken from the container's children. On every enable, it unlocks those whose
 * index is at most GameLogicState.maxLevelAllowed.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectRaceMenu : MonoBehaviour
{
	public Image mapImage;
	public Transform selectRaceButtonsContainer;
	SelectRaceUIElement[] elements;

	public Sprite unlockLevelImage;
	public Sprite lockLevelImage;

	void Awake()
	{
		// Elements follow child order; a child without SelectRaceUIElement leaves a null slot.
		elements = new SelectRaceUIElement[selectRaceButtonsContainer.childCount];
		for(int i = 0; i < selectRaceButtonsContainer.childCount; i ++)
		{
			elements[i] = selectRaceButtonsContainer.GetChild(i).GetComponent<SelectRaceUIElement>();
		}
	}

	void OnEnable()
	{
		UpdateInfo();
	}

	void UpdateInfo()
	{
		int maxAllowed = GameLogicState.Instance.maxLevelAllowed;
		for(int i = 0; i < elements.Length; i++)
		{
			elements[i].id = i;
			// Example: a maxLevelAllowed of 2 unlocks elements 0, 1 and 2. Unlocking turns the
			// image under the second child white and hides the third child; locked entries only
			// lose interactivity.
			if(i <= maxAllowed)
			{
				
				elements[i].GetComponent<Button>().interactable = true;
				elements[i].transform.GetChild(1).GetChild(0).GetComponent<Image>().color = Color.white;
				elements[i].transform.GetChild(2).gameObject.SetActive(false);
			}
			else
			{
				
				elements[i].GetComponent<Button>().interactable = false;
			}
		}
	}
}
