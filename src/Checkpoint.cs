/*
 * Switches this object off the first time anything enters its trigger.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    private void OnTriggerEnter()
    {
        gameObject.SetActive(false);
    }
}
