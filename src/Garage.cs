/*
 * Shows the garage cars one at a time and tracks which of them the player may drive. Awake sorts
 * Cars by TopSpeed, so an index is a rank by top speed. Start restores the last viewed index, and
 * then Scroll and ChangeCar update the shown car, the lock overlay and GameManager.PlayerCarIndex.
 * A car index is unlocked when it is at most UserData.UnlockedLevel / 2 with integer division;
 * UnlockedLevel 5 gives 2, so cars 0 to 2. Locked cars can be viewed but do not replace
 * PlayerCarIndex.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class Garage : MonoBehaviour
{

    public List<ViewCar> Cars;
    public float RotationSpeed;
    public int CurrentIndex;
	public GarageCamView CamView;

    [HideInInspector] public Vector3 Position;
    [HideInInspector]public Quaternion Rotation;

    private Vector3 _mousePosition;
    /// <summary>
    /// Computed once when the component is created, from the screen size at that moment.
    /// </summary>
    private readonly float _horizontalDelta = 180f / Screen.width;
    private readonly float _verticalDelta = 180f / Screen.height;
    private Vector3 _toEuler;
    private bool _clicked;
    private ViewCar _currentViewCar;

    public static Garage Instance;

    private void Awake()
    {
        Instance = this;
        Position = transform.position;
        Rotation = transform.rotation;
        Cars = Cars.OrderBy(car => car.TopSpeed).ToList();
        audio.volume = UserData.Music;
    }

    void Start()
    {
        _toEuler = transform.eulerAngles;
        // The stored index must be below Cars.Count, or Cars[index] throws.
        var index = PlayerPrefs.GetInt(GameTools.ViewCarIndex, 0);
        CurrentIndex = index;
        ChangeCar(index);
        _currentViewCar = Cars[index];
        if (index <= UserData.UnlockedLevel / 2)
            Singleton<GameManager>.Instance.PlayerCarIndex = index;

        GarageUI.Instance.TheLock.SetActive(CurrentIndex > UserData.UnlockedLevel / 2);
        enabled = false;
    }



    /// <summary>
    /// With next set it moves to the next index, else to the previous, wrapping from the last car
    /// to the first and back.
    /// </summary>
    public void Scroll(bool next)
    {
        // Wraps at both ends: next from the last car shows car 0, and previous from car 0 shows
        // the last.
        if (next)
        {
            if (CurrentIndex < Cars.Count - 1)
            {
                CurrentIndex++;
                if (CurrentIndex <= UserData.UnlockedLevel/2)
                    Singleton<GameManager>.Instance.PlayerCarIndex = CurrentIndex;
                ChangeCar(CurrentIndex);
            }
            else
            {
                CurrentIndex = 0;
                if (CurrentIndex <= UserData.UnlockedLevel / 2)
                    Singleton<GameManager>.Instance.PlayerCarIndex = CurrentIndex;
                ChangeCar(CurrentIndex);
            }
        }
        else
        {
            if (CurrentIndex > 0)
            {
                CurrentIndex--;
                if (CurrentIndex <= UserData.UnlockedLevel / 2)
                    Singleton<GameManager>.Instance.PlayerCarIndex = CurrentIndex;
                ChangeCar(CurrentIndex);
            }
            else
            {
                CurrentIndex = Cars.Count - 1;
                if (CurrentIndex <= UserData.UnlockedLevel / 2)
                    Singleton<GameManager>.Instance.PlayerCarIndex = CurrentIndex;
                ChangeCar(CurrentIndex);
            }
        }
    }

    /// <summary>
    /// Turns off LoopRotation and eases the rotation toward identity over about a third of a
    /// second.
    /// </summary>
    private IEnumerator Reset()
    {
        GetComponent<LoopRotation>().enabled = false;
        var t = Time.deltaTime * 3f;
        while (t <= 1f)
        {

            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.identity, t);
            t += Time.deltaTime * 3f;
            yield return null;
        }
    }

    /// <summary>
    /// Set CurrentIndex before calling, because the lock and message read it rather than index. The
    /// chosen index is saved as the viewed car.
    /// </summary>
    public void ChangeCar(int index)
    {
        foreach (var car in Cars)
        {
            if (Cars.IndexOf(car) == index)
            {
                car.gameObject.SetActive(true);
                _currentViewCar = car;
                PlayerPrefs.SetInt(GameTools.ViewCarIndex, index);
                GarageUI.Instance.TheLock.SetActive(CurrentIndex > UserData.UnlockedLevel / 2);
                // Car i needs level i × 2, which matches the unlock rule, so car 3 asks for level
                // 6.
                GarageUI.Instance.LockedCarMessage.text = "Need to unlock level " + CurrentIndex * 2;
                GarageUI.Instance.SetCarParameters(car.name, car.Acceleration, car.TopSpeed, car.Handling);
            }
            else
                car.gameObject.SetActive(false);
        }
    }

    public void ChangeColor(int index)
    {
        // The index refers to the current car's Colors list.
        _currentViewCar.BodyMaterial.mainTexture = _currentViewCar.Colors[index].CarTexture;
    }
}
