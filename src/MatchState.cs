/// <summary>
/// HasSymbolAndMatch is 3, the bitwise OR of HasSymbol (1) and HasMatch (2).
/// </summary>
internal enum MatchState
{
    HasSymbol = 1,
    HasMatch = 2,
    HasSymbolAndMatch = 3
}
