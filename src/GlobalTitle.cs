/*
 * Plain serializable data for a global title: texts, duration, day and night lengths, and a set of
 * coefficients applied elsewhere.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GlobalTitle
{
    public GlobalTitle()
    {
    }

    public string title;
    public string text1;
    public string text2;
    public int ID;
    public int dialogueID;
    public int durationMonth = 0;
    public int durationDay = 0;
    public int durationHour = 0;
    public float dayLength = 0;
    public float nightLength = 0;

    /// <summary>
    /// Coefficients that default to 1 leave a value unchanged when multiplied; for instance,
    /// Good.SetPrice multiplies prices by oreCoef, ingotsCoef, woodCoef and foodCoef read from the
    /// day/night handler's current modifier.
    /// </summary>
    public float furnitureCoef = 0;
    public float statsOrdersCoef = 0;
    public float coinsOrdersCoef = 0;
    public float reputationOrdersCoef = 0;
    public float armoryCoef = 0;
    public float visitorsCoef = 0;
    public float oreCoef = 1;
    public float ingotsCoef = 1;
    public float woodCoef = 1;
    public float foodCoef = 1;
    public float furnitureSlotCoef = 1;
    public float questSlotCoef = 1;
    public float smithLevelCoef = 1;
    public float theftChanceCoef = 1;
    public float bookProgressCoef = 1;
    public float swordHealthCoef = 1;
    public float gatheringCoef = 1;
    public float smithProgressCoef = 1;
    public float smithResistCoef = 1;
    public float applicantChanceCoef = 1;
    public float updateMorningCoef = 0;
    public float updateDayCoef = 0;
    public float updateCalmCoef = 0;
    public float updateEveningCoef = 0;
    public float updateNightCoef = 0;

    /// <summary>
    /// Has no initializer, so it stays null unless assigned or deserialized.
    /// </summary>
    public List<int> conditionsID;
}
