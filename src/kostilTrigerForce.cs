/*
 * Sets UIMaster.kostilActivate when a collider tagged kostil enters this trigger, and clears it
 * when such a collider leaves.
 */
using Assets.Source.Masters;
using UnityEngine;

public class kostilTrigerForce : MonoBehaviour
{
    public UIMaster Master;

	private void OnTriggerEnter(Collider other)
	{
        if (other.tag == "kostil")
            Master.kostilActivate = true;   
    }

	private void OnTriggerExit(Collider other)
	{
        if (other.tag == "kostil")
            Master.kostilActivate = false;
    }
}
