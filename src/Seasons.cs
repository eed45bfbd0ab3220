/// <summary>
/// The seasons in the order they follow each other. The value is the season's SeasonID.
/// </summary>
public enum Seasons
{
	WINTER,
	SPRING,
	SUMMER,
	FALL
}
