/*
 * Each frame this turns the object in local space to face along the direction from target to
 * itself, plus the position offset.
 */
using UnityEngine;

public class RearLookAt : MonoBehaviour {

	public Transform target;
	public Vector3 position;

	// Update is called once per frame
	void Update () {
		Vector3 targetDirection = transform.localPosition - target.localPosition;
		Quaternion newRotation = Quaternion.LookRotation (targetDirection + position); 
		transform.localRotation = newRotation;
	}
}
