/*
 * Drives a fair furnace or workbench: AddCapacity loads units and turns it on, and Update plays
 * the matching animation. At the second fair an active workbench burns one unit every 20 seconds.
 * When it runs empty it turns off and gives a new type to the headman found by FindCharacter. At
 * other fairs capacity is never used up, and the animation only follows activated.
 */
using UnityEngine;

public class FairFurnace : MonoBehaviour
{
    public bool activated;
    private Animator anim;
    private float waitingTimer;
    public int capacity;

    private void Start()
    {
        anim = GetComponent<Animator>();
    }

    private void Update()
    {
        if (Singleton<GameHandler>.Instance.IsSecondFair())
        {
            if (activated && capacity > 0)
            {
                anim.Play("WoodbenchWork3");
                // Counting down 60 per second from a reset value of 1200 gives 20 seconds per
                // unit. The timer starts at 0, so the first unit goes on the first active frame:
                // capacity 3 lasts about 40 seconds.
                waitingTimer -= Time.deltaTime * 60f;
                if (waitingTimer <= 0f)
                {
                    CapacityMinus();
                    waitingTimer = 1200f;
                }
            }
            else
            {
                anim.Play("WoodbenchIdle3");
            }
        }
        else
        {
            if (activated)
            {
                anim.Play("FurnaceFairFire3");
            }
            else
            {
                anim.Play("FurnaceFairIdle3");
            }
        }
    }

    public void AddCapacity(int _count)
    {
        capacity += _count;
        activated = true;
    }

    private void CapacityMinus()
    {
        capacity--;
        if (capacity <= 0)
        {
            MidgetScript midget = FindCharacter("headman", 3800);
            FurnitureScript lograck = GameObject.FindGameObjectWithTag("lograck").GetComponent<FurnitureScript>();
            // Type 38 plus SetMoving when the log rack still has capacity, otherwise type 36.
            if (lograck != null && lograck.capacity > 0)
            {
                midget.SetMoving(6.8f);
                midget.SetType(38);
            }
            else
            {
                midget.SetType(36);
            }
            activated = false;
        }
    }

    /// <summary>
    /// Returns the first object with the tag whose MidgetScript GetType(), its own int method,
    /// equals type; returns null if there is none.
    /// </summary>
    private MidgetScript FindCharacter(string tag, int type)
    {
        GameObject[] midgets = GameObject.FindGameObjectsWithTag(tag);
        foreach (GameObject _midget in midgets)
        {
            if (_midget.GetComponent<MidgetScript>() != null)
            {
                if (_midget.GetComponent<MidgetScript>().GetType() == type)
                {
                    return _midget.GetComponent<MidgetScript>();
                }
            }
        }
        return null;
    }
}
