using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scene sprite that changes with the season, such as a tree. sprites holds one sprite per
/// season in SeasonID order; SeasonsHandler calls SetSprite when the season changes.
/// </summary>
public class SpriteController : MonoBehaviour
{
	public List<Sprite> sprites = new List<Sprite>();

	public void SetSprite()
	{
		int seasonID = SerializedSingleton<SeasonsHandler>.Instance.GetCurrentSeason().SeasonID;
		base.GetComponent<SpriteRenderer>().sprite = this.sprites[seasonID];
	}
}
