using UnityEngine;

public class Log : MonoBehaviour {
	Rigidbody rigid;
	// Use this for initialization
	void Start () {
				rigid = GetComponent<Rigidbody> ();
				rigid.sleepThreshold = 0.1f;
		}
	
	// Update is called once per frame
	void Update () {
	}


}
