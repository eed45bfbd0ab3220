/*
 * Moves the arrow down with a speed that grows while it falls, until a trigger collider on the
 * "Ignore Raycast" layer stops it and turns on its Animator. Once stopped, it waits out the timer,
 * swaps to the fade material, fades the sprite out over half a second and then destroys the arrow.
 */
using UnityEngine;
using DG.Tweening;

public class FallingArrow : MonoBehaviour
{
    [SerializeField]
    float speed = 5;
    float timer = 15;
    [SerializeField]
    bool stopped;
    SpriteRenderer SR;
    [SerializeField]
    Material fadeMat;
    Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        SR = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if(!stopped)
        {
            transform.Translate(Vector2.down * Time.deltaTime * speed);
            // Speed grows by one unit per second of falling, so starting at 5 it reaches 7 after
            // two seconds.
            speed += Time.deltaTime;
        }
        else
        {
            if (timer > 0)
                timer -= Time.deltaTime;
            else
            {
                if(SR.material != fadeMat)
                {
                    SR.material = fadeMat;
                    SR.DOFade(0, 0.5f).OnComplete(() => Destroy(gameObject));
                }    
            }
        }    
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(LayerMask.LayerToName(collision.gameObject.layer) == "Ignore Raycast")
        {
            anim.enabled = true;
            stopped = true;
        }    
    }
}
