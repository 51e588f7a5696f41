/*
 * Keeps the list of selectable machines keyed by CarType. On the CarChanged event it leaves only
 * the chosen machine active and points the main camera's follow and orbit components at it. Other
 * code reads currentCarSelected and calls GetCarByType to reach the matching GameObject. Access
 * goes through a static instance that is looked up on first use.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class CarManager : MonoBehaviour
{
    private static CarManager _instance;

    public CarType currentCarSelected;

    public List<Car> cars;

    public enum CarType
    {
        Skidder_Tigercat_635G,
        Forwarder_584HD,
        Feller_Buncher_X870D,
        Tigercat_880D_logger,
        Logset_6HP_GT,
		Track
    }

    public static CarManager Instance
    {
        get
        {
            // The first read searches the scene for a CarManager, caches it and calls Init on it.
            if (_instance == null)
            {
                _instance = FindObjectOfType<CarManager>();
                _instance.Init();
            }
            return _instance;
        }
    }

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
        ActionsManager.CarChanged += ChangeCar;
    }

    void Unsubscribe()
    {
        ActionsManager.CarChanged -= ChangeCar;
    }
    
    public void Init()
    {    
    }

    // Use this for initialization
    void Start()
    {
        if (_instance == null)
        {
            Init();
  
        }
    
    }

    /// <summary>
    /// Deactivates every listed car first, then activates each entry whose type matches. If two
    /// entries share a type, both end up active and the cameras target the later one. If none
    /// match, every car stays inactive and the cameras keep their old target.
    /// </summary>
    public void ChangeCar(CarType carType)
    {
        currentCarSelected = carType;
        // These GUI checks run after currentCarSelected is updated, so they see the new type. They
        // run before the car objects are switched.
        GUIManager.Instance.chechForSaw();
        GUIManager.Instance.checkForMovingParts();

        foreach (Car car in cars)
        {
            car.car.SetActive(false);
        }

        foreach (Car car in cars)
        {
            if (car.carType.Equals(carType))
            {
                car.car.SetActive(true);
                Camera.main.GetComponent<RCCCarCamera>().playerCar = car.car.transform;
                Camera.main.GetComponent<RCCCameraOrbit>().target = car.car.transform;
            }
        }
    }



    /// <summary>
    /// Returns the first entry whose type matches, or null when the list has no such type.
    /// </summary>
    public GameObject GetCarByType(CarType carType)
    {
        foreach (Car car in cars)
        {
            if (car.carType.Equals(carType))
            {
                return car.car;
            }
        }
        return null;
    }
}
[Serializable]
public class Car
{
    public CarManager.CarType carType;
    public GameObject car;
}
