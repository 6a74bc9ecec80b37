/*
 * Sets GameMaster.inSnow while a collider tagged head is inside this trigger; leaving any such
 * trigger clears it, even if another one still overlaps.
 */
using UnityEngine;
using Assets.Source.Masters;

public class SnowTrigger : MonoBehaviour {

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "head")
            GameMaster.instance.inSnow = true;
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "head")
            GameMaster.instance.inSnow = false;
    }
}
