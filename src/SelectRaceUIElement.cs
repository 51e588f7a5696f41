/*
 * A race button that looks up its own child references whenever it is enabled. On click it stores
 * its id as the current level and loads the game scene through the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectRaceUIElement : MonoBehaviour
{
	public int id;
	public Image image;
	public Button selectButton;
	public GameObject levelIdTextGO;
	public Text levelIdText;

	void Start()
	{
		// OnEnable runs before Start, so FillData has already set selectButton when this listener
		// is added.
		selectButton.onClick.AddListener(()=>{
			GameLogicState.Instance.currentLevel = id;
			if(MenuController.instance)
			MenuController.instance.LoadScene("game");
		});
	}

	void OnEnable()
	{
		FillData();
	}

	[ContextMenu("FillData")]
	public void FillData()
	{
		image = transform.GetChild(1).GetChild(0).GetComponent<Image>();
		selectButton = GetComponent<Button>();
		// Takes the first Text found on this object or its children.
		levelIdText = GetComponentInChildren<Text>();
		levelIdTextGO = levelIdText.gameObject;
	}
}
