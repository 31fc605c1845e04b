/*
 * Passes volume, play and stop calls to the attached AudioSource.
 */
using UnityEngine;

public class MainAudio : Singleton<MainAudio> {
	
	public void Volume (float value) {
		audio.volume = value;
	}

	public void Play () {
		audio.Play ();
	}

	public void Stop () {
		audio.Stop ();
	}
}
