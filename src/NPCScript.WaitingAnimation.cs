/*
 * Picks and starts one idle animation clip for this NPC from its title, its faction and a variant
 * index held in the type field, always through the anim field. In the second fair's guessing mode,
 * the faction passed in is first replaced by England or France according to a story choice.
 * Seasonal state comes from two sources: GameHandler's Christmas flag and the title of
 * DayNightHandler's current modifier. Which of the two is checked first differs from title to
 * title. Clip names are either literal strings or a prefix plus an offset index. Each path calls
 * Play at most once, and a combination that matches no case makes no Play call at all.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

public partial class NPCScript : SerializedMonoBehaviour
{
		/// <summary>
		/// The faction parameter is an enum value copied into this call, so reassigning it below
		/// changes only this call's choice and never the caller's variable or any field. The type
		/// index is expected to be 0 to 5. Every switch on type below covers exactly those six
		/// values and has no default, so on the literal-name paths any other value plays nothing.
		/// </summary>
		private void WaitingAnimation(FactionsEnum _faction){
			// In the second fair while guessing is set, the real faction is ignored and replaced
			// by one of two factions. A positive story choice at index 0 for the FrenchOrder key
			// gives ENGLAND; anything else gives FRANCE. BANDITS can never come out of this, which
			// is why the monk and witch branches below only need England and France cases for this
			// mode.
			if(Singleton<GameHandler>.Instance.IsSecondFair() && guessing)
			{
				if(SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0,"FrenchOrder"))
				{
					_faction = FactionsEnum.ENGLAND;
				}
				else
				{
					_faction = FactionsEnum.FRANCE;
				}
			}
			// The outer switch on title selects the family of clips. A title with no case here
			// reaches nothing, and no animation is started.
			switch(title)
			{
				// For England and France peasants, the Christmas flag is checked before the
				// day-night modifier. On Christmas the modifier title is never read, so the
				// Halloween, Fools, Holiday and Christmas modifier variants appear only outside
				// Christmas.
				case Titles.PEASANT:
					switch (_faction) 
					{
						case FactionsEnum.ENGLAND:
							if(Singleton<GameHandler>.Instance.IsChristmas())
							{
								// Christmas clips alternate by the parity of type. Even values 0,
								// 2 and 4 play the first clip and odd values 1, 3 and 5 play the
								// second, so six variants share two outfits. Every Christmas table
								// in this method follows the same even/odd pattern, with each
								// faction owning its own pair.
								switch(type)
								{
									case 0:
										anim.Play ("PeasantIdleChristmas1");
										break;
									case 1:
										anim.Play ("PeasantIdleChristmas2");
										break;
									case 2:
										anim.Play ("PeasantIdleChristmas1");
										break;
									case 3:
										anim.Play ("PeasantIdleChristmas2");
										break;
									case 4:
										anim.Play ("PeasantIdleChristmas1");
										break;
									case 5:
										anim.Play ("PeasantIdleChristmas2");
										break;
								}
							}
							else
							{
								// Modifier clips for England peasants use offset 7, so types 0 to
								// 5 map to suffixes 7 to 12. For example, type 2 under a Halloween
								// modifier gives 2 + 7 = 9 and plays HalloweenIdle9. France uses
								// offset 1, so the two factions never share a modifier clip.
								switch (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
								{
									case GlobalTitles.HALLOWEEN:
										anim.Play ("HalloweenIdle"+(this.type+7));
										break;
									case GlobalTitles.FOOLS:
										anim.Play ("JesterIdle"+(this.type+7));
										break;
									case GlobalTitles.HOLIDAY:
										anim.Play ("HolidayIdle"+(this.type+7));
										break;
									case GlobalTitles.CHRISTMAS:
										anim.Play ("ChristmasIdle"+(this.type+7));
										break;
									// When no listed modifier title matches, the fixed per-type
									// table is used. England takes suffixes 1, 3, 5, 10, 13 and
									// 16, which interleave with the France and Bandits tables so
									// that the three factions together cover 1 to 18 with no
									// repeats.
									default:
										switch(type)
										{
											case 0:
												anim.Play ("PeasantIdle1");
												break;
											case 1:
												anim.Play ("PeasantIdle3");
												break;
											case 2:
												anim.Play ("PeasantIdle5");
												break;
											case 3:
												anim.Play ("PeasantIdle10");
												break;
											case 4:
												anim.Play ("PeasantIdle13");
												break;
											case 5:
												anim.Play ("PeasantIdle16");
												break;
										}
										break;
								}
							}
						break;

						// France peasants have the same structure as England with their own clip
						// set: Christmas clips 3 and 4, modifier clips at offset 1, and fixed
						// suffixes 2, 4, 6, 11, 14 and 17.
						case FactionsEnum.FRANCE:
							if(Singleton<GameHandler>.Instance.IsChristmas())
							{
								switch(type)
								{
									case 0:
										anim.Play ("PeasantIdleChristmas3");
										break;
									case 1:
										anim.Play ("PeasantIdleChristmas4");
										break;
									case 2:
										anim.Play ("PeasantIdleChristmas3");
										break;
									case 3:
										anim.Play ("PeasantIdleChristmas4");
										break;
									case 4:
										anim.Play ("PeasantIdleChristmas3");
										break;
									case 5:
										anim.Play ("PeasantIdleChristmas4");
										break;
								}
							}
							else
							{
								switch (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
								{
									case GlobalTitles.HALLOWEEN:
										// With offset 1, type 0 gives suffix 1 and type 5 gives
										// suffix 6. For example, under the Fools modifier the
										// clips run from JesterIdle1 to JesterIdle6.
										anim.Play ("HalloweenIdle"+(this.type+1));
										break;
									case GlobalTitles.FOOLS:
										anim.Play ("JesterIdle"+(this.type+1));
										break;
									case GlobalTitles.HOLIDAY:
										anim.Play ("HolidayIdle"+(this.type+1));
										break;
									case GlobalTitles.CHRISTMAS:
										anim.Play ("ChristmasIdle"+(this.type+1));
										break;
									default:
										switch(type)
										{
											case 0:
												anim.Play ("PeasantIdle2");
												break;
											case 1:
												anim.Play ("PeasantIdle4");
												break;
											case 2:
												anim.Play ("PeasantIdle6");
												break;
											case 3:
												anim.Play ("PeasantIdle11");
												break;
											case 4:
												anim.Play ("PeasantIdle14");
												break;
											case 5:
												anim.Play ("PeasantIdle17");
												break;
										}
										break;
								}
							}
						break;

						// Bandit peasants use Christmas clips 5 and 6 and react to only one
						// modifier, Eclipse. Halloween, Fools, Holiday and Christmas modifier
						// titles all fall through to the default table for them.
						case FactionsEnum.BANDITS:
							if(Singleton<GameHandler>.Instance.IsChristmas())
							{
								switch(type)
								{
									case 0:
										anim.Play ("PeasantIdleChristmas5");
										break;
									case 1:
										anim.Play ("PeasantIdleChristmas6");
										break;
									case 2:
										anim.Play ("PeasantIdleChristmas5");
										break;
									case 3:
										anim.Play ("PeasantIdleChristmas6");
										break;
									case 4:
										anim.Play ("PeasantIdleChristmas5");
										break;
									case 5:
										anim.Play ("PeasantIdleChristmas6");
										break;
								}
							}
							else
							{
								switch (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
								{
									case GlobalTitles.ECLIPSE:
										// Offset 13 puts bandit eclipse clips at suffixes 13 to
										// 18. For example, type 0 plays EclipseIdle13 and type 5
										// plays EclipseIdle18.
										anim.Play ("EclipseIdle"+(this.type+13));
										break;
									default:
										switch(type)
										{
											case 0:
												// The bandit fixed suffixes 7, 8, 9, 12, 15 and 18
												// are exactly the values left over by the England
												// and France peasant tables.
												anim.Play ("PeasantIdle7");
												break;
											case 1:
												anim.Play ("PeasantIdle8");
												break;
											case 2:
												anim.Play ("PeasantIdle9");
												break;
											case 3:
												anim.Play ("PeasantIdle12");
												break;
											case 4:
												anim.Play ("PeasantIdle15");
												break;
											case 5:
												anim.Play ("PeasantIdle18");
												break;
										}
										break;
								}
							}
						break;
					}
				break;
			
				// Soldiers never read the day-night modifier. Only the mercenary flag, the faction
				// and the Christmas flag change their clip.
				case Titles.SOLDIER:
					// The mercenary check comes before the faction switch. A mercenary therefore
					// plays MercenaryIdle1 to MercenaryIdle6 by type, whatever its faction, the
					// Christmas flag or the second-fair override.
					if(mercenary){
						switch(type)
							{
								case 0:
									anim.Play ("MercenaryIdle1");
									break;
								case 1:
									anim.Play ("MercenaryIdle2");
									break;
								case 2:
									anim.Play ("MercenaryIdle3");
									break;
								case 3:
									anim.Play ("MercenaryIdle4");
									break;
								case 4:
									anim.Play ("MercenaryIdle5");
									break;
								case 5:
									anim.Play ("MercenaryIdle6");
									break;
							}	
						}else{
							// Non-mercenary soldiers follow the peasant pattern of faction first,
							// then Christmas or a fixed table. The fixed tables split 1 to 18
							// across the three factions, with the unnumbered SoldierIdle for
							// England type 0 taking the place of suffix 1.
							switch (_faction) 
							{
								case FactionsEnum.ENGLAND:
									if(Singleton<GameHandler>.Instance.IsChristmas())
									{
										switch(type)
										{
											case 0:
												anim.Play ("SoldierIdleChristmas1");
												break;
											case 1:
												anim.Play ("SoldierIdleChristmas2");
												break;
											case 2:
												anim.Play ("SoldierIdleChristmas1");
												break;
											case 3:
												anim.Play ("SoldierIdleChristmas2");
												break;
											case 4:
												anim.Play ("SoldierIdleChristmas1");
												break;
											case 5:
												anim.Play ("SoldierIdleChristmas2");
												break;
										}
									}
									else
									{
										switch(type)
										{
											case 0:
												anim.Play ("SoldierIdle");
												break;
											case 1:
												anim.Play ("SoldierIdle3");
												break;
											case 2:
												anim.Play ("SoldierIdle8");
												break;
											case 3:
												anim.Play ("SoldierIdle11");
												break;
											case 4:
												anim.Play ("SoldierIdle13");
												break;
											case 5:
												anim.Play ("SoldierIdle18");
												break;
										}
									}
								break;
	
								case FactionsEnum.FRANCE:
									if(Singleton<GameHandler>.Instance.IsChristmas())
									{
										switch(type)
										{
											case 0:
												anim.Play ("SoldierIdleChristmas3");
												break;
											case 1:
												anim.Play ("SoldierIdleChristmas4");
												break;
											case 2:
												anim.Play ("SoldierIdleChristmas3");
												break;
											case 3:
												anim.Play ("SoldierIdleChristmas4");
												break;
											case 4:
												anim.Play ("SoldierIdleChristmas3");
												break;
											case 5:
												anim.Play ("SoldierIdleChristmas4");
												break;
										}
									}
									else
									{
										switch(type)
										{
											case 0:
												anim.Play ("SoldierIdle2");
												break;
											case 1:
												anim.Play ("SoldierIdle4");
												break;
											case 2:
												anim.Play ("SoldierIdle9");
												break;
											case 3:
												anim.Play ("SoldierIdle12");
												break;
											case 4:
												anim.Play ("SoldierIdle14");
												break;
											case 5:
												anim.Play ("SoldierIdle17");
												break;
										}
									}
								break;
								
								case FactionsEnum.BANDITS:
									if(Singleton<GameHandler>.Instance.IsChristmas())
									{
										switch(type)
										{
											case 0:
												anim.Play ("SoldierIdleChristmas5");
												break;
											case 1:
												anim.Play ("SoldierIdleChristmas6");
												break;
											case 2:
												anim.Play ("SoldierIdleChristmas5");
												break;
											case 3:
												anim.Play ("SoldierIdleChristmas6");
												break;
											case 4:
												anim.Play ("SoldierIdleChristmas5");
												break;
											case 5:
												anim.Play ("SoldierIdleChristmas6");
												break;
										}
									}
									else
									{
										switch(type)
										{
											case 0:
												anim.Play ("SoldierIdle5");
												break;
											case 1:
												anim.Play ("SoldierIdle6");
												break;
											case 2:
												anim.Play ("SoldierIdle7");
												break;
											case 3:
												anim.Play ("SoldierIdle10");
												break;
											case 4:
												anim.Play ("SoldierIdle15");
												break;
											case 5:
												anim.Play ("SoldierIdle16");
												break;
										}
									}
								break;
							}
						}
				break;

				// Knights, like soldiers, look only at the faction and the Christmas flag. Their
				// fixed tables also split 1 to 18 across the factions, with the unnumbered
				// KnightIdle for England type 0 standing in for suffix 1.
				case Titles.KNIGHT:
						switch (_faction) {
							case FactionsEnum.ENGLAND:
								if(Singleton<GameHandler>.Instance.IsChristmas())
								{
									switch(type)
									{
										case 0:
											anim.Play ("KnightIdleChristmas1");
											break;
										case 1:
											anim.Play ("KnightIdleChristmas2");
											break;
										case 2:
											anim.Play ("KnightIdleChristmas1");
											break;
										case 3:
											anim.Play ("KnightIdleChristmas2");
											break;
										case 4:
											anim.Play ("KnightIdleChristmas1");
											break;
										case 5:
											anim.Play ("KnightIdleChristmas2");
											break;
									}
								}
								else
								{
									switch(type)
									{
										case 0:
											anim.Play ("KnightIdle");
											break;
										case 1:
											anim.Play ("KnightIdle3");
											break;
										case 2:
											anim.Play ("KnightIdle7");
											break;
										case 3:
											anim.Play ("KnightIdle10");
											break;
										case 4:
											anim.Play ("KnightIdle13");
											break;
										case 5:
											anim.Play ("KnightIdle14");
											break;
									}
								}
							break;

							case FactionsEnum.FRANCE:
								if(Singleton<GameHandler>.Instance.IsChristmas())
								{
									switch(type)
									{
										case 0:
											anim.Play ("KnightIdleChristmas3");
											break;
										case 1:
											anim.Play ("KnightIdleChristmas4");
											break;
										case 2:
											anim.Play ("KnightIdleChristmas3");
											break;
										case 3:
											anim.Play ("KnightIdleChristmas4");
											break;
										case 4:
											anim.Play ("KnightIdleChristmas3");
											break;
										case 5:
											anim.Play ("KnightIdleChristmas4");
											break;
									}
								}
								else
								{
									switch(type)
									{
										case 0:
											anim.Play ("KnightIdle2");
											break;
										case 1:
											anim.Play ("KnightIdle4");
											break;
										case 2:
											anim.Play ("KnightIdle8");
											break;
										case 3:
											anim.Play ("KnightIdle11");
											break;
										case 4:
											anim.Play ("KnightIdle15");
											break;
										case 5:
											anim.Play ("KnightIdle17");
											break;
									}
								}
							break;
							
							case FactionsEnum.BANDITS:
								if(Singleton<GameHandler>.Instance.IsChristmas())
								{
									switch(type)
									{
										case 0:
											anim.Play ("KnightIdleChristmas5");
											break;
										case 1:
											anim.Play ("KnightIdleChristmas6");
											break;
										case 2:
											anim.Play ("KnightIdleChristmas5");
											break;
										case 3:
											anim.Play ("KnightIdleChristmas6");
											break;
										case 4:
											anim.Play ("KnightIdleChristmas5");
											break;
										case 5:
											anim.Play ("KnightIdleChristmas6");
											break;
									}
								}
								else
								{
									switch(type)
									{
										case 0:
											anim.Play ("KnightIdle5");
											break;
										case 1:
											anim.Play ("KnightIdle6");
											break;
										case 2:
											anim.Play ("KnightIdle9");
											break;
										case 3:
											anim.Play ("KnightIdle12");
											break;
										case 4:
											anim.Play ("KnightIdle16");
											break;
										case 5:
											anim.Play ("KnightIdle18");
											break;
									}
								}
							break;
						}
					
					break;

				case Titles.HUNTER:
						switch (_faction) {
							case FactionsEnum.ENGLAND:
								// Only England hunters read the modifier, and they read it before
								// the Christmas flag. A Contest modifier therefore plays HatIdle1
								// to HatIdle6 by type even on Christmas.
								switch(SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
								{
									case GlobalTitles.CONTEST:
										switch(type)
										{
											case 0:
												anim.Play ("HatIdle1");
												break;
											case 1:
												anim.Play ("HatIdle2");
												break;
											case 2:
												anim.Play ("HatIdle3");
												break;
											case 3:
												anim.Play ("HatIdle4");
												break;
											case 4:
												anim.Play ("HatIdle5");
												break;
											case 5:
												anim.Play ("HatIdle6");
												break;
										}
									break;
									default:
										// Without a Contest modifier, England hunters fall back to
										// the usual order: Christmas clips 7 and 4 by parity,
										// otherwise fixed suffixes 1 (the unnumbered HunterIdle),
										// 4, 7, 10, 11 and 12.
										if(Singleton<GameHandler>.Instance.IsChristmas())
										{
											switch(type)
											{
												case 0:
													anim.Play ("HunterIdleChristmas7");
													break;
												case 1:
													anim.Play ("HunterIdleChristmas4");
													break;
												case 2:
													anim.Play ("HunterIdleChristmas7");
													break;
												case 3:
													anim.Play ("HunterIdleChristmas4");
													break;
												case 4:
													anim.Play ("HunterIdleChristmas7");
													break;
												case 5:
													anim.Play ("HunterIdleChristmas4");
													break;
											}
										}
										else
										{
											switch(type)
											{
												case 0:
													anim.Play ("HunterIdle");
													break;
												case 1:
													anim.Play ("HunterIdle4");
													break;
												case 2:
													anim.Play ("HunterIdle7");
													break;
												case 3:
													anim.Play ("HunterIdle10");
													break;
												case 4:
													anim.Play ("HunterIdle11");
													break;
												case 5:
													anim.Play ("HunterIdle12");
													break;
											}
										}
									break;
								}
							break;

							// France and bandit hunters skip the modifier entirely, so a Contest
							// modifier gives them no hat clips. Only the Christmas flag and type
							// decide their clip.
							case FactionsEnum.FRANCE:
								if(Singleton<GameHandler>.Instance.IsChristmas())
								{
									switch(type)
									{
										case 0:
											anim.Play ("HunterIdleChristmas1");
											break;
										case 1:
											anim.Play ("HunterIdleChristmas2");
											break;
										case 2:
											anim.Play ("HunterIdleChristmas1");
											break;
										case 3:
											anim.Play ("HunterIdleChristmas2");
											break;
										case 4:
											anim.Play ("HunterIdleChristmas1");
											break;
										case 5:
											anim.Play ("HunterIdleChristmas2");
											break;
									}
								}
								else
								{
									switch(type)
									{
										case 0:
											anim.Play ("HunterIdle2");
											break;
										case 1:
											anim.Play ("HunterIdle6");
											break;
										case 2:
											anim.Play ("HunterIdle8");
											break;
										case 3:
											anim.Play ("HunterIdle16");
											break;
										case 4:
											anim.Play ("HunterIdle17");
											break;
										case 5:
											anim.Play ("HunterIdle18");
											break;
									}
								}
							break;
							
							// Bandit hunters use Christmas clips 3 and 5. Their fixed suffixes 3,
							// 5, 9, 13, 14 and 15 complete the 1 to 18 range together with the
							// England and France hunter tables.
							case FactionsEnum.BANDITS:
								if(Singleton<GameHandler>.Instance.IsChristmas())
								{
									switch(type)
									{
										case 0:
											anim.Play ("HunterIdleChristmas3");
											break;
										case 1:
											anim.Play ("HunterIdleChristmas5");
											break;
										case 2:
											anim.Play ("HunterIdleChristmas3");
											break;
										case 3:
											anim.Play ("HunterIdleChristmas5");
											break;
										case 4:
											anim.Play ("HunterIdleChristmas3");
											break;
										case 5:
											anim.Play ("HunterIdleChristmas5");
											break;
									}
								}
								else
								{
									switch(type)
									{
										case 0:
											anim.Play ("HunterIdle3");
											break;
										case 1:
											anim.Play ("HunterIdle5");
											break;
										case 2:
											anim.Play ("HunterIdle9");
											break;
										case 3:
											anim.Play ("HunterIdle13");
											break;
										case 4:
											anim.Play ("HunterIdle14");
											break;
										case 5:
											anim.Play ("HunterIdle15");
											break;
									}
								}
							break;
						}
					break;

				// Each of the three merchant titles here has a single clip and ignores faction,
				// type and season.
				case Titles.TUTORIALMERCHANT:
					anim.Play ("MerchantIdle");
					break;

				case Titles.MIXEDMERCHANT:
					anim.Play ("Merchant2Idle");
					break;
				case Titles.CAMPAIGNMERCHANT:
					anim.Play ("Merchant3Idle");
					break;
				// Outside the fair's guessing mode, monks play Holiday variants when the modifier
				// title is Holiday and the plain monk table otherwise. In guessing mode they
				// instead play the peasant default clips of the overridden faction, the same names
				// as the England and France peasant default tables.
				case Titles.MONK:
					// This is the same condition that rewrote the faction at the top of the
					// method. The faction here is therefore always ENGLAND or FRANCE, and BANDITS
					// cannot reach this switch.
					if(Singleton<GameHandler>.Instance.IsSecondFair() && guessing)
						{
							switch (_faction) 
							{
								case FactionsEnum.ENGLAND:
									switch(type)
									{
										case 0:
											anim.Play ("PeasantIdle1");
											break;
										case 1:
											anim.Play ("PeasantIdle3");
											break;
										case 2:
											anim.Play ("PeasantIdle5");
											break;
										case 3:
											anim.Play ("PeasantIdle10");
											break;
										case 4:
											anim.Play ("PeasantIdle13");
											break;
										case 5:
											anim.Play ("PeasantIdle16");
											break;
									}
								break;

								case FactionsEnum.FRANCE:
									switch(type)
									{
										case 0:
											anim.Play ("PeasantIdle2");
											break;
										case 1:
											anim.Play ("PeasantIdle4");
											break;
										case 2:
											anim.Play ("PeasantIdle6");
											break;
										case 3:
											anim.Play ("PeasantIdle11");
											break;
										case 4:
											anim.Play ("PeasantIdle14");
											break;
										case 5:
											anim.Play ("PeasantIdle17");
											break;
									}
								break;
							}
						}
						else
						{
							switch (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
							{
								case GlobalTitles.HOLIDAY:
									switch(type)
									{
										case 0:
											anim.Play ("MonkHolidayIdle1");
											break;
										case 1:
											anim.Play ("MonkHolidayIdle2");
											break;
										case 2:
											anim.Play ("MonkHolidayIdle3");
											break;
										case 3:
											anim.Play ("MonkHolidayIdle4");
											break;
										case 4:
											anim.Play ("MonkHolidayIdle5");
											break;
										case 5:
											anim.Play ("MonkHolidayIdle6");
											break;
									}
								break;

								default:
									switch(type)
									{
										case 0:
											anim.Play ("MonkIdle1");
											break;
										case 1:
											anim.Play ("MonkIdle2");
											break;
										case 2:
											anim.Play ("MonkIdle3");
											break;
										case 3:
											anim.Play ("MonkIdle4");
											break;
										case 4:
											anim.Play ("MonkIdle5");
											break;
										case 5:
											anim.Play ("MonkIdle6");
											break;
									}
								break;
							}
					}
					break;
				case Titles.WITCH:

						// Witches use the same disguise as monks: in second-fair guessing they
						// play the peasant default clip for the overridden faction instead of a
						// witch clip.
						if(Singleton<GameHandler>.Instance.IsSecondFair() && guessing)
						{
							switch (_faction) 
							{
								case FactionsEnum.ENGLAND:
									switch(type)
									{
										case 0:
											anim.Play ("PeasantIdle1");
											break;
										case 1:
											anim.Play ("PeasantIdle3");
											break;
										case 2:
											anim.Play ("PeasantIdle5");
											break;
										case 3:
											anim.Play ("PeasantIdle10");
											break;
										case 4:
											anim.Play ("PeasantIdle13");
											break;
										case 5:
											anim.Play ("PeasantIdle16");
											break;
									}
								break;
								
								case FactionsEnum.FRANCE:
									switch(type)
									{
										case 0:
											anim.Play ("PeasantIdle2");
											break;
										case 1:
											anim.Play ("PeasantIdle4");
											break;
										case 2:
											anim.Play ("PeasantIdle6");
											break;
										case 3:
											anim.Play ("PeasantIdle11");
											break;
										case 4:
											anim.Play ("PeasantIdle14");
											break;
										case 5:
											anim.Play ("PeasantIdle17");
											break;
									}
								break;
							}
						}
						else
						{
							// Outside the fair, witches have four clips. Types 0 to 3 map
							// one-to-one, and types 4 and 5 both reuse WitchIdle4.
							switch(type)
							{
								case 0:
									anim.Play ("WitchIdle1");
									break;
								case 1:
									anim.Play ("WitchIdle2");
									break;
								case 2:
									anim.Play ("WitchIdle3");
									break;
								case 3:
									anim.Play ("WitchIdle4");
									break;
								case 4:
									anim.Play ("WitchIdle4");
									break;
								case 5:
									anim.Play ("WitchIdle4");
									break;
							}
						}
					break;
				// Merchants use Christmas clips 1 to 4, alternating by parity. Their fixed tables
				// split the odd suffixes 1 to 11 for England and the even suffixes 2 to 12 for
				// France. A BANDITS faction matches no case here, so nothing is played for it.
				case Titles.MERCHANT:
					switch (_faction) 
					{
						case FactionsEnum.ENGLAND:
							if(Singleton<GameHandler>.Instance.IsChristmas())
							{
								switch(type)
								{
									case 0:
										anim.Play ("MerchantIdleChristmas1");
										break;
									case 1:
										anim.Play ("MerchantIdleChristmas2");
										break;
									case 2:
										anim.Play ("MerchantIdleChristmas1");
										break;
									case 3:
										anim.Play ("MerchantIdleChristmas2");
										break;
									case 4:
										anim.Play ("MerchantIdleChristmas1");
										break;
									case 5:
										anim.Play ("MerchantIdleChristmas2");
										break;
								}
							}
							else
							{
								switch(type)
								{
									case 0:
										anim.Play ("MerchantIdle1");
										break;
									case 1:
										anim.Play ("MerchantIdle3");
										break;
									case 2:
										anim.Play ("MerchantIdle5");
										break;
									case 3:
										anim.Play ("MerchantIdle7");
										break;
									case 4:
										anim.Play ("MerchantIdle9");
										break;
									case 5:
										anim.Play ("MerchantIdle11");
										break;
								}
							}
						break;

						case FactionsEnum.FRANCE:
							if(Singleton<GameHandler>.Instance.IsChristmas())
							{
								switch(type)
								{
									case 0:
										anim.Play ("MerchantIdleChristmas3");
										break;
									case 1:
										anim.Play ("MerchantIdleChristmas4");
										break;
									case 2:
										anim.Play ("MerchantIdleChristmas3");
										break;
									case 3:
										anim.Play ("MerchantIdleChristmas4");
										break;
									case 4:
										anim.Play ("MerchantIdleChristmas3");
										break;
									case 5:
										anim.Play ("MerchantIdleChristmas4");
										break;
								}
							}
							else
							{
								switch(type)
								{
									case 0:
										anim.Play ("MerchantIdle2");
										break;
									case 1:
										anim.Play ("MerchantIdle4");
										break;
									case 2:
										anim.Play ("MerchantIdle6");
										break;
									case 3:
										anim.Play ("MerchantIdle8");
										break;
									case 4:
										anim.Play ("MerchantIdle10");
										break;
									case 5:
										anim.Play ("MerchantIdle12");
										break;
								}
							}
						break;
					}
					break;
				// Unique NPCs build the clip name from the itemsFolder string followed by Idle.
				// The folder value must therefore equal the start of a clip name; for example, a
				// folder of Nitcher gives NitcherIdle.
				case Titles.UNIQUE:
					if(itemsFolder == "Nitcher")
					{
						// Nitcher switches to a New-prefixed clip once either its accept or its
						// refuse dialogue has been shown. After either answer it plays
						// NewNitcherIdle; before that it plays NitcherIdle like any other unique
						// NPC.
						if(Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/ComplexOrders/Nitcher/AcceptDialogue") || Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/ComplexOrders/Nitcher/RefuseDialogue"))
						{
							anim.Play ("New"+itemsFolder+"Idle");
						}
						else
						{
							anim.Play (itemsFolder+"Idle");
						}
					}
					else
					{
						anim.Play (itemsFolder+"Idle");
					}
				break;

				// Vlad has a single clip that ignores faction, type and season.
				case Titles.VLAD:
					anim.Play ("VladBarberIdle");
					break;

				// Reader clips are computed with per-faction offsets 1, 7 and 13. Types 0 to 5
				// land on 1 to 6 for England, 7 to 12 for France and 13 to 18 for bandits; for
				// example, a French reader of type 3 plays ReaderIdle10. Unlike the literal
				// tables, this path builds a name for any type value.
				case Titles.READER:
					switch (_faction) {
						case FactionsEnum.ENGLAND:
							anim.Play ("ReaderIdle"+(this.type+1));
							break;
						case FactionsEnum.FRANCE:
							anim.Play ("ReaderIdle"+(this.type+7));
							break;
						case FactionsEnum.BANDITS:
							anim.Play ("ReaderIdle"+(this.type+13));
							break;
					}
					break;

				// Aristocracy uses the same offsets as the reader. For example, an English
				// aristocrat of type 5 gives 5 + 1 = 6 and plays AristocracyIdle6, and a bandit of
				// type 0 plays AristocracyIdle13.
				case Titles.ARISTOCRACY:
					switch (_faction) {
						case FactionsEnum.ENGLAND:
							anim.Play ("AristocracyIdle"+(this.type+1));
							break;
						case FactionsEnum.FRANCE:
							anim.Play ("AristocracyIdle"+(this.type+7));
							break;
						case FactionsEnum.BANDITS:
							anim.Play ("AristocracyIdle"+(this.type+13));
							break;
					}
					break;
			}
		}
	
	}
