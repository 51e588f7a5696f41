using UnityEngine;

public class ScreenRatioScaler : MonoBehaviour {

	public enum ScaleBy
	{
		ScreenWidth,
		ScreenHeight
	}

	public ScaleBy screenSide;
	[Range(0,100)]
	public float percentages;

	RectTransform sizes;

	[ContextMenu("ApplyScale")]
	public void Scale()
	{
		Debug.Log(Screen.width);
		sizes  = GetComponent<RectTransform>();
		sizes.sizeDelta = new Vector2( Screen.width/100f*percentages, Screen.height/100f*percentages);
	}
}
