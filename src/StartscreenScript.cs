/*
 * Runs the start-screen intro: fade in from blackScreen, start the apprentice's Working animation,
 * wait for OnAnimationEnd, then fade to black and load scene 1. timer drives both fades at 60
 * units per second. Outside state 1, OnGUI draws the overlay with alpha timer / maxTimer, so
 * maxTimer 60 and timer 30 give alpha 0.5. The public sound and sparkle methods play clips on
 * thissource.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StartscreenScript : MonoBehaviour
{
    [SerializeField]
    private Texture2D blackScreen;
    [SerializeField]
    private float timer;
    [SerializeField]
    private float maxTimer;
    [SerializeField]
    private int state;
    [SerializeField]
    private AudioSource thissource;
    [SerializeField]
    private List<AudioClip> anvilHits;
    [SerializeField]
    private AudioClip unluckyHit, unluckyFall, angry;
    [SerializeField]
    private Image apprentice;
    [SerializeField]
    private GameObject sparkles;

    void Start()
    {
        SetSound();
    }

    void SetSound()
    {
        // With no stored preferences, the volume is 1 × 0.5 = 0.5; it is read only once, in Start.
        float overallVol = PlayerPrefs.GetFloat("OverallLevel", 1f);
        float sfxVol = PlayerPrefs.GetFloat("SoundLevel", 0.5f);
        thissource.volume = overallVol * sfxVol;
    }

    void Update()
    {
        switch (state)
        {
            case 0:
                timer -= Time.deltaTime * 60;
                if (timer <= 0)
                {
                    // State 1 has no Update logic; it lasts until OnAnimationEnd sets state 2.
                    state++;
                    apprentice.GetComponent<Animator>().SetBool("Working", true);
                }
                break;
            case 2:
                timer += Time.deltaTime * 60;
                // Once the overlay is fully black, the scene load follows after one second.
                if (timer >= maxTimer)
                    Invoke("LoadNextScene", 1);
                break;
            default:
                break;
        }
    }

    private void OnGUI()
    {
        if (state != 1)
        {
            GUI.color = new Color(1, 1, 1, timer / maxTimer);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackScreen);
        }
    }

    public void AnvilHit()
    {
        thissource.PlayOneShot(anvilHits[UnityEngine.Random.Range(0, anvilHits.Count)]);
    }

    public void SpawnSparkles()
    {
        sparkles.SetActive(true);
        thissource.PlayOneShot(unluckyHit);
    }

    public void AngrySound()
    {
        thissource.PlayOneShot(angry);
    }

    public void AnvilFall()
    {
        thissource.PlayOneShot(unluckyFall);
    }

    public void OnAnimationEnd()
    {
        state = 2;
    }

    private void LoadNextScene()
    {
        Application.LoadLevel(1);
    }
}
