/*
 * Each time it is enabled, copies its distance, height and target car into the assigned
 * RCCCarCamera.
 */
using UnityEngine;

public class CarCamerSettings : MonoBehaviour
{
    public float distance;
    public float height;
    public Transform car;

    public RCCCarCamera RCCCam;
    void OnEnable()
    {
        RCCCam.distance = distance;
        RCCCam.height = height;
        RCCCam.playerCar = car;
    }
}
