/*
 * Marks a log that can be hooked: it reports the arm entering and leaving its trigger. When
 * isNeedFallOnStart is set, it drops under gravity for 1.5 seconds and then freezes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody), typeof(BoxCollider))]

public class LogLogic : MonoBehaviour
{
    Collider logCollider;
    Rigidbody rb;
    public bool isNeedFallOnStart;

    private void Start()
    {
        if (isNeedFallOnStart)
        {
            logCollider = GetComponent<Collider>();

            rb = GetComponent<Rigidbody>();
            rb.isKinematic = false;
            rb.useGravity = true;
            StartCoroutine(cr_stopFaling());
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Arm"))
        {
            ActionsManager.TreeInHookZone.Invoke(transform);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Arm"))
        {
            ActionsManager.TreeOutHookZone();
        }
    }


    /// <summary>
    /// Making the body kinematic with gravity off holds it where it is after the fall.
    /// </summary>
    IEnumerator cr_stopFaling()
    {
        yield return new WaitForSeconds(1.5f);
        rb.isKinematic = true;
        rb.useGravity = false;
    }
}
