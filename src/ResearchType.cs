/// <summary>
/// Sign types as SignScript.GetType returns them: WOOD is the wooden shop sign, type 1.
/// </summary>
public static class ResearchType
{
	public const int WOOD = 1;
}
