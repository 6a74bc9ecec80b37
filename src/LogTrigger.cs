/*
 * Cargo-tagged objects inside this trigger become its children; leaving moves them under the
 * player car's parent.
 */
using UnityEngine;

public class LogTrigger : MonoBehaviour {

	void OnTriggerEnter(Collider other){
				if (other.tag == "Cargo") {
						other.transform.parent = transform;
				}

		}

	void OnTriggerExit(Collider other){
		if (other.tag == "Cargo") {
						other.transform.parent = Assets.Source.Masters.GameMaster.instance.playerCarGO.transform.parent;
				}
		}
}
