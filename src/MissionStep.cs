/*
 * Counts progress for one mission step. Every step object subscribes to the tree, finish and hook
 * events while enabled. Mission enables them all at once, so the isActive flag decides which step
 * actually counts. Each handler checks its own stepType, and for FillZone and ReachPoint also the
 * zone name, then decrements repeatToFinish. The setter finishes the step at zero and asks the
 * mission to advance, and SetActive points the map marker and navigation arrow at the step's
 * target.
 */
using UnityEngine;
using System;

public class MissionStep : MonoBehaviour
{
    [SerializeField] int _repeatToFinish;
    [Header("On step start")]
    public GameObject[] onStartTurnOn;
    public GameObject[] onStartTurnOff;
    [Header("On step finish")]
    public GameObject[] onFinishTurnOn;
    public GameObject[] onFinishTurnOff;

    public string zoneName;

    // Когда шаг активен, его обработчики засчитывают прогресс
    public bool isActive;

    public Mission mission;

    // Задание для шага
    public MissionType stepType;

    public enum MissionType { CutTrees, ReachPoint, FillZone, GrabLog }

    // Позиция на карте, если "ReachPoint"
    public Transform mapPosition;

    // Сколько раз выполнить задание
    public int repeatToFinish
    {
        get { return _repeatToFinish; }
        set {
            _repeatToFinish = value;

            // Only an exact zero finishes the step, and isActive is cleared here so later events
            // no longer decrement. Example: starting at 3, three matching events give 2, 1 and 0,
            // and the third one finishes the step.
            if(_repeatToFinish == 0)
            {
                if (onFinishTurnOn.Length > 0)
                {
                    foreach (GameObject obj in onFinishTurnOn)
                    {
                        obj.SetActive(true);
                    }
                }

                if (onFinishTurnOff.Length > 0)
                {
                    foreach (GameObject obj in onFinishTurnOff)
                    {
                        obj.SetActive(false);
                    }
                }

                // The next step is activated on the next frame, so it does not count this event too.
                mission.Invoke("MissionProgress", 0);
                this.isActive = false;
            }
        }
    }

    private void OnEnable()
    {
        // Falls back to the parent object's Mission when none is set in the inspector.
        if(mission == null)
        {
            mission = transform.parent.GetComponent<Mission>();
        }

        Subscribe();
    }

    private void OnDisable()
    {
        Unsubscribe();
    }

    private void Subscribe()
    {
        ActionsManager.TreeWasPlacedInCorrectZone += ProgressFillZone;
        ActionsManager.FinishReached += ProgressReachPoint;
        ActionsManager.TreeFallAfterCutting += ProgressCutTres;
        ActionsManager.TreeWasHooked += TreeWasHooked;
    }

    private void Unsubscribe()
    {
        ActionsManager.TreeWasPlacedInCorrectZone -= ProgressFillZone;
        ActionsManager.FinishReached -= ProgressReachPoint;
        ActionsManager.TreeFallAfterCutting -= ProgressCutTres;
        ActionsManager.TreeWasHooked -= TreeWasHooked;
    }

    // Активировать шаг
    public void SetActive()
    {
        isActive = true;

        if (onStartTurnOn.Length > 0)
        {
            foreach (GameObject obj in onStartTurnOn)
            {
                obj.SetActive(true);
            }
        }

        if (onStartTurnOff.Length > 0)
        {
            foreach (GameObject obj in onStartTurnOff)
            {
                obj.SetActive(false);
            }
        }

        // Обновим позицию цели на карте
        if (mapPosition != null )
        {
            GUIManager.Instance.UpdateMissionMapPosition(mapPosition.position);
        }

        // Сменим объект за которым следит стрелка выбора
        if(stepType == MissionType.ReachPoint)
        {
            NavigationArrow.Instance.targetPos = mapPosition;
            GUIManager.Instance.ShowNavigationArrow();
        }
        else
        {
            NavigationArrow.Instance.targetPos = null;
            GUIManager.Instance.HideNavigationArrow();
        }
    }

    public void ProgressCutTres(Transform tr)
    {
        if (isActive && stepType.Equals(MissionType.CutTrees))
        {
            repeatToFinish--;
        }
    }

    public void TreeWasHooked(Transform tr)
    {
        // Counts any hooked tree; the zone name plays no part.
        if (stepType.Equals(MissionType.GrabLog) && isActive)
        {
            repeatToFinish--;
        }
    }

    public void ProgressReachPoint(string ZoneName)
    {
        // FinishReached carries the PositionFinish zone name, which is matched against this step's
        // zoneName.
        if (ZoneName.Equals(zoneName) && isActive && stepType.Equals(MissionType.ReachPoint))
        {
            repeatToFinish--;
        }
    }

    public void ProgressFillZone(Transform tr, string ZoneName)
    {
        // ZoneName comes from the LogHolder that saw the drop, so only deliveries to this step's
        // zone count.
        if (ZoneName.Equals(zoneName) && isActive && stepType.Equals(MissionType.FillZone))
        {
            repeatToFinish--;
        }
    }

}
