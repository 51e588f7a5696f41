/*
 * Logs the Image's minimum width and height from the context menu; Start overwrites the image
 * field with this object's own Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetImageSize : MonoBehaviour
{
    public Image image;

	// Use this for initialization
	void Start () {
        image = GetComponent<Image>();
    }

    [ContextMenu("Get image")]
    public void GetIMGSize()
    {
        Debug.Log("Image W: " + image.minWidth + " H: " + image.minHeight);
    }
}
