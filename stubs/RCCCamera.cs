// Stand-in for the car-camera asset's follow and orbit cameras: they hold what src/ sets and draw
// nothing.
using UnityEngine;

public class RCCCarCamera : MonoBehaviour
{
    public Transform playerCar;
    public float distance;
    public float height;
}

public class RCCCameraOrbit : MonoBehaviour
{
    public Transform target;

    public void Init()
    {
        Debug.Log("Orbit camera around " + (target ? target.name : "nothing"));
    }
}
