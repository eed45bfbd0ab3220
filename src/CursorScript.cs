/*
 * Swaps the hardware cursor to a pressed texture while the left mouse button goes down and back on
 * release, and scales percentages by the screen's shorter side.
 */
using UnityEngine;

// Token: 0x020006E7 RID: 1767
public class CursorScript : MonoBehaviour
{
	public static float Perc(float rate)
	{
		// On a 1920x1080 screen, rate 5 gives 1080 / 100 * 5 = 54.
		return ((Screen.height > Screen.width) ? Screen.width : Screen.height) / 100f * rate;
	}

	private void Start()
	{
		// A zero hotspot makes the texture's top-left corner the click point.
		Cursor.SetCursor(this.cursort, Vector2.zero, CursorMode.Auto);
	}

	private void OnGUI()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Cursor.SetCursor(this.cursorpressedt, Vector2.zero, CursorMode.Auto);
		}
		if (Input.GetMouseButtonUp(0))
		{
			Cursor.SetCursor(this.cursort, Vector2.zero, CursorMode.Auto);
		}
	}

	// Token: 0x0400335C RID: 13148
	public Texture2D cursort;

	// Token: 0x0400335D RID: 13149
	public Texture2D cursorpressedt;
}
