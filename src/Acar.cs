using UnityEngine;

/// <summary>
/// The player's car, disabled until the race starts: steering, throttle, brake, nitro and the engine sound.
/// </summary>
public class Acar : MonoBehaviour
{
    public float Power = 20;
    public float TurnSpeed = 60;
    public float BrakePower = 3;
    public float NitroPower = 30;
    public float MaxSpeed = 30;
    /// <summary>Seconds of nitro left.</summary>
    public float Nitro = 3;
    [HideInInspector] public float SteerInput;
    [HideInInspector] public float TorqueInput;
    [HideInInspector] public float SteerDelta;
    [HideInInspector] public bool _braking;
    [HideInInspector] public bool DisableNitroEffect;
    public static Acar Instance;

    private bool _nitroOn;
    private bool _engineAudio;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        SteerInput = Mathf.Clamp(SteerInput + SteerDelta * Time.deltaTime, -1, 1);
        if (UserData.Control == ControlType.TiltControl)
            SteerInput = Mathf.Clamp(Input.acceleration.x, -1, 1);
        transform.Rotate(Vector3.up * SteerInput * TurnSpeed * Time.deltaTime);

        var body = rigidbody;
        body.AddForce(transform.forward * TorqueInput * Power);
        if (_braking)
            body.velocity = body.velocity * (1 - Mathf.Clamp01(BrakePower * Time.deltaTime));
        var nitro = _nitroOn && Nitro > 0 && !DisableNitroEffect;
        if (nitro)
        {
            body.AddForce(transform.forward * NitroPower);
            Nitro -= Time.deltaTime;
        }
        // The car goes where it points; nitro lets it go half as fast again.
        body.velocity = transform.forward * Mathf.Min(body.velocity.magnitude, nitro ? MaxSpeed * 1.5f : MaxSpeed);
        if (_engineAudio)
            audio.pitch = 1 + body.velocity.magnitude / MaxSpeed;
    }

    public void UseNitro()
    {
        _nitroOn = true;
        DisableNitroEffect = false;
    }

    /// <summary>
    /// Sets the car upright where it is, a little raised, and stops it.
    /// </summary>
    public void Reset()
    {
        transform.position = transform.position + Vector3.up;
        transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
        rigidbody.velocity = Vector3.zero;
    }

    public void StartAudio()
    {
        audio.pitch = 1;
        audio.Play();
    }

    public void BeginEngineAudio()
    {
        _engineAudio = true;
    }
}
