/*
 * Shows an upgrade level as a row of stage slots, plus stage and cost labels. Each slot has an
 * "on" child that is lit for stages below the current one.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradePanel : MonoBehaviour
{
	public GameObject[] offStages;
	GameObject[] onStages;
	public Text stageText;
	public Text costText;
	public int curStage = 1;

	/// <summary>
	/// Must run before SetStage, which indexes onStages.
	/// </summary>
	public void Init()
	{
		onStages = new GameObject[offStages.Length];
		
		for(int i = 0; i < onStages.Length; i ++)
		{
			onStages[i] = offStages[i].transform.GetChild(0).gameObject; 
		}		
	}

	public void SetStage(int stage)
	{
		curStage = stage;
		for(int i = 0; i < offStages.Length; i ++ )
		{
			// Example: stage 3 lights slots 0, 1 and 2; a stage beyond the slot count lights them
			// all.
			onStages[i].SetActive(i < stage);
		}

		// The denominator is fixed at 10 whatever the slot count.
		stageText.text = "Stage " + curStage + "/10"; 
	}

	public void AddStage()
	{
		SetStage(curStage+1);
	}

	public void SetUpgradeCostText(string cost)
	{
		costText.text = cost;
	}
}
