using EpicToonFX;
using UnityEngine;
namespace EpicToonFX
{
public class ETFXLightFade : MonoBehaviour {
	
	[Header("Seconds to dim the light")]
	public float life = 0.2f;
	public bool killAfterLife = true;

private Light li;
private float initIntensity;
	
	// Use this for initialization
	void Start () {
		if(gameObject.GetComponent<Light>()){
			li = gameObject.GetComponent<Light>();		
			initIntensity = li.intensity;
		}else{
			print("No light object found on " + gameObject.name);
		}
	
	}
	
	// Update is called once per frame
	void Update () {
		
		//Dim light
		if(gameObject.GetComponent<Light>()){
		// Loses the starting intensity over life seconds: with intensity 2, life 0.2 and a 0.02 s
		// frame, 0.2 comes off per frame.
		li.intensity -= initIntensity * (Time.deltaTime / life);
		
			//If in Auto-kill is enabled, remove the light after its faded out
			if(killAfterLife && li.intensity <= 0){
			Destroy(gameObject.GetComponent<Light>());		
			}
		}
	}
}
}
