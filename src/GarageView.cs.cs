using UnityEngine;
using System.Collections;

/// <summary>
/// Opens the close car view when its collider is clicked; the coroutine only waits one frame.
/// </summary>
public class GarageView : MonoBehaviour {
	public GameObject BackButton;
	public Transform Cam, CarViewTransform, DefViewTransform;

	void OnMouseDown () {
		CarView ();
	}

	IEnumerator ChangeTransform () {
		yield return null;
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
