using System;
using UnityEngine;

/// <summary>
/// One season as read from Resources/Seasons.json. The title is the English name the callers
/// compare with ("Winter", "Spring", "Summer", "Autumn"); the camera background goes from dayColor
/// to nightColor as the day turns to night.
/// </summary>
[Serializable]
public class Season
{
	public string GetTitle()
	{
		return this.title;
	}

	public Color DayColor()
	{
		return this.dayColor;
	}

	public Color NightColor()
	{
		return this.nightColor;
	}

	/// <summary>
	/// The translated title, written before a modifier's name in its description.
	/// </summary>
	public override string ToString()
	{
		return L.G(this.title) + ". ";
	}

	public int SeasonID;

	public string title;

	public Color dayColor;

	public Color nightColor;
}
