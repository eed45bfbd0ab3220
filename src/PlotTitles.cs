/// <summary>
/// Chapter indexes for PlotHandler: ANTONIO is chapter 0, where the AntonioOrder choice is kept.
/// </summary>
public static class PlotTitles
{
	public const int ANTONIO = 0;
}
