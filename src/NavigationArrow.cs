/*
 * Keeps this object turned toward targetPos each frame. MissionStep sets the target, and a null
 * target leaves the arrow's rotation where it was.
 */
using UnityEngine;

public class NavigationArrow : MonoBehaviour
{
    static NavigationArrow _instance;
    public static NavigationArrow Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<NavigationArrow>();
            }

            return _instance;
        }
    }

    public Transform targetPos;

    private void Update()
    {
        if(targetPos != null)
        {
            transform.LookAt(targetPos);
        }
    }
}
