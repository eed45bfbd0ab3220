using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the current season. The seasons are read from Resources/Seasons.json, one per Seasons
/// value in SeasonID order, and follow each other every seasonLength days: a game starts in the
/// first one on day 1 and the next one begins on day seasonLength + 1.
/// </summary>
public class SeasonsHandler : SerializedSingleton<SeasonsHandler>
{
	/// <summary>
	/// The seasons are loaded here rather than in Start, because other components ask for the
	/// current season from their own Start.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		this.seasons.Clear();
		this.seasons.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Season>("Seasons"));
	}

	public Season GetCurrentSeason()
	{
		return this.seasons[(int)this.currentSeason];
	}

	public void SetSeason(Seasons _season)
	{
		this.currentSeason = _season;
		foreach (SpriteController spriteController in this.spriteControllers)
		{
			spriteController.SetSprite();
		}
	}

	/// <summary>
	/// Called with each new day number; on the first day of a season's span the next season
	/// begins, after the last one the first again.
	/// </summary>
	public void CheckSeasonChange(int day)
	{
		if ((day - 1) % this.seasonLength == 0)
		{
			this.SetSeason((Seasons)(((int)this.currentSeason + 1) % this.seasons.Count));
		}
	}

	public List<SpriteController> GetSpriteControllers()
	{
		return this.spriteControllers;
	}

	[SerializeField]
	private Seasons currentSeason;

	[SerializeField]
	private int seasonLength = 10;

	[SerializeField]
	private List<SpriteController> spriteControllers = new List<SpriteController>();

	private List<Season> seasons = new List<Season>();
}
