/*
 * Stays visible only when its parent's numeric name is above UserData.UnlockedLevel.
 */
using UnityEngine;

public class Lock : MonoBehaviour {
	void Awake () {
		int index = int.Parse (transform.parent.name);
		gameObject.SetActive (index > UserData.UnlockedLevel);
	}
}
