/*
 * Static IMGUI helpers: screen-relative sizing, skin-drawn buttons, and tooltip-style panels
 * placed beside the mouse. Button and ButtonDown share the static hitCount, so a button reports a
 * click only when the shared count reaches maxTicks, and then the count resets. The three panel
 * methods draw nothing while CheatsHandler.uiDisabled or InterfaceHandler.final is set. They pick
 * a smaller font when L.G(text) is longer than 100 characters, and open the panel toward the
 * screen centre from the cursor.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public static class UI
{
    /// <summary>
    /// This one counter is shared by every Button and ButtonDown call across all callers.
    /// </summary>
    public static int hitCount = 0;
    public static int maxTicks = 4;

    /// <summary>
    /// This is the same formula as PercUnscaled, divided by orthographicSize/6. At size 6 the two
    /// match; at size 12 this returns half.
    /// </summary>
    public static float Perc(float rate)
    {
        return ((Screen.height > Screen.width) ? Screen.width : Screen.height) / 100f * rate / (Camera.main.orthographicSize / 6);
    }

    public static float PercUnscaled(float rate)
    {
        return ((Screen.height > Screen.width) ? Screen.width : Screen.height) / 100f * rate;
    }

    public static bool Button(float xPos, float yPos, float width, float height, GUISkin skin)
    {
        if (new Rect(xPos, yPos, width, height).Contains(Event.current.mousePosition))
        {
            if (Input.GetMouseButton(0))
            {
                GUI.DrawTexture(new Rect(xPos, yPos, width, height), skin.button.active.background);
            }
            else
            {
                GUI.DrawTexture(new Rect(xPos, yPos, width, height), skin.button.hover.background);
            }

            // GetMouseButtonUp stays true for the whole frame, and OnGUI can run more than once
            // per frame, so one release over the rect can add to hitCount several times. The
            // method returns true on the call that brings hitCount to maxTicks (4).
            if (Input.GetMouseButtonUp(0))
            {
                hitCount++;

                if (hitCount >= maxTicks)
                {
                    hitCount = 0;
                    return true;
                }
            }
        }
        else
        {
            GUI.DrawTexture(new Rect(xPos, yPos, width, height), skin.button.normal.background);
        }
        return false;
    }

    public static bool ButtonDown(float xPos, float yPos, float width, float height, GUISkin skin)
    {
        if (new Rect(xPos, yPos, width, height).Contains(Event.current.mousePosition))
        {
            if (Input.GetMouseButton(0))
            {
                GUI.DrawTexture(new Rect(xPos, yPos, width, height), skin.button.active.background);
            }
            else
            {
                GUI.DrawTexture(new Rect(xPos, yPos, width, height), skin.button.hover.background);
            }

            // ButtonDown counts like Button, but on the press frame (GetMouseButtonDown) instead
            // of the release frame.
            if (Input.GetMouseButtonDown(0))
            {
                hitCount++;

                if (hitCount >= maxTicks)
                {
                    hitCount = 0;
                    return true;
                }
            }
        }
        else
        {
            GUI.DrawTexture(new Rect(xPos, yPos, width, height), skin.button.normal.background);
        }
        return false;
    }

    public static void DrawPanel(float width, float height, string text, Texture2D backTexture, bool scaled = true)
    {
        if (!SerializedSingleton<CheatsHandler>.Instance.uiDisabled && !SerializedSingleton<InterfaceHandler>.Instance.final)
        {
            GUI.skin.label.alignment = TextAnchor.UpperLeft;

            // When scaled, vertical offsets are divided by orthographicSize/6 on top of Perc's own
            // scaling. Horizontal offsets use Perc either way.
            float multiplier = 1;
            if (scaled)
            {
                multiplier = Camera.main.orthographicSize / 6;
            }
            GUI.depth = -4;

            // A long text gets font size 2.1 percent instead of 2.25. With a 1000 px shorter side
            // at size 6, that is 21 px instead of 22 px, because FloorToInt drops 22.5 to 22.
            if (L.G(text).Length > 100)
            {
                if (scaled)
                {
                    GUI.skin.label.fontSize = Mathf.FloorToInt(Perc(2.1f));
                }
                else
                {
                    GUI.skin.label.fontSize = Mathf.FloorToInt(PercUnscaled(2.1f));
                }
            }
            else
            {
                if (scaled)
                {
                    GUI.skin.label.fontSize = Mathf.FloorToInt(Perc(2.25f));
                }
                else
                {
                    GUI.skin.label.fontSize = Mathf.FloorToInt(PercUnscaled(2.25f));
                }
            }

            // On the right half of the screen, the panel's right edge sits near the cursor so it
            // opens leftward. Otherwise it opens rightward.
            if (Event.current.mousePosition.x > Screen.width / 2)
            {
                GUI.DrawTexture(new Rect(Event.current.mousePosition.x - width + Perc(2.5f), Event.current.mousePosition.y + Perc(1.5f) / multiplier, width, height), backTexture);
                GUI.Label(new  Rect(Event.current.mousePosition.x - width + Perc(4.5f), Event.current.mousePosition.y + Perc(3) / multiplier, width - Perc(3) / multiplier, height), L.G(text));
            }
            else
            {
                GUI.DrawTexture(new Rect(Event.current.mousePosition.x + Perc(2.5f), Event.current.mousePosition.y + Perc(1.5f) / multiplier, width, height), backTexture);
                GUI.Label(new Rect(Event.current.mousePosition.x + Perc(4.5f), Event.current.mousePosition.y + Perc(3) / multiplier, width - Perc(3) / multiplier, height), L.G(text));
            }
        }
    }

    public static void DrawPanel(float width, float height, string text, Texture2D texture, string value, Texture2D backTexture, bool scaled = true)
    {
        if (!SerializedSingleton<CheatsHandler>.Instance.uiDisabled && !SerializedSingleton<InterfaceHandler>.Instance.final)
        {
            // Unlike the other panels, this overload does not set the label alignment, so it keeps
            // whatever the skin currently has.
            float multiplier = 1;
            if (scaled)
            {
                multiplier = Camera.main.orthographicSize / 6;
            }
            GUI.depth = -4;

            if (L.G(text).Length > 100)
            {
                if (scaled)
                {
                    GUI.skin.label.fontSize = Mathf.FloorToInt(Perc(2.1f));
                }
                else
                {
                    GUI.skin.label.fontSize = Mathf.FloorToInt(PercUnscaled(2.1f));
                }
            }
            else
            {
                if (scaled)
                {
                    GUI.skin.label.fontSize = Mathf.FloorToInt(Perc(2.25f));
                }
                else
                {
                    GUI.skin.label.fontSize = Mathf.FloorToInt(PercUnscaled(2.25f));
                }
            }

            if (Event.current.mousePosition.x > Screen.width / 2)
            {
                GUI.DrawTexture(new Rect(Event.current.mousePosition.x - width + Perc(2.5f), Event.current.mousePosition.y + Perc(1.5f) / multiplier, width, height), backTexture);
                GUI.Label(new Rect(Event.current.mousePosition.x - width + Perc(4.5f), Event.current.mousePosition.y + Perc(3) / multiplier, width - Perc(3) / multiplier, height), L.G(text));
                // The icon and value label are placed near the bottom of the panel, measured up
                // from mouse y plus height.
                GUI.DrawTexture(new Rect(Event.current.mousePosition.x - width + Perc(3.5f), Event.current.mousePosition.y + height - Perc(3.5f) / multiplier, Perc(4) / multiplier, Perc(4) / multiplier), texture);
                GUI.Label(new Rect(Event.current.mousePosition.x - width + Perc(8), Event.current.mousePosition.y + height - Perc(2.65f) / multiplier, width - Perc(3) / multiplier, height), value);
            }
            else
            {
                GUI.DrawTexture(new Rect(Event.current.mousePosition.x + Perc(2.5f), Event.current.mousePosition.y + Perc(1.5f) / multiplier, width, height), backTexture);
                GUI.Label(new Rect(Event.current.mousePosition.x + Perc(4.5f), Event.current.mousePosition.y + Perc(3) / multiplier, width - Perc(3) / multiplier, height), L.G(text));
                GUI.DrawTexture(new Rect(Event.current.mousePosition.x + Perc(3.5f), Event.current.mousePosition.y + height - Perc(3.5f) / multiplier, Perc(4) / multiplier, Perc(4) / multiplier), texture);
                GUI.Label(new Rect(Event.current.mousePosition.x + Perc(8), Event.current.mousePosition.y + height - Perc(2.65f) / multiplier, width - Perc(3) / multiplier, height), value);
            }
        }
    }

    public static void DrawPanelUp(float width, float height, string text, Texture2D backTexture, bool scaled)
    {
        if (!SerializedSingleton<CheatsHandler>.Instance.uiDisabled && !SerializedSingleton<InterfaceHandler>.Instance.final)
        {
            // Here the multiplier is always orthographicSize/6, whatever the value of scaled;
            // scaled only chooses the font sizing.
            float multiplier = Camera.main.orthographicSize / 6;
            GUI.skin.label.alignment = TextAnchor.UpperLeft;
            GUI.depth = -4;

            if (L.G(text).Length > 100)
            {
                if (scaled)
                {
                    GUI.skin.label.fontSize = Mathf.FloorToInt(Perc(2.1f));
                }
                else
                {
                    GUI.skin.label.fontSize = Mathf.FloorToInt(PercUnscaled(2.1f));
                }
            }
            else
            {
                if (scaled)
                {
                    GUI.skin.label.fontSize = Mathf.FloorToInt(Perc(2.25f));
                }
                else
                {
                    GUI.skin.label.fontSize = Mathf.FloorToInt(PercUnscaled(2.25f));
                }
            }

            if (Event.current.mousePosition.x > Screen.width / 2)
            {
                // Subtracting height places the panel above the cursor instead of below it.
                GUI.DrawTexture(new Rect(Event.current.mousePosition.x - width + Perc(2.5f), Event.current.mousePosition.y - height + Perc(1.5f) / multiplier, width, height), backTexture);
                GUI.Label(new Rect(Event.current.mousePosition.x - width + Perc(4.5f), Event.current.mousePosition.y + -height + Perc(3) / multiplier, width - Perc(3) / multiplier, height), L.G(text));
            }
            else
            {
                GUI.DrawTexture(new Rect(Event.current.mousePosition.x + Perc(2.5f), Event.current.mousePosition.y - height + Perc(1.5f) / multiplier, width, height), backTexture);
                GUI.Label(new Rect(Event.current.mousePosition.x + Perc(4.5f), Event.current.mousePosition.y - height + Perc(3) / multiplier, width - Perc(3) / multiplier, height), L.G(text));
            }
        }
    }
}
