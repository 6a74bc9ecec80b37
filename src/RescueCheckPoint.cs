/*
 * When a collider tagged Player enters this trigger, calls RescueMaster.AddPlayerPosintion.
 */
using Assets.Source.Masters;
using UnityEngine;

public class RescueCheckPoint : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            RescueMaster.instance.AddPlayerPosintion();
        }
    }
}
