/*
 * Gives every TreeLogic below this object its own random uniform scale between minScale and
 * maxScale, for example 0.9 on all three axes.
 */
using UnityEngine;

public class TreeScaling : MonoBehaviour
{
    public float minScale = 0.75f;
    public float maxScale = 1.2f;

    // Use this for initialization
    void Start () {
        TreeLogic[] treeLogics = GetComponentsInChildren<TreeLogic>();

        foreach (TreeLogic t in treeLogics)
        {
            float scale = Random.Range(minScale, maxScale);

            t.transform.localScale = new Vector3(scale, scale, scale);
        }
    }
}
