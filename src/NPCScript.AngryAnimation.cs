/*
 * Picks the angry animation for one character and starts it with `anim.Play`. The clip name comes
 * from the title, then a faction that a second-fair disguise may replace, then Christmas or the
 * current day modifier, and last the variant number `type`. Control runs down one path of nested
 * switches, always in that order. The fields `title`, `type`, `guessing`, `mercenary`,
 * `itemsFolder` and `anim` belong to the rest of the partial class and are only read here. The
 * GameHandler, PlotHandler and DayNightHandler singletons are queried again on every call, so the
 * choice always follows the day and story state at that moment.
 */
using UnityEngine;
using DG.Tweening;
using Sirenix.OdinInspector;

public partial class NPCScript : SerializedMonoBehaviour
{

    /// <summary>
    /// Picks and plays this character's angry clip from its title, its faction, its variant number
    /// `type` (0 to 5) and any active event. Nothing is queued or blended: each branch makes
    /// exactly one `anim.Play` call, or none when no case matches. A title, faction or `type`
    /// outside the handled cases leaves the current clip running.
    /// </summary>
    private void AngryAnimation(FactionsEnum _faction)
    {
        // During the second fair, a disguised (`guessing`) character ignores the faction passed
        // in. It shows England or France, depending on the earlier "FrenchOrder" story choice.
        // This override comes before the title switch, so every title below sees the replaced
        // faction.
        if (Singleton<GameHandler>.Instance.IsSecondFair() && guessing)
        {
            // A positive "FrenchOrder" choice maps to England, and any other result maps to
            // France. Bandits are never produced here, which is why the disguised Monk and Witch
            // branches only handle England and France.
            if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder"))
            {
                // Assigning to `_faction` changes only this method's parameter, because the enum
                // is passed by value. The caller's faction stays as it was, and the override is
                // worked out again on each call.
                _faction = FactionsEnum.ENGLAND;
            }
            else
            {
                // This else also catches a character whose passed faction was BANDITS. A disguised
                // bandit during the second fair is therefore drawn as France whenever the story
                // choice is not positive.
                _faction = FactionsEnum.FRANCE;
            }
        }

        // Clip names are built per title. For each faction and event, the six `type` variants map
        // to their own numbered clips.
        switch (title)
        {
            // Peasants have the deepest dispatch: faction, then Christmas, then the day modifier,
            // then `type`. Every path through it ends in at most one clip request.
            case Titles.PEASANT:
                // This faction switch has no default. Any FactionsEnum value other than England,
                // France and Bandits reaches the break at the end of the Peasant case without
                // playing anything.
                switch (_faction)
                {
                    // An England peasant is tested for Christmas first, then for one of four day
                    // modifiers. Only when neither applies does it fall back to the plain numbered
                    // peasant clips.
                    case FactionsEnum.ENGLAND:
                        // The Christmas check comes before the day modifier, so on Christmas the
                        // modifier-based event clips below are not reached for this faction.
                        if (Singleton<GameHandler>.Instance.IsChristmas())
                        {
                            // During Christmas, only two clips exist per faction. Even `type`
                            // values play clip 1 and odd values play clip 2.
                            switch (type)
                            {
                                // The six cases give the same result as choosing clip 1 when
                                // `type` % 2 is 0 and clip 2 otherwise, but only for 0 to 5. Any
                                // other value matches no case, so no clip is requested.
                                case 0:
                                    anim.Play("PeasantAngryChristmas1");
                                    break;

                                case 1:
                                    anim.Play("PeasantAngryChristmas2");
                                    break;

                                case 2:
                                    anim.Play("PeasantAngryChristmas1");
                                    break;

                                case 3:
                                    anim.Play("PeasantAngryChristmas2");
                                    break;

                                case 4:
                                    anim.Play("PeasantAngryChristmas1");
                                    break;

                                case 5:
                                    anim.Play("PeasantAngryChristmas2");
                                    break;
                            }

                        }
                        else
                        {
                            // Event clips share one numbered set across factions. England peasants
                            // use numbers 7 to 12, for example `type` 2 during Halloween gives
                            // "HalloweenAngry9". France uses 1 to 6.
                            switch (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
                            {
                                // For a Halloween England peasant with `type` 0, the request is
                                // "HalloweenAngry7". The same `type` for France gives
                                // "HalloweenAngry1", so England and France split one run of twelve
                                // Halloween numbers between them.
                                case GlobalTitles.HALLOWEEN:
                                    // The clip name is built by concatenation, so a `type` outside
                                    // 0 to 5 asks for a clip number outside 7 to 12.
                                    anim.Play("HalloweenAngry" + (type + 7));
                                    // Each break leaves only the innermost switch. The breaks
                                    // further down then leave the faction switch and the title
                                    // switch in turn, and the method ends.
                                    break;

                                // The modifier is called FOOLS, but its clips use the
                                // "JesterAngry" prefix, so searching for one name will not find
                                // the other.
                                case GlobalTitles.FOOLS:
                                    anim.Play("JesterAngry" + (type + 7));
                                    break;

                                // For England peasants, Holiday clips run from "HolidayAngry7" at
                                // `type` 0 to "HolidayAngry12" at `type` 5.
                                case GlobalTitles.HOLIDAY:
                                    anim.Play("HolidayAngry" + (type + 7));
                                    break;

                                // This case is reached only when IsChristmas() returned false
                                // while the DayNightHandler modifier still reports CHRISTMAS,
                                // because the two checks read different handlers. It then asks for
                                // "ChristmasAngry" clips, not the "PeasantAngryChristmas" pair
                                // above.
                                case GlobalTitles.CHRISTMAS:
                                    anim.Play("ChristmasAngry" + (type + 7));
                                    break;

                                // Any other modifier title, including ECLIPSE and CONTEST, lands
                                // here for England peasants, because those modifiers only have
                                // cases in other branches.
                                default:
                                    // With no event, England peasants use the odd-looking numbers
                                    // 1, 3, 5, 10, 13 and 16. The peasant clip numbers are
                                    // interleaved across the three factions rather than grouped by
                                    // faction.
                                    switch (type)
                                    {
                                        // `type` 0 gives "PeasantAngry1". Because of the jump from
                                        // 5 to 10 at `type` 3, no single offset such as the event
                                        // branches' `type + 7` fits these numbers, so each case is
                                        // listed on its own.
                                        case 0:
                                            anim.Play("PeasantAngry1");
                                            break;

                                        case 1:
                                            anim.Play("PeasantAngry3");
                                            break;

                                        case 2:
                                            anim.Play("PeasantAngry5");
                                            break;

                                        case 3:
                                            anim.Play("PeasantAngry10");
                                            break;

                                        case 4:
                                            anim.Play("PeasantAngry13");
                                            break;

                                        case 5:
                                            anim.Play("PeasantAngry16");
                                            break;

                                    }
                                    // C# does not let one switch section run on into the next.
                                    // This break is therefore required even though every inner
                                    // case already ends in a break, and it leaves the modifier
                                    // switch.
                                    break;
                            }
                        }

                        // Ends the England case of the faction switch. The France section follows,
                        // so the end of this section must not be reachable, and this break ensures
                        // it is not.
                        break;

                    // France peasants repeat the England structure in every branch, with different
                    // clip numbers.
                    case FactionsEnum.FRANCE:
                        if (Singleton<GameHandler>.Instance.IsChristmas())
                        {
                            // France Christmas peasants alternate clips 3 and 4, so the Christmas
                            // clip pairs are (1,2), (3,4) and (5,6) for England, France and
                            // Bandits.
                            switch (type)
                            {
                                // `type` 0, 2 and 4 play "PeasantAngryChristmas3", and the odd
                                // values 1, 3 and 5 play "PeasantAngryChristmas4".
                                case 0:
                                    anim.Play("PeasantAngryChristmas3");
                                    break;

                                case 1:
                                    anim.Play("PeasantAngryChristmas4");
                                    break;

                                case 2:
                                    anim.Play("PeasantAngryChristmas3");
                                    break;

                                case 3:
                                    anim.Play("PeasantAngryChristmas4");
                                    break;

                                case 4:
                                    anim.Play("PeasantAngryChristmas3");
                                    break;

                                case 5:
                                    anim.Play("PeasantAngryChristmas4");
                                    break;
                            }

                        }
                        else
                        {
                            // France peasants take event clips 1 to 6, for example `type` 0 during
                            // the Jester event gives "JesterAngry1".
                            switch (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
                            {
                                case GlobalTitles.HALLOWEEN:
                                    // During Halloween, France `type` 5 gives "HalloweenAngry6".
                                    // That is the top of the France block, one below England's
                                    // lowest Halloween number 7.
                                    anim.Play("HalloweenAngry" + (type + 1));
                                    break;

                                case GlobalTitles.FOOLS:
                                    // FOOLS again maps to the "JesterAngry" clips, numbered 1 to 6
                                    // for France.
                                    anim.Play("JesterAngry" + (type + 1));
                                    break;

                                case GlobalTitles.HOLIDAY:
                                    anim.Play("HolidayAngry" + (type + 1));
                                    break;

                                case GlobalTitles.CHRISTMAS:
                                    // As with England, this CHRISTMAS modifier case runs only when
                                    // IsChristmas() is false. Here it asks for "ChristmasAngry1"
                                    // to "ChristmasAngry6".
                                    anim.Play("ChristmasAngry" + (type + 1));
                                    break;

                                // Eclipse and contest modifiers also fall through to the plain
                                // France peasant clips here.
                                default:
                                    // With no event, France peasants use peasant clips 2, 4, 6,
                                    // 11, 14 and 17.
                                    switch (type)
                                    {
                                        // `type` 0 gives "PeasantAngry2". For every `type`, the
                                        // France clip is always one above England's: 1 and 2, 3
                                        // and 4, 5 and 6, 10 and 11, 13 and 14, 16 and 17.
                                        case 0:
                                            anim.Play("PeasantAngry2");
                                            break;

                                        case 1:
                                            anim.Play("PeasantAngry4");
                                            break;

                                        case 2:
                                            anim.Play("PeasantAngry6");
                                            break;

                                        case 3:
                                            anim.Play("PeasantAngry11");
                                            break;

                                        case 4:
                                            anim.Play("PeasantAngry14");
                                            break;

                                        case 5:
                                            anim.Play("PeasantAngry17");
                                            break;

                                    }
                                    // Leaves the modifier switch. The break after the else block
                                    // then leaves the France faction case.
                                    break;
                            }
                        }

                        break;

                    // Bandit peasants get Christmas clips 5 and 6. Among the day modifiers, only
                    // an eclipse changes their clip.
                    case FactionsEnum.BANDITS:
                        if (Singleton<GameHandler>.Instance.IsChristmas())
                        {
                            switch (type)
                            {
                                // For example, `type` 3 is odd, so it plays
                                // "PeasantAngryChristmas6". `type` 4 is even and plays
                                // "PeasantAngryChristmas5".
                                case 0:
                                    anim.Play("PeasantAngryChristmas5");
                                    break;

                                case 1:
                                    anim.Play("PeasantAngryChristmas6");
                                    break;

                                case 2:
                                    anim.Play("PeasantAngryChristmas5");
                                    break;

                                case 3:
                                    anim.Play("PeasantAngryChristmas6");
                                    break;

                                case 4:
                                    anim.Play("PeasantAngryChristmas5");
                                    break;

                                case 5:
                                    anim.Play("PeasantAngryChristmas6");
                                    break;
                            }

                        }
                        else
                        {
                            // Bandit peasants react only to the Eclipse modifier. Halloween,
                            // Fools, Holiday and the Christmas modifier all fall through to the
                            // plain bandit clips.
                            switch (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
                            {
                                // ECLIPSE appears only in this branch of the whole method. Every
                                // other title, and England and France peasants, fall through to
                                // clips that do not depend on an eclipse.
                                case GlobalTitles.ECLIPSE:
                                    // Bandits take eclipse clips 13 to 18, for example `type` 5
                                    // gives "EclipseAngry18". `return` ends the method here, which
                                    // has the same effect as `break` because nothing runs after
                                    // the switches.
                                    anim.Play("EclipseAngry" + (type + 13));
                                    return;

                                // Bandit peasants use the numbers England and France leave out: 7,
                                // 8, 9, 12, 15 and 18. Together the three factions use each
                                // peasant clip from 1 to 18 exactly once, so no two faction and
                                // `type` pairs share a plain peasant clip.
                                default:
                                    // With no event, bandit peasants use peasant clips 7, 8, 9,
                                    // 12, 15 and 18.
                                    switch (type)
                                    {
                                        // `type` 0 plays "PeasantAngry7", the first number after 1
                                        // to 6, which England and France have already taken for
                                        // their `type` 0 to 2.
                                        case 0:
                                            anim.Play("PeasantAngry7");
                                            break;

                                        case 1:
                                            anim.Play("PeasantAngry8");
                                            break;

                                        case 2:
                                            anim.Play("PeasantAngry9");
                                            break;

                                        case 3:
                                            anim.Play("PeasantAngry12");
                                            break;

                                        case 4:
                                            anim.Play("PeasantAngry15");
                                            break;

                                        case 5:
                                            anim.Play("PeasantAngry18");
                                            break;

                                    }
                                    // Leaves the modifier switch. The eclipse case never gets here
                                    // because it returns directly.
                                    break;
                            }
                        }

                        // Ends the Bandits faction case. The break after this switch then leaves
                        // the Peasant title case.
                        break;
                }

                // Leaves the title switch. Nothing follows it, so the method returns.
                break;

            // Soldiers split first on `mercenary`. Only non-mercenaries go on to the faction and
            // Christmas checks.
            case Titles.SOLDIER:
                // A mercenary soldier ignores faction and every event and always uses its own six
                // clips.
                if (mercenary)
                {
                    // This check comes before any faction or Christmas test. A mercenary therefore
                    // plays "MercenaryAngry" clips on Christmas too, and even with a faction that
                    // no case below handles. For example, `type` 2 gives "MercenaryAngry3".
                    switch (type)
                    {
                        case 0:
                            anim.Play("MercenaryAngry1");
                            break;

                        case 1:
                            anim.Play("MercenaryAngry2");
                            break;

                        case 2:
                            anim.Play("MercenaryAngry3");
                            break;

                        case 3:
                            anim.Play("MercenaryAngry4");
                            break;

                        case 4:
                            anim.Play("MercenaryAngry5");
                            break;

                        case 5:
                            anim.Play("MercenaryAngry6");
                            break;
                    }
                }
                else
                {
                    // Non-mercenary soldiers have Christmas clips but no day-modifier event clips.
                    switch (_faction)
                    {
                        // On Christmas, England soldiers alternate Christmas clips 1 and 2, with
                        // even `type` values on clip 1 and odd values on clip 2.
                        case FactionsEnum.ENGLAND:
                            if (Singleton<GameHandler>.Instance.IsChristmas())
                            {
                                switch (type)
                                {
                                    case 0:
                                        anim.Play("SoldierAngryChristmas1");
                                        break;

                                    case 1:
                                        anim.Play("SoldierAngryChristmas2");
                                        break;

                                    case 2:
                                        anim.Play("SoldierAngryChristmas1");
                                        break;

                                    case 3:
                                        anim.Play("SoldierAngryChristmas2");
                                        break;

                                    case 4:
                                        anim.Play("SoldierAngryChristmas1");
                                        break;

                                    case 5:
                                        anim.Play("SoldierAngryChristmas2");
                                        break;
                                }

                            }
                            else
                            {
                                // England soldiers use soldier clips 1, 3, 8, 11, 13 and 18. The
                                // soldier numbers, like the peasant ones, are interleaved across
                                // factions.
                                switch (type)
                                {
                                    // `type` 2 gives "SoldierAngry8". Across England, France and
                                    // Bandits, the soldier numbers cover 1 to 18 once each, in the
                                    // same interleaved way as the peasant numbers.
                                    case 0:
                                        anim.Play("SoldierAngry1");
                                        break;

                                    case 1:
                                        anim.Play("SoldierAngry3");
                                        break;

                                    case 2:
                                        anim.Play("SoldierAngry8");
                                        break;

                                    case 3:
                                        anim.Play("SoldierAngry11");
                                        break;

                                    case 4:
                                        anim.Play("SoldierAngry13");
                                        break;

                                    case 5:
                                        anim.Play("SoldierAngry18");
                                        break;
                                }
                            }

                            // Ends the England case. The France case below has the same layout
                            // with its own numbers.
                            break;

                        // On Christmas, France soldiers alternate Christmas clips 3 and 4.
                        case FactionsEnum.FRANCE:
                            if (Singleton<GameHandler>.Instance.IsChristmas())
                            {
                                switch (type)
                                {
                                    case 0:
                                        anim.Play("SoldierAngryChristmas3");
                                        break;

                                    case 1:
                                        anim.Play("SoldierAngryChristmas4");
                                        break;

                                    case 2:
                                        anim.Play("SoldierAngryChristmas3");
                                        break;

                                    case 3:
                                        anim.Play("SoldierAngryChristmas4");
                                        break;

                                    case 4:
                                        anim.Play("SoldierAngryChristmas3");
                                        break;

                                    case 5:
                                        anim.Play("SoldierAngryChristmas4");
                                        break;
                                }

                            }
                            else
                            {
                                // France soldiers use soldier clips 2, 4, 9, 12, 14 and 17.
                                switch (type)
                                {
                                    // `type` 0 plays "SoldierAngry2", one above England's 1.
                                    // `type` 5 plays "SoldierAngry17", one below England's 18, so
                                    // the France offset from England is not the same for every
                                    // `type`.
                                    case 0:
                                        anim.Play("SoldierAngry2");
                                        break;

                                    case 1:
                                        anim.Play("SoldierAngry4");
                                        break;

                                    case 2:
                                        anim.Play("SoldierAngry9");
                                        break;

                                    case 3:
                                        anim.Play("SoldierAngry12");
                                        break;

                                    case 4:
                                        anim.Play("SoldierAngry14");
                                        break;

                                    case 5:
                                        anim.Play("SoldierAngry17");
                                        break;
                                }
                            }

                            break;

                        // Bandit soldiers take Christmas clips 5 and 6 on Christmas. Otherwise
                        // they use the six soldier numbers the other two factions leave out.
                        case FactionsEnum.BANDITS:
                            if (Singleton<GameHandler>.Instance.IsChristmas())
                            {
                                switch (type)
                                {
                                    case 0:
                                        anim.Play("SoldierAngryChristmas5");
                                        break;

                                    case 1:
                                        anim.Play("SoldierAngryChristmas6");
                                        break;

                                    case 2:
                                        anim.Play("SoldierAngryChristmas5");
                                        break;

                                    case 3:
                                        anim.Play("SoldierAngryChristmas6");
                                        break;

                                    case 4:
                                        anim.Play("SoldierAngryChristmas5");
                                        break;

                                    case 5:
                                        anim.Play("SoldierAngryChristmas6");
                                        break;
                                }

                            }
                            else
                            {
                                // Bandit soldiers use soldier clips 5, 6, 7, 10, 15 and 16.
                                switch (type)
                                {
                                    // `type` 3 gives "SoldierAngry10", just below England's 11 and
                                    // France's 12 for the same `type`.
                                    case 0:
                                        anim.Play("SoldierAngry5");
                                        break;

                                    case 1:
                                        anim.Play("SoldierAngry6");
                                        break;

                                    case 2:
                                        anim.Play("SoldierAngry7");
                                        break;

                                    case 3:
                                        anim.Play("SoldierAngry10");
                                        break;

                                    case 4:
                                        anim.Play("SoldierAngry15");
                                        break;

                                    case 5:
                                        anim.Play("SoldierAngry16");
                                        break;
                                }
                            }

                            break;
                    }
                }

                // The mercenary path and the faction path both end here and leave the title
                // switch.
                break;

            // Knights have no mercenary check, so every knight goes straight to the faction
            // switch.
            case Titles.KNIGHT:
                // Knights follow the soldier pattern: Christmas pairs per faction, and otherwise
                // six interleaved numbered clips.
                switch (_faction)
                {
                    // On Christmas, England knights play Christmas clips 1 and 2. No day modifier
                    // is read for any knight.
                    case FactionsEnum.ENGLAND:
                        if (Singleton<GameHandler>.Instance.IsChristmas())
                        {
                            switch (type)
                            {
                                case 0:
                                    anim.Play("KnightAngryChristmas1");
                                    break;

                                case 1:
                                    anim.Play("KnightAngryChristmas2");
                                    break;

                                case 2:
                                    anim.Play("KnightAngryChristmas1");
                                    break;

                                case 3:
                                    anim.Play("KnightAngryChristmas2");
                                    break;

                                case 4:
                                    anim.Play("KnightAngryChristmas1");
                                    break;

                                case 5:
                                    anim.Play("KnightAngryChristmas2");
                                    break;
                            }

                        }
                        else
                        {
                            // England knights use knight clips 1, 3, 7, 10, 13 and 14.
                            switch (type)
                            {
                                // `type` 2 gives "KnightAngry7". Between them, England, France and
                                // Bandits use each knight clip from 1 to 18 exactly once.
                                case 0:
                                    anim.Play("KnightAngry1");
                                    break;

                                case 1:
                                    anim.Play("KnightAngry3");
                                    break;

                                case 2:
                                    anim.Play("KnightAngry7");
                                    break;

                                case 3:
                                    anim.Play("KnightAngry10");
                                    break;

                                case 4:
                                    anim.Play("KnightAngry13");
                                    break;

                                case 5:
                                    anim.Play("KnightAngry14");
                                    break;
                            }
                        }

                        break;

                    // On Christmas, France knights alternate Christmas clips 3 and 4.
                    case FactionsEnum.FRANCE:
                        if (Singleton<GameHandler>.Instance.IsChristmas())
                        {
                            switch (type)
                            {
                                case 0:
                                    anim.Play("KnightAngryChristmas3");
                                    break;

                                case 1:
                                    anim.Play("KnightAngryChristmas4");
                                    break;

                                case 2:
                                    anim.Play("KnightAngryChristmas3");
                                    break;

                                case 3:
                                    anim.Play("KnightAngryChristmas4");
                                    break;

                                case 4:
                                    anim.Play("KnightAngryChristmas3");
                                    break;

                                case 5:
                                    anim.Play("KnightAngryChristmas4");
                                    break;
                            }

                        }
                        else
                        {
                            // France knights use knight clips 2, 4, 8, 11, 15 and 17.
                            switch (type)
                            {
                                // `type` 4 gives "KnightAngry15", while England's `type` 4 gives
                                // 13 and the bandit `type` 4 gives 16.
                                case 0:
                                    anim.Play("KnightAngry2");
                                    break;

                                case 1:
                                    anim.Play("KnightAngry4");
                                    break;

                                case 2:
                                    anim.Play("KnightAngry8");
                                    break;

                                case 3:
                                    anim.Play("KnightAngry11");
                                    break;

                                case 4:
                                    anim.Play("KnightAngry15");
                                    break;

                                case 5:
                                    anim.Play("KnightAngry17");
                                    break;
                            }
                        }

                        break;

                    // Bandit knights alternate Christmas clips 5 and 6 on Christmas. Otherwise
                    // they use the knight numbers left free by England and France.
                    case FactionsEnum.BANDITS:
						if (Singleton<GameHandler>.Instance.IsChristmas())
						{
							switch (type)
							{
								case 0:
									anim.Play("KnightAngryChristmas5");
									break;

								case 1:
									anim.Play("KnightAngryChristmas6");
									break;

								case 2:
									anim.Play("KnightAngryChristmas5");
									break;

								case 3:
									anim.Play("KnightAngryChristmas6");
									break;

								case 4:
									anim.Play("KnightAngryChristmas5");
									break;

								case 5:
									anim.Play("KnightAngryChristmas6");
									break;
							}

						}
						else
						{
							// Bandit knights use knight clips 5, 6, 9, 12, 16 and 18.
							switch (type)
							{
								// `type` 0 and 1 give the adjacent clips 5 and 6. Under the
								// interleaving, bandit numbers are not spaced out as evenly as
								// England's.
								case 0:
									anim.Play("KnightAngry5");
									break;

								case 1:
									anim.Play("KnightAngry6");
									break;

								case 2:
									anim.Play("KnightAngry9");
									break;

								case 3:
									anim.Play("KnightAngry12");
									break;

								case 4:
									anim.Play("KnightAngry16");
									break;

								case 5:
									anim.Play("KnightAngry18");
									break;
							}
						}

						break;
                }

                break;

            // Hunters are the only title that tests the CONTEST modifier, and only for England.
            case Titles.HUNTER:
                switch (_faction)
                {
                    case FactionsEnum.ENGLAND:
                        // Only England hunters have contest clips. Because the contest check comes
                        // first, it takes priority over Christmas for them.
                        if (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() == GlobalTitles.CONTEST)
                        {
                            // Contest clips use the "HatAngry" prefix and follow `type` + 1
                            // directly. For example, `type` 0 gives "HatAngry1" and `type` 5 gives
                            // "HatAngry6".
                            switch (type)
                            {
                                case 0:
                                    anim.Play("HatAngry1");
                                    break;

                                case 1:
                                    anim.Play("HatAngry2");
                                    break;

                                case 2:
                                    anim.Play("HatAngry3");
                                    break;

                                case 3:
                                    anim.Play("HatAngry4");
                                    break;

                                case 4:
                                    anim.Play("HatAngry5");
                                    break;

                                case 5:
                                    anim.Play("HatAngry6");
                                    break;
                            }

                        }
                        else if (Singleton<GameHandler>.Instance.IsChristmas())
                        {
                            // England hunters alternate Christmas clips 7 and 4, so the hunter
                            // Christmas numbers are not paired by faction as the other titles'
                            // are.
                            switch (type)
                            {
                                // Even `type` values play "HunterAngryChristmas7" and odd values
                                // play "HunterAngryChristmas4".
                                case 0:
                                    anim.Play("HunterAngryChristmas7");
                                    break;

                                case 1:
                                    anim.Play("HunterAngryChristmas4");
                                    break;

                                case 2:
                                    anim.Play("HunterAngryChristmas7");
                                    break;

                                case 3:
                                    anim.Play("HunterAngryChristmas4");
                                    break;

                                case 4:
                                    anim.Play("HunterAngryChristmas7");
                                    break;

                                case 5:
                                    anim.Play("HunterAngryChristmas4");
                                    break;
                            }

                        }
                        else
                        {
                            // England hunters use hunter clips 1, 4, 7, 10, 11 and 12.
                            switch (type)
                            {
                                // `type` 3, 4 and 5 give the consecutive clips 10, 11 and 12.
                                // Across the three factions, the hunter numbers also cover 1 to 18
                                // once each.
                                case 0:
                                    anim.Play("HunterAngry1");
                                    break;

                                case 1:
                                    anim.Play("HunterAngry4");
                                    break;

                                case 2:
                                    anim.Play("HunterAngry7");
                                    break;

                                case 3:
                                    anim.Play("HunterAngry10");
                                    break;

                                case 4:
                                    anim.Play("HunterAngry11");
                                    break;

                                case 5:
                                    anim.Play("HunterAngry12");
                                    break;
                            }
                        }

                        // Ends the England hunter case, whichever of the three branches ran.
                        break;

                    // A France hunter has no contest branch. During a contest it plays its
                    // Christmas or plain hunter clips, as on any other day.
                    case FactionsEnum.FRANCE:
                        // France hunters alternate Christmas clips 1 and 2.
                        if (Singleton<GameHandler>.Instance.IsChristmas())
                        {
                            switch (type)
                            {
                                // Even `type` values give "HunterAngryChristmas1" and odd values
                                // give "HunterAngryChristmas2".
                                case 0:
                                    anim.Play("HunterAngryChristmas1");
                                    break;

                                case 1:
                                    anim.Play("HunterAngryChristmas2");
                                    break;

                                case 2:
                                    anim.Play("HunterAngryChristmas1");
                                    break;

                                case 3:
                                    anim.Play("HunterAngryChristmas2");
                                    break;

                                case 4:
                                    anim.Play("HunterAngryChristmas1");
                                    break;

                                case 5:
                                    anim.Play("HunterAngryChristmas2");
                                    break;
                            }

                        }
                        else
                        {
                            // France hunters use hunter clips 2, 6, 8, 16, 17 and 18.
                            switch (type)
                            {
                                // `type` 0 to 2 give 2, 6 and 8. `type` 3 to 5 then jump to the
                                // run 16, 17 and 18.
                                case 0:
                                    anim.Play("HunterAngry2");
                                    break;

                                case 1:
                                    anim.Play("HunterAngry6");
                                    break;

                                case 2:
                                    anim.Play("HunterAngry8");
                                    break;

                                case 3:
                                    anim.Play("HunterAngry16");
                                    break;

                                case 4:
                                    anim.Play("HunterAngry17");
                                    break;

                                case 5:
                                    anim.Play("HunterAngry18");
                                    break;
                            }
                        }

                        break;

                    // Bandit hunters, like France hunters, skip the contest check.
                    case FactionsEnum.BANDITS:
                        if (Singleton<GameHandler>.Instance.IsChristmas())
                        {
                            // Bandit hunters alternate Christmas clips 3 and 5.
                            switch (type)
                            {
                                // `type` 4 is even, so it plays "HunterAngryChristmas3". `type` 5
                                // plays "HunterAngryChristmas5".
                                case 0:
                                    anim.Play("HunterAngryChristmas3");
                                    break;

                                case 1:
                                    anim.Play("HunterAngryChristmas5");
                                    break;

                                case 2:
                                    anim.Play("HunterAngryChristmas3");
                                    break;

                                case 3:
                                    anim.Play("HunterAngryChristmas5");
                                    break;

                                case 4:
                                    anim.Play("HunterAngryChristmas3");
                                    break;

                                case 5:
                                    anim.Play("HunterAngryChristmas5");
                                    break;
                            }
                        }
                        else
                        {
                            // Bandit hunters use hunter clips 3, 5, 9, 13, 14 and 15.
                            switch (type)
                            {
                                // `type` 3 to 5 give the run 13, 14 and 15, which sits between
                                // England's 10 to 12 and France's 16 to 18.
                                case 0:
                                    anim.Play("HunterAngry3");
                                    break;

                                case 1:
                                    anim.Play("HunterAngry5");
                                    break;

                                case 2:
                                    anim.Play("HunterAngry9");
                                    break;

                                case 3:
                                    anim.Play("HunterAngry13");
                                    break;

                                case 4:
                                    anim.Play("HunterAngry14");
                                    break;

                                case 5:
                                    anim.Play("HunterAngry15");
                                    break;
                            }
                        }

                        break;
                }

                // Leaves the title switch after the Hunter case. A hunter with an unhandled
                // faction also arrives here without playing anything.
                break;

            // The Monk case repeats the test made at the top of the method. Whenever this branch
            // is taken, `_faction` has therefore already been replaced.
            case Titles.MONK:
                // A disguised monk plays plain peasant clips for the faction chosen at the top,
                // with no event variants. England uses peasant clips 1, 3, 5, 10, 13 and 16, and
                // France uses 2, 4, 6, 11, 14 and 17, the same as an undisguised peasant with no
                // event.
                if (Singleton<GameHandler>.Instance.IsSecondFair() && guessing)
                {
                    // No Christmas or day-modifier check is made here. Unlike a real peasant, a
                    // disguised monk shows these plain peasant clips even on Christmas or during
                    // an event.
                    switch (_faction)
                    {
                        case FactionsEnum.ENGLAND:
                            switch (type)
                            {
                                // `type` 3 gives "PeasantAngry10", the same clip an England
                                // peasant plays at `type` 3 when no event is active.
                                case 0:
                                    anim.Play("PeasantAngry1");
                                    break;

                                case 1:
                                    anim.Play("PeasantAngry3");
                                    break;

                                case 2:
                                    anim.Play("PeasantAngry5");
                                    break;

                                case 3:
                                    anim.Play("PeasantAngry10");
                                    break;

                                case 4:
                                    anim.Play("PeasantAngry13");
                                    break;

                                case 5:
                                    anim.Play("PeasantAngry16");
                                    break;
                            }

                            // Leaves the faction switch. The break at the end of the Monk case
                            // then leaves the title switch.
                            break;

                        case FactionsEnum.FRANCE:
                            switch (type)
                            {
                                // `type` 1 gives "PeasantAngry4", one above the England disguise's
                                // clip 3 for the same `type`.
                                case 0:
                                    anim.Play("PeasantAngry2");
                                    break;

                                case 1:
                                    anim.Play("PeasantAngry4");
                                    break;

                                case 2:
                                    anim.Play("PeasantAngry6");
                                    break;

                                case 3:
                                    anim.Play("PeasantAngry11");
                                    break;

                                case 4:
                                    anim.Play("PeasantAngry14");
                                    break;

                                case 5:
                                    anim.Play("PeasantAngry17");
                                    break;
                            }

                            break;
                    }
                }
                else
                {
                    // Outside a disguise, the Holiday modifier is the only event that changes monk
                    // clips. The monk's own faction does not affect the clip.
                    if (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() == GlobalTitles.HOLIDAY)
                    {
                        // Holiday monk clips follow `type` + 1, so `type` 4 gives
                        // "MonkHolidayAngry5".
                        switch (type)
                        {
                            case 0:
                                anim.Play("MonkHolidayAngry1");
                                break;

                            case 1:
                                anim.Play("MonkHolidayAngry2");
                                break;

                            case 2:
                                anim.Play("MonkHolidayAngry3");
                                break;

                            case 3:
                                anim.Play("MonkHolidayAngry4");
                                break;

                            case 4:
                                anim.Play("MonkHolidayAngry5");
                                break;

                            case 5:
                                anim.Play("MonkHolidayAngry6");
                                break;
                        }

                    }
                    else
                    {
                        // Every other modifier, and Christmas as well, gives the plain "MonkAngry"
                        // clips, again numbered `type` + 1.
                        switch (type)
                        {
                            case 0:
                                anim.Play("MonkAngry1");
                                break;

                            case 1:
                                anim.Play("MonkAngry2");
                                break;

                            case 2:
                                anim.Play("MonkAngry3");
                                break;

                            case 3:
                                anim.Play("MonkAngry4");
                                break;

                            case 4:
                                anim.Play("MonkAngry5");
                                break;

                            case 5:
                                anim.Play("MonkAngry6");
                                break;
                        }
                    }
                }

                // Both the disguised path and the monk's own path end here.
                break;

            // As for monks, this test matches the one at the top of the method. When it fails, the
            // witch's own clips are used.
            case Titles.WITCH:
                // A disguised witch uses the same peasant clip mapping as the disguised monk.
                if (Singleton<GameHandler>.Instance.IsSecondFair() && guessing)
                {
                    // Like the monk branch, this switch checks neither Christmas nor the day
                    // modifier.
                    switch (_faction)
                    {
                        case FactionsEnum.ENGLAND:
                            switch (type)
                            {
                                // `type` 5 gives "PeasantAngry16", the highest England peasant
                                // number.
                                case 0:
                                    anim.Play("PeasantAngry1");
                                    break;

                                case 1:
                                    anim.Play("PeasantAngry3");
                                    break;

                                case 2:
                                    anim.Play("PeasantAngry5");
                                    break;

                                case 3:
                                    anim.Play("PeasantAngry10");
                                    break;

                                case 4:
                                    anim.Play("PeasantAngry13");
                                    break;

                                case 5:
                                    anim.Play("PeasantAngry16");
                                    break;
                            }

                            break;

                        case FactionsEnum.FRANCE:
                            switch (type)
                            {
                                // `type` 2 gives "PeasantAngry6".
                                case 0:
                                    anim.Play("PeasantAngry2");
                                    break;

                                case 1:
                                    anim.Play("PeasantAngry4");
                                    break;

                                case 2:
                                    anim.Play("PeasantAngry6");
                                    break;

                                case 3:
                                    anim.Play("PeasantAngry11");
                                    break;

                                case 4:
                                    anim.Play("PeasantAngry14");
                                    break;

                                case 5:
                                    anim.Play("PeasantAngry17");
                                    break;
                            }

                            break;
                    }
                }
                else
                {
                    // An undisguised witch ignores faction and events. It has four clips, and
                    // `type` 3, 4 and 5 all play "WitchAngry4".
                    switch (type)
                    {
                        // `type` 0 to 2 map straight to clips 1 to 3.
                        case 0:
                            anim.Play("WitchAngry1");
                            break;

                        case 1:
                            anim.Play("WitchAngry2");
                            break;

                        case 2:
                            anim.Play("WitchAngry3");
                            break;

                        case 3:
                            anim.Play("WitchAngry4");
                            break;

                        case 4:
                            anim.Play("WitchAngry4");
                            break;

                        case 5:
                            anim.Play("WitchAngry4");
                            break;
                    }
                }

                // Leaves the title switch for both the disguised witch and the undisguised one.
                break;

            case Titles.MERCHANT:
                // Merchants only have England and France branches, so a bandit merchant plays
                // nothing.
                switch (_faction)
                {
                    // On Christmas, England merchants alternate Christmas clips 1 and 2. No day
                    // modifier is read for merchants.
                    case FactionsEnum.ENGLAND:
                        if (Singleton<GameHandler>.Instance.IsChristmas())
                        {
                            switch (type)
                            {
                                case 0:
                                    anim.Play("MerchantAngryChristmas1");
                                    break;

                                case 1:
                                    anim.Play("MerchantAngryChristmas2");
                                    break;

                                case 2:
                                    anim.Play("MerchantAngryChristmas1");
                                    break;

                                case 3:
                                    anim.Play("MerchantAngryChristmas2");
                                    break;

                                case 4:
                                    anim.Play("MerchantAngryChristmas1");
                                    break;

                                case 5:
                                    anim.Play("MerchantAngryChristmas2");
                                    break;
                            }

                        }
                        else
                        {
                            // England merchants use the odd merchant clips 1 to 11.
                            switch (type)
                            {
                                // The England clip number is 2 × `type` + 1, so `type` 4 gives
                                // "MerchantAngry9".
                                case 0:
                                    anim.Play("MerchantAngry1");
                                    break;

                                case 1:
                                    anim.Play("MerchantAngry3");
                                    break;

                                case 2:
                                    anim.Play("MerchantAngry5");
                                    break;

                                case 3:
                                    anim.Play("MerchantAngry7");
                                    break;

                                case 4:
                                    anim.Play("MerchantAngry9");
                                    break;

                                case 5:
                                    anim.Play("MerchantAngry11");
                                    break;
                            }
                        }

                        break;

                    // On Christmas, France merchants alternate Christmas clips 3 and 4.
                    case FactionsEnum.FRANCE:
                        if (Singleton<GameHandler>.Instance.IsChristmas())
                        {
                            switch (type)
                            {
                                case 0:
                                    anim.Play("MerchantAngryChristmas3");
                                    break;

                                case 1:
                                    anim.Play("MerchantAngryChristmas4");
                                    break;

                                case 2:
                                    anim.Play("MerchantAngryChristmas3");
                                    break;

                                case 3:
                                    anim.Play("MerchantAngryChristmas4");
                                    break;

                                case 4:
                                    anim.Play("MerchantAngryChristmas3");
                                    break;

                                case 5:
                                    anim.Play("MerchantAngryChristmas4");
                                    break;
                            }

                        }
                        else
                        {
                            // France merchants use the even merchant clips 2 to 12.
                            switch (type)
                            {
                                // The France number is 2 × `type` + 2, one above England's for
                                // each `type`. For example, `type` 4 gives "MerchantAngry10".
                                case 0:
                                    anim.Play("MerchantAngry2");
                                    break;

                                case 1:
                                    anim.Play("MerchantAngry4");
                                    break;

                                case 2:
                                    anim.Play("MerchantAngry6");
                                    break;

                                case 3:
                                    anim.Play("MerchantAngry8");
                                    break;

                                case 4:
                                    anim.Play("MerchantAngry10");
                                    break;

                                case 5:
                                    anim.Play("MerchantAngry12");
                                    break;
                            }
                        }

                        break;
                }

                // Leaves the title switch. A merchant whose faction matched no case also ends
                // here.
                break;

            // No switch follows this case. Each unique character therefore needs a clip whose name
            // is its `itemsFolder` value followed by "Angry".
            case Titles.UNIQUE:
                // A unique character's clip is named from its `itemsFolder` plus "Angry". It
                // ignores faction, `type` and events.
                anim.Play(itemsFolder + "Angry");
                break;

            // Every `type` value plays the same clip for this title.
            case Titles.VLAD:
                // This title has one clip regardless of faction, `type` or event.
                anim.Play("VladBarberAngry");
                break;

            // Readers have no Christmas or event check, so only the faction and `type` pick the
            // clip.
            case Titles.READER:

                // Reader clips are grouped by faction in blocks of six: England 1 to 6, France 7
                // to 12 and Bandits 13 to 18. For example, a France reader with `type` 3 plays
                // "ReaderAngry10".
                switch (_faction)
                {
                    // `type` 5 gives "ReaderAngry6", the end of the England block.
                    case FactionsEnum.ENGLAND:
                        anim.Play("ReaderAngry" + (type + 1));
                        break;

                    // France readers start at "ReaderAngry7" for `type` 0.
                    case FactionsEnum.FRANCE:
                        anim.Play("ReaderAngry" + (type + 7));
                        break;

                    // `type` 5 gives "ReaderAngry18", the highest reader number reached for `type`
                    // 0 to 5.
                    case FactionsEnum.BANDITS:
                        anim.Play("ReaderAngry" + (type + 13));
                        break;
                }

                break;

            // Aristocracy has no Christmas or event variants either. A faction outside the three
            // cases plays nothing.
            case Titles.ARISTOCRACY:
                // Aristocracy clips use the same six-per-faction blocks as readers, for example a
                // bandit with `type` 0 plays "AristocracyAngry13".
                switch (_faction)
                {
                    // England `type` 2 gives "AristocracyAngry3".
                    case FactionsEnum.ENGLAND:
                        anim.Play("AristocracyAngry" + (type + 1));
                        break;

                    // France `type` 5 gives "AristocracyAngry12", the end of the France block.
                    case FactionsEnum.FRANCE:
                        anim.Play("AristocracyAngry" + (type + 7));
                        break;

                    case FactionsEnum.BANDITS:
                        anim.Play("AristocracyAngry" + (type + 13));
                        break;
                }
                // The title switch has no default, so a title not listed above plays no angry
                // clip. After this break the method returns.
                break;
        }
    }
}
