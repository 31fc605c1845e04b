/*
 * Turns a vertical drag into wheel rotation and steering input. The first press point and its side
 * of the wheel set the sign, and releasing resets everything.
 */
using UnityEngine;

public class MouseDrag : MonoBehaviour
{
	public Camera Cam;
	public float Applier;

	private Vector3 mousePos = Vector3.zero;
	private float _coef;
	/// <summary>
	/// -10 means no direction has been chosen yet, since Sign returns only 1 or -1.
	/// </summary>
	private float _direction = -10;
	
	void Start ()
	{
		// Scaling by screen height makes a full-height drag worth 90 degrees, before the ±30
		// clamp.
		_coef = 90f / Screen.height;
		Debug.Log("Screen Height: " + Screen.height);
	}

	void OnDrag ()
	{
		if (mousePos == Vector3.zero)
		{
			mousePos = Input.mousePosition;
		}
		Vector3 fp = (Input.mousePosition - mousePos);
		if (_direction == -10)
		{
			_direction = -Mathf.Sign((Cam.WorldToScreenPoint(transform.position) - mousePos).x);
		}
		transform.rotation = Quaternion.AngleAxis(Mathf.Clamp(_direction * fp.y * _coef, -30, 30), Vector3.forward);
		Acar.Instance.SteerInput = Mathf.Clamp(-_direction * fp.y * _coef * 0.025f, -1, 1);
	}

	void OnPress (bool pressed)
	{
		if (!pressed)
		{
			transform.rotation = Quaternion.identity;
			Acar.Instance.SteerInput = 0;
			_direction = -10;
			mousePos = Vector3.zero;
		}
	}
}
