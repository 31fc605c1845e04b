/*
 * Runs the race intro from the start camera. It hides the gameplay UI, waits a second, and moves
 * the camera behind and above the player's car, then starts the follow script. It shows a control
 * tutorial on first use and counts down 3, 2, 1 before enabling the cars and setting
 * GameManager.Race. Every wait uses scaled time, so a timeScale of 0 holds the sequence.
 */
using System.Collections;
using UnityEngine;

    public class GameStartCamera : MonoBehaviour
    {

        /// <summary>
        /// Holds the inspector depth so Counter can restore it after lowering it.
        /// </summary>
        private float _depth;
        public float FieldOfView = 60;
        public float Far = 250;
        private void Start()
        {
            _depth = camera.depth;
            GameplayUI.Instance.gameObject.SetActive(false);
            StartCoroutine(Counter());
        }

        private IEnumerator Counter()
        {
            // A depth of -10 makes this camera draw before any higher-depth camera during the
            // first second.
            camera.depth = -10;
            yield return new WaitForSeconds(1f);
            camera.depth = _depth;
            camera.fieldOfView = FieldOfView;
            camera.farClipPlane = Far;
            transform.rotation = Acar.Instance.transform.rotation;
            // Matches the car's rotation and sits 2 units behind and 5 units above it, along the
            // car's own axes.
            transform.position = Acar.Instance.transform.position - Acar.Instance.transform.forward * 2 + Acar.Instance.transform.up * 5;
            Singleton<LoadingScript>.Instance.gameObject.SetActive(false);
            Acar.Instance.StartAudio();
            SmoothFollow.Instance.enabled = true;

            yield return new WaitForSeconds(1);
            GameplayUI.Instance.gameObject.SetActive(true);
            switch (UserData.Control)
            {
                case ControlType.TiltControl:
                    // Each tutorial shows only once per device; the PlayerPrefs flag is saved
                    // before the tutorial appears.
                    if(PlayerPrefs.GetInt(GameTools.TiltTutorialShown, 0) == 0)
                    {
                        PlayerPrefs.SetInt(GameTools.TiltTutorialShown, 1);
                        GameplayUI.Instance.TiltTutorial.SetActive(true);
                    }
                    break;
                default:
                    if (PlayerPrefs.GetInt(GameTools.TouchTutorialShown, 0) == 0)
                    {
                        PlayerPrefs.SetInt(GameTools.TouchTutorialShown, 1);
                        GameplayUI.Instance.TouchTutorial.SetActive(true);
                    }
                    break;
            }

            // Waits one frame at a time until both tutorials are closed.
            while (GameplayUI.Instance.TiltTutorial.activeSelf || GameplayUI.Instance.TouchTutorial.activeSelf)
            {
                yield return null;
            }
            
            GameplayUI.Instance.TimerLabel.gameObject.SetActive(true);
            var count = 3;
            GameplayUI.Instance.TimerLabel.text = count + string.Empty;
            // Shows 3, 2, 1 for one second each, so the race starts three seconds after the
            // tutorials close.
            while (count >= 1)
            {
                GameplayUI.Instance.TimerLabel.text = count + string.Empty;
                yield return new WaitForSeconds(1);
                count--;
            }
            GameplayUI.Instance.TimerLabel.gameObject.SetActive(false);
            
            RaceManager.Instance.EnableCars();
            Acar.Instance.BeginEngineAudio();
            Singleton<GameManager>.Instance.Race = true;
            enabled = false;
            
        }
    }
