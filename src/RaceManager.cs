using UnityEngine;

/// <summary>
/// Creates the car chosen in the garage at its own position and lets the cars go when the countdown ends.
/// </summary>
public class RaceManager : MonoBehaviour
{
    public static RaceManager Instance;
    [HideInInspector] public float startTime;

    void Awake()
    {
        Instance = this;
        var gameManager = Singleton<GameManager>.Instance;
        Instantiate(gameManager.PlayerCars[gameManager.PlayerCarIndex], transform.position, transform.rotation);
    }

    public void EnableCars()
    {
        Acar.Instance.enabled = true;
        startTime = Time.time;
    }
}
