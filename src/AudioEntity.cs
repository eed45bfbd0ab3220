/*
 * Sets an attached AudioSource's volume from player preferences, as an overall level times a level
 * for the entity's audio category, and pauses or resumes that source.
 */
using UnityEngine;

public class AudioEntity : MonoBehaviour
{
    [SerializeField]
    private AudioType type;

    /// <summary>
    /// Looked up on first use by each public method rather than at startup.
    /// </summary>
    private AudioSource thisSource;

    public void SetSound()
    {
		if (thisSource == null)
			thisSource = GetComponent<AudioSource>();

        float overallSubLevel = 1f;

        float typeSubLevel = 0f;

		overallSubLevel = PlayerPrefs.GetFloat("OverallLevel", 1f);

		switch (type)
		{
		    case AudioType.SOUND:
                typeSubLevel = PlayerPrefs.GetFloat("SoundLevel", 0.5f);
				break;
			case AudioType.MUSIC:
                typeSubLevel = PlayerPrefs.GetFloat("MusicLevel", 0.5f);
				break;
			case AudioType.AMBIENCE:
                typeSubLevel = PlayerPrefs.GetFloat("AmbienceLevel", 0.5f);
				break;
		}
        // With default preferences this is 1 × 0.5 = 0.5. A type outside the three cases keeps 0,
        // which mutes the source.
        thisSource.volume = (overallSubLevel * typeSubLevel);
    }

    public void Pause()
    {
		if (thisSource == null)
			thisSource = GetComponent<AudioSource>();
        thisSource.Pause();
    }

	public void Unpause()
    {
		if (thisSource == null)
			thisSource = GetComponent<AudioSource>();
		thisSource.UnPause();
    }
}
