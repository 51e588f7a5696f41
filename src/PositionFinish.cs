/*
 * Reports zoneName through FinishReached when the Player-tagged object enters, then hides itself
 * so it fires once.
 */
using UnityEngine;

public class PositionFinish : MonoBehaviour
{
    //Имя финишной зоны
    public string zoneName;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            ActionsManager.FinishReached(zoneName);
            gameObject.SetActive(false);
        }
    }
}
