using UnityEngine;

/// <summary>
/// Every 5 to 9 seconds there is a 35% chance of spawning an arrow within 5.5 units left or right
/// of this object.
/// </summary>
public class FallingArrowSpawner : MonoBehaviour
{
    [SerializeField]
    float spawnTimer;
    [SerializeField]
    FallingArrow arrow;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        spawnTimer -= Time.deltaTime;
        if(spawnTimer <= 0)
        {
            // The int overload excludes the max, so values run 1 to 99 and 35 of those pass.
            if(Random.Range(1,100) <= 35)
                Instantiate(arrow, transform.position + new Vector3(Random.Range(-5.5f, 5.5f), 0, 0), arrow.transform.rotation);
            spawnTimer = Random.Range(5, 10);
        }    
    }
}
