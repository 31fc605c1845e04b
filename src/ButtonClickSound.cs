/// <summary>
/// Plays the click sound of every button when sound is on.
/// </summary>
public class ButtonClickSound : Singleton<ButtonClickSound>
{
    public void Click()
    {
        if (UserData.Sound == 1)
            audio.Play();
    }
}
