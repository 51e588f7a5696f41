/*
 * Sizes this RectTransform as a square whose side is a percentage of the screen width or height.
 * It runs when Scale is called or from the context menu.
 */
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
		// Both dimensions are the percentage of the chosen screen side.
		float side = screenSide == ScaleBy.ScreenWidth ? Screen.width : Screen.height;
		// Example: a screen width of 1920 at 10 percent gives 192 by 192.
		sizes.sizeDelta = new Vector2( side/100f*percentages, side/100f*percentages);
	}
}
