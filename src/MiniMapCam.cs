/*
 * After each frame's movement, follows the car's x, z and heading while keeping its own height and
 * tilt.
 */
using UnityEngine;

public class MiniMapCam : MonoBehaviour {
	void LateUpdate () {
		transform.position = new Vector3 (Acar.Instance.transform.position.x, transform.position.y, Acar.Instance.transform.position.z);
		transform.eulerAngles = new Vector3 (transform.eulerAngles.x, Acar.Instance.transform.eulerAngles.y, transform.eulerAngles.z);
	}
}
