using UnityEngine;

/// <summary>
/// Eases the camera to a point behind and above the player's car, turned towards its heading.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
    public float Distance = 6;
    public float Height = 3;
    public float Damping = 3;
    public static SmoothFollow Instance;

    void Awake()
    {
        Instance = this;
    }

    void LateUpdate()
    {
        var target = Acar.Instance.transform;
        var wanted = target.position - target.forward * Distance + Vector3.up * Height;
        transform.position = Vector3.Lerp(transform.position, wanted, Damping * Time.deltaTime);
        transform.rotation = Quaternion.Lerp(transform.rotation, target.rotation, Damping * Time.deltaTime);
    }
}
