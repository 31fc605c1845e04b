using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message window with a title; Show fills it and shows it.
/// </summary>
public class PopUp : MonoBehaviour
{
    public Text Title;
    public Text Message;
    public static PopUp Instance;

    void Awake()
    {
        Instance = this;
    }

    public void Show(string title, string message)
    {
        Title.text = title;
        Message.text = message;
        gameObject.SetActive(true);
    }
}
