/*
 * Keeps a drop zone's row of log objects matched to the trees delivered and removed. On start,
 * only the first startAmount logs stay visible. When a tree is placed in the zone named zoneName,
 * the delivered tree is destroyed and the next hidden log is shown. When a tree is grabbed from
 * that zone, the last visible log is hidden and a fresh log is spawned on the current car's hook
 * point as the hooked tree in GameLogicState.
 */
using System.Collections.Generic;
using UnityEngine;

public class LogController : MonoBehaviour
{
    public List<Transform> logs;
    public GameObject logPrefub;

    // имя дропающей зоны
    public string zoneName;
    // количество логов которое заспавнено на старте
    public int startAmount;

    private void Subscribe()
    {
        ActionsManager.TreeWasPlacedInCorrectZone += ActivateNextLog;
        ActionsManager.TreeWasGrabbed += DeactivateLastLog;
    }

    private void Unsubscribe()
    {
        ActionsManager.TreeWasPlacedInCorrectZone -= ActivateNextLog;
        ActionsManager.TreeWasGrabbed -= DeactivateLastLog;
    }

    private void OnEnable()
    {
        Subscribe();
    }

    private void OnDisable()
    {
        Unsubscribe();
    }

    private void Start()
    {
        // Consumes startAmount as a counter, so after Start it is zero rather than the configured
        // value. Example: with five logs and startAmount 2, logs 0 and 1 stay active and logs 2 to
        // 4 are hidden.
        if(logs.Count != 0)
        {
            foreach (var log in logs)
            {
                if(startAmount != 0)
                {
                    startAmount--;
                    continue;
                }
                else
                {
                    log.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Активировать следующий дропаемый лог
    /// </summary>
    /// <param name="tree">Выгруженый лог</param>
    private void ActivateNextLog(Transform tree, string zone)
    {
        if (logs.Count != 0 && zone == zoneName)
        {
            // Shows the first hidden log in list order. If every log is already visible, nothing
            // changes and the delivered tree is not destroyed.
            foreach (var log in logs)
            {
                if (!log.gameObject.activeSelf)
                {
                    log.gameObject.SetActive(true);

                    Destroy(tree.gameObject);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Дективировать последний активный дропаемый лог
    /// </summary>
    /// <param name="zone">Имя зоны, из которой захвачен лог</param>
    private void DeactivateLastLog(string zone)
    {
        if(logs.Count != 0 && zone == zoneName)
        {
            // Walks from the end so the most recently shown log is the one hidden.
            for (var i = logs.Count - 1; i >= 0; i--)
            {
                if (logs[i].gameObject.activeSelf)
                {
                    logs[i].gameObject.SetActive(false);

                    var point = CarManager.Instance.GetCarByType(CarManager.Instance.currentCarSelected).GetComponent<Skidder_Tigercat>().hookedTreePosition;
                    // Parenting to hookedTreePosition makes the new log travel with the car, and
                    // isNeedFallOnStart false keeps LogLogic from switching on gravity.
                    GameObject newLog = Instantiate(logPrefub, point.position, Quaternion.AngleAxis(90,Vector3.up));
                    newLog.GetComponent<LogLogic>().isNeedFallOnStart = false;
                    newLog.transform.parent = point;
                   
                    GameLogicState.Instance.tree = newLog.transform;
                    GameLogicState.Instance.isTreeHooked = true;
                    break;

                }
            }
        }
    }

    [ContextMenu("logTest")]
    public void DeactivateLastLogTest()
    {
        var point = CarManager.Instance.GetCarByType(CarManager.Instance.currentCarSelected).GetComponent<Skidder_Tigercat>().hookedTreePosition;
        GameObject newLog = Instantiate(logPrefub, point.position, Quaternion.AngleAxis(90, Vector3.up));
        newLog.GetComponent<LogLogic>().isNeedFallOnStart = false;
        newLog.transform.parent = point;

        GameLogicState.Instance.tree = newLog.transform;
        GameLogicState.Instance.isTreeHooked = true;
    }
}
