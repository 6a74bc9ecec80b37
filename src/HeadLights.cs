/*
 * Cycles a set of lights through off, near and far modes and shows the one indicator object that
 * matches the current mode. OnEnable sets the state to FAR and then calls ChangeLight, so each
 * enable starts with the lights off.
 */
using UnityEngine;

public class HeadLights : MonoBehaviour {

	public Light[] lights;
	public enum LightStates {OFF, NEAR, FAR};

	public GameObject lightOff;
	public GameObject lightNear;
	public GameObject lightFar;

	public LightStates lightState;

	void OnEnable(){
		lightState = LightStates.FAR;
		ChangeLight ();
	}

	/// <summary>
	/// Each call moves one step, OFF to NEAR to FAR to OFF. For example, leaving NEAR sets range
	/// 50, intensity 8 and flare brightness 0.6. Every light needs a LensFlare component.
	/// </summary>
	public void ChangeLight(){
				if (lightState == LightStates.OFF){
						lightState = LightStates.NEAR;
						ShowSprite (lightNear);
						foreach (Light light in lights) {
								light.range = 30;		
								light.intensity = 3;
								light.GetComponent<LensFlare> ().brightness = 0.4f;
								light.enabled = true;
								light.GetComponent<LensFlare> ().enabled = true;
								}
				} else if (lightState == LightStates.NEAR) {
						lightState = LightStates.FAR;
						ShowSprite (lightFar);
						foreach (Light light in lights) {
								light.range = 50;		
								light.intensity = 8;
								light.GetComponent<LensFlare> ().brightness = 0.6f;			
								light.enabled = true;
								light.GetComponent<LensFlare> ().enabled = true;
						}
				} else if (lightState == LightStates.FAR) {
						lightState = LightStates.OFF;
						ShowSprite (lightOff);
						foreach (Light light in lights) {
								light.enabled = false;
								light.GetComponent<LensFlare> ().enabled = false;
						}
				}
		}

	/// <summary>
	/// Hides all three indicators first, so only the chosen one stays active.
	/// </summary>
	void ShowSprite(GameObject spriteGO){
		lightOff.SetActive (false);
		lightNear.SetActive (false);
		lightFar.SetActive (false);
		spriteGO.SetActive (true);
	}
}
