/*
 * Marks a drop zone and turns crane limit events into delivery and pickup events. Trigger enter
 * and exit track whether a tree with LogLogic and the machine arm are inside, and the arm flag is
 * mirrored into GameLogicState. Reaching a minimum angle while a tree is inside reports the hooked
 * tree as placed in zoneName. Reaching a maximum angle while the arm is inside and canGrabFromZone
 * is set reports a grab from zoneName.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]

public class LogHolder : MonoBehaviour
{
    Collider col;

    //имя зоны для счетчика стволов
    public string zoneName;

    //контролер логов
    public LogController logController;

    //разрешено ли захватывать ствол зажимом для перемещения
    public bool canGrabFromZone;

    //если ствол в зоне?
    public bool containTree;
    
    //если рука технкии в зоне?
    public bool armInZone;

    private void OnEnable()
    {
        Subscribe();
    }
    private void OnDisable()
    {
        Unsubscribe();
    }
    //Подписываемся на классикные делегаты
    private void Subscribe()
    {
        ActionsManager.OnAngleMin += DropLog;
        ActionsManager.OnAngleMax += GrabLog;
    }

    //Отписываемся от классических делегатов
    private void Unsubscribe()
    {
        ActionsManager.OnAngleMin -= DropLog;
        ActionsManager.OnAngleMax -= GrabLog;
    }

    private void Start()
    {
        col = GetComponent<Collider>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Tree") && other.GetComponent<LogLogic>())
        {
            ActionsManager.TreeInPlaceZone(other.transform);
            containTree = true;
        }
        if(other.CompareTag("Arm"))
        {
            // This flag is shared; with several zones, leaving any one of them clears it.
            GameLogicState.Instance.isArmInPlaceZone = true;
            armInZone = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Tree") && other.GetComponent<LogLogic>())
        {
            ActionsManager.TreeOutPlaceZone();
            containTree = false;
        }
        if (other.CompareTag("Arm"))
        {
            GameLogicState.Instance.isArmInPlaceZone = false;
            armInZone = false;
        }
    }

    // Сбросить лог
    private void DropLog(string part, Transform tr)
    {
        if (containTree)
        {
            Debug.Log("Tree was placed in correct zone! DEBUG");
            containTree = false;
            // Reports GameLogicState's hooked tree, not the collider that entered. containTree is
            // cleared first, so later limit events report nothing until a tree enters again.
            ActionsManager.TreeWasPlacedInCorrectZone(GameLogicState.Instance.tree, zoneName);
        }
    }

    // Захватить лог
    private void GrabLog(string part, Transform tr)
    {
        if (armInZone && canGrabFromZone)
        {
            ActionsManager.TreeWasGrabbed(zoneName);
        }
    }
}
