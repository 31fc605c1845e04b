using UnityEngine;

/// <summary>
/// Spins continuously at RotationVector * Speed degrees per second.
/// </summary>
public class LoopRotation : MonoBehaviour {
	public Vector3 RotationVector;
	public float Speed;
	// Update is called once per frame
	void Update () {
		transform.Rotate (RotationVector * Speed * Time.deltaTime);
	}
}
