/*
 * Damps sudden velocity jumps on SelfRigidbody. Each loop samples the velocity, waits one physics
 * step, and compares the sample with the velocity left after the previous check. When the change
 * exceeds RangeLimitChange, it replaces the velocity with a scaled-down copy of the old one.
 */
using Assets.Source.Masters;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class kostilBody : MonoBehaviour
{
    public Rigidbody SelfRigidbody;

    public Vector3 curentVelosVector3 = new Vector3();
    /// <summary>
    /// Starts at zero, so a body already moving faster than RangeLimitChange is slowed on the first
    /// check.
    /// </summary>
    public Vector3 oldVelosVector3 = new Vector3();
    /// <summary>
    /// With the defaults, a change of 0.7 (between 0.5 and 1.0) sets the velocity to the old value
    /// × 0.9, and a change of 1.2 sets it to the old value × 0.81.
    /// </summary>
    public float RangeLimitChange = 0.5f;
    public float downChange = 0.9f;

    private void OnEnable()
    {
        StartCoroutine(LimitVelocityChange());
    }

    IEnumerator LimitVelocityChange()
    {
        while (true)
        {
            curentVelosVector3 = SelfRigidbody.velocity;

            yield return new WaitForFixedUpdate();

            var velocityDelta = Vector3.Distance(oldVelosVector3, curentVelosVector3);
            if (velocityDelta > RangeLimitChange)
            {
                if (velocityDelta < RangeLimitChange * 2)
                {
                    SelfRigidbody.velocity = new Vector3(oldVelosVector3.x * downChange, oldVelosVector3.y * downChange, oldVelosVector3.z * downChange);
                }
                else
                {
                    SelfRigidbody.velocity = new Vector3(oldVelosVector3.x * downChange * downChange, oldVelosVector3.y * downChange * downChange, oldVelosVector3.z * downChange * downChange);
                }
            }
            // Stored after any correction, so the next comparison measures change from the damped
            // value.
            oldVelosVector3 = SelfRigidbody.velocity;
            // This second wait means a check runs only every other physics step.
            yield return new WaitForFixedUpdate();
        }
    }
}
