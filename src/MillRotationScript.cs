using UnityEngine;

public class MillRotationScript : MonoBehaviour
{

    [SerializeField]
    private float rotSpeed;

    // Start is called before the first frame update
    void Start()
    {
        transform.eulerAngles = new Vector3(0, 0, Random.Range(0, 180));
    }

    // Update is called once per frame
    void Update()
    {
        // The wheel stands still in winter.
        if(SerializedSingleton<SeasonsHandler>.Instance.GetCurrentSeason().GetTitle() != "Winter")
        {
            // During dialogue unscaled time is used, so the wheel keeps turning when time scale
            // may be paused.
            if (Singleton<GameHandler>.Instance.IsDialogueOpen())
            {
                transform.Rotate(-Vector3.forward * Time.unscaledDeltaTime * rotSpeed);
            }
            else
            {
                transform.Rotate(-Vector3.forward * Time.deltaTime * rotSpeed);
            }
        }
    }
}
