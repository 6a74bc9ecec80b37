/*
 * Plays the horn sound for as long as a pointer is held on this object. The pointer events only
 * set a flag, and Update starts or stops the AudioSource on the same object to match.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HornButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	Button hornBtn;
	AudioSource hornSound;
	bool playSound;

	void OnEnable(){
		playSound = false;

		hornSound = GetComponent<AudioSource>(); 
	}

	public void OnPointerDown(PointerEventData eventData) {
		playSound = true;
		}

	public void OnPointerUp(PointerEventData eventData) {
		playSound = false;
		}

	void Update(){
		if (playSound) {
			if (!hornSound.isPlaying){
				hornSound.Play (); 
			}
			} else {
				hornSound.Stop();
		}
		}
}
