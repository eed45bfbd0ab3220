using UnityEngine;

// Token: 0x0200010B RID: 267
public class ComboEntry
{
	// Token: 0x060008A2 RID: 2210 RVA: 0x0002403E File Offset: 0x0002223E
	public ComboEntry(string _Number, Transform _Target, float _Lifetime = 1f)
	{
		this.Number = _Number;
		this.Lifetime = _Lifetime;
		this.Target = _Target;
		// Size and color are copied from the static ComboText defaults at creation, so later
		// changes to those fields do not affect existing entries.
		this.FontSize = ComboText.FontSize;
		this.FontColor = ComboText.FontColor;
	}

	// Token: 0x060008A3 RID: 2211 RVA: 0x00024078 File Offset: 0x00022278
	public ComboEntry(Vector2 _Target, float _Lifetime = 1f)
	{
		this.Lifetime = _Lifetime;
		this.ScreenPos = _Target;
		// End point is 60 pixels lower in GUI coordinates, where y grows downward.
		this.EndPos = new Vector2(_Target.x, _Target.y + 60f);
		this.FontSize = ComboText.FontSize;
		this.FontColor = ComboText.FontColor;
	}

	// Token: 0x060008A4 RID: 2212 RVA: 0x000240CC File Offset: 0x000222CC
	public ComboEntry(string _Number, Vector2 _Target, float _Lifetime = 1f)
	{
		this.Number = _Number;
		this.Lifetime = _Lifetime;
		this.ScreenPos = _Target;
		this.EndPos = new Vector2(_Target.x, _Target.y + 60f);
		this.FontSize = ComboText.FontSize;
		this.FontColor = ComboText.FontColor;
	}

	// Token: 0x060008A5 RID: 2213 RVA: 0x00024125 File Offset: 0x00022325
	public ComboEntry(Texture2D _Thumb, string _Number, Transform _Target, float _Lifetime = 1f) : this(_Number, _Target, _Lifetime)
	{
		// Chains to the Transform constructor, so this entry follows its target and has no end
		// point.
		this.Thumb = _Thumb;
	}

	// Token: 0x060008A6 RID: 2214 RVA: 0x00024137 File Offset: 0x00022337
	public ComboEntry(Texture2D _Thumb, Vector2 _Target, float _Lifetime = 1f) : this(_Target, _Lifetime)
	{
		// This entry has a thumbnail but keeps the empty default Number text.
		this.Thumb = _Thumb;
	}

	// Token: 0x0600088E RID: 2190 RVA: 0x00023E06 File Offset: 0x00022006
	public ComboEntry(Texture2D _Thumb, string _Number, Vector2 _Target, float _Lifetime = 1f) : this(_Number, _Target, _Lifetime)
	{
		this.Thumb = _Thumb;
	}

	// Token: 0x0400068C RID: 1676
	public Texture2D Thumb;

	// Token: 0x0400068D RID: 1677
	public string Number = "";

	// Token: 0x0400068E RID: 1678
	public Transform Target;

	// Token: 0x0400068F RID: 1679
	public float Lifetime = 1f;

	// Token: 0x04000690 RID: 1680
	public Vector2 ScreenPos = new Vector2(0f, 0f);

	// Token: 0x04000691 RID: 1681
	public Vector2 EndPos = new Vector2(0f, 0f);

	// Token: 0x04000692 RID: 1682
	public int FontSize;

	// Token: 0x04000693 RID: 1683
	public Color FontColor = Color.clear;
}
