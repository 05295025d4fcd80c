/*
 * Fails the level when this object touches or enters anything tagged ground or paani: it marks the
 * level uncleared and loads scene 2.
 */
using UnityEngine;

public class CargoCheck : MonoBehaviour {

	void OnCollisionEnter (Collision col) {
	
		if (col.gameObject.tag == "ground" || col.gameObject.tag == "paani") {
			Utilz.ins.isCurrLevelCleared=false;
			Application.LoadLevel(2);
		}
	}

	void OnTriggerEnter(Collider col){
		if (col.gameObject.tag == "ground" || col.gameObject.tag == "paani") {
			Utilz.ins.isCurrLevelCleared=false;
			Application.LoadLevel(2);
		}
	}
}
