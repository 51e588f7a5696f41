/*
 * Gives a standing tree its saw triggers and the tutorial proximity check. It raises TreeInSawZone
 * and TreeOutSawZone when a Saw-tagged collider enters or leaves.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody), typeof(BoxCollider))]

public class TreeLogic : MonoBehaviour
{
    Collider treeCollider;

    void Start()
    {
        treeCollider = GetComponent<Collider>();
    }

    private void Update()
    {
        // Each frame while the tutorial is unfinished and at step 0, coming within 10 units of the
        // current car raises NearTheTree. The check stops once currentStep leaves 0.
        if(SawTutorialController.isTutorial() && SawTutorialController.currentStep == 0)
        {
            if (Vector3.Distance(transform.position, CarManager.Instance.GetCarByType(CarManager.Instance.currentCarSelected).transform.position) <= 10)
            {
                ActionsManager.NearTheTree();
            }
        }


    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Saw"))
        {
            ActionsManager.TreeInSawZone.Invoke(transform);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Saw"))
        {
            ActionsManager.TreeOutSawZone.Invoke();
        }
    }
}
