/// <summary>
/// A level's number and scene name; a struct, so equal copies are found again by value.
/// </summary>
[System.Serializable]
public struct Level
{
    public int Number;
    public string LevelName;
}
