using UnityEngine;
using System.Collections;

/// <summary>
/// Opens the close car view when its collider is clicked, moving the camera there and back.
/// </summary>
public class GarageView : MonoBehaviour {
	public GameObject BackButton;
	public Transform Cam, CarViewTransform, DefViewTransform;

	void OnMouseDown () {
		CarView ();
	}

	IEnumerator ChangeTransform () {
		// The collider is off in the car view and back on after DefView.
		Transform to = collider.enabled ? DefViewTransform : CarViewTransform;
		BackButton.SetActive (!collider.enabled);
		float t = Time.deltaTime * 3f;
		while (t <= 1f) {
			Cam.position = Vector3.Lerp (Cam.position, to.position, t);
			Cam.rotation = Quaternion.Lerp (Cam.rotation, to.rotation, t);
			t += Time.deltaTime * 3f;
			yield return null;
		}
	}

	void CarView () {
		// Turning off the collider stops repeated clicks until DefView turns it back on.
		collider.enabled = false;
		StopCoroutine ("ChangeTransform");
		StartCoroutine ("ChangeTransform");
	}

	public void DefView () {
		collider.enabled = true;
		StopCoroutine ("ChangeTransform");
		StartCoroutine ("ChangeTransform");
	}
}
