/// <summary>
/// The two steering modes; with TiltControl, Acar steers from sideways device tilt.
/// </summary>
public enum ControlType
{
    SteerControl,
    TiltControl
}
