using UnityEngine;

/// <summary>
/// One paint choice of a garage car.
/// </summary>
[System.Serializable]
public class CarColor
{
    public Texture CarTexture;
}
