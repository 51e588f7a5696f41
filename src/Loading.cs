/*
 * Starts loading the scene named in GameLogicState.loadSceneName asynchronously and shows its
 * progress on a slider every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
	public Slider loadingSlider;
	AsyncOperation asyncO;
	void Start ()
	{
		asyncO = SceneManager.LoadSceneAsync(GameLogicState.Instance.loadSceneName);
	}

	void Update ()
	{
		loadingSlider.value = asyncO.progress;
	}
}
