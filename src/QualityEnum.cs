/// <summary>
/// Three quality grades declared best to worst: BEST is 0, WORST is 2.
/// </summary>
public enum QualityEnum
{
	BEST,
	USUAL,
	WORST
}
