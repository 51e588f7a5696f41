/*
 * Runs one mission made of ordered MissionStep children. StartMission spawns the chosen car at
 * carStartPosition, enables every step object and activates the first step. Each finished step
 * calls MissionProgress, which activates the next step or raises MissionComplited after the last
 * one.
 */
using System.Collections.Generic;
using UnityEngine;
public class Mission : MonoBehaviour
{
    public MultiMissionController missions;
    public MissionStep[] missionSteps;

    public int currentStep;

    // Объекты которые будут включены на время миссии
    public List<GameObject> objectsToEnable;

    // Тип машины для миссии
    public CarManager.CarType carForMission;
    // Место спавна машины для миссии
    public Transform carStartPosition;

    private void Init()
    {
        GMHZ_Show.Instance.ShowNow();

        missions = transform.parent.GetComponent<MultiMissionController>();
        
        // The car is changed before it is looked up and moved, so the position applies to the car
        // the mission uses.
        CarManager.Instance.ChangeCar(carForMission);
        GameObject car = CarManager.Instance.GetCarByType(carForMission);
        car.transform.position = carStartPosition.position;
        car.transform.rotation = carStartPosition.rotation;

        // These objects are switched off here and back on in StartMission, so each start takes
        // them through a disable and re-enable.
        foreach (GameObject obj in objectsToEnable)
        {
            obj.SetActive(false);
        }

        // An empty array is filled from direct children in hierarchy order. Children without a
        // MissionStep are left out.
        if(missionSteps.Length == 0)
        {
            missionSteps = new MissionStep[transform.childCount];

            for (int i = 0; i < transform.childCount; i++)
            {
                missionSteps[i] = transform.GetChild(i).GetComponent<MissionStep>();
            }
            missionSteps = System.Array.FindAll(missionSteps, step => step != null);
        }

        GUIManager.Instance.ShowMissionDescription();

    }

    public void StartMission()
    {
        
        Init();

        foreach (GameObject obj in objectsToEnable)
        {
            obj.SetActive(true);
        }

        foreach (MissionStep step in missionSteps)
        {
            step.gameObject.SetActive(true);
        }

        // A mission with no steps completes at once.
        if (missionSteps.Length == 0)
        {
            ActionsManager.MissionComplited();
        }
        else if (missionSteps.Length > 0)
        {
            currentStep = 0;

            missionSteps[currentStep].SetActive();
        }

    }

    public void MissionProgress()
    {
        currentStep++;

        // Example: with three steps, the third finish moves currentStep from 2 to 3, which is not
        // below the length, so the mission completes.
        if (currentStep >= missionSteps.Length)
        {
            ActionsManager.MissionComplited();
        }
        else
        {
            Debug.Log("Current mission step: " + currentStep);
            missionSteps[currentStep].SetActive();
        }
        
    }
}
