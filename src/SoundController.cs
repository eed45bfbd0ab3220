/*
 * Each time it is enabled, sets the attached AudioSource's volume to the stored ambience level
 * times the overall level, such as 0.5 × 1.0 = 0.5.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {
	[SerializeField]
	private AudioSource thisSource;

	private void OnEnable() {
		thisSource = GetComponent<AudioSource>();
		SetSound();
	}

	private void SetSound() {
		float overall = PlayerPrefs.GetFloat("OverallLevel", 1.0f);
		float ambience = PlayerPrefs.GetFloat("AmbienceLevel", 0.5f);

		thisSource.volume = ambience * overall;
	}
}
