/*
 * Keeps this object at its starting offset from the main camera, so it follows the camera's
 * position but not its rotation.
 */
using UnityEngine;

public class MySkybo : MonoBehaviour {
	private Transform _target;
	private Vector3 _delta;
	
	void Awake () 
	{
		_target = Camera.main.transform;
		_delta = _target.position - transform.position; 
	}

	void Update () {
		transform.position = _target.position - _delta;
	}
}
