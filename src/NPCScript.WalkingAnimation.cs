/*
 * Chooses and starts an NPC's walking animation by picking or building a clip name and passing it
 * to anim.Play. The choice runs top-down. First, the faction may be overridden during the second
 * fair while guessing. Then the NPC's title selects a branch, then faction, then the game-wide
 * Christmas flag or the current day modifier's title, and finally the per-NPC type index, which
 * the lookup tables expect to be 0 to 5. Each path plays at most one clip and then exits.
 * Combinations the tables do not cover, such as a type outside 0 to 5 or a faction with no case,
 * play nothing and leave anim untouched.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine.SceneManagement;
using Steamworks;

public partial class NPCScript : SerializedMonoBehaviour
{
	/// <summary>
	/// Reads the fields title, type, guessing, mercenary and itemsFolder, plus global singletons.
	/// The _faction argument is only a starting value and may be replaced before any lookup.
	/// Nothing is returned, so callers cannot tell whether a clip was actually played.
	/// </summary>
	private void WalkingAnimation(FactionsEnum _faction)
	{
		// During the second fair while guessing, the faction comes from a plot choice instead of
		// the argument. A positive answer to choice 0 of "FrenchOrder" gives ENGLAND, and anything
		// else gives FRANCE. In this mode BANDITS cannot be reached below, and the MONK and WITCH
		// guessing branches depend on this override.
		if (Singleton<GameHandler>.Instance.IsSecondFair() && guessing)
		{
			if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder"))
			{
				_faction = FactionsEnum.ENGLAND;
			}
			else
			{
				_faction = FactionsEnum.FRANCE;
			}
		}
		// Title is the outer key. Titles without a case here leave the switch and play nothing.
		switch (title)
		{
			case Titles.PEASANT:
				// Peasants have tables only for ENGLAND, FRANCE and BANDITS, so any other faction
				// value plays nothing.
				switch (_faction)
				{
					case FactionsEnum.ENGLAND:
						// The Christmas flag is tested before the day modifier. While it is set,
						// the HALLOWEEN, FOOLS, HOLIDAY and CHRISTMAS modifier clips are never
						// used for these peasants.
						if (Singleton<GameHandler>.Instance.IsChristmas())
						{
							// Christmas peasants get two clips per faction, alternating by the
							// parity of type. Types 0, 2 and 4 play the first clip, and types 1, 3
							// and 5 play the second. A type outside 0 to 5 matches no case, drops
							// to the break below and plays nothing.
							switch (type)
							{
								case 0:
									anim.Play("PeasantWalkChristmas1");
									return;
								case 1:
									anim.Play("PeasantWalkChristmas2");
									return;
								case 2:
									anim.Play("PeasantWalkChristmas1");
									return;
								case 3:
									anim.Play("PeasantWalkChristmas2");
									return;
								case 4:
									anim.Play("PeasantWalkChristmas1");
									return;
								case 5:
									anim.Play("PeasantWalkChristmas2");
									return;
							}
						}
						else
						{
							// Modifier clips for ENGLAND peasants are numbered type plus 7: type 0
							// under HALLOWEEN plays "HalloweenWalk7" and type 5 plays
							// "HalloweenWalk12". FRANCE below uses type plus 1, so for types 0 to
							// 5 the two factions never share a clip. Unlike the case tables, this
							// path builds a name for any type value.
							switch (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
							{
								case GlobalTitles.HALLOWEEN:
									anim.Play("HalloweenWalk" + (type + 7));
									return;
								case GlobalTitles.FOOLS:
									anim.Play("JesterWalk" + (type + 7));
									return;
								case GlobalTitles.HOLIDAY:
									anim.Play("HolidayWalk" + (type + 7));
									return;
								// The CHRISTMAS modifier is a day-modifier title, separate from
								// the GameHandler Christmas flag tested above. It is reached only
								// when that flag is off.
								case GlobalTitles.CHRISTMAS:
									anim.Play("ChristmasWalk" + (type + 7));
									return;
								default:
									// Default ENGLAND peasant clips are numbered 1, 3, 5, 10, 13
									// and 16 for types 0 to 5. The MONK and WITCH guessing
									// branches repeat this exact table, so a change here must be
									// made there as well.
									switch (type)
									{
										case 0:
											anim.Play("PeasantWalk1");
											return;
										case 1:
											anim.Play("PeasantWalk3");
											return;
										case 2:
											anim.Play("PeasantWalk5");
											return;
										case 3:
											anim.Play("PeasantWalk10");
											return;
										case 4:
											anim.Play("PeasantWalk13");
											return;
										case 5:
											anim.Play("PeasantWalk16");
											return;
										default:
											return;
									}
							}
						}
					// Reached only when a Christmas type is outside 0 to 5, because every other
					// path above returns.
					break;
					case FactionsEnum.FRANCE:
						// FRANCE Christmas peasants alternate clips 3 and 4 by type parity, just
						// as ENGLAND uses 1 and 2 and BANDITS uses 5 and 6.
						if (Singleton<GameHandler>.Instance.IsChristmas())
						{
							switch (type)
							{
								case 0:
									anim.Play("PeasantWalkChristmas3");
									return;
								case 1:
									anim.Play("PeasantWalkChristmas4");
									return;
								case 2:
									anim.Play("PeasantWalkChristmas3");
									return;
								case 3:
									anim.Play("PeasantWalkChristmas4");
									return;
								case 4:
									anim.Play("PeasantWalkChristmas3");
									return;
								case 5:
									anim.Play("PeasantWalkChristmas4");
									return;
							}
						}
						else
						{
							switch (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
							{
								case GlobalTitles.HALLOWEEN:
									// Offset 1 here, so a FRANCE peasant of type 2 plays
									// "JesterWalk3" on a FOOLS day.
									anim.Play("HalloweenWalk" + (type + 1));
									return;
								case GlobalTitles.FOOLS:
									anim.Play("JesterWalk" + (type + 1));
									return;
								case GlobalTitles.HOLIDAY:
									anim.Play("HolidayWalk" + (type + 1));
									return;
								case GlobalTitles.CHRISTMAS:
									anim.Play("ChristmasWalk" + (type + 1));
									return;
								default:
									// Default FRANCE peasant clips are 2, 4, 6, 11, 14 and 17. The
									// MONK and WITCH guessing branches duplicate this table as
									// well.
									switch (type)
									{
										case 0:
											anim.Play("PeasantWalk2");
											return;
										case 1:
											anim.Play("PeasantWalk4");
											return;
										case 2:
											anim.Play("PeasantWalk6");
											return;
										case 3:
											anim.Play("PeasantWalk11");
											return;
										case 4:
											anim.Play("PeasantWalk14");
											return;
										case 5:
											anim.Play("PeasantWalk17");
											return;
										default:
											return;
									}
							}
						}
					break;
					case FactionsEnum.BANDITS:
						if (Singleton<GameHandler>.Instance.IsChristmas())
						{
							switch (type)
							{
								case 0:
									anim.Play("PeasantWalkChristmas5");
									return;
								case 1:
									anim.Play("PeasantWalkChristmas6");
									return;
								case 2:
									anim.Play("PeasantWalkChristmas5");
									return;
								case 3:
									anim.Play("PeasantWalkChristmas6");
									return;
								case 4:
									anim.Play("PeasantWalkChristmas5");
									return;
								case 5:
									anim.Play("PeasantWalkChristmas6");
									return;
							}
						}
						else
						{
							// BANDITS peasants react only to the ECLIPSE modifier. HALLOWEEN,
							// FOOLS, HOLIDAY and CHRISTMAS days give them their ordinary clips.
							GlobalTitles gt = SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle();
							if (gt == GlobalTitles.ECLIPSE)
							{
								// Offset 13, so type 0 plays "EclipseWalk13" and type 5 plays
								// "EclipseWalk18". This path has no return, but it reaches the
								// same break, so the outcome matches the others.
								anim.Play("EclipseWalk" + (type + 13));
							}
							else
							{
								// BANDITS defaults use 7, 8, 9, 12, 15 and 18, exactly the numbers
								// the other two factions skip. Across the three factions, types 0
								// to 5 therefore cover PeasantWalk1 to PeasantWalk18 once each.
								switch (type)
								{
									case 0:
										anim.Play("PeasantWalk7");
										return;
									case 1:
										anim.Play("PeasantWalk8");
										return;
									case 2:
										anim.Play("PeasantWalk9");
										return;
									case 3:
										anim.Play("PeasantWalk12");
										return;
									case 4:
										anim.Play("PeasantWalk15");
										return;
									case 5:
										anim.Play("PeasantWalk18");
										return;
									default:
										return;
								}
							}
						}

					break;
				}
				break;
			case Titles.SOLDIER:
				// The mercenary flag is tested before faction, Christmas and modifiers. A
				// mercenary soldier of type 0 to 5 therefore plays MercenaryWalk1 to
				// MercenaryWalk6 whatever its faction or the season.
				if (mercenary)
				{
					switch (type)
					{
						case 0:
							anim.Play("MercenaryWalk1");
							return;
						case 1:
							anim.Play("MercenaryWalk2");
							return;
						case 2:
							anim.Play("MercenaryWalk3");
							return;
						case 3:
							anim.Play("MercenaryWalk4");
							return;
						case 4:
							anim.Play("MercenaryWalk5");
							return;
						case 5:
							anim.Play("MercenaryWalk6");
							return;
						default:
							return;
					}
				}
				else
				{
					switch (_faction)
					{
						case FactionsEnum.ENGLAND:
							// Soldiers ignore the day modifier entirely; only the Christmas flag
							// changes their clip, with the same parity alternation as peasants.
							if (Singleton<GameHandler>.Instance.IsChristmas())
							{
								switch (type)
								{
									case 0:
										anim.Play("SoldierWalkChristmas1");
										return;
									case 1:
										anim.Play("SoldierWalkChristmas2");
										return;
									case 2:
										anim.Play("SoldierWalkChristmas1");
										return;
									case 3:
										anim.Play("SoldierWalkChristmas2");
										return;
									case 4:
										anim.Play("SoldierWalkChristmas1");
										return;
									case 5:
										anim.Play("SoldierWalkChristmas2");
										return;
								}
							}
							else
							{
								// The three soldier faction tables together cover the unnumbered
								// "SoldierWalk" plus SoldierWalk2 to SoldierWalk18 once each. A
								// number added or moved in one table must not collide with the
								// other two.
								switch (type)
								{
									case 0:
										anim.Play("SoldierWalk");
										return;
									case 1:
										anim.Play("SoldierWalk3");
										return;
									case 2:
										anim.Play("SoldierWalk8");
										return;
									case 3:
										anim.Play("SoldierWalk11");
										return;
									case 4:
										anim.Play("SoldierWalk13");
										return;
									case 5:
										anim.Play("SoldierWalk18");
										return;
									default:
										return;
								}
							}
						// Reached only for a Christmas type outside 0 to 5.
						break;
						case FactionsEnum.FRANCE:
							if (Singleton<GameHandler>.Instance.IsChristmas())
							{
								switch (type)
								{
									case 0:
										anim.Play("SoldierWalkChristmas3");
										return;
									case 1:
										anim.Play("SoldierWalkChristmas4");
										return;
									case 2:
										anim.Play("SoldierWalkChristmas3");
										return;
									case 3:
										anim.Play("SoldierWalkChristmas4");
										return;
									case 4:
										anim.Play("SoldierWalkChristmas3");
										return;
									case 5:
										anim.Play("SoldierWalkChristmas4");
										return;
								}
							}
							else
							{
								switch (type)
								{
									case 0:
										anim.Play("SoldierWalk2");
										return;
									case 1:
										anim.Play("SoldierWalk4");
										return;
									case 2:
										anim.Play("SoldierWalk9");
										return;
									case 3:
										anim.Play("SoldierWalk12");
										return;
									case 4:
										anim.Play("SoldierWalk14");
										return;
									case 5:
										anim.Play("SoldierWalk17");
										return;
									default:
										return;
								}
							}
						break;
						case FactionsEnum.BANDITS:
							if (Singleton<GameHandler>.Instance.IsChristmas())
							{
								switch (type)
								{
									case 0:
										anim.Play("SoldierWalkChristmas5");
										return;
									case 1:
										anim.Play("SoldierWalkChristmas6");
										return;
									case 2:
										anim.Play("SoldierWalkChristmas5");
										return;
									case 3:
										anim.Play("SoldierWalkChristmas6");
										return;
									case 4:
										anim.Play("SoldierWalkChristmas5");
										return;
									case 5:
										anim.Play("SoldierWalkChristmas6");
										return;
								}
							}
							else
							{
								switch (type)
								{
									case 0:
										anim.Play("SoldierWalk5");
										return;
									case 1:
										anim.Play("SoldierWalk6");
										return;
									case 2:
										anim.Play("SoldierWalk7");
										return;
									case 3:
										anim.Play("SoldierWalk10");
										return;
									case 4:
										anim.Play("SoldierWalk15");
										return;
									case 5:
										anim.Play("SoldierWalk16");
										return;
									default:
										return;
								}
							}

						break;
					}
				}
				break;
			case Titles.KNIGHT:
				switch (_faction)
				{
					case FactionsEnum.ENGLAND:
						// Knights, like soldiers, ignore the day modifier and switch only on the
						// Christmas flag.
						if (Singleton<GameHandler>.Instance.IsChristmas())
						{
							switch (type)
							{
								case 0:
									anim.Play("KnightWalkChristmas1");
									return;
								case 1:
									anim.Play("KnightWalkChristmas2");
									return;
								case 2:
									anim.Play("KnightWalkChristmas1");
									return;
								case 3:
									anim.Play("KnightWalkChristmas2");
									return;
								case 4:
									anim.Play("KnightWalkChristmas1");
									return;
								case 5:
									anim.Play("KnightWalkChristmas2");
									return;
							}
						}
						else
						{
							// The three knight faction tables together cover the unnumbered
							// "KnightWalk" plus KnightWalk2 to KnightWalk18 once each. ENGLAND
							// takes 3, 7, 10, 13 and 14, FRANCE 2, 4, 8, 11, 15 and 17, and
							// BANDITS the rest.
							switch (type)
							{
								case 0:
									anim.Play("KnightWalk");
									return;
								case 1:
									anim.Play("KnightWalk3");
									return;
								case 2:
									anim.Play("KnightWalk7");
									return;
								case 3:
									anim.Play("KnightWalk10");
									return;
								case 4:
									anim.Play("KnightWalk13");
									return;
								case 5:
									anim.Play("KnightWalk14");
									return;
								default:
									return;
							}
						}
					break;
					case FactionsEnum.FRANCE:
						if (Singleton<GameHandler>.Instance.IsChristmas())
						{
							switch (type)
							{
								case 0:
									anim.Play("KnightWalkChristmas3");
									return;
								case 1:
									anim.Play("KnightWalkChristmas4");
									return;
								case 2:
									anim.Play("KnightWalkChristmas3");
									return;
								case 3:
									anim.Play("KnightWalkChristmas4");
									return;
								case 4:
									anim.Play("KnightWalkChristmas3");
									return;
								case 5:
									anim.Play("KnightWalkChristmas4");
									return;
							}
						}
						else
						{
							switch (type)
							{
								case 0:
									anim.Play("KnightWalk2");
									return;
								case 1:
									anim.Play("KnightWalk4");
									return;
								case 2:
									anim.Play("KnightWalk8");
									return;
								case 3:
									anim.Play("KnightWalk11");
									return;
								case 4:
									anim.Play("KnightWalk15");
									return;
								case 5:
									anim.Play("KnightWalk17");
									return;
								default:
									return;
							}
						}
					break;
					case FactionsEnum.BANDITS:
						if (Singleton<GameHandler>.Instance.IsChristmas())
						{
							switch (type)
							{
								case 0:
									anim.Play("KnightWalkChristmas5");
									return;
								case 1:
									anim.Play("KnightWalkChristmas6");
									return;
								case 2:
									anim.Play("KnightWalkChristmas5");
									return;
								case 3:
									anim.Play("KnightWalkChristmas6");
									return;
								case 4:
									anim.Play("KnightWalkChristmas5");
									return;
								case 5:
									anim.Play("KnightWalkChristmas6");
									return;
							}
						}
						else
						{
							switch (type)
							{
								case 0:
									anim.Play("KnightWalk5");
									return;
								case 1:
									anim.Play("KnightWalk6");
									return;
								case 2:
									anim.Play("KnightWalk9");
									return;
								case 3:
									anim.Play("KnightWalk12");
									return;
								case 4:
									anim.Play("KnightWalk16");
									return;
								case 5:
									anim.Play("KnightWalk18");
									return;
								default:
									return;
							}
						}

					break;
				}
				break;
			case Titles.HUNTER:
				switch (_faction)
				{
					case FactionsEnum.ENGLAND:
						// Only ENGLAND hunters check a modifier, and they test CONTEST before the
						// Christmas flag, the reverse of the peasant order. On a CONTEST day the
						// HatWalk clips win even at Christmas.
						if (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() == GlobalTitles.CONTEST)
						{
							switch (type)
							{
								case 0:
									anim.Play("HatWalk1");
									return;
								case 1:
									anim.Play("HatWalk2");
									return;
								case 2:
									anim.Play("HatWalk3");
									return;
								case 3:
									anim.Play("HatWalk4");
									return;
								case 4:
									anim.Play("HatWalk5");
									return;
								case 5:
									anim.Play("HatWalk6");
									return;
								default:
									return;
							}
						}
						else
						{
							if (Singleton<GameHandler>.Instance.IsChristmas())
							{
								// Christmas ENGLAND hunters alternate clips 7 and 4 by type
								// parity. FRANCE uses 1 and 2, and BANDITS uses 3 and 5.
								switch (type)
								{
									case 0:
										anim.Play("HunterWalkChristmas7");
										return;
									case 1:
										anim.Play("HunterWalkChristmas4");
										return;
									case 2:
										anim.Play("HunterWalkChristmas7");
										return;
									case 3:
										anim.Play("HunterWalkChristmas4");
										return;
									case 4:
										anim.Play("HunterWalkChristmas7");
										return;
									case 5:
										anim.Play("HunterWalkChristmas4");
										return;
								}
							}
							else
							{
								// The three hunter faction tables together cover the unnumbered
								// "HunterWalk" plus HunterWalk2 to HunterWalk18 once each. ENGLAND
								// takes 4, 7, 10, 11 and 12, FRANCE 2, 6, 8, 16, 17 and 18, and
								// BANDITS 3, 5, 9, 13, 14 and 15.
								switch (type)
								{
									case 0:
										anim.Play("HunterWalk");
										return;
									case 1:
										anim.Play("HunterWalk4");
										return;
									case 2:
										anim.Play("HunterWalk7");
										return;
									case 3:
										anim.Play("HunterWalk10");
										return;
									case 4:
										anim.Play("HunterWalk11");
										return;
									case 5:
										anim.Play("HunterWalk12");
										return;
									default:
										return;
								}
							}
						}

					break;
					case FactionsEnum.FRANCE:
						if (Singleton<GameHandler>.Instance.IsChristmas())
						{
							switch (type)
							{
								case 0:
									anim.Play("HunterWalkChristmas1");
									return;
								case 1:
									anim.Play("HunterWalkChristmas2");
									return;
								case 2:
									anim.Play("HunterWalkChristmas1");
									return;
								case 3:
									anim.Play("HunterWalkChristmas2");
									return;
								case 4:
									anim.Play("HunterWalkChristmas1");
									return;
								case 5:
									anim.Play("HunterWalkChristmas2");
									return;
							}
						}
						else
						{
							switch (type)
							{
								case 0:
									anim.Play("HunterWalk2");
									return;
								case 1:
									anim.Play("HunterWalk6");
									return;
								case 2:
									anim.Play("HunterWalk8");
									return;
								case 3:
									anim.Play("HunterWalk16");
									return;
								case 4:
									anim.Play("HunterWalk17");
									return;
								case 5:
									anim.Play("HunterWalk18");
									return;
								default:
									return;
							}
						}

					break;
					case FactionsEnum.BANDITS:
						if (Singleton<GameHandler>.Instance.IsChristmas())
						{
							switch (type)
							{
								case 0:
									anim.Play("HunterWalkChristmas3");
									return;
								case 1:
									anim.Play("HunterWalkChristmas5");
									return;
								case 2:
									anim.Play("HunterWalkChristmas3");
									return;
								case 3:
									anim.Play("HunterWalkChristmas5");
									return;
								case 4:
									anim.Play("HunterWalkChristmas3");
									return;
								case 5:
									anim.Play("HunterWalkChristmas5");
									return;
							}
						}
						else
						{
							switch (type)
							{
								case 0:
									anim.Play("HunterWalk3");
									return;
								case 1:
									anim.Play("HunterWalk5");
									return;
								case 2:
									anim.Play("HunterWalk9");
									return;
								case 3:
									anim.Play("HunterWalk13");
									return;
								case 4:
									anim.Play("HunterWalk14");
									return;
								case 5:
									anim.Play("HunterWalk15");
									return;
								default:
									return;
							}
						}

					break;
				}
				break;
			case Titles.TUTORIALMERCHANT:
				// Each of the three fixed-merchant titles plays a single clip and ignores faction,
				// type, Christmas and modifiers.
				anim.Play("MerchantWalk");
				break;
			case Titles.MIXEDMERCHANT:
				anim.Play("Merchant2Walk");
				break;
			case Titles.CAMPAIGNMERCHANT:
				anim.Play("Merchant3Walk");
				break;
			case Titles.MONK:
				// This is the same test as the override at the top, so _faction has already been
				// set to ENGLAND or FRANCE. The monk then walks with that faction's ordinary
				// default peasant clip, identical to the peasant tables above.
				if (Singleton<GameHandler>.Instance.IsSecondFair() && guessing)
				{
					switch (_faction)
					{
						case FactionsEnum.ENGLAND:
							switch (type)
							{
								case 0:
									anim.Play("PeasantWalk1");
									return;
								case 1:
									anim.Play("PeasantWalk3");
									return;
								case 2:
									anim.Play("PeasantWalk5");
									return;
								case 3:
									anim.Play("PeasantWalk10");
									return;
								case 4:
									anim.Play("PeasantWalk13");
									return;
								case 5:
									anim.Play("PeasantWalk16");
									return;
								default:
									return;
							}
						case FactionsEnum.FRANCE:
							switch (type)
							{
								case 0:
									anim.Play("PeasantWalk2");
									return;
								case 1:
									anim.Play("PeasantWalk4");
									return;
								case 2:
									anim.Play("PeasantWalk6");
									return;
								case 3:
									anim.Play("PeasantWalk11");
									return;
								case 4:
									anim.Play("PeasantWalk14");
									return;
								case 5:
									anim.Play("PeasantWalk17");
									return;
								default:
									return;
							}
					}
				}
				else
				{
					// Outside that mode, only the HOLIDAY modifier changes the monk's clip.
					// Faction and the Christmas flag are ignored, and types 0 to 5 map to clips 1
					// to 6.
					if (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() == GlobalTitles.HOLIDAY)
					{
						switch (type)
						{
							case 0:
								anim.Play("MonkHolidayWalk1");
								return;
							case 1:
								anim.Play("MonkHolidayWalk2");
								return;
							case 2:
								anim.Play("MonkHolidayWalk3");
								return;
							case 3:
								anim.Play("MonkHolidayWalk4");
								return;
							case 4:
								anim.Play("MonkHolidayWalk5");
								return;
							case 5:
								anim.Play("MonkHolidayWalk6");
								return;
							default:
								return;
						}
					}
					else
					{
						switch (type)
						{
							case 0:
								anim.Play("MonkWalk1");
								return;
							case 1:
								anim.Play("MonkWalk2");
								return;
							case 2:
								anim.Play("MonkWalk3");
								return;
							case 3:
								anim.Play("MonkWalk4");
								return;
							case 4:
								anim.Play("MonkWalk5");
								return;
							case 5:
								anim.Play("MonkWalk6");
								return;
							default:
								return;
						}
					}
				}

				break;
			case Titles.WITCH:
				// Witches in the guessing mode get the same faction-based peasant clips as monks,
				// with the faction already overridden at the top.
				if (Singleton<GameHandler>.Instance.IsSecondFair() && guessing)
				{
					switch (_faction)
					{
						case FactionsEnum.ENGLAND:
							switch (type)
							{
								case 0:
									anim.Play("PeasantWalk1");
									return;
								case 1:
									anim.Play("PeasantWalk3");
									return;
								case 2:
									anim.Play("PeasantWalk5");
									return;
								case 3:
									anim.Play("PeasantWalk10");
									return;
								case 4:
									anim.Play("PeasantWalk13");
									return;
								case 5:
									anim.Play("PeasantWalk16");
									return;
								default:
									return;
							}
						case FactionsEnum.FRANCE:
							switch (type)
							{
								case 0:
									anim.Play("PeasantWalk2");
									return;
								case 1:
									anim.Play("PeasantWalk4");
									return;
								case 2:
									anim.Play("PeasantWalk6");
									return;
								case 3:
									anim.Play("PeasantWalk11");
									return;
								case 4:
									anim.Play("PeasantWalk14");
									return;
								case 5:
									anim.Play("PeasantWalk17");
									return;
								default:
									return;
							}
					}
				}
				else
				{
					// Witches have four clips, and types 3, 4 and 5 all play WitchWalk4. Faction,
					// Christmas and modifiers do not affect this table.
					switch (type)
					{
						case 0:
							anim.Play("WitchWalk1");
							return;
						case 1:
							anim.Play("WitchWalk2");
							return;
						case 2:
							anim.Play("WitchWalk3");
							return;
						case 3:
							anim.Play("WitchWalk4");
							return;
						case 4:
							anim.Play("WitchWalk4");
							return;
						case 5:
							anim.Play("WitchWalk4");
							return;
						default:
							return;
					}
				}

				break;
			case Titles.MERCHANT:
				// Merchants have tables only for FRANCE and ENGLAND, so a BANDITS merchant plays
				// nothing.
				switch (_faction)
				{
					case FactionsEnum.FRANCE:
						// Christmas merchants alternate by type parity: FRANCE uses clips 3 and 4,
						// and ENGLAND uses 1 and 2.
						if (Singleton<GameHandler>.Instance.IsChristmas())
						{
							switch (type)
							{
								case 0:
									anim.Play("MerchantWalkChristmas3");
									return;
								case 1:
									anim.Play("MerchantWalkChristmas4");
									return;
								case 2:
									anim.Play("MerchantWalkChristmas3");
									return;
								case 3:
									anim.Play("MerchantWalkChristmas4");
									return;
								case 4:
									anim.Play("MerchantWalkChristmas3");
									return;
								case 5:
									anim.Play("MerchantWalkChristmas4");
									return;
							}
						}
						else
						{
							// Non-Christmas merchant clips split by number parity. FRANCE takes
							// the even clips 2 to 12, and ENGLAND takes the odd clips 1 to 11
							// below.
							switch (type)
							{
								case 0:
									anim.Play("MerchantWalk2");
									return;
								case 1:
									anim.Play("MerchantWalk4");
									return;
								case 2:
									anim.Play("MerchantWalk6");
									return;
								case 3:
									anim.Play("MerchantWalk8");
									return;
								case 4:
									anim.Play("MerchantWalk10");
									return;
								case 5:
									anim.Play("MerchantWalk12");
									return;
								default:
									return;
							}
						}
					break;
					case FactionsEnum.ENGLAND:
						if (Singleton<GameHandler>.Instance.IsChristmas())
						{
							switch (type)
							{
								case 0:
									anim.Play("MerchantWalkChristmas1");
									return;
								case 1:
									anim.Play("MerchantWalkChristmas2");
									return;
								case 2:
									anim.Play("MerchantWalkChristmas1");
									return;
								case 3:
									anim.Play("MerchantWalkChristmas2");
									return;
								case 4:
									anim.Play("MerchantWalkChristmas1");
									return;
								case 5:
									anim.Play("MerchantWalkChristmas2");
									return;
							}
						}
						else
						{
							switch (type)
							{
								case 0:
									anim.Play("MerchantWalk1");
									return;
								case 1:
									anim.Play("MerchantWalk3");
									return;
								case 2:
									anim.Play("MerchantWalk5");
									return;
								case 3:
									anim.Play("MerchantWalk7");
									return;
								case 4:
									anim.Play("MerchantWalk9");
									return;
								case 5:
									anim.Play("MerchantWalk11");
									return;
								default:
									return;
							}
						}
					break;
				}
				break;
			case Titles.UNIQUE:
				// Unique NPCs play a clip named after their itemsFolder followed by "Walk", so a
				// folder "Nitcher" gives "NitcherWalk". Only this one folder has a second clip,
				// which is chosen once the refuse dialogue has been shown.
				if (itemsFolder == "Nitcher")
				{
					if (Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/ComplexOrders/Nitcher/RefuseDialogue"))
					{
						// Plays "NewNitcherWalk". The break leaves the whole title switch, so the
						// plain clip on the next line is skipped.
						anim.Play("New" + itemsFolder + "Walk");
						break;
					}
					anim.Play(itemsFolder + "Walk");
					break;
				}
				else
				{
					anim.Play(itemsFolder + "Walk");
				}
				break;
			case Titles.VLAD:
				// A single fixed clip, independent of faction, type and season.
				anim.Play("VladBarberWalk");
				break;
			case Titles.READER:
				// Reader clips are numbered type plus 1 for ENGLAND, plus 7 for FRANCE and plus 13
				// for BANDITS. Type 2 therefore plays ReaderWalk3, ReaderWalk9 or ReaderWalk15.
				// Any other faction reaches the break and plays nothing.
				switch (_faction)
				{
					case FactionsEnum.ENGLAND:
						anim.Play("ReaderWalk" + (type + 1));
						return;
					case FactionsEnum.FRANCE:
						anim.Play("ReaderWalk" + (type + 7));
						return;
					case FactionsEnum.BANDITS:
						anim.Play("ReaderWalk" + (type + 13));
						return;
				}
				break;
			case Titles.ARISTOCRACY:
				// Aristocracy uses the same three offsets as readers, so a FRANCE aristocrat of
				// type 0 plays "AristocracyWalk7" and a BANDITS one of type 5 plays
				// "AristocracyWalk18".
				switch (_faction)
				{
					case FactionsEnum.ENGLAND:
						anim.Play("AristocracyWalk" + (type + 1));
						return;
					case FactionsEnum.FRANCE:
						anim.Play("AristocracyWalk" + (type + 7));
						return;
					case FactionsEnum.BANDITS:
						anim.Play("AristocracyWalk" + (type + 13));
						return;
				}
				break;
		}
	}
}
