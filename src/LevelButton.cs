/*
 * Sets Level's number from this object's name, which must be an integer, and sets its name.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour
{
	public Level Level;
	public string LevelName;
	
	void Awake()
	{
		Level.Number = System.Convert.ToInt32(name);
		Level.LevelName = LevelName;
	}
}
