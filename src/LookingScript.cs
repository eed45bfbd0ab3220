using UnityEngine;

/// <summary>
/// A character who stands watching someone, the subject (the tutorial's father watching the
/// trader), and can be sent walking along the ground to an x position. The sprites face left, so
/// 0 degrees looks left and 180 looks right.
/// </summary>
public class LookingScript : MonoBehaviour
{
    public GameObject subject;
    [SerializeField]
    private float speed = 1.5f;

    private float toPos;

    void Awake()
    {
        toPos = transform.position.x;
    }

    public void SetMoving(float _posX)
    {
        toPos = _posX;
    }

    /// <summary>
    /// Walks towards toPos facing the way it goes; once there, turns to the subject.
    /// </summary>
    void Update()
    {
        if (transform.position.x != toPos)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(toPos, transform.position.y, transform.position.z), speed * Time.deltaTime);
            transform.eulerAngles = new Vector3(0f, transform.position.x < toPos ? 180f : 0f, 0f);
        }
        else if (subject != null)
        {
            transform.eulerAngles = new Vector3(0f, transform.position.x < subject.transform.position.x ? 180f : 0f, 0f);
        }
    }
}
