/*
 * Art variants that decide visibility from choices recorded in the PlotHandler singleton, looked
 * up by chapter number and key. Each variant checks its own fields against those choices.
 * DanceArt, FairArt and DefaultArt then also require the base Art check on result and name, so
 * both conditions must hold. GlobalArt skips the base check and matches several fixed keys,
 * switching chapter and key set when GameHandler reports the second fair.
 */
using System;
using UnityEngine;

/// <summary>
/// danceName and status form a second condition that sits beside the base name and result check.
/// </summary>
[Serializable]
public class DanceArt : Art
{
    /// <summary>
    /// Three values get hard-coded handling in IsAvailable; any other value is looked up as a
    /// choice key in the given chapter.
    /// </summary>
    public string danceName;

    /// <summary>
    /// COMPLETE and IDEAL ask for a positive choice and other values for a non-positive one, except
    /// in the special cases, which compare or match it differently.
    /// </summary>
    public PlotStatus status;

    public override bool IsAvailable(int _chapterID)
    {
        // Looks at the chapter 0 FrenchOrder choice instead of danceName. COMPLETE needs it
        // positive and FAILED needs it non-positive; any other status, IDEAL included, yields
        // false.
        if (danceName == "CommanderEngland")
        {
            if ((status == PlotStatus.COMPLETE && SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder")) || (status == PlotStatus.FAILED && !SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder")))
            {
                return base.IsAvailable(_chapterID);
            }
            return false;
        }
        // Compares the exact stored status of the chapter 0 FairWin choice, so IDEAL and COMPLETE
        // are not interchangeable here.
        if (danceName == "FairWin")
        {
            if (SerializedSingleton<PlotHandler>.Instance.GetChoice(0, danceName) == status)
            {
                return base.IsAvailable(_chapterID);
            }
            return false;
        }
        // Reads FairWin from chapter 1 whatever _chapterID is.
        if (danceName == "Fair2Win")
        {
            if (SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "FairWin") == status)
            {
                return base.IsAvailable(_chapterID);
            }
            return false;
        }
        // Example: status IDEAL with a positive danceName choice in chapter 2 passes only if the
        // base check on name in chapter 2 also passes.
        if (status == PlotStatus.COMPLETE || status == PlotStatus.IDEAL)
        {
            return SerializedSingleton<PlotHandler>.Instance.PositiveChoice(_chapterID, danceName) && base.IsAvailable(_chapterID);
        }
        return !SerializedSingleton<PlotHandler>.Instance.PositiveChoice(_chapterID, danceName) && base.IsAvailable(_chapterID);
    }
}
[Serializable]
public class DefaultArt : Art
{
    public override bool IsAvailable(int _chapterID)
    {
        return base.IsAvailable(_chapterID);
    }
}
[Serializable]
public class FairArt : Art
{
    /// <summary>
    /// When set, the chapter 0 FrenchOrder choice must be positive; when clear, it must not be.
    /// </summary>
    public bool wasFrench;

    public string danceName;

    public PlotStatus status;

    public override bool IsAvailable(int _chapterID)
    {
        // Each branch combines three conditions: FrenchOrder per wasFrench, danceName in
        // _chapterID per status, and the base check. && stops at the first false one, so the later
        // lookups are skipped.
        if (wasFrench)
        {
            if (status == PlotStatus.COMPLETE || status == PlotStatus.IDEAL)
            {
                return SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder") && SerializedSingleton<PlotHandler>.Instance.PositiveChoice(_chapterID, danceName) && base.IsAvailable(_chapterID);
            }
            return SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder") && !SerializedSingleton<PlotHandler>.Instance.PositiveChoice(_chapterID, danceName) && base.IsAvailable(_chapterID);
        }
        if (status == PlotStatus.COMPLETE || status == PlotStatus.IDEAL)
        {
            return !SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder") && SerializedSingleton<PlotHandler>.Instance.PositiveChoice(_chapterID, danceName) && base.IsAvailable(_chapterID);
        }
        return !SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder") && !SerializedSingleton<PlotHandler>.Instance.PositiveChoice(_chapterID, danceName) && base.IsAvailable(_chapterID);
    }
}
[Serializable]
public class GlobalArt : Art
{
    /// <summary>
    /// Compared for exact equality with the chapter 0 FrenchOrder choice in both fair branches.
    /// </summary>
    public PlotStatus commanderStatus;

    public PlotStatus winStatus;

    /// <summary>
    /// oliviaStatus and finleyStatus only choose polarity: COMPLETE or IDEAL needs the matching
    /// choice positive, and anything else needs it non-positive.
    /// </summary>
    public PlotStatus oliviaStatus;

    public PlotStatus finleyStatus;

    /// <summary>
    /// Used only in the second-fair branch, against the chapter 1 FairFactionMonks choice.
    /// </summary>
    public PlotStatus monkFairStatus;

    /// <summary>
    /// Never calls base.IsAvailable, so result, name and _chapterID play no part.
    /// </summary>
    public override bool IsAvailable(int _chapterID)
    {
        // The second fair reads the chapter 1 keys FairWin, FairFactionMonks, OliviaNecklace and
        // FinleyOrder. Otherwise the chapter 0 keys FairWin, OliviaOrderEarrings and FinleyOrder
        // are read, with no monk check.
        if (Singleton<GameHandler>.Instance.IsSecondFair())
        {
            if (finleyStatus == PlotStatus.COMPLETE || finleyStatus == PlotStatus.IDEAL)
            {
                if (oliviaStatus == PlotStatus.COMPLETE || oliviaStatus == PlotStatus.IDEAL)
                {
                    return SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "FrenchOrder") == commanderStatus && SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "FairWin") == winStatus && SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "FairFactionMonks") == monkFairStatus && SerializedSingleton<PlotHandler>.Instance.PositiveChoice(1, "OliviaNecklace") && SerializedSingleton<PlotHandler>.Instance.PositiveChoice(1, "FinleyOrder");
                }
                return SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "FrenchOrder") == commanderStatus && SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "FairWin") == winStatus && SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "FairFactionMonks") == monkFairStatus && !SerializedSingleton<PlotHandler>.Instance.PositiveChoice(1, "OliviaNecklace") && SerializedSingleton<PlotHandler>.Instance.PositiveChoice(1, "FinleyOrder");
            }
            if (oliviaStatus == PlotStatus.COMPLETE || oliviaStatus == PlotStatus.IDEAL)
            {
                return SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "FrenchOrder") == commanderStatus && SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "FairWin") == winStatus && SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "FairFactionMonks") == monkFairStatus && SerializedSingleton<PlotHandler>.Instance.PositiveChoice(1, "OliviaNecklace") && !SerializedSingleton<PlotHandler>.Instance.PositiveChoice(1, "FinleyOrder");
            }
            return SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "FrenchOrder") == commanderStatus && SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "FairWin") == winStatus && SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "FairFactionMonks") == monkFairStatus && !SerializedSingleton<PlotHandler>.Instance.PositiveChoice(1, "OliviaNecklace") && !SerializedSingleton<PlotHandler>.Instance.PositiveChoice(1, "FinleyOrder");
        }
        // Example: first fair with finleyStatus IDEAL and oliviaStatus FAILED passes only when
        // FinleyOrder is positive and OliviaOrderEarrings is not, plus both status matches.
        if (finleyStatus == PlotStatus.COMPLETE || finleyStatus == PlotStatus.IDEAL)
        {
            if (oliviaStatus == PlotStatus.COMPLETE || oliviaStatus == PlotStatus.IDEAL)
            {
                return SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "FrenchOrder") == commanderStatus && SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "FairWin") == winStatus && SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "OliviaOrderEarrings") && SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FinleyOrder");
            }
            return SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "FrenchOrder") == commanderStatus && SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "FairWin") == winStatus && !SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "OliviaOrderEarrings") && SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FinleyOrder");
        }
        if (oliviaStatus == PlotStatus.COMPLETE || oliviaStatus == PlotStatus.IDEAL)
        {
            return SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "FrenchOrder") == commanderStatus && SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "FairWin") == winStatus && SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "OliviaOrderEarrings") && !SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FinleyOrder");
        }
        return SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "FrenchOrder") == commanderStatus && SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "FairWin") == winStatus && !SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "OliviaOrderEarrings") && !SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FinleyOrder");
    }
}
