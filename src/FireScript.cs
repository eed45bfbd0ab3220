/*
 * Makes a Light flicker by picking, at random moments, a new intensity between the two bounds and
 * a color from the list. Torches also switch on only when the day-night blend is above 0.5.
 */
using SickDev.LevelSystem;
using System.Collections.Generic;
using UnityEngine;

public class FireScript : MonoBehaviour
{
    Light light;
    float timer;
    public bool torch;
    public float minIntensity;
    public float maxIntensity;
    public List<Color> colors;
    // Start is called before the first frame update
    void Start()
    {
        light = GetComponent<Light>();
    }

    // Update is called once per frame
    void Update()
    {
        // The timer drains 30 units per second, and the integer reset range gives 10 to 14, so a
        // change comes about every third to half second.
        timer -= Time.deltaTime * (60 / 2f);
        if (timer <= 0)
        {
            if(torch)
                light.enabled = SerializedSingleton<DayNightHandler>.Instance.Blend > 0.5f;
            light.intensity = Random.Range(minIntensity, maxIntensity);
            light.color = colors[Random.Range(0, colors.Count)];
            timer = Random.Range(10, 15);
        }    
    }
}
