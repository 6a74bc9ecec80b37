/*
 * Plays a sound each time a Cargo object enters. While GameMaster's loadLogs flag is set, it calls
 * AddLog on each entry and RemoveLog on each exit.
 */
using UnityEngine;
using Assets.Source.Masters;

public class LogsLoadTrigger : MonoBehaviour {

		public AudioClip fallSound;
		AudioSource source;

		// Use this for initialization
		void Start () {
				source = gameObject.AddComponent<AudioSource>();
		}

		void OnTriggerEnter(Collider other){
				if (other.tag == "Cargo") {						
						source.PlayOneShot(fallSound);
								if (GameMaster.instance.loadLogs) {
										GameMaster.instance.AddLog ();				
								}
				}
		}

		void OnTriggerExit(Collider other){
				if (other.tag == "Cargo") {
						if (GameMaster.instance.loadLogs){
							GameMaster.instance.RemoveLog();
					}
				}
		}
}
