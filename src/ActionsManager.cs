/*
 * A global event hub: every field is a public static delegate that other components raise directly
 * or subscribe to with += and -=. Each event except NeedLoadLevel starts with a handler that only
 * writes a log line, so raising it with no other subscribers still runs. The fields are static, so
 * handlers outlive scenes and objects; that is why subscribers here remove themselves in
 * OnDisable. Assigning with = instead of += would drop every handler already attached, including
 * the logging one.
 */
using System;
using UnityEngine;

public class ActionsManager : MonoBehaviour
{

    /// <summary>
    /// Has no default handler, so it stays null until something subscribes to it.
    /// </summary>
    public static Action<int> NeedLoadLevel;
    public static Action<string> SawIsOn = (bladeName) => { Debug.Log("Saw" + bladeName + " was on"); };
    public static Action<string> SawIsOff = (bladeName) => { Debug.Log("Saw" + bladeName + " was off"); };

    /// <summary>
    /// Raised with a part name and its transform. The LogHolder listeners ignore both arguments and
    /// react to any part reaching the limit.
    /// </summary>
    public static Action<string, Transform> OnAngleMin = (partName, partTr) => { Debug.Log("Part " + partName + " reach min angle"); };
    public static Action<string, Transform> OnAngleMax = (partName, partTr) => { Debug.Log("Part " + partName + " reach max angle"); };

    public static Action CarInDirtZone = () => { Debug.Log("Car in dirt zone"); };

    public static Action<Transform> TreeInSawZone = (tree) => { Debug.Log("Tree in saw zone"); };
    public static Action TreeOutSawZone = () => { Debug.Log("Tree leave saw zone"); };

    public static Action<Transform> TreeInHookZone = (tree) => { Debug.Log("Tree in hook zone"); };
    public static Action TreeOutHookZone = () => { Debug.Log("Tree out hook zone"); };

    public static Action<Transform> TreeInPlaceZone = (tree) => { Debug.Log("Tree now in correct zone"); };
    public static Action TreeOutPlaceZone = () => { Debug.Log("Tree now leave correct zone"); };

    public static Action<Transform> TreeWasHooked = (tree) => { Debug.Log("Tree was hooked"); };
    public static Action TreeWasUnhooked = () => { Debug.Log("Tree was unhooked"); };

    /// <summary>
    /// The default handler reads tree.gameObject.name, so callers must pass a live transform.
    /// </summary>
    public static Action<Transform> TreeFallAfterCutting = (tree) => { Debug.Log("Tree " + tree.gameObject.name + " fall after cutting"); };

    /// <summary>
    /// The zone name lets each listener filter for its own drop zone.
    /// </summary>
    public static Action<Transform, string> TreeWasPlacedInCorrectZone = (tree, ZoneName) => { Debug.Log("Tree " + tree.gameObject.name + " was placed in " + ZoneName); };

    public static Action<string> TreeWasGrabbed = (ZoneName) => { Debug.Log("Tree was grabed from correct zone [ " + ZoneName + " ], with logholder"); };

    public static Action<string> FinishReached = (zone) => { Debug.Log("Finish " + zone + " reached"); };

    public static Action GameWasPaused = () => { Debug.Log("Game was paused"); };
    public static Action GameWasResumed = () => { Debug.Log("Game was resumed"); };

    public static Action NearTheTree = () => { Debug.Log("Car near the tree"); };
    public static Action ChangeModeToWork = () => { Debug.Log("Change mode to work mode"); };
    public static Action ChangeCamera = () => { Debug.Log("Change camera"); };
    public static Action TreeWasGrbbedInTutorialMode = () => { Debug.Log("Tree was grabbed in tutorial mode"); };
    public static Action PlayerOnSawTutorialMode = () => { Debug.Log("Tree was ungrabbed in tutorial mode"); };
    public static Action ClampsWasRelesed = () => { Debug.Log("Tree was relesed"); };

    public static Action MissionComplited = () => { Debug.Log("Mission complited"); };
    public static Action AllMissionComplited = () => { Debug.Log("All missions complited"); };
    public static Action MissionFailed = () => { Debug.Log("Mission was failed!"); };
    public static Action MissionStart = () => { Debug.Log("Mission start!"); };

    public static Action<CarManager.CarType> CarChanged = (CarManager.CarType carType) => { Debug.Log("Car was changed!"); };


}
