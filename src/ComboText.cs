using System.Collections.Generic;
using UnityEngine;

// Token: 0x0200010C RID: 268
public class ComboText : MonoBehaviour
{
	// Token: 0x060008A7 RID: 2215 RVA: 0x00024110 File Offset: 0x00022310
	public static void AddEntry(Texture2D Thumb, Vector2 Target)
	{
		// Every overload adds a one-second entry to the shared static list, read by whichever
		// ComboText instance updates.
		ComboText.Entries.Add(new ComboEntry(Thumb, Target, 1f));
	}

	// Token: 0x060008A8 RID: 2216 RVA: 0x00024128 File Offset: 0x00022328
	public static void AddEntry(string Number, Transform Target)
	{
		ComboText.Entries.Add(new ComboEntry(Number, Target, 1f));
	}

	// Token: 0x060008A9 RID: 2217 RVA: 0x00024140 File Offset: 0x00022340
	public static void AddEntry(string Number, Vector2 Target)
	{
		ComboText.Entries.Add(new ComboEntry(Number, Target, 1f));
	}

	// Token: 0x060008AA RID: 2218 RVA: 0x00024158 File Offset: 0x00022358
	public static void AddEntry(int Number, Vector2 Target)
	{
		ComboText.Entries.Add(new ComboEntry(Number.ToString(), Target, 1f));
	}

	// Token: 0x060008AB RID: 2219 RVA: 0x00024174 File Offset: 0x00022374
	public static void AddEntry(int Number, Transform Target)
	{
		ComboText.Entries.Add(new ComboEntry(Number.ToString(), Target, 1f));
	}

	// Token: 0x060008AC RID: 2220 RVA: 0x00024190 File Offset: 0x00022390
	public static void AddEntry(Texture2D Thumb, string Number, Transform Target)
	{
		ComboText.Entries.Add(new ComboEntry(Thumb, Number, Target, 1f));
	}

	// Token: 0x060008AD RID: 2221 RVA: 0x000241A8 File Offset: 0x000223A8
	public static void AddEntry(Texture2D Thumb, string Number, Vector2 Target)
	{
		ComboText.Entries.Add(new ComboEntry(Thumb, Number, Target, 1f));
	}

	// Token: 0x060008AE RID: 2222 RVA: 0x000241C0 File Offset: 0x000223C0
	public static void AddEntry(Texture2D Thumb, int Number, Transform Target)
	{
		ComboText.Entries.Add(new ComboEntry(Thumb, Number.ToString(), Target, 1f));
	}

	// Token: 0x060008AF RID: 2223 RVA: 0x000241E0 File Offset: 0x000223E0
	public static void AddEntry(Texture2D Thumb, int Number, Vector2 Target)
	{
		ComboText.Entries.Add(new ComboEntry(Thumb, Number.ToString(), Target, 1f));
	}

	// Token: 0x060008B0 RID: 2224 RVA: 0x000005B4 File Offset: 0x000003B4
	private void Start()
	{
	}

	// Token: 0x060008B1 RID: 2225 RVA: 0x00024200 File Offset: 0x00022400
	private void Update()
	{
		List<ComboEntry> list = new List<ComboEntry>();
		foreach (ComboEntry comboEntry in ComboText.Entries)
		{
			// Lifetime counts down in scaled time, so entries freeze while the game is paused.
			comboEntry.Lifetime -= Time.deltaTime;
			if (comboEntry.Target != null)
			{
				// GUI space has y down, so the screen y is flipped against the screen height.
				Vector2 vector = Camera.main.WorldToScreenPoint(comboEntry.Target.position);
				vector = new Vector2(vector.x, Screen.height - vector.y);
				Vector2 b = new Vector2(vector.x, vector.y - 12f);
				// A target-bound entry is placed each frame just near its target's current screen
				// point, moved a fraction toward 12 pixels above it.
				comboEntry.ScreenPos = Vector2.Lerp(vector, b, Time.deltaTime * this.Speed);
			}
			else
			{
				// Free entries ease toward their end point; with Speed 10 at 60 fps each frame
				// covers about a sixth of the remaining gap.
				comboEntry.ScreenPos = Vector2.Lerp(comboEntry.ScreenPos, comboEntry.EndPos, Time.deltaTime * this.Speed);
			}
			// Expired entries are gathered first because removing from the list during the foreach
			// would throw.
			if (comboEntry.Lifetime < 0f)
			{
				list.Add(comboEntry);
			}
		}
		foreach (ComboEntry item in list)
		{
			ComboText.Entries.Remove(item);
		}
	}

	// Token: 0x060008B2 RID: 2226 RVA: 0x00024364 File Offset: 0x00022564
	private void OnGUI()
	{
		GUI.depth = 2;
		// Nothing is drawn while time is stopped.
		if (Time.timeScale > 0f)
		{
			GUI.skin = this.main;
			this.main.label.normal.textColor = this.gr;
			int fontSize = this.main.label.fontSize;
			Color textColor = this.main.label.normal.textColor;
			// Per-entry size and color override the skin only when set; zero size and clear color
			// mean keep the default, restored after each label.
			foreach (ComboEntry comboEntry in ComboText.Entries)
			{
				if (comboEntry.FontSize != 0)
				{
					this.main.label.fontSize = comboEntry.FontSize;
				}
				if (comboEntry.FontColor != Color.clear)
				{
					this.main.label.normal.textColor = comboEntry.FontColor;
				}
				if (comboEntry.Thumb != null)
				{
					GUI.DrawTexture(new Rect(comboEntry.ScreenPos.x - 35f, comboEntry.ScreenPos.y, 30f, 30f), comboEntry.Thumb);
				}
				GUI.Label(new Rect(comboEntry.ScreenPos.x, comboEntry.ScreenPos.y, 200f, 60f), comboEntry.Number ?? "");
				this.main.label.fontSize = fontSize;
				this.main.label.normal.textColor = textColor;
			}
		}
	}

	// Token: 0x04000695 RID: 1685
	public static List<ComboEntry> Entries = new List<ComboEntry>();

	// Token: 0x04000696 RID: 1686
	public static float Offset = 90f;

	// Token: 0x04000697 RID: 1687
	public static int FontSize = 0;

	// Token: 0x04000698 RID: 1688
	public static Color FontColor = Color.clear;

	// Token: 0x04000699 RID: 1689
	public float Speed = 10f;

	// Token: 0x0400069A RID: 1690
	public GUISkin main;

	// Token: 0x0400069B RID: 1691
	public Color gr;
}
