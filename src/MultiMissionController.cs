/*
 * Holds the missions and starts the one whose index is GameLogicState's currentLevel. Init runs
 * from whichever comes first, the Instance getter or Start, since both act only while _instance is
 * null.
 */
using UnityEngine;

public class MultiMissionController : MonoBehaviour
{
    private static MultiMissionController _instance;
    public static MultiMissionController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MultiMissionController>();
                _instance.Init();
            }

            return _instance;
        }
    }

    public Mission[] missions;

    // Use this for initialization
    void Start () {
        if (_instance == null)
        {
            _instance = FindObjectOfType<MultiMissionController>();
            _instance.Init();
        }
    }

    public void Init()
    {
        if(missions.Length == 0)
        {
            missions = GetComponentsInChildren<Mission>();
        }
        
        // currentLevel must be a valid index into missions.
        missions[GameLogicState.Instance.currentLevel].StartMission();
    }
}
