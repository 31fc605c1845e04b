/// <summary>
/// Names the garage camera's two views: Default is 0, Car is 1.
/// </summary>
public enum GarageCamView
{
    Default,
    Car
}
