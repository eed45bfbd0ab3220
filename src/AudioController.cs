/*
 * Drives music on this object's AudioSource and one-shot clips on ambienceSource, and sets music
 * volume from two PlayerPrefs levels. SetSound, Pause and Unpause search the scene again on every
 * call and forward to each AudioEntity they find; SetSound also forwards to each SmithScript. The
 * paused flag makes repeated Pause or Unpause calls do nothing until the opposite call is made.
 * Update keeps music going by starting a random soundtrack whenever the main source is not
 * playing, unless GameHandler reports Christmas.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AudioController : SerializedSingleton<AudioController>
{
    public AudioSource thissource;
    public AudioSource ambienceSource;
    public List<AudioEntity> audioEntities;
    public List<AudioClip> soundtracks;
    public Dictionary<string, AudioClip> sounds;

    private bool paused;

    void Start()
    {
        SetSound();
    }

    public void PlayOneShot(string _key)
    {
        AudioClip ac = null;

        // Unknown keys are ignored without error, and clips play on ambienceSource, not on the
        // music source.
        if (sounds.TryGetValue(_key, out ac))
        {
            ambienceSource.PlayOneShot(ac);
        }
    }

    /// <summary>
    /// Sets the sound parameters.
    /// Should be called whenever a sound parameter is updated.
    /// </summary>
    public void SetSound()
    {
        // The music source is re-read here, and Start calls this method, so thissource is set
        // before Update first uses it.
        thissource = GetComponent<AudioSource>();

        float overallLevel = PlayerPrefs.GetFloat("OverallLevel", 1);
        float soundLevel = PlayerPrefs.GetFloat("MusicLevel", 0.5f);

        // With both keys unset, volume is 1 × 0.5 = 0.5.
        thissource.volume = overallLevel * soundLevel;

        audioEntities = FindObjectsOfType<AudioEntity>().ToList();

        foreach (AudioEntity ae in audioEntities)
        {
            ae.SetSound();
        }

        foreach (SmithScript smith in FindObjectsOfType<SmithScript>())
        {
            smith.SetSound();
        }
    }

    /// <summary>
    /// Pause the sounds.
    /// </summary>
    public void Pause()
    {
        // The guard means a second Pause before Unpause does not touch the entities again.
        if (paused == false)
        {
            audioEntities = FindObjectsOfType<AudioEntity>().ToList();

            foreach (AudioEntity ae in audioEntities)
            {
                ae.Pause();
            }

            paused = true;
        }
    }

    public void FinalPause()
    {
        AudioSource[] audioSources = FindObjectsOfType<AudioSource>().ToList().ToArray();

        foreach (AudioSource source in audioSources)
        {
            // Every other source, ambienceSource included, is muted. Nothing in this class unmutes
            // them.
            if (source != thissource)
            {
                source.GetComponent<AudioSource>().mute = true;
            }
        }
    }

    /// <summary>
    /// Unpause the sounds.
    /// </summary>
    public void Unpause()
    {
        if (paused == true)
        {
            audioEntities = FindObjectsOfType<AudioEntity>().ToList();

            foreach (AudioEntity ae in audioEntities)
            {
                ae.Unpause();
            }

            paused = false;
        }
    }

    public void SetPlaying(int _index)
    {
        thissource.Stop();
        // _index must be a valid index into soundtracks; SetPlayingAmbience shares the same list.
        thissource.clip = soundtracks[_index];
        thissource.Play();
    }

    public void SetPlayingAmbience(int _index)
    {
        ambienceSource.Stop();
        ambienceSource.clip = soundtracks[_index];
        ambienceSource.Play();
    }

    void Update()
    {
        if (!Singleton<GameHandler>.Instance.IsChristmas() && thissource.isPlaying != true)
        {
            // The integer Random.Range excludes its upper bound, so this picks index 0 to Count-1.
            // An empty soundtracks list would throw here.
            thissource.PlayOneShot(soundtracks[Random.Range(0, soundtracks.Count)]);
        }
    }
}
