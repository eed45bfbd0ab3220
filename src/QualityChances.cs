using System;

/// <summary>
/// One entry of SmithQualityChances.chances: the chance, from 0 to 1, of that quality.
/// </summary>
[Serializable]
public class QualityChances
{
	public float chance;
}
