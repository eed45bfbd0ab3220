/*
 * Moves the main camera over the scene. It glides to targets set through StartMoving, pans with a
 * middle-mouse drag or the WASD and arrow keys within fixed borders, and zooms with the scroll
 * wheel. Every move also shifts the registered parallax layers so they follow the camera. Manual
 * panning clears the moving flag, which cancels a glide in progress, and all movement uses
 * unscaled time, so it does not depend on the time scale.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Sirenix.Serialization;

public class CameraController : Singleton<CameraController>, ISaloObject
{

    /// <summary>
    /// Camera limits in world units; manual panning stops at them, and StartMoving clamps targets
    /// against the left and right limits.
    /// </summary>
    [ES3NonSerializable]
    public float leftBorder = -7f;
    [ES3NonSerializable]
    public float rightBorder = 12f;
    [ES3NonSerializable]
    public float downBorder = -9f;
    [ES3NonSerializable]
    public float upBorder = 2f;

    [Header("Moving")]
    public bool moving;
    public Vector2 startingPos;
    public Vector2 targetPos;
    /// <summary>
    /// Pan speed in world units per second; gliding uses 1.5 times this value and vertical dragging
    /// uses 0.75 times.
    /// </summary>
    public float speed;

    [ES3NonSerializable]
    public Camera cam;

    [ES3NonSerializable]
    private Vector3 startingMousePos;
    [ES3NonSerializable]
    private Vector3 lastMousePos;
    [ES3NonSerializable]
    public List<ParallaxVertical> parallaxes;

    string ISaloObject.ClassSaveName => "CameraController";

    SerializableGUID ISaloObject.GUID => GetComponent<SaloGUID>().FindLocal(this);

    private void Awake()
    {
        cam = GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        if (moving)
        {
            // The direction is normalized, so each parallax layer gets the same push every frame
            // whatever the remaining distance.
            Vector2 direction = (targetPos - new Vector2(this.transform.position.x, this.transform.position.y)).normalized;
            foreach (var parallax in parallaxes)
            {
                parallax.MoveHorizontal(new Vector2(direction.x, 0) * speed * 1.5f);
                parallax.Move(new Vector2(0, direction.y) * speed * 1.5f);
            }
            // MoveTowards never overshoots and returns the target once within one step, so the
            // distance check below can reach zero.
            this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(targetPos.x, targetPos.y, this.transform.position.z), speed * 1.5f * Time.unscaledDeltaTime);
            if (Vector2.Distance(this.transform.position, targetPos) <= 0f)
                moving = false;
        }

        Scroller();
    }

    private void Scroller()
    {
        // Panning is blocked only while the pause menu is open; zoom has its own rule below.
        if (!Singleton<GameHandler>.Instance.menuOpen || Singleton<GameHandler>.Instance.menuType != GameHandler.BuildTypes.PAUSED)
        {
            // The drag anchor is taken when the middle button is pressed.
            if (Input.GetMouseButtonDown(2))
                startingMousePos = Input.mousePosition;
            if (Input.GetMouseButton(2))
            {
                // Drag panning starts once the cursor is more than 50 px from the anchor on an
                // axis; e.g. 60 px right and 20 px up pans right only, and both axes pan together
                // when both offsets pass 50.
                if (Input.mousePosition.x > startingMousePos.x && Mathf.Abs(startingMousePos.x - Input.mousePosition.x) > 50f)
                {
                    // The border is checked before moving, so one frame's step can carry the
                    // camera slightly past it.
                    if (transform.position.x < rightBorder)
                    {
                        transform.Translate(Vector2.right * Time.unscaledDeltaTime * speed);
                        foreach (var parallax in parallaxes)
                        {
                            parallax.MoveHorizontal(Vector2.right * speed);
                        }
                        moving = false;
                    }
                }
                if (Input.mousePosition.x < startingMousePos.x && Mathf.Abs(startingMousePos.x - Input.mousePosition.x) > 50f)
                {
                    if (transform.position.x > leftBorder)
                    {
                        transform.Translate(Vector2.left * Time.unscaledDeltaTime * speed);
                        foreach (var parallax in parallaxes)
                        {
                            parallax.MoveHorizontal(Vector2.left * speed);
                        }
                        moving = false;
                    }
                }
                if (Input.mousePosition.y > startingMousePos.y && Mathf.Abs(startingMousePos.y - Input.mousePosition.y) > 50f)
                {
                    if (transform.position.y < upBorder)
                    {
                        // Vertical drag panning runs at three quarters of speed, while keyboard
                        // panning below uses full speed on both axes.
                        transform.Translate(Vector2.up * Time.unscaledDeltaTime * speed * 0.75f);
                        foreach (var parallax in parallaxes)
                        {
                            parallax.Move(Vector2.up * speed * 0.75f);
                        }
                        moving = false;
                    }
                }
                if (Input.mousePosition.y < startingMousePos.y && Mathf.Abs(startingMousePos.y - Input.mousePosition.y) > 50f)
                {
                    if (transform.position.y > downBorder)
                    {
                        transform.Translate(Vector2.down * Time.unscaledDeltaTime * speed * 0.75f);
                        foreach (var parallax in parallaxes)
                        {
                            parallax.Move(Vector2.down * speed * 0.75f);
                        }
                        moving = false;
                    }
                }
            }

            // Each key is checked on its own, so two held directions pan diagonally and opposite
            // keys cancel each other out.
            if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
            {
                if (transform.position.x < rightBorder)
                {
                    transform.Translate(Vector2.right * Time.unscaledDeltaTime * speed);
                    foreach (var parallax in parallaxes)
                    {
                        parallax.MoveHorizontal(Vector2.right * speed);
                    }
                    moving = false;
                }
            }
            if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
            {
                if (transform.position.x > leftBorder)
                {
                    transform.Translate(Vector2.left * Time.unscaledDeltaTime * speed);
                    foreach (var parallax in parallaxes)
                    {
                        parallax.MoveHorizontal(Vector2.left * speed);
                    }
                    moving = false;
                }
            }
            if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
            {
                if (transform.position.y < upBorder)
                {
                    transform.Translate(Vector2.up * Time.unscaledDeltaTime * speed);
                    foreach (var parallax in parallaxes)
                    {
                        parallax.Move(Vector2.up * speed);
                    }
                    moving = false;
                }
            }
            if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
            {
                if (transform.position.y > downBorder)
                {
                    transform.Translate(Vector2.down * Time.unscaledDeltaTime * speed);
                    foreach (var parallax in parallaxes)
                    {
                        parallax.Move(Vector2.down * speed);
                    }
                    moving = false;
                }
            }
        }
        // Zoom works when no menu is open, or in a scene whose name contains "Tutorial" while the
        // tutorial flag is set.
        if (!Singleton<GameHandler>.Instance.menuOpen || (Singleton<GameHandler>.Instance.tutorial && SceneManager.GetActiveScene().name.Contains("Tutorial")))
        {
            if (Input.GetAxis("Mouse ScrollWheel") > 0)
            {
                // Each bound is tested before the 0.2 step, so the size stays near the 5 to 8
                // range but can pass a bound by up to one step.
                if (cam.orthographicSize > 5f)
                {
                    cam.orthographicSize -= 0.2f;
                }
            }
            else if (Input.GetAxis("Mouse ScrollWheel") < 0 && cam.orthographicSize < 8f)
            {
                cam.orthographicSize += 0.2f;
            }
        }
    }

    /// <summary>
    /// Starts a glide with x clamped to the side borders and y raised to at least -7; y has no
    /// upper limit. E.g. a target at (15, -10) becomes (12, -7).
    /// </summary>
    public void StartMoving(Vector2 pos)
    {
        moving = true;
        startingPos = this.transform.position;
        targetPos = pos;

        if (targetPos.x < leftBorder)
        {
            targetPos.x = leftBorder;
        }
        if (targetPos.x > rightBorder)
        {
            targetPos.x = rightBorder;
        }
        if (targetPos.y < -7f)
        {
            targetPos.y = -7f;
        }
    }

    /// <summary>
    /// Saving and loading use the default component handling, and both Initialize overloads have
    /// nothing to do.
    /// </summary>
    bool ISaloObject.Load(SaloHelper reader)
    {
        return reader.DefaultLoadComponent();
    }

    void ISaloObject.Initialize(SaloHelper reader)
    {
    }

    void ISaloObject.Initialize()
    {
    }

    void ISaloObject.Save(SaloHelper writer)
    {
        writer.DefaultSaveComponent();
    }
}
