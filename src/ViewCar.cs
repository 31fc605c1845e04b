using UnityEngine;

/// <summary>
/// A car shown in the garage: its stats (0..1, the stats bars' fill), its body material and its paint choices.
/// </summary>
public class ViewCar : MonoBehaviour
{
    public float TopSpeed;
    public float Acceleration;
    public float Handling;
    public Material BodyMaterial;
    public CarColor[] Colors;
}
