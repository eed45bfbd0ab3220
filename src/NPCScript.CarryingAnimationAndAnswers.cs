/*
 * Chooses and plays the carry animation for a visitor, plays its sound clips, and applies the
 * outcomes of an order. CarryingAnimation builds an Animator state name from the title, the
 * faction (which the second fair's guessing round can override), the day modifier or Christmas
 * flag, and the type index 0 to 5. The answer methods share state with GameHandler. AcceptOrder
 * sets WAITING and adds the items to GameHandler.items and the interface. DeclineComplex removes
 * them again, and FinishComplex and DeclineComplex both clear the order NPC. Every way out goes
 * through SetReturning, which stops the audio and sets RETURNING. AnimShown takes the visitor out
 * of the queue and re-places the visitors who have not yet answered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Sirenix.OdinInspector;

public partial class NPCScript : SerializedMonoBehaviour
{
	/// <summary>
	/// Plays one Animator state picked by title, then faction, then the event checks, then type.
	/// Most branches map types 0 to 5 to fixed names and play nothing for other types. Branches
	/// that add an offset to type build a name for any type value. A title or faction with no
	/// branch plays nothing.
	/// </summary>
	private void CarryingAnimation(FactionsEnum _faction)
	{
		// In the second fair's guessing round, the passed faction is replaced by the plot choice:
		// a positive "FrenchOrder" choice gives ENGLAND, anything else gives FRANCE. Past this
		// point _faction can then only be ENGLAND or FRANCE. The monk and witch branches below
		// depend on that.
		if (Singleton<GameHandler>.Instance.IsSecondFair() && this.guessing)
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
		// The title is kept in a local because the default branch switches on it again for the
		// titles not handled in the outer switch.
		Titles title = this.title;
		switch (title)
		{
		case Titles.PEASANT:
			switch (_faction)
			{
			case FactionsEnum.ENGLAND:
				// English peasants check the day modifier before IsChristmas, so an active
				// modifier wins over Christmas. Modifier clips use offset 7, giving numbers 7 to
				// 12. For example, type 2 under HALLOWEEN plays "HalloweenCarry9".
				switch (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
				{
				case GlobalTitles.HALLOWEEN:
					this.anim.Play("HalloweenCarry" + (this.type + 7));
					return;
				case GlobalTitles.FOOLS:
					this.anim.Play("JesterCarry" + (this.type + 7));
					return;
				case GlobalTitles.HOLIDAY:
					this.anim.Play("HolidayCarry" + (this.type + 7));
					return;
				case GlobalTitles.CHRISTMAS:
					this.anim.Play("ChristmasCarry" + (this.type + 7));
					return;
				default:
					// Christmas clips alternate by parity. Types 0, 2 and 4 play Christmas1, and
					// types 1, 3 and 5 play Christmas2. Other type values play nothing. The same
					// even/odd split is used for every faction and title below.
					if (Singleton<GameHandler>.Instance.IsChristmas())
					{
						int num = this.type;
						if (num != 0)
						{
							if (num != 1)
							{
								if (num != 2)
								{
									if (num != 3)
									{
										if (num == 4)
										{
											this.anim.Play("PeasantCarryChristmas1");
										}
										else if (num == 5)
										{
											this.anim.Play("PeasantCarryChristmas2");
										}
									}
									else
									{
										this.anim.Play("PeasantCarryChristmas2");
									}
								}
								else
								{
									this.anim.Play("PeasantCarryChristmas1");
								}
							}
							else
							{
								this.anim.Play("PeasantCarryChristmas2");
							}
						}
						else
						{
							this.anim.Play("PeasantCarryChristmas1");
						}
					}
					else
					{
						// The ordinary English peasant clips are numbered 1, 3, 5, 10, 13 and 16
						// for types 0 to 5.
						switch (this.type)
						{
						case 0:
							this.anim.Play("PeasantCarry1");
							return;
						case 1:
							this.anim.Play("PeasantCarry3");
							return;
						case 2:
							this.anim.Play("PeasantCarry5");
							return;
						case 3:
							this.anim.Play("PeasantCarry10");
							return;
						case 4:
							this.anim.Play("PeasantCarry13");
							return;
						case 5:
							this.anim.Play("PeasantCarry16");
							return;
						default:
							return;
						}
					}
					break;
				}
				break;
			// French peasants check IsChristmas before the day modifier, which is the reverse of
			// the English order. Here Christmas overrides any modifier, and the pair used is
			// Christmas3/Christmas4.
			case FactionsEnum.FRANCE:
				if (Singleton<GameHandler>.Instance.IsChristmas())
				{
					int num2 = this.type;
					if (num2 != 0)
					{
						if (num2 != 1)
						{
							if (num2 != 2)
							{
								if (num2 != 3)
								{
									if (num2 == 4)
									{
										this.anim.Play("PeasantCarryChristmas3");
									}
									else if (num2 == 5)
									{
										this.anim.Play("PeasantCarryChristmas4");
									}
								}
								else
								{
									this.anim.Play("PeasantCarryChristmas4");
								}
							}
							else
							{
								this.anim.Play("PeasantCarryChristmas3");
							}
						}
						else
						{
							this.anim.Play("PeasantCarryChristmas4");
						}
					}
					else
					{
						this.anim.Play("PeasantCarryChristmas3");
					}
				}
				else
				{
					// French modifier clips use offset 1, so they take numbers 1 to 6 from the
					// same named sets that England reads at 7 to 12. For example, type 0 under
					// FOOLS plays "JesterCarry1".
					switch (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
					{
					case GlobalTitles.HALLOWEEN:
						this.anim.Play("HalloweenCarry" + (this.type + 1));
						return;
					case GlobalTitles.FOOLS:
						this.anim.Play("JesterCarry" + (this.type + 1));
						return;
					case GlobalTitles.HOLIDAY:
						this.anim.Play("HolidayCarry" + (this.type + 1));
						return;
					case GlobalTitles.CHRISTMAS:
						this.anim.Play("ChristmasCarry" + (this.type + 1));
						return;
					default:
						// The ordinary French peasant clips are numbered 2, 4, 6, 11, 14 and 17,
						// which interleave with the English 1, 3, 5, 10, 13 and 16.
						switch (this.type)
						{
						case 0:
							this.anim.Play("PeasantCarry2");
							return;
						case 1:
							this.anim.Play("PeasantCarry4");
							return;
						case 2:
							this.anim.Play("PeasantCarry6");
							return;
						case 3:
							this.anim.Play("PeasantCarry11");
							return;
						case 4:
							this.anim.Play("PeasantCarry14");
							return;
						case 5:
							this.anim.Play("PeasantCarry17");
							return;
						default:
							return;
						}
					}
				}
				break;
			// Bandit peasants use Christmas5/Christmas6 at Christmas. Outside it, only the ECLIPSE
			// modifier has a variant, at offset 13 (type 0 gives "EclipseCarry13"). Every other
			// modifier falls through to the ordinary clips 7, 8, 9, 12, 15 and 18.
			case FactionsEnum.BANDITS:
				if (Singleton<GameHandler>.Instance.IsChristmas())
				{
					int num3 = this.type;
					if (num3 != 0)
					{
						if (num3 != 1)
						{
							if (num3 != 2)
							{
								if (num3 != 3)
								{
									if (num3 == 4)
									{
										this.anim.Play("PeasantCarryChristmas5");
									}
									else if (num3 == 5)
									{
										this.anim.Play("PeasantCarryChristmas6");
									}
								}
								else
								{
									this.anim.Play("PeasantCarryChristmas6");
								}
							}
							else
							{
								this.anim.Play("PeasantCarryChristmas5");
							}
						}
						else
						{
							this.anim.Play("PeasantCarryChristmas6");
						}
					}
					else
					{
						this.anim.Play("PeasantCarryChristmas5");
					}
				}
				else if (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() == GlobalTitles.ECLIPSE)
				{
					this.anim.Play("EclipseCarry" + (this.type + 13));
				}
				else
				{
					switch (this.type)
					{
					case 0:
						this.anim.Play("PeasantCarry7");
						return;
					case 1:
						this.anim.Play("PeasantCarry8");
						return;
					case 2:
						this.anim.Play("PeasantCarry9");
						return;
					case 3:
						this.anim.Play("PeasantCarry12");
						return;
					case 4:
						this.anim.Play("PeasantCarry15");
						return;
					case 5:
						this.anim.Play("PeasantCarry18");
						return;
					default:
						return;
					}
				}
				break;
			}
			break;
		case Titles.SOLDIER:
			// Mercenary soldiers ignore faction, modifier and Christmas: type n plays
			// "MercenaryCarry" followed by n+1.
			if (this.mercenary)
			{
				switch (this.type)
				{
				case 0:
					this.anim.Play("MercenaryCarry1");
					return;
				case 1:
					this.anim.Play("MercenaryCarry2");
					return;
				case 2:
					this.anim.Play("MercenaryCarry3");
					return;
				case 3:
					this.anim.Play("MercenaryCarry4");
					return;
				case 4:
					this.anim.Play("MercenaryCarry5");
					return;
				case 5:
					this.anim.Play("MercenaryCarry6");
					return;
				default:
					return;
				}
			}
			else
			{
				// Soldiers consult only IsChristmas, never the day modifier. The Christmas pairs
				// are 1/2 for England, 3/4 for France and 5/6 for bandits.
				switch (_faction)
				{
				case FactionsEnum.ENGLAND:
					if (Singleton<GameHandler>.Instance.IsChristmas())
					{
						int num4 = this.type;
						if (num4 != 0)
						{
							if (num4 != 1)
							{
								if (num4 != 2)
								{
									if (num4 != 3)
									{
										if (num4 == 4)
										{
											this.anim.Play("SoldierCarryChristmas1");
										}
										else if (num4 == 5)
										{
											this.anim.Play("SoldierCarryChristmas2");
										}
									}
									else
									{
										this.anim.Play("SoldierCarryChristmas2");
									}
								}
								else
								{
									this.anim.Play("SoldierCarryChristmas1");
								}
							}
							else
							{
								this.anim.Play("SoldierCarryChristmas2");
							}
						}
						else
						{
							this.anim.Play("SoldierCarryChristmas1");
						}
					}
					else
					{
						// The English type 0 clip is the unnumbered "SoldierCarry". Types 1 to 5
						// use 3, 8, 11, 13 and 18.
						switch (this.type)
						{
						case 0:
							this.anim.Play("SoldierCarry");
							return;
						case 1:
							this.anim.Play("SoldierCarry3");
							return;
						case 2:
							this.anim.Play("SoldierCarry8");
							return;
						case 3:
							this.anim.Play("SoldierCarry11");
							return;
						case 4:
							this.anim.Play("SoldierCarry13");
							return;
						case 5:
							this.anim.Play("SoldierCarry18");
							return;
						default:
							return;
						}
					}
					break;
				case FactionsEnum.FRANCE:
					if (Singleton<GameHandler>.Instance.IsChristmas())
					{
						int num5 = this.type;
						if (num5 != 0)
						{
							if (num5 != 1)
							{
								if (num5 != 2)
								{
									if (num5 != 3)
									{
										if (num5 == 4)
										{
											this.anim.Play("SoldierCarryChristmas3");
										}
										else if (num5 == 5)
										{
											this.anim.Play("SoldierCarryChristmas4");
										}
									}
									else
									{
										this.anim.Play("SoldierCarryChristmas4");
									}
								}
								else
								{
									this.anim.Play("SoldierCarryChristmas3");
								}
							}
							else
							{
								this.anim.Play("SoldierCarryChristmas4");
							}
						}
						else
						{
							this.anim.Play("SoldierCarryChristmas3");
						}
					}
					else
					{
						// The ordinary French soldier clips are 2, 4, 9, 12, 14 and 17 for types 0
						// to 5.
						switch (this.type)
						{
						case 0:
							this.anim.Play("SoldierCarry2");
							return;
						case 1:
							this.anim.Play("SoldierCarry4");
							return;
						case 2:
							this.anim.Play("SoldierCarry9");
							return;
						case 3:
							this.anim.Play("SoldierCarry12");
							return;
						case 4:
							this.anim.Play("SoldierCarry14");
							return;
						case 5:
							this.anim.Play("SoldierCarry17");
							return;
						default:
							return;
						}
					}
					break;
				case FactionsEnum.BANDITS:
					if (Singleton<GameHandler>.Instance.IsChristmas())
					{
						int num6 = this.type;
						if (num6 != 0)
						{
							if (num6 != 1)
							{
								if (num6 != 2)
								{
									if (num6 != 3)
									{
										if (num6 == 4)
										{
											this.anim.Play("SoldierCarryChristmas5");
										}
										else if (num6 == 5)
										{
											this.anim.Play("SoldierCarryChristmas6");
										}
									}
									else
									{
										this.anim.Play("SoldierCarryChristmas6");
									}
								}
								else
								{
									this.anim.Play("SoldierCarryChristmas5");
								}
							}
							else
							{
								this.anim.Play("SoldierCarryChristmas6");
							}
						}
						else
						{
							this.anim.Play("SoldierCarryChristmas5");
						}
					}
					else
					{
						// The ordinary bandit soldier clips are 5, 6, 7, 10, 15 and 16 for types 0
						// to 5.
						switch (this.type)
						{
						case 0:
							this.anim.Play("SoldierCarry5");
							return;
						case 1:
							this.anim.Play("SoldierCarry6");
							return;
						case 2:
							this.anim.Play("SoldierCarry7");
							return;
						case 3:
							this.anim.Play("SoldierCarry10");
							return;
						case 4:
							this.anim.Play("SoldierCarry15");
							return;
						case 5:
							this.anim.Play("SoldierCarry16");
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
			// Knights follow the soldier layout. They check Christmas only, with pairs 1/2, 3/4
			// and 5/6 by faction. Each faction has its own six numbered clips, and English type 0
			// uses the unnumbered name.
			switch (_faction)
			{
			case FactionsEnum.ENGLAND:
				if (Singleton<GameHandler>.Instance.IsChristmas())
				{
					int num7 = this.type;
					if (num7 != 0)
					{
						if (num7 != 1)
						{
							if (num7 != 2)
							{
								if (num7 != 3)
								{
									if (num7 == 4)
									{
										this.anim.Play("KnightCarryChristmas1");
									}
									else if (num7 == 5)
									{
										this.anim.Play("KnightCarryChristmas2");
									}
								}
								else
								{
									this.anim.Play("KnightCarryChristmas2");
								}
							}
							else
							{
								this.anim.Play("KnightCarryChristmas1");
							}
						}
						else
						{
							this.anim.Play("KnightCarryChristmas2");
						}
					}
					else
					{
						this.anim.Play("KnightCarryChristmas1");
					}
				}
				else
				{
					switch (this.type)
					{
					case 0:
						this.anim.Play("KnightCarry");
						return;
					case 1:
						this.anim.Play("KnightCarry3");
						return;
					case 2:
						this.anim.Play("KnightCarry7");
						return;
					case 3:
						this.anim.Play("KnightCarry10");
						return;
					case 4:
						this.anim.Play("KnightCarry13");
						return;
					case 5:
						this.anim.Play("KnightCarry14");
						return;
					default:
						return;
					}
				}
				break;
			case FactionsEnum.FRANCE:
				if (Singleton<GameHandler>.Instance.IsChristmas())
				{
					int num8 = this.type;
					if (num8 != 0)
					{
						if (num8 != 1)
						{
							if (num8 != 2)
							{
								if (num8 != 3)
								{
									if (num8 == 4)
									{
										this.anim.Play("KnightCarryChristmas3");
									}
									else if (num8 == 5)
									{
										this.anim.Play("KnightCarryChristmas4");
									}
								}
								else
								{
									this.anim.Play("KnightCarryChristmas4");
								}
							}
							else
							{
								this.anim.Play("KnightCarryChristmas3");
							}
						}
						else
						{
							this.anim.Play("KnightCarryChristmas4");
						}
					}
					else
					{
						this.anim.Play("KnightCarryChristmas3");
					}
				}
				else
				{
					switch (this.type)
					{
					case 0:
						this.anim.Play("KnightCarry2");
						return;
					case 1:
						this.anim.Play("KnightCarry4");
						return;
					case 2:
						this.anim.Play("KnightCarry8");
						return;
					case 3:
						this.anim.Play("KnightCarry11");
						return;
					case 4:
						this.anim.Play("KnightCarry15");
						return;
					case 5:
						this.anim.Play("KnightCarry17");
						return;
					default:
						return;
					}
				}
				break;
			case FactionsEnum.BANDITS:
				if (Singleton<GameHandler>.Instance.IsChristmas())
				{
					int num9 = this.type;
					if (num9 != 0)
					{
						if (num9 != 1)
						{
							if (num9 != 2)
							{
								if (num9 != 3)
								{
									if (num9 == 4)
									{
										this.anim.Play("KnightCarryChristmas5");
									}
									else if (num9 == 5)
									{
										this.anim.Play("KnightCarryChristmas6");
									}
								}
								else
								{
									this.anim.Play("KnightCarryChristmas6");
								}
							}
							else
							{
								this.anim.Play("KnightCarryChristmas5");
							}
						}
						else
						{
							this.anim.Play("KnightCarryChristmas6");
						}
					}
					else
					{
						this.anim.Play("KnightCarryChristmas5");
					}
				}
				else
				{
					switch (this.type)
					{
					case 0:
						this.anim.Play("KnightCarry5");
						return;
					case 1:
						this.anim.Play("KnightCarry6");
						return;
					case 2:
						this.anim.Play("KnightCarry9");
						return;
					case 3:
						this.anim.Play("KnightCarry12");
						return;
					case 4:
						this.anim.Play("KnightCarry16");
						return;
					case 5:
						this.anim.Play("KnightCarry18");
						return;
					default:
						return;
					}
				}
				break;
			}
			break;
		case Titles.HUNTER:
			// Only English hunters check a modifier. CONTEST is checked before Christmas and plays
			// "HatCarry" followed by type+1.
			switch (_faction)
			{
			case FactionsEnum.ENGLAND:
				if (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() == GlobalTitles.CONTEST)
				{
					switch (this.type)
					{
					case 0:
						this.anim.Play("HatCarry1");
						return;
					case 1:
						this.anim.Play("HatCarry2");
						return;
					case 2:
						this.anim.Play("HatCarry3");
						return;
					case 3:
						this.anim.Play("HatCarry4");
						return;
					case 4:
						this.anim.Play("HatCarry5");
						return;
					case 5:
						this.anim.Play("HatCarry6");
						return;
					default:
						return;
					}
				}
				else if (Singleton<GameHandler>.Instance.IsChristmas())
				{
					// The English hunter Christmas pair is 7 (even types) and 4 (odd types).
					// France uses 1/2 and bandits use 3/5, so the numbers do not run in faction
					// order as they do for other titles.
					int num10 = this.type;
					if (num10 != 0)
					{
						if (num10 != 1)
						{
							if (num10 != 2)
							{
								if (num10 != 3)
								{
									if (num10 == 4)
									{
										this.anim.Play("HunterCarryChristmas7");
									}
									else if (num10 == 5)
									{
										this.anim.Play("HunterCarryChristmas4");
									}
								}
								else
								{
									this.anim.Play("HunterCarryChristmas4");
								}
							}
							else
							{
								this.anim.Play("HunterCarryChristmas7");
							}
						}
						else
						{
							this.anim.Play("HunterCarryChristmas4");
						}
					}
					else
					{
						this.anim.Play("HunterCarryChristmas7");
					}
				}
				else
				{
					switch (this.type)
					{
					case 0:
						this.anim.Play("HunterCarry");
						return;
					case 1:
						this.anim.Play("HunterCarry4");
						return;
					case 2:
						this.anim.Play("HunterCarry7");
						return;
					case 3:
						this.anim.Play("HunterCarry10");
						return;
					case 4:
						this.anim.Play("HunterCarry11");
						return;
					case 5:
						this.anim.Play("HunterCarry12");
						return;
					default:
						return;
					}
				}
				break;
			case FactionsEnum.FRANCE:
				if (Singleton<GameHandler>.Instance.IsChristmas())
				{
					int num11 = this.type;
					if (num11 != 0)
					{
						if (num11 != 1)
						{
							if (num11 != 2)
							{
								if (num11 != 3)
								{
									if (num11 == 4)
									{
										this.anim.Play("HunterCarryChristmas1");
									}
									else if (num11 == 5)
									{
										this.anim.Play("HunterCarryChristmas2");
									}
								}
								else
								{
									this.anim.Play("HunterCarryChristmas2");
								}
							}
							else
							{
								this.anim.Play("HunterCarryChristmas1");
							}
						}
						else
						{
							this.anim.Play("HunterCarryChristmas2");
						}
					}
					else
					{
						this.anim.Play("HunterCarryChristmas1");
					}
				}
				else
				{
					// The ordinary French hunter clips are 2, 6, 8, 16, 17 and 18. The bandit
					// clips below are 3, 5, 9, 13, 14 and 15.
					switch (this.type)
					{
					case 0:
						this.anim.Play("HunterCarry2");
						return;
					case 1:
						this.anim.Play("HunterCarry6");
						return;
					case 2:
						this.anim.Play("HunterCarry8");
						return;
					case 3:
						this.anim.Play("HunterCarry16");
						return;
					case 4:
						this.anim.Play("HunterCarry17");
						return;
					case 5:
						this.anim.Play("HunterCarry18");
						return;
					default:
						return;
					}
				}
				break;
			case FactionsEnum.BANDITS:
				if (Singleton<GameHandler>.Instance.IsChristmas())
				{
					int num12 = this.type;
					if (num12 != 0)
					{
						if (num12 != 1)
						{
							if (num12 != 2)
							{
								if (num12 != 3)
								{
									if (num12 == 4)
									{
										this.anim.Play("HunterCarryChristmas3");
									}
									else if (num12 == 5)
									{
										this.anim.Play("HunterCarryChristmas5");
									}
								}
								else
								{
									this.anim.Play("HunterCarryChristmas5");
								}
							}
							else
							{
								this.anim.Play("HunterCarryChristmas3");
							}
						}
						else
						{
							this.anim.Play("HunterCarryChristmas5");
						}
					}
					else
					{
						this.anim.Play("HunterCarryChristmas3");
					}
				}
				else
				{
					switch (this.type)
					{
					case 0:
						this.anim.Play("HunterCarry3");
						return;
					case 1:
						this.anim.Play("HunterCarry5");
						return;
					case 2:
						this.anim.Play("HunterCarry9");
						return;
					case 3:
						this.anim.Play("HunterCarry13");
						return;
					case 4:
						this.anim.Play("HunterCarry14");
						return;
					case 5:
						this.anim.Play("HunterCarry15");
						return;
					default:
						return;
					}
				}
				break;
			}
			break;
		// The three special merchant titles play a fixed walk clip whatever their faction or type.
		case Titles.TUTORIALMERCHANT:
			this.anim.Play("MerchantWalk");
			return;
		case Titles.MIXEDMERCHANT:
			this.anim.Play("Merchant2Walk");
			return;
		case Titles.CAMPAIGNMERCHANT:
			this.anim.Play("Merchant3Walk");
			return;
		default:
			switch (title)
			{
			case Titles.MONK:
				// A monk in the second fair's guessing round borrows the peasant clips. Because of
				// the faction override at the top, only the ENGLAND and FRANCE cases can be
				// reached here.
				if (Singleton<GameHandler>.Instance.IsSecondFair() && this.guessing)
				{
					switch (_faction)
					{
					case FactionsEnum.ENGLAND:
						switch (this.type)
						{
						case 0:
							this.anim.Play("PeasantCarry1");
							return;
						case 1:
							this.anim.Play("PeasantCarry3");
							return;
						case 2:
							this.anim.Play("PeasantCarry5");
							return;
						case 3:
							this.anim.Play("PeasantCarry10");
							return;
						case 4:
							this.anim.Play("PeasantCarry13");
							return;
						case 5:
							this.anim.Play("PeasantCarry16");
							return;
						default:
							return;
						}
					case FactionsEnum.FRANCE:
						switch (this.type)
						{
						case 0:
							this.anim.Play("PeasantCarry2");
							return;
						case 1:
							this.anim.Play("PeasantCarry4");
							return;
						case 2:
							this.anim.Play("PeasantCarry6");
							return;
						case 3:
							this.anim.Play("PeasantCarry11");
							return;
						case 4:
							this.anim.Play("PeasantCarry14");
							return;
						case 5:
							this.anim.Play("PeasantCarry17");
							return;
						default:
							return;
						}
					}
					return;
				}
				// Monks have a HOLIDAY variant. In every other case type n plays "MonkCarry"
				// followed by n+1.
				if (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() == GlobalTitles.HOLIDAY)
				{
					switch (this.type)
					{
					case 0:
						this.anim.Play("MonkHolidayCarry1");
						return;
					case 1:
						this.anim.Play("MonkHolidayCarry2");
						return;
					case 2:
						this.anim.Play("MonkHolidayCarry3");
						return;
					case 3:
						this.anim.Play("MonkHolidayCarry4");
						return;
					case 4:
						this.anim.Play("MonkHolidayCarry5");
						return;
					case 5:
						this.anim.Play("MonkHolidayCarry6");
						return;
					default:
						return;
					}
				}
				else
				{
					switch (this.type)
					{
					case 0:
						this.anim.Play("MonkCarry1");
						return;
					case 1:
						this.anim.Play("MonkCarry2");
						return;
					case 2:
						this.anim.Play("MonkCarry3");
						return;
					case 3:
						this.anim.Play("MonkCarry4");
						return;
					case 4:
						this.anim.Play("MonkCarry5");
						return;
					case 5:
						this.anim.Play("MonkCarry6");
						return;
					default:
						return;
					}
				}
			case Titles.WITCH:
				// A witch in the guessing round borrows the peasant clips in the same way as the
				// monk branch above.
				if (Singleton<GameHandler>.Instance.IsSecondFair() && this.guessing)
				{
					switch (_faction)
					{
					case FactionsEnum.ENGLAND:
						switch (this.type)
						{
						case 0:
							this.anim.Play("PeasantCarry1");
							return;
						case 1:
							this.anim.Play("PeasantCarry3");
							return;
						case 2:
							this.anim.Play("PeasantCarry5");
							return;
						case 3:
							this.anim.Play("PeasantCarry10");
							return;
						case 4:
							this.anim.Play("PeasantCarry13");
							return;
						case 5:
							this.anim.Play("PeasantCarry16");
							return;
						default:
							return;
						}
					case FactionsEnum.FRANCE:
						switch (this.type)
						{
						case 0:
							this.anim.Play("PeasantCarry2");
							return;
						case 1:
							this.anim.Play("PeasantCarry4");
							return;
						case 2:
							this.anim.Play("PeasantCarry6");
							return;
						case 3:
							this.anim.Play("PeasantCarry11");
							return;
						case 4:
							this.anim.Play("PeasantCarry14");
							return;
						case 5:
							this.anim.Play("PeasantCarry17");
							return;
						default:
							return;
						}
					}
					return;
				}
				// Witch types 3, 4 and 5 all share "WitchCarry4".
				switch (this.type)
				{
				case 0:
					this.anim.Play("WitchCarry1");
					return;
				case 1:
					this.anim.Play("WitchCarry2");
					return;
				case 2:
					this.anim.Play("WitchCarry3");
					return;
				case 3:
					this.anim.Play("WitchCarry4");
					return;
				case 4:
					this.anim.Play("WitchCarry4");
					return;
				case 5:
					this.anim.Play("WitchCarry4");
					return;
				default:
					return;
				}
			case Titles.MERCHANT:
				// Only England and France have merchant clips. Any other faction reaches the
				// return below with no clip played. The English clips are the odd numbers 1 to 11
				// and the French clips the even numbers 2 to 12.
				switch (_faction)
				{
				case FactionsEnum.ENGLAND:
					if (Singleton<GameHandler>.Instance.IsChristmas())
					{
						int num13 = this.type;
						if (num13 != 0)
						{
							if (num13 != 1)
							{
								if (num13 != 2)
								{
									if (num13 != 3)
									{
										if (num13 == 4)
										{
											this.anim.Play("MerchantCarryChristmas1");
										}
										else if (num13 == 5)
										{
											this.anim.Play("MerchantCarryChristmas2");
										}
									}
									else
									{
										this.anim.Play("MerchantCarryChristmas2");
									}
								}
								else
								{
									this.anim.Play("MerchantCarryChristmas1");
								}
							}
							else
							{
								this.anim.Play("MerchantCarryChristmas2");
							}
						}
						else
						{
							this.anim.Play("MerchantCarryChristmas1");
						}
					}
					else
					{
						switch (this.type)
						{
						case 0:
							this.anim.Play("MerchantCarry1");
							return;
						case 1:
							this.anim.Play("MerchantCarry3");
							return;
						case 2:
							this.anim.Play("MerchantCarry5");
							return;
						case 3:
							this.anim.Play("MerchantCarry7");
							return;
						case 4:
							this.anim.Play("MerchantCarry9");
							return;
						case 5:
							this.anim.Play("MerchantCarry11");
							return;
						default:
							return;
						}
					}
					break;
				case FactionsEnum.FRANCE:
					if (Singleton<GameHandler>.Instance.IsChristmas())
					{
						int num14 = this.type;
						if (num14 != 0)
						{
							if (num14 != 1)
							{
								if (num14 != 2)
								{
									if (num14 != 3)
									{
										if (num14 == 4)
										{
											this.anim.Play("MerchantCarryChristmas3");
										}
										else if (num14 == 5)
										{
											this.anim.Play("MerchantCarryChristmas4");
										}
									}
									else
									{
										this.anim.Play("MerchantCarryChristmas4");
									}
								}
								else
								{
									this.anim.Play("MerchantCarryChristmas3");
								}
							}
							else
							{
								this.anim.Play("MerchantCarryChristmas4");
							}
						}
						else
						{
							this.anim.Play("MerchantCarryChristmas3");
						}
					}
					else
					{
						switch (this.type)
						{
						case 0:
							this.anim.Play("MerchantCarry2");
							return;
						case 1:
							this.anim.Play("MerchantCarry4");
							return;
						case 2:
							this.anim.Play("MerchantCarry6");
							return;
						case 3:
							this.anim.Play("MerchantCarry8");
							return;
						case 4:
							this.anim.Play("MerchantCarry10");
							return;
						case 5:
							this.anim.Play("MerchantCarry12");
							return;
						default:
							return;
						}
					}
					break;
				}
				return;
			case Titles.UNIQUE:
				// The state name comes from itemsFolder, so each unique visitor's folder name
				// needs a matching "<folder>Carry" state in the Animator.
				this.anim.Play(this.itemsFolder + "Carry");
				return;
			case Titles.VLAD:
				this.anim.Play("VladBarberCarry");
				return;
			// Readers use six consecutive clips per faction: offset 1 for England, 7 for France
			// and 13 for bandits. For example, a French reader of type 3 plays "ReaderCarry10".
			case Titles.READER:
				{
					FactionsEnum factionsEnum = _faction;
					if (factionsEnum != FactionsEnum.ENGLAND)
					{
						if (factionsEnum != FactionsEnum.FRANCE)
						{
							if (factionsEnum == FactionsEnum.BANDITS)
							{
								this.anim.Play("ReaderCarry" + (this.type + 13));
							}
						}
						else
						{
							this.anim.Play("ReaderCarry" + (this.type + 7));
						}
					}
					else
					{
						this.anim.Play("ReaderCarry" + (this.type + 1));
					}
					return;
				}
			// Aristocracy uses the same per-faction offsets of 1, 7 and 13 as the reader branch.
			case Titles.ARISTOCRACY:
				switch (_faction)
				{
				case FactionsEnum.ENGLAND:
					this.anim.Play("AristocracyCarry" + (this.type + 1));
					return;
				case FactionsEnum.FRANCE:
					this.anim.Play("AristocracyCarry" + (this.type + 7));
					return;
				case FactionsEnum.BANDITS:
					this.anim.Play("AristocracyCarry" + (this.type + 13));
					return;
				default:
					return;
				}
			default:
				return;
			}
		}
	}

	/// <summary>
	/// PlayOneShot layers the clip over whatever the source is already playing instead of replacing
	/// it. Only Stop ends both.
	/// </summary>
	private void AnimationSoundFirst()
	{
		this.thissource.PlayOneShot(this.animSound1);
	}

	private void AnimationSoundSecond()
	{
		this.thissource.PlayOneShot(this.animSound2);
	}

	/// <summary>
	/// The integer Random.Range excludes its upper bound, so the index runs from 0 to Count-1. The
	/// list needs at least one clip for an index to exist. The sneeze and flute methods below work
	/// the same way.
	/// </summary>
	private void Yawning()
	{
		this.thissource.PlayOneShot(this.yawnSounds[UnityEngine.Random.Range(0, this.yawnSounds.Count)]);
	}

	private void Sneezing()
	{
		this.thissource.PlayOneShot(this.sneezeSounds[UnityEngine.Random.Range(0, this.sneezeSounds.Count)]);
	}

	private void Fluting()
	{
		this.thissource.PlayOneShot(this.fluteSounds[UnityEngine.Random.Range(0, this.fluteSounds.Count)]);
	}

	private void Spitting()
	{
		this.thissource.PlayOneShot(this.spitSound);
	}

	private void Snorring()
	{
		this.thissource.PlayOneShot(this.snoreSound);
	}

	/// <summary>
	/// Stop halts the whole source, including one-shots started by the methods above.
	/// </summary>
	private void StopAudio()
	{
		this.thissource.Stop();
	}

	private void ChewSound()
	{
		// Range(0, 4) yields 0 to 3, so each of the four chew clips has a one-in-four chance.
		int num = UnityEngine.Random.Range(0, 4);
		if (num == 0)
		{
			this.thissource.PlayOneShot(this.chew1);
			return;
		}
		if (num == 1)
		{
			this.thissource.PlayOneShot(this.chew2);
			return;
		}
		if (num == 2)
		{
			this.thissource.PlayOneShot(this.chew3);
			return;
		}
		if (num != 3)
		{
			return;
		}
		this.thissource.PlayOneShot(this.chew4);
	}

	/// <summary>
	/// Stopping the audio first ends any looping or pending clip from the waiting state. Callers
	/// that want an exit sound must play it after this call, or it would be cut off.
	/// </summary>
	public void SetReturning()
	{
		this.thissource.Stop();
		this.state = States.RETURNING;
	}

	/// <summary>
	/// A unique visitor is not sent away. It loads its own refuse dialogue and stays. Any other
	/// visitor turns displeased, leaves the queue through AnimShown and returns. Unlike Displeased,
	/// this path changes no renown or fame.
	/// </summary>
	public void Decline()
	{
		if (this.title == Titles.UNIQUE)
		{
			Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/ComplexOrders/" + this.itemsFolder + "/RefuseDialogue", true, false);
			return;
		}
		this.emotionsInt = CustomerEmotions.DISPLEASED;
		this.AnimShown();
		this.thissource.Stop();
		this.SetReturning();
	}

	/// <summary>
	/// Completes an order. The visitor is set pleased and sent back, then the order NPC is cleared.
	/// Renown and fame are awarded only outside a fair and never for unique visitors.
	/// </summary>
	public void FinishComplex()
	{
		this.SetEmotions(CustomerEmotions.PLEASED);
		this.SetReturning();
		// This second Stop follows SetReturning's own Stop. The pleased sound is played after it
		// so that it is not cut off.
		this.thissource.Stop();
		// A gender other than MALE or FEMALE plays no pleased sound.
		switch (this.gender)
		{
		case NPCScript.Gender.MALE:
			this.thissource.PlayOneShot(this.pleasedSounds[UnityEngine.Random.Range(0, this.pleasedSounds.Count)]);
			break;
		case NPCScript.Gender.FEMALE:
			this.thissource.PlayOneShot(this.pleasedSoundsWoman[UnityEngine.Random.Range(0, this.pleasedSoundsWoman.Count)]);
			break;
		}
		if (!Singleton<GameHandler>.Instance.IsFair() && this.title != Titles.UNIQUE)
		{
			// While England has its third debuff, peasants, hunters and merchants give no renown.
			// For example, a peasant finishing under the debuff gives 0, while a knight still
			// gives +1.
			if (!SerializedSingleton<SpellsHandler>.Instance.HasThirdDebuff(FactionsEnum.ENGLAND) || (this.title != Titles.PEASANT && this.title != Titles.HUNTER && this.title != Titles.MERCHANT))
			{
				SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.REKNOWN, 1, true);
			}
			// Fame goes to the visitor's own faction and is skipped for mercenaries, peasants and
			// VLAD. Its amount comes from FameCount(null) and its effect from AffectsFame().
			if (!this.mercenary && this.title != Titles.PEASANT && this.title != Titles.VLAD)
			{
				Singleton<FactionScript>.Instance.AddFameForItem(this.faction, this.FameCount(null), this.AffectsFame());
			}
		}
		Singleton<GameHandler>.Instance.SetOrderNPC(null);
	}

	/// <summary>
	/// Displeased applies the penalty and sends the visitor away. The order's items are withdrawn
	/// only if at least one of them is still in GameHandler.items. In that case every item of this
	/// visitor is passed to both removals. List.Remove on an item that is no longer present just
	/// returns false.
	/// </summary>
	public void DeclineComplex()
	{
		this.Displeased();
		if (this.items.Any((Item item) => Singleton<GameHandler>.Instance.items.Contains(item)))
		{
			foreach (Item item in this.items)
			{
				Singleton<GameHandler>.Instance.items.Remove(item);
				SerializedSingleton<InterfaceHandler>.Instance.RemoveOrder(item);
			}
		}
		Singleton<GameHandler>.Instance.SetOrderNPC(null);
	}

	/// <summary>
	/// Outside a fair, a displeased visitor costs 1 renown and, when a faction is set, 1 fame from
	/// that faction. At a fair only the emotion and the exit apply.
	/// </summary>
	public void Displeased()
	{
		if (!Singleton<GameHandler>.Instance.IsFair())
		{
			SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.REKNOWN, -1, true);
			if (this.faction != null)
			{
				this.faction.RemoveFame(1);
			}
		}
		// A campaign merchant is flagged as shown here without going through AnimShown, so it is
		// not removed from the queue by this method.
		if (this.title == Titles.CAMPAIGNMERCHANT)
		{
			this.animShown = true;
		}
		// SetReturning stops the source before the displeased sound starts, so the sound plays in
		// full. Gender values other than the two handled play nothing.
		this.SetReturning();
		this.SetEmotions(CustomerEmotions.DISPLEASED);
		switch (this.gender)
		{
		case NPCScript.Gender.MALE:
			this.thissource.PlayOneShot(this.displeasedSounds[UnityEngine.Random.Range(0, this.displeasedSounds.Count)]);
			return;
		case NPCScript.Gender.FEMALE:
			this.thissource.PlayOneShot(this.displeasedSoundsWoman[UnityEngine.Random.Range(0, this.displeasedSoundsWoman.Count)]);
			return;
		default:
			return;
		}
	}

	public void AnimShown()
	{
		this.animShown = true;
		// A guessing visitor leaving the line ends its turn of the fair's guessing round.
		if (this.guessing)
		{
			SerializedSingleton<SpawnHandler>.Instance.AddSpawnCounter();
		}
		// The visitor is removed before the loop. Changing the list while its enumerator runs
		// would make MoveNext throw.
		Singleton<GameHandler>.Instance.queue.Remove(this);
		using (List<NPCScript>.Enumerator enumerator = Singleton<GameHandler>.Instance.queue.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				NPCScript npcscript = enumerator.Current;
				// Only visitors with no emotion yet are re-placed by QueueSetter. Those already
				// served or refused keep their current behaviour.
				if (npcscript.emotionsInt == CustomerEmotions.NONE)
				{
					npcscript.QueueSetter();
				}
			}
		}
	}

	/// <summary>
	/// Takes an order. Dialogue and quests are started first, then the items are registered.
	/// Tutorial and normal play register items differently.
	/// </summary>
	public void AcceptOrder()
	{
		if (this.title == Titles.UNIQUE)
		{
			Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/ComplexOrders/" + this.itemsFolder + "/AcceptDialogue", true, false);
		}
		else if (Singleton<GameHandler>.Instance.IsChristmas())
		{
			// At Christmas, the first item with modifierType above 0 triggers the Christmas books
			// starting dialogue, unless it has already been shown. The break makes sure it is
			// checked at most once per order.
			foreach (Item bookItem in this.items)
			{
				if (bookItem.modifierType > 0)
				{
					if (!Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Christmas/StartingDialogueBooks"))
					{
						Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Christmas/StartingDialogueBooks", true, false);
					}
					break;
				}
			}
		}
		// WAITING keeps the visitor at the counter until FinishComplex, DeclineComplex or Decline
		// sends it back.
		this.state = States.WAITING;
		// Unique visitors always speak. Others speak when Range(1, 101), which gives 1 to 100,
		// lands at 40 or below, a 40% chance. A phrase is shown only if the list has entries.
		if (this.title == Titles.UNIQUE || UnityEngine.Random.Range(1, 101) <= 40)
		{
			if (this.dialogues.Count > 0)
			{
				this.ShowDialogueWindow(L.G(this.dialogues[UnityEngine.Random.Range(0, this.dialogues.Count)].phrase));
			}
		}
		if (this.title == Titles.CAMPAIGNMERCHANT)
		{
			// Accepting from the campaign merchant adds quests 1, 2 and 3, each with 0 as the
			// second argument.
			this.QH.AddQuest(1, 0);
			this.QH.AddQuest(2, 0);
			this.QH.AddQuest(3, 0);
		}
		// In the tutorial, items go into GameHandler.items only when the current dialogue task is
		// 5, and no interface order is created. Each check reads GetDialogue() again. So if
		// advancing from task 5 leads straight to a task-9 dialogue, that dialogue is advanced as
		// well.
		if (Singleton<GameHandler>.Instance.tutorial)
		{
			if (Singleton<DialogueManager>.Instance.GetDialogue().taskType == 5)
			{
				using (List<Item>.Enumerator enumerator = this.items.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						Item item = enumerator.Current;
						Singleton<GameHandler>.Instance.items.Add(item);
					}
				}
				Singleton<DialogueManager>.Instance.DialogueNext(false);
			}
			if (Singleton<DialogueManager>.Instance.GetDialogue().taskType == 9)
			{
				Singleton<DialogueManager>.Instance.DialogueNext(false);
				return;
			}
		}
		else
		{
			// In normal play, each item is registered both in GameHandler.items and as an
			// interface order. DeclineComplex undoes both.
			foreach (Item item2 in this.items)
			{
				Singleton<GameHandler>.Instance.items.Add(item2);
				SerializedSingleton<InterfaceHandler>.Instance.AddOrder(item2, null);
			}
		}
	}
}
