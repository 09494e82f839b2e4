/*
 * Reports a level failure to GameManager when this object's collider enters a trigger tagged
 * FinishTrigger.
 */
using UnityEngine;


public class TrainEngine : MonoBehaviour {

	void OnCollisionEnter(Collision collision)
	{
	}
	void OnTriggerExit(Collider other) {
	

	}
	void OnTriggerEnter(Collider other) {
		if(other.tag=="FinishTrigger")
			{
				GameManager.instance.LevelFail();
			}
	}
	void OnTriggerStay(Collider other) {


	}
}
