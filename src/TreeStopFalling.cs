/*
 * Freezes a cut tree two seconds after this trigger touches Terrain, then raises
 * TreeFallAfterCutting with that tree. That event counts for CutTrees steps and ends the saw
 * tutorial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class TreeStopFalling : MonoBehaviour
{
    public TreeLogic tree;

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Terrain"))
        {
            StartCoroutine(cr_StopFalling());
            // Disabling the collider keeps further terrain contacts from starting more timers.
            GetComponent<Collider>().enabled = false;
        }
    }

    IEnumerator cr_StopFalling()
    {
        yield return new WaitForSeconds(2);
        tree.GetComponent<Rigidbody>().isKinematic = true;
        tree.GetComponent<Rigidbody>().useGravity = false;
        ActionsManager.TreeFallAfterCutting.Invoke(tree.transform);
    }

}
