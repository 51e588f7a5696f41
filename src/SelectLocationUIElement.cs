/*
 * A location entry whose lock state toggles its button and lock image. A click stores its id and
 * opens that location's race menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectLocationUIElement : MonoBehaviour
{
	public int id;
	public Text nameText;
	public Button selectButton;
	public GameObject lockImageGO;
	public Image locationImage;

	public void SetLock(bool value)
	{
		// Locked means the button is not clickable and the lock image is shown.
		selectButton.interactable = !value;
		lockImageGO.SetActive(value);
	}

	void Start()
	{
		selectButton.onClick.AddListener(()=>{
			GameLogicState.Instance.currentLevel = id;
			MenuController.instance.ShowShowSelectRaceMenu(id);
		});
	}
}
