/*
 * Turns off every collider under the listed objects when any moving part reaches its minimum
 * angle, and turns them back on when any part reaches its maximum. It does this by handling the
 * two angle events from ActionsManager, and only while the component is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
public class BoredersController : MonoBehaviour
{
    public List<Transform> ObjectsWithColliders;
    void OnEnable()
    {
        Subscribe();
    }

    void OnDisable()
    {
        Unsubscribe();
    }

    void Subscribe()
    {
        ActionsManager.OnAngleMin += DisableAllWalls;
        ActionsManager.OnAngleMax += EnableAllWalls;
    }

    void Unsubscribe()
    {
        ActionsManager.OnAngleMin -= DisableAllWalls;
        ActionsManager.OnAngleMax -= EnableAllWalls;
    }
    
    /// <summary>
    /// Goes through each listed object's whole hierarchy with GetComponentsInChildren, so colliders
    /// on nested children are included. The part name and transform from the event are ignored, so
    /// a minimum on any part affects all the walls.
    /// </summary>
    public void DisableAllWalls(string part, Transform tr)
    {
        foreach (Transform obj in ObjectsWithColliders)
        {
            Collider[] colliders = obj.GetComponentsInChildren<Collider>();
            foreach (Collider collider in colliders)
            {
                collider.enabled = false;
            }
        }
    }
    
    public void EnableAllWalls(string part, Transform tr)
    {
        foreach (Transform obj in ObjectsWithColliders)
        {
            Collider[] colliders = obj.GetComponentsInChildren<Collider>();
            foreach (Collider collider in colliders)
            {
                collider.enabled = true;
            }
        }
    }
}
