/*
 * Moves a layer by a direction times unscaled frame time, so it still moves when timeScale is 0.
 * Vertical moves stay within a band around the starting height unless global is set.
 */
using UnityEngine;

public class ParallaxVertical : MonoBehaviour
{

    [SerializeField]
    private float coefficient;

    [SerializeField]
    private float coefficientHorizontal;

    [SerializeField]
    private float upperY;

    [SerializeField]
    private float lowerY;


    [SerializeField]
    private bool global;

    // Start is called before the first frame update
    void Start()
    {
        // Overwrites the inspector bounds with a band from 0.15 below to 0.2 above the start
        // height.
        upperY = transform.position.y + 0.2f;
        lowerY = transform.position.y - 0.15f;
    }
    public void Move(Vector2 direction)
    {
        if (global || (direction.y > 0 & transform.position.y < upperY) ||
            direction.y < 0 && transform.position.y > lowerY)
        {
            transform.Translate(direction * Time.unscaledDeltaTime * coefficient);
        }
    }

    public void MoveHorizontal(Vector2 direction)
    {
        transform.Translate(direction * Time.unscaledDeltaTime * coefficientHorizontal);
    }
}
