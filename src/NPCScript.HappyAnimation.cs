/*
 * Picks and starts the "happy" animation clip for an NPC. The clip depends on the NPC's title, its
 * faction, the numeric type field, and global state read from the GameHandler, DayNightHandler and
 * PlotHandler singletons. The method first may overwrite the faction it was given. It then
 * switches on title, then on faction, then on seasonal state (the Christmas check or the current
 * day modifier's title), and finally maps type to a clip name passed to anim.Play. Nothing is
 * returned and no state of its own is changed; the only effect is the single anim.Play call
 * reached, or no call if no branch matches.
 */
using System;
using Coffee.UIExtensions;
using RedBlueGames.Tools.TextTyper;
using RengeGames.HealthBars;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class NPCScript : SerializedMonoBehaviour {

    /// <summary>
    /// Exactly one clip name is chosen per call by nested branching, and most leaves handle type
    /// values 0 through 5 only. Values outside that range fall through every if chain and start no
    /// clip. The branches that build a name by adding an offset to type still produce a name for
    /// out-of-range values. For example, type 6 for an England peasant under the HALLOWEEN modifier
    /// yields "HalloweenHappy13". Factions with no matching case also start nothing.
    /// </summary>
    private void HappyAnimation(FactionsEnum _faction)
    {
        // The faction override runs before the title switch, so it affects every title, not only
        // the monk and witch branches that test the same condition again. While the second fair is
        // active and guessing is set, the passed-in faction is discarded.
        if(Singleton<GameHandler>.Instance.IsSecondFair() && guessing)
        {
            // A true result from PositiveChoice for choice index 0 and key "FrenchOrder" makes the
            // NPC act as ENGLAND; false makes it act as FRANCE. After this block, _faction can
            // only be ENGLAND or FRANCE whenever this condition held.
            if(SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder"))
            {
                _faction = FactionsEnum.ENGLAND;
            }
            else
            {
                _faction = FactionsEnum.FRANCE;
            }
        }

        // Titles without a case here (if the enum has any) start no clip, and there is no default
        // branch.
        switch (title)
        {
            case Titles.PEASANT:
                // For peasants, the Christmas check from GameHandler is tested first and wins over
                // any day-modifier title, so a Christmas peasant never reaches the
                // HALLOWEEN/FOOLS/HOLIDAY/CHRISTMAS modifier clips.
                switch (_faction)
                {
                    case FactionsEnum.ENGLAND:
                        if (Singleton<GameHandler>.Instance.IsChristmas())
                        {
                            // The Christmas clip alternates by parity: even types (0, 2, 4) play
                            // the first clip and odd types (1, 3, 5) play the second, so only two
                            // distinct clips exist per faction.
                            if (type == 0) anim.Play("PeasantHappyChristmas1");
                            else if (type == 1) anim.Play("PeasantHappyChristmas2");
                            else if (type == 2) anim.Play("PeasantHappyChristmas1");
                            else if (type == 3) anim.Play("PeasantHappyChristmas2");
                            else if (type == 4) anim.Play("PeasantHappyChristmas1");
                            else if (type == 5) anim.Play("PeasantHappyChristmas2");
                        }
                        else
                        {

                            // For England peasants, each listed modifier builds its clip name as
                            // the prefix plus type + 7, giving suffixes 7 to 12. France uses
                            // suffixes 1 to 6, so the two factions share one numbered set of
                            // modifier clips without overlap.
                            switch(SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
                            {
                                case GlobalTitles.HALLOWEEN :
                                    // Example: type 2 gives "HalloweenHappy" + 9 =
                                    // "HalloweenHappy9".
                                    anim.Play("HalloweenHappy" +(type + 7).ToString());
                                break;
                                case GlobalTitles.FOOLS :
                                    anim.Play("JesterHappy" +(type + 7).ToString());
                                break;
                                case GlobalTitles.HOLIDAY :
                                    anim.Play("HolidayHappy" +(type + 7).ToString());
                                break;
                                case GlobalTitles.CHRISTMAS :
                                    anim.Play("ChristmasHappy" +(type + 7).ToString());
                                break;
                                // Any modifier title not listed above, including ECLIPSE, falls
                                // back to the plain England peasant set. That set is not
                                // contiguous (1, 3, 5, 10, 13, 16) because the numbers are
                                // interleaved with the France and Bandits sets further down.
                                default:
                                    if(type == 0) anim.Play("PeasantHappy1");
                                    else if(type == 1) anim.Play("PeasantHappy3");
                                    else if(type == 2) anim.Play("PeasantHappy5");
                                    else if(type == 3) anim.Play("PeasantHappy10");
                                    else if(type == 4) anim.Play("PeasantHappy13");
                                    else if(type == 5) anim.Play("PeasantHappy16");
                                break;
                            }
                        }
                        break;
                    case FactionsEnum.FRANCE:
                        // France peasants follow the same Christmas-first order as England, using
                        // the third and fourth Christmas peasant clips with the same even/odd
                        // alternation.
                        if(Singleton<GameHandler>.Instance.IsChristmas())
                        {
                            if(type == 0) anim.Play("PeasantHappyChristmas3");
                            else if(type == 1) anim.Play("PeasantHappyChristmas4");
                            else if(type == 2) anim.Play("PeasantHappyChristmas3");
                            else if(type == 3) anim.Play("PeasantHappyChristmas4");
                            else if(type == 4) anim.Play("PeasantHappyChristmas3");
                            else if(type == 5) anim.Play("PeasantHappyChristmas4");
                        }
                        else
                        {
                            // France uses offset type + 1, so type 0 maps to suffix 1 and type 5
                            // to suffix 6. Example: type 3 under FOOLS plays "JesterHappy4".
                            switch(SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
                            {
                                case GlobalTitles.HALLOWEEN :
                                    anim.Play("HalloweenHappy" +(type + 1).ToString());
                                break;
                                case GlobalTitles.FOOLS :
                                    anim.Play("JesterHappy" + (type + 1).ToString());
                                break;
                                case GlobalTitles.HOLIDAY :
                                    anim.Play("HolidayHappy" + (type + 1).ToString());
                                break;
                                case GlobalTitles.CHRISTMAS :
                                    anim.Play("ChristmasHappy" +(type + 1).ToString());
                                break;
                                default:
                                    // The France default set (2, 4, 6, 11, 14, 17) takes the
                                    // numbers just after the England ones, so the plain peasant
                                    // clips 1 to 18 are split three ways between England, France
                                    // and Bandits.
                                    if(type == 0) anim.Play("PeasantHappy2");
                                    else if(type == 1) anim.Play("PeasantHappy4");
                                    else if(type == 2) anim.Play("PeasantHappy6");
                                    else if(type == 3) anim.Play("PeasantHappy11");
                                    else if(type == 4) anim.Play("PeasantHappy14");
                                    else if(type == 5) anim.Play("PeasantHappy17");
                                break;
                            }
                        }
                        break;
                    case FactionsEnum.BANDITS:
                        // Bandit peasants keep the Christmas-first order but react to only one
                        // modifier, ECLIPSE. Under HALLOWEEN, FOOLS, HOLIDAY or CHRISTMAS they
                        // play their ordinary clips.
                        if (Singleton<GameHandler>.Instance.IsChristmas())
                        {
                            if (type == 0) anim.Play("PeasantHappyChristmas5");
                            else if (type == 1) anim.Play("PeasantHappyChristmas6");
                            else if (type == 2) anim.Play("PeasantHappyChristmas5");
                            else if (type == 3) anim.Play("PeasantHappyChristmas6");
                            else if (type == 4) anim.Play("PeasantHappyChristmas5");
                            else if (type == 5) anim.Play("PeasantHappyChristmas6");
                        }
                        else
                        {
                            GlobalTitles modfier = SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle();

                            // The eclipse clip uses offset type + 13, giving suffixes 13 to 18.
                            // Example: type 0 plays "EclipseHappy13". When the modifier is not
                            // ECLIPSE, the else-if chain below picks from the plain Bandits set
                            // (7, 8, 9, 12, 15, 18).
                            if(modfier == GlobalTitles.ECLIPSE)
                            {
                                anim.Play("EclipseHappy" + (type+13).ToString());
                            }
                            else if(type == 0) anim.Play("PeasantHappy7");
                            else if(type == 1) anim.Play("PeasantHappy8");
                            else if(type == 2) anim.Play("PeasantHappy9");
                            else if(type == 3) anim.Play("PeasantHappy12");
                            else if(type == 4) anim.Play("PeasantHappy15");
                            else if(type == 5) anim.Play("PeasantHappy18");
                        }
                        break;
                }
                break;
            case Titles.SOLDIER:
                // A mercenary soldier skips both faction and Christmas checks and always maps type
                // 0 to 5 straight onto MercenaryHappy1 to MercenaryHappy6.
                if(mercenary)
                {
                    if(type == 0) anim.Play("MercenaryHappy1");
                    else if(type == 1) anim.Play("MercenaryHappy2");
                    else if(type == 2) anim.Play("MercenaryHappy3");
                    else if(type == 3) anim.Play("MercenaryHappy4");
                    else if(type == 4) anim.Play("MercenaryHappy5");
                    else if(type == 5) anim.Play("MercenaryHappy6");
                }
                else
                {
                    // Non-mercenary soldiers ignore day modifiers entirely. Only the Christmas
                    // flag and faction decide the clip set.
                    switch (_faction)
                    {
                        case FactionsEnum.ENGLAND:
                            if (Singleton<GameHandler>.Instance.IsChristmas())
                            {
                                // Even types play SoldierHappyChristmas1 and odd types play
                                // SoldierHappyChristmas2. France and Bandits use pairs 3/4 and 5/6
                                // in the same way.
                                if (type == 0) anim.Play("SoldierHappyChristmas1");
                                else if (type == 1) anim.Play("SoldierHappyChristmas2");
                                else if (type == 2) anim.Play("SoldierHappyChristmas1");
                                else if (type == 3) anim.Play("SoldierHappyChristmas2");
                                else if (type == 4) anim.Play("SoldierHappyChristmas1");
                                else if (type == 5) anim.Play("SoldierHappyChristmas2");
                            }
                            else
                            {
                                // England soldier clips are 1, 3, 8, 11, 13 and 18. Changing one
                                // number here without checking the France and Bandits lists can
                                // make two factions share a clip.
                                if (type == 0) anim.Play("SoldierHappy1");
                                else if (type == 1) anim.Play("SoldierHappy3");
                                else if (type == 2) anim.Play("SoldierHappy8");
                                else if (type == 3) anim.Play("SoldierHappy11");
                                else if (type == 4) anim.Play("SoldierHappy13");
                                else if (type == 5) anim.Play("SoldierHappy18");
                            }
                            break;
                        case FactionsEnum.FRANCE:
                            // France soldiers use Christmas pair 3/4 and plain clips 2, 4, 9, 12,
                            // 14 and 17.
                            if (Singleton<GameHandler>.Instance.IsChristmas())
                            {
                                if (type == 0) anim.Play("SoldierHappyChristmas3");
                                else if (type == 1) anim.Play("SoldierHappyChristmas4");
                                else if (type == 2) anim.Play("SoldierHappyChristmas3");
                                else if (type == 3) anim.Play("SoldierHappyChristmas4");
                                else if (type == 4) anim.Play("SoldierHappyChristmas3");
                                else if (type == 5) anim.Play("SoldierHappyChristmas4");
                            }
                            else
                            {
                                if (type == 0) anim.Play("SoldierHappy2");
                                else if (type == 1) anim.Play("SoldierHappy4");
                                else if (type == 2) anim.Play("SoldierHappy9");
                                else if (type == 3) anim.Play("SoldierHappy12");
                                else if (type == 4) anim.Play("SoldierHappy14");
                                else if (type == 5) anim.Play("SoldierHappy17");
                            }
                            break;
                        case FactionsEnum.BANDITS:
                            // Bandit soldiers use Christmas pair 5/6 and plain clips 5, 6, 7, 10,
                            // 15 and 16.
                            if (Singleton<GameHandler>.Instance.IsChristmas())
                            {
                                if (type == 0) anim.Play("SoldierHappyChristmas5");
                                else if (type == 1) anim.Play("SoldierHappyChristmas6");
                                else if (type == 2) anim.Play("SoldierHappyChristmas5");
                                else if (type == 3) anim.Play("SoldierHappyChristmas6");
                                else if (type == 4) anim.Play("SoldierHappyChristmas5");
                                else if (type == 5) anim.Play("SoldierHappyChristmas6");
                            }
                            else
                            {
                                if (type == 0) anim.Play("SoldierHappy5");
                                else if (type == 1) anim.Play("SoldierHappy6");
                                else if (type == 2) anim.Play("SoldierHappy7");
                                else if (type == 3) anim.Play("SoldierHappy10");
                                else if (type == 4) anim.Play("SoldierHappy15");
                                else if (type == 5) anim.Play("SoldierHappy16");
                            }
                            break;
                    }
                }

                break;
            case Titles.KNIGHT:
                // Knights depend only on faction and the Christmas flag; day modifiers are not
                // read in this branch.
                switch(_faction)
                {
                    case FactionsEnum.ENGLAND:
                        if(Singleton<GameHandler>.Instance.IsChristmas())
                        {
                            if(type == 0) anim.Play("KnightHappyChristmas1");
                            else if(type == 1) anim.Play("KnightHappyChristmas2");
                            else if(type == 2) anim.Play("KnightHappyChristmas1");
                            else if(type == 3) anim.Play("KnightHappyChristmas2");
                            else if(type == 4) anim.Play("KnightHappyChristmas1");
                            else if(type == 5) anim.Play("KnightHappyChristmas2");
                        }
                        else
                        {
                            // England knight clips are 1, 3, 7, 10, 13 and 14. France and Bandits
                            // take the other numbers from 1 to 18.
                            if (type == 0) anim.Play("KnightHappy1");
                            else if (type == 1) anim.Play("KnightHappy3");
                            else if (type == 2) anim.Play("KnightHappy7");
                            else if (type == 3) anim.Play("KnightHappy10");
                            else if (type == 4) anim.Play("KnightHappy13");
                            else if (type == 5) anim.Play("KnightHappy14");
                        }
                        break;
                    case FactionsEnum.FRANCE:
                        // France knights use Christmas pair 3/4, even types on 3, and plain clips
                        // 2, 4, 8, 11, 15 and 17.
                        if(Singleton<GameHandler>.Instance.IsChristmas())
                        {
                            if(type == 0) anim.Play("KnightHappyChristmas3");
                            else if(type == 1) anim.Play("KnightHappyChristmas4");
                            else if(type == 2) anim.Play("KnightHappyChristmas3");
                            else if(type == 3) anim.Play("KnightHappyChristmas4");
                            else if(type == 4) anim.Play("KnightHappyChristmas3");
                            else if(type == 5) anim.Play("KnightHappyChristmas4");
                        }
                        else
                        {
                            if (type == 0) anim.Play("KnightHappy2");
                            else if (type == 1) anim.Play("KnightHappy4");
                            else if (type == 2) anim.Play("KnightHappy8");
                            else if (type == 3) anim.Play("KnightHappy11");
                            else if (type == 4) anim.Play("KnightHappy15");
                            else if (type == 5) anim.Play("KnightHappy17");
                        }
                        break;
                    case FactionsEnum.BANDITS:
                        // Bandit knights use Christmas pair 5/6 and plain clips 5, 6, 9, 12, 16
                        // and 18.
                        if(Singleton<GameHandler>.Instance.IsChristmas())
                        {
                            if(type == 0) anim.Play("KnightHappyChristmas5");
                            else if(type == 1) anim.Play("KnightHappyChristmas6");
                            else if(type == 2) anim.Play("KnightHappyChristmas5");
                            else if(type == 3) anim.Play("KnightHappyChristmas6");
                            else if(type == 4) anim.Play("KnightHappyChristmas5");
                            else if(type == 5) anim.Play("KnightHappyChristmas6");
                        }
                        else
                        {
                            if (type == 0) anim.Play("KnightHappy5");
                            else if (type == 1) anim.Play("KnightHappy6");
                            else if (type == 2) anim.Play("KnightHappy9");
                            else if (type == 3) anim.Play("KnightHappy12");
                            else if (type == 4) anim.Play("KnightHappy16");
                            else if (type == 5) anim.Play("KnightHappy18");
                        }
                        break;
                }
                break;
            case Titles.HUNTER:
                switch(_faction)
                {
                    case FactionsEnum.ENGLAND:
                        // For England hunters only, a CONTEST day modifier is checked before
                        // Christmas and takes priority over it. France and Bandit hunters never
                        // read the modifier.
                        if(SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle()==GlobalTitles.CONTEST)
                        {
                            if(type == 0) anim.Play("HatHappy1");
                            else if(type == 1) anim.Play("HatHappy2");
                            else if(type == 2) anim.Play("HatHappy3");
                            else if(type == 3) anim.Play("HatHappy4");
                            else if(type == 4) anim.Play("HatHappy5");
                            else if(type == 5) anim.Play("HatHappy6");
                        }
                        else
                        {
                            if(Singleton<GameHandler>.Instance.IsChristmas())
                            {
                                // England hunters alternate between Christmas clips 7 (even types)
                                // and 4 (odd types), not a consecutive pair as in the other
                                // titles.
                                if(type == 0) anim.Play("HunterHappyChristmas7");
                                else if(type == 1) anim.Play("HunterHappyChristmas4");
                                else if(type == 2) anim.Play("HunterHappyChristmas7");
                                else if(type == 3) anim.Play("HunterHappyChristmas4");
                                else if(type == 4) anim.Play("HunterHappyChristmas7");
                                else if(type == 5) anim.Play("HunterHappyChristmas4");
                            }
                            else
                            {
                                // Plain England hunter clips are 1, 4, 7, 10, 11 and 12.
                                if (type == 0) anim.Play("HunterHappy1");
                                else if (type == 1) anim.Play("HunterHappy4");
                                else if (type == 2) anim.Play("HunterHappy7");
                                else if (type == 3) anim.Play("HunterHappy10");
                                else if (type == 4) anim.Play("HunterHappy11");
                                else if (type == 5) anim.Play("HunterHappy12");
                            }
                        }
                        break;
                    case FactionsEnum.FRANCE:
                        // France hunters alternate between Christmas clips 1 and 2 and otherwise
                        // use 2, 6, 8, 16, 17 and 18.
                        if(Singleton<GameHandler>.Instance.IsChristmas())
                        {
                            if (type == 0) anim.Play("HunterHappyChristmas1");
                            else if (type == 1) anim.Play("HunterHappyChristmas2");
                            else if (type == 2) anim.Play("HunterHappyChristmas1");
                            else if (type == 3) anim.Play("HunterHappyChristmas2");
                            else if (type == 4) anim.Play("HunterHappyChristmas1");
                            else if (type == 5) anim.Play("HunterHappyChristmas2");
                        }
                        else
                        {
                            if (type == 0) anim.Play("HunterHappy2");
                            else if (type == 1) anim.Play("HunterHappy6");
                            else if (type == 2) anim.Play("HunterHappy8");
                            else if (type == 3) anim.Play("HunterHappy16");
                            else if (type == 4) anim.Play("HunterHappy17");
                            else if (type == 5) anim.Play("HunterHappy18");
                        }
                        break;
                    case FactionsEnum.BANDITS:
                        // Bandit hunters alternate between Christmas clips 3 and 5 and otherwise
                        // use 3, 5, 9, 13, 14 and 15.
                        if(Singleton<GameHandler>.Instance.IsChristmas())
                        {
                            if(type == 0) anim.Play("HunterHappyChristmas3");
                            else if(type == 1) anim.Play("HunterHappyChristmas5");
                            else if(type == 2) anim.Play("HunterHappyChristmas3");
                            else if(type == 3) anim.Play("HunterHappyChristmas5");
                            else if(type == 4) anim.Play("HunterHappyChristmas3");
                            else if(type == 5) anim.Play("HunterHappyChristmas5");
                        }
                        else
                        {
                            if (type == 0) anim.Play("HunterHappy3");
                            else if (type == 1) anim.Play("HunterHappy5");
                            else if (type == 2) anim.Play("HunterHappy9");
                            else if (type == 3) anim.Play("HunterHappy13");
                            else if (type == 4) anim.Play("HunterHappy14");
                            else if (type == 5) anim.Play("HunterHappy15");
                        }
                        break;
                }
                break;
            // These three merchant titles play one fixed clip each, whatever the faction, type or
            // seasonal state.
            case Titles.TUTORIALMERCHANT:
                anim.Play("MerchantHappy");
                break;
            case Titles.MIXEDMERCHANT:
                anim.Play("Merchant2Happy");
                break;
            case Titles.CAMPAIGNMERCHANT:
                anim.Play("Merchant3Happy");
                break;
            case Titles.MONK:
                // Repeats the opening condition. When it holds, _faction has already been forced
                // to ENGLAND or FRANCE, so these two cases cover every value it can have here.
                if(Singleton<GameHandler>.Instance.IsSecondFair() && guessing)
                {
                    switch(_faction)
                    {
                        case FactionsEnum.ENGLAND:
                            // During the guessing phase of the second fair, a monk plays the same
                            // plain peasant set as an England or France peasant. It uses the
                            // default lists, not the Christmas or modifier variants.
                            if (type == 0) anim.Play("PeasantHappy1");
                            else if(type == 1) anim.Play("PeasantHappy3");
                            else if(type == 2) anim.Play("PeasantHappy5");
                            else if(type == 3) anim.Play("PeasantHappy10");
                            else if(type == 4) anim.Play("PeasantHappy13");
                            else if(type == 5) anim.Play("PeasantHappy16");
                        break;
                        case FactionsEnum.FRANCE:
                            if (type == 0) anim.Play("PeasantHappy2");
                            else if(type == 1) anim.Play("PeasantHappy4");
                            else if(type == 2) anim.Play("PeasantHappy6");
                            else if(type == 3) anim.Play("PeasantHappy11");
                            else if(type == 4) anim.Play("PeasantHappy14");
                            else if(type == 5) anim.Play("PeasantHappy17");

                        break;
                    }
                }
                else
                {
                    // Outside that phase, only the HOLIDAY modifier changes the monk's clips;
                    // Christmas and other modifiers leave the plain MonkHappy set in use.
                    if(SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle()==GlobalTitles.HOLIDAY)
                    {
                        if(type == 0) anim.Play("MonkHolidayHappy1");
                        else if(type == 1) anim.Play("MonkHolidayHappy2");
                        else if(type == 2) anim.Play("MonkHolidayHappy3");
                        else if(type == 3) anim.Play("MonkHolidayHappy4");
                        else if(type == 4) anim.Play("MonkHolidayHappy5");
                        else if(type == 5) anim.Play("MonkHolidayHappy6");
                    }
                    else
                    {
                        if(type == 0) anim.Play("MonkHappy1");
                        else if (type == 1) anim.Play("MonkHappy2");
                        else if (type == 2) anim.Play("MonkHappy3");
                        else if (type == 3) anim.Play("MonkHappy4");
                        else if (type == 4) anim.Play("MonkHappy5");
                        else if (type == 5) anim.Play("MonkHappy6");
                    }
                }
                break;
            case Titles.WITCH:
                // The same guessing-phase disguise as the monk: a witch plays England or France
                // peasant clips, with the faction already fixed by the opening override.
                if(Singleton<GameHandler>.Instance.IsSecondFair() && guessing)
                {
                    switch(_faction)
                    {
                        case FactionsEnum.ENGLAND:
                            if (type == 0) anim.Play("PeasantHappy1");
                            else if(type == 1) anim.Play("PeasantHappy3");
                            else if(type == 2) anim.Play("PeasantHappy5");
                            else if(type == 3) anim.Play("PeasantHappy10");
                            else if(type == 4) anim.Play("PeasantHappy13");
                            else if(type == 5) anim.Play("PeasantHappy16");
                        break;
                        case FactionsEnum.FRANCE:
                            if (type == 0) anim.Play("PeasantHappy2");
                            else if(type == 1) anim.Play("PeasantHappy4");
                            else if(type == 2) anim.Play("PeasantHappy6");
                            else if(type == 3) anim.Play("PeasantHappy11");
                            else if(type == 4) anim.Play("PeasantHappy14");
                            else if(type == 5) anim.Play("PeasantHappy17");

                        break;
                    }
                }
                else
                {
                    // Types 3, 4 and 5 all play WitchHappy4, so the witch has four distinct clips
                    // for six type values.
                    if (type == 0) anim.Play("WitchHappy1");
                    else if (type == 1) anim.Play("WitchHappy2");
                    else if (type == 2) anim.Play("WitchHappy3");
                    else if (type == 3) anim.Play("WitchHappy4");
                    else if (type == 4) anim.Play("WitchHappy4");
                    else if (type == 5) anim.Play("WitchHappy4");
                }
                break;
            case Titles.MERCHANT:
                // Merchants handle only ENGLAND and FRANCE. A merchant with any other faction,
                // BANDITS included, matches no case and no clip is started.
                switch(_faction)
                {
                    case FactionsEnum.ENGLAND:
                        if(Singleton<GameHandler>.Instance.IsChristmas())
                        {
                            // Christmas merchant clips alternate by parity, with pair 1/2 for
                            // England and 3/4 for France.
                            if(type == 0) anim.Play("MerchantHappyChristmas1");
                            else if(type == 1) anim.Play("MerchantHappyChristmas2");
                            else if(type == 2) anim.Play("MerchantHappyChristmas1");
                            else if(type == 3) anim.Play("MerchantHappyChristmas2");
                            else if(type == 4) anim.Play("MerchantHappyChristmas1");
                            else if(type == 5) anim.Play("MerchantHappyChristmas2");
                        }
                        else
                        {
                            // The plain merchant sets interleave, with odd numbers (1 to 11) for
                            // England and even numbers (2 to 12) for France.
                            if (type == 0) anim.Play("MerchantHappy1");
                            else if (type == 1) anim.Play("MerchantHappy3");
                            else if (type == 2) anim.Play("MerchantHappy5");
                            else if (type == 3) anim.Play("MerchantHappy7");
                            else if (type == 4) anim.Play("MerchantHappy9");
                            else if (type == 5) anim.Play("MerchantHappy11");
                        }
                        break;
                    case FactionsEnum.FRANCE:
                        if(Singleton<GameHandler>.Instance.IsChristmas())
                        {
                            if(type == 0) anim.Play("MerchantHappyChristmas3");
                            else if(type == 1) anim.Play("MerchantHappyChristmas4");
                            else if(type == 2) anim.Play("MerchantHappyChristmas3");
                            else if(type == 3) anim.Play("MerchantHappyChristmas4");
                            else if(type == 4) anim.Play("MerchantHappyChristmas3");
                            else if(type == 5) anim.Play("MerchantHappyChristmas4");
                        }
                        else
                        {
                            if (type == 0) anim.Play("MerchantHappy2");
                            else if (type == 1) anim.Play("MerchantHappy4");
                            else if (type == 2) anim.Play("MerchantHappy6");
                            else if (type == 3) anim.Play("MerchantHappy8");
                            else if (type == 4) anim.Play("MerchantHappy10");
                            else if (type == 5) anim.Play("MerchantHappy12");
                        }
                        break;
                }
                break;
            case Titles.UNIQUE:
                // The clip name is built from the itemsFolder field plus "Happy", so each unique
                // NPC needs a clip whose name matches that folder string. For example, itemsFolder
                // "Smith" would play "SmithHappy".
                anim.Play(itemsFolder+"Happy");
                break;
            case Titles.VLAD:
                // A single fixed clip, independent of faction, type and season.
                anim.Play("VladBarberHappy");
                break;
            case Titles.READER:
                // Reader clips form one numbered range split by faction offset: England type + 1
                // (1 to 6), France type + 7 (7 to 12) and Bandits type + 13 (13 to 18). Example: a
                // France reader with type 4 plays "ReaderHappy11".
                switch(_faction)
                {
                    case FactionsEnum.ENGLAND:
                        anim.Play("ReaderHappy" +(type+1).ToString());
                        break;
                    case FactionsEnum.FRANCE:
                        anim.Play("ReaderHappy" +(type+7).ToString());
                        break;
                    case FactionsEnum.BANDITS:
                        anim.Play("ReaderHappy" +(type+13).ToString());
                        break;
                }
                break;
            case Titles.ARISTOCRACY:
                // Aristocracy uses the same offset scheme as readers, giving England 1 to 6,
                // France 7 to 12 and Bandits 13 to 18. Example: type 0 for Bandits plays
                // "AristocracyHappy13".
                switch(_faction)
                {
                    case FactionsEnum.ENGLAND:
                        anim.Play("AristocracyHappy" +(type+1).ToString());
                        break;
                    case FactionsEnum.FRANCE:
                        anim.Play("AristocracyHappy" +(type+7).ToString());
                        break;
                    case FactionsEnum.BANDITS:
                        anim.Play("AristocracyHappy" +(type+13).ToString());
                        break;
                }
                break;
        }
    }
}
