/*
 * Drives one worker character's tool changes, walking orders, idle animation choice and scripted
 * follow-up actions. SetEquipment pushes a tool's bonuses into the matching skill levels and may
 * swap or abandon the current job. SetMovingForMovie and SetFutureWork route the character by
 * ladder when it is on another floor, and otherwise hand off to SetMoving or set MOVING directly.
 * SetMoving clamps the walk target to the current borders or arms workTimer for an action code,
 * and ActionSwitcher later applies that same code's effects. All of them share state, target,
 * finalTarget, actionInt, floor and ladderState, and IdleAnimation picks a clip from illness,
 * equipment, carried load, fatigue and the type index.
 */
using System;
using System.Linq;
using UnityEngine;

public partial class SmithScript : MonoBehaviour
{
	/// <summary>
	/// Each skill entry is checked against all six skill types independently and gets the matching
	/// tool bonus, while entries of any other type keep their current bonus. The tool is then
	/// recorded and made current, and the on-screen panel is refreshed. If a WORK or MELT tool
	/// arrives during an incompatible job, ChangeEquipment is asked to pick something else.
	/// </summary>
	public void SetEquipment(Equipment _tool)
	{
		for (int i = 0; i < this.skillLevels.Count; i++)
		{
			if (this.skillLevels[i].type == SkillType.SMITH)
			{
				this.skillLevels[i].SetBonusLevel(_tool.workBonus);
			}
			if (this.skillLevels[i].type == SkillType.GRIND)
			{
				this.skillLevels[i].SetBonusLevel(_tool.grindBonus);
			}
			if (this.skillLevels[i].type == SkillType.MELT)
			{
				this.skillLevels[i].SetBonusLevel(_tool.meltBonus);
			}
			if (this.skillLevels[i].type == SkillType.ORE)
			{
				this.skillLevels[i].SetBonusLevel(_tool.mineBonus);
			}
			if (this.skillLevels[i].type == SkillType.WOOD)
			{
				this.skillLevels[i].SetBonusLevel(_tool.woodBonus);
			}
			if (this.skillLevels[i].type == SkillType.LOGS)
			{
				this.skillLevels[i].SetBonusLevel(_tool.sawBonus);
			}
		}
		// This runs before equipment is overwritten, so the new tool is already recorded when the
		// UI refresh and ChangeEquipment below read this object's state.
		this.preferredEquipment.Add(_tool);
		this.equipment = _tool;
		// The interface is refreshed only for the smith GameHandler currently has selected, and
		// the other smiths update silently.
		if (Singleton<GameHandler>.Instance.chosenSmith == this)
		{
			SerializedSingleton<InterfaceHandler>.Instance.UpdateSmithEquipment(this);
		}
		// The local copy holds _tool, because equipment was just assigned. If ChangeEquipment
		// leaves a tool with the same title, no alternative was found, so work stops and a message
		// is shown. The check compares titles, so two different objects with equal titles count as
		// no change.
		if (_tool.equipmentType == Equipment.EquipmentTypes.WORK && (this.state == SmithScript.States.WORKING || this.state == SmithScript.States.MELTING || this.state == SmithScript.States.READING))
		{
			Equipment equipment = this.equipment;
			this.ChangeEquipment();
			if (this.equipment.title == equipment.title)
			{
				this.StopWorking(false);
				this.ShowUnsuitableInstrument();
				return;
			}
		}
		else if (_tool.equipmentType == Equipment.EquipmentTypes.MELT && (this.state == SmithScript.States.WORKING || this.state == SmithScript.States.MINING || this.state == SmithScript.States.READING))
		{
			// The MELT branch mirrors the WORK branch but triggers on WORKING, MINING or READING.
			// Note that READING and WORKING appear in both state sets.
			Equipment equipment2 = this.equipment;
			this.ChangeEquipment();
			if (this.equipment.title == equipment2.title)
			{
				this.StopWorking(false);
				this.ShowUnsuitableInstrument();
				return;
			}
		}
	}

	/// <summary>
	/// Target, final target and action code are stored before any branching. That way a character
	/// that first has to climb still knows where to go and what to do once it reaches the floor.
	/// workAnim is cleared on every path.
	/// </summary>
	public void SetMovingForMovie(Vector2 _target, int _actionInt = 0)
	{
		this.target = _target;
		this.finalTarget = _target;
		this.actionInt = _actionInt;
		if (this.state == SmithScript.States.CLIMBING)
		{
			// While already climbing, pending work is dropped and a move is queued. The ladder
			// logic elsewhere is expected to pick up moveToDo when the climb finishes.
			this.workToDo = false;
			this.moveToDo = true;
			// If the target's height is within 0.1 of the current height, the climb is abandoned
			// and a plain walk starts. For example, y of -2.26 against a target y of -2.2 gives
			// 0.06, so the character walks directly.
			if (Mathf.Abs(base.transform.position.y - _target.y) <= 0.1f)
			{
				this.SetBorders();
				this.SetMoving(_target, _actionInt);
			}
			else if (this.floor < 1)
			{
				// Here floor 0 also counts as going UP, because the test is floor < 1. This branch
				// does not call FindLadder, unlike the DOWN branch.
				this.ladderState = LadderStates.UP;
			}
			else
			{
				this.ladderState = LadderStates.DOWN;
				this.FindLadder();
			}
		}
		else
		{
			// Outside climbing, the ladder direction depends only on the sign of floor, not on the
			// target's y. A negative floor climbs UP, a positive floor climbs DOWN, and floor 0
			// walks straight away.
			this.StopWorking(false);
			if (this.floor < 0)
			{
				this.ladderState = LadderStates.UP;
				this.FindLadder();
				this.SetState(SmithScript.States.CLIMBING);
				this.moveToDo = true;
			}
			else if (this.floor > 0)
			{
				this.ladderState = LadderStates.DOWN;
				this.FindLadder();
				this.SetState(SmithScript.States.CLIMBING);
				this.moveToDo = true;
			}
			else
			{
				// Borders are refreshed first, because SetMoving clamps the target x to leftBorder
				// and rightBorder when the action code is 0 or less.
				this.SetBorders();
				this.SetMoving(_target, _actionInt);
			}
		}
		this.workAnim = false;
	}

	/// <summary>
	/// Every call stops current work, resets moveInt and records prevPos as the starting point.
	/// target may be clamped, but finalTarget always keeps the unclamped position passed in.
	/// </summary>
	public void SetMoving(Vector2 _target, int _actionInt = 0)
	{
		this.StopWorking(false);
		this.moveInt = 0;
		this.prevPos = base.transform.position;
		this.target = _target;
		this.finalTarget = _target;
		this.actionInt = _actionInt;
		// With no action code, x is clamped into the walkable range. For example, with borders -5
		// and 5, a target x of -7 becomes -5, 8 becomes 5 and 3 stays 3. A value equal to
		// leftBorder takes the else path and stays leftBorder.
		if (this.actionInt <= 0)
		{
			if (this.target.x > this.leftBorder)
			{
				if (this.target.x >= this.rightBorder)
				{
					this.target.x = this.rightBorder;
				}
			}
			else
			{
				this.target.x = this.leftBorder;
			}
		}
		else
		{
			// Positive codes skip clamping and only arm workTimer. Codes outside 1 to 10 leave
			// workTimer at whatever value it had. The same codes are later handled by
			// ActionSwitcher.
			switch (this.actionInt)
			{
			case 1:
				this.workTimer = 900f;
				break;
			case 2:
				this.workTimer = 50f;
				break;
			case 3:
				this.workTimer = 30f;
				break;
			case 4:
				this.workTimer = 900f;
				break;
			case 5:
				this.workTimer = 5000f;
				break;
			case 6:
				this.workTimer = 2700f;
				break;
			case 7:
				this.workTimer = 1500f;
				break;
			case 8:
				this.workTimer = 50f;
				break;
			case 9:
				this.workTimer = 3600f;
				break;
			case 10:
				this.workTimer = 3600f;
				break;
			}
		}
		// Leaving a climb closes the ladder and its linked second ladder if one exists, and resets
		// the door flag and doorTimer to 10. In CLIMBING state, ladder must already be assigned or
		// GetComponent is called on a missing object.
		if (this.state == SmithScript.States.CLIMBING)
		{
			this.ladder.GetComponent<LadderScript>().SetClosed();
			if (this.ladder.GetComponent<LadderScript>().secondLadder != null)
			{
				this.ladder.GetComponent<LadderScript>().secondLadder.GetComponent<LadderScript>().SetClosed();
			}
			this.openingDoor = false;
			this.doorTimer = 10f;
		}
		// The state is written last, so the CLIMBING check above still sees the old state. It is
		// assigned directly rather than through SetState.
		this.state = SmithScript.States.MOVING;
	}

	/// <summary>
	/// Forwards the punch to the current work object's FurnitureScript, so workObject must be set
	/// and carry that component.
	/// </summary>
	public void BagPunched()
	{
		this.workObject.GetComponent<FurnitureScript>().Punched();
	}

	/// <summary>
	/// Plays the sword idle clip only in the tutorial. Outside it the animation is left unchanged.
	/// </summary>
	private void FightingAnimation()
	{
		if (Singleton<GameHandler>.Instance.tutorial)
		{
			this.anim.Play("SonSwordIdle");
		}
	}

	/// <summary>
	/// Outside the tutorial this does nothing. Inside it, Random.Range with ints returns 1 to 100,
	/// so the duel succeeds only on rolls 1 to 15, which is a 15% chance per call.
	/// </summary>
	public void Attack()
	{
		if (!Singleton<GameHandler>.Instance.tutorial || UnityEngine.Random.Range(1, 101) > 15)
		{
			return;
		}
		// On success the character goes idle, the object tagged headman turns its alarm off, and
		// the success dialogue is loaded.
		this.state = SmithScript.States.IDLE;
		GameObject.FindGameObjectWithTag("headman").GetComponent<MidgetScript>().AlarmOff();
		Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/FairBaronDuelSuccess", true, false);
	}

	/// <summary>
	/// Chooses one idle clip per call in a fixed priority order: illness first, then non-WORK
	/// equipment (carried products, carried food, then plain or carrying idle), then WORK equipment
	/// (Mine clips). "Rested" means sleep and satiety are both strictly above 20. type selects the
	/// clip family from 0 to 7, and any other type plays nothing.
	/// </summary>
	private void IdleAnimation()
	{
		// Illness overrides equipment, carrying and fatigue entirely.
		if (this.Ill())
		{
			// The holiday and father-tutorial variant applies only to type 0 and returns early.
			// Other types fall through to the normal switch.
			if (Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial())
			{
				if (this.type == 0)
				{
					this.anim.Play("ChristmasIllIdle");
					return;
				}
			}

			switch (this.type)
			{
			case 0:
				this.anim.Play("IllIdle");
				break;
			case 1:
				this.anim.Play("Ill2Idle");
				break;
			case 2:
				this.anim.Play("Ill3Idle");
				break;
			case 3:
				this.anim.Play("Ill4Idle");
				break;
			case 4:
				this.anim.Play("Ill05Idle");
				break;
			case 5:
				this.anim.Play("Ill6Idle");
				break;
			case 6:
				this.anim.Play("Ill7Idle");
				break;
			case 7:
				this.anim.Play("Ill8Idle");
				break;
			}
		}
		else if (this.equipment.equipmentType != Equipment.EquipmentTypes.WORK)
		{
			// Products are checked before food, so if both carrying flags are set, the products
			// clip wins.
			if (this.carryingProducts)
			{
				// Both needs must exceed 20 to count as rested. For example, sleep 25 with satiety
				// 20 picks the Tired clip.
				if (this.sleep > 20f && this.satiety > 20f)
				{
					if (Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial())
					{
						if (this.type == 0)
						{
							this.anim.Play("OscarIdleCooking");
							return;
						}
					}

					switch (this.type)
					{
					case 0:
						this.anim.Play("SmithIdleCooking");
						break;
					case 1:
						this.anim.Play("Smith2IdleCooking");
						break;
					case 2:
						this.anim.Play("Smith3IdleCooking");
						break;
					case 3:
						this.anim.Play("Smith4IdleCooking");
						break;
					case 4:
						this.anim.Play("Smith05IdleCooking");
						break;
					case 5:
						this.anim.Play("Smith6IdleCooking");
						break;
					case 6:
						this.anim.Play("Smith7IdleCooking");
						break;
					case 7:
						this.anim.Play("Smith8IdleCooking");
						break;
					}
				}
				else
				{
					if (Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial())
					{
						if (this.type == 0)
						{
							this.anim.Play("OscarIdleCookingTired");
							return;
						}
					}

					switch (this.type)
					{
					case 0:
						this.anim.Play("SmithIdleCookingTired");
						break;
					case 1:
						this.anim.Play("Smith2IdleCookingTired");
						break;
					case 2:
						this.anim.Play("Smith3IdleCookingTired");
						break;
					case 3:
						this.anim.Play("Smith4IdleCookingTired");
						break;
					case 4:
						this.anim.Play("Smith05IdleCookingTired");
						break;
					case 5:
						this.anim.Play("Smith6IdleCookingTired");
						break;
					case 6:
						this.anim.Play("Smith7IdleCookingTired");
						break;
					case 7:
						this.anim.Play("Smith8IdleCookingTired");
						break;
					}
				}
			}
			else if (this.carryingFood)
			{
				if (this.sleep > 20f && this.satiety > 20f)
				{
					if (Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial())
					{
						if (this.type == 0)
						{
							// The condition is written with != here but selects the same way as
							// the switch below. The default foodState gives the normal clip, and
							// any other value gives the Bad clip.
							this.anim.Play((this.foodState != default(FoodStates)) ? "OscarIdleFoodBad" : "OscarIdleFood");
							return;
						}
					}

					// Food clips follow the default-versus-other foodState rule, with the clip
					// family chosen by type and equipment type.
					switch (this.type)
					{
					case 0:
						if (this.equipment.equipmentType != Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "SmithIdleFood" : "SmithIdleFoodBad");
						}
						else if (this.equipment.equipmentType == Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "MineIdleFood" : "MineIdleFoodBad");
						}
						break;
					case 1:
						if (this.equipment.equipmentType != Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Smith2IdleFood" : "Smith2IdleFoodBad");
						}
						else if (this.equipment.equipmentType == Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Mine2IdleFood" : "Mine2IdleFoodBad");
						}
						break;
					case 2:
						if (this.equipment.equipmentType != Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Smith3IdleFood" : "Smith3IdleFoodBad");
						}
						else if (this.equipment.equipmentType == Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Mine3IdleFood" : "Mine3IdleFoodBad");
						}
						break;
					case 3:
						if (this.equipment.equipmentType != Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Smith4IdleFood" : "Smith4IdleFoodBad");
						}
						else if (this.equipment.equipmentType == Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Mine4IdleFood" : "Mine4IdleFoodBad");
						}
						break;
					case 4:
						if (this.equipment.equipmentType != Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Smith05IdleFood" : "Smith05IdleFoodBad");
						}
						else if (this.equipment.equipmentType == Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Mine5IdleFood" : "Mine5IdleFoodBad");
						}
						break;
					case 5:
						if (this.equipment.equipmentType != Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Smith6IdleFood" : "Smith6IdleFoodBad");
						}
						else if (this.equipment.equipmentType == Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Mine6IdleFood" : "Mine6IdleFoodBad");
						}
						break;
					case 6:
						if (this.equipment.equipmentType != Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Smith7IdleFood" : "Smith7IdleFoodBad");
						}
						else if (this.equipment.equipmentType == Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Mine7IdleFood" : "Mine7IdleFoodBad");
						}
						break;
					case 7:
						if (this.equipment.equipmentType != Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Smith8IdleFood" : "Smith8IdleFoodBad");
						}
						else if (this.equipment.equipmentType == Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Mine8IdleFood" : "Mine8IdleFoodBad");
						}
						break;
					}
				}
				else
				{
					if (Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial())
					{
						if (this.type == 0)
						{
							// The tired holiday variant uses the same foodState rule as the rested
							// one, adding Tired to both clip names.
							this.anim.Play((this.foodState != default(FoodStates)) ? "OscarIdleFoodBadTired" : "OscarIdleFoodTired");
							return;
						}
					}

					switch (this.type)
					{
					case 0:
						if (this.equipment.equipmentType != Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "SmithIdleFoodTired" : "SmithIdleFoodBadTired");
						}
						else if (this.equipment.equipmentType == Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "MineIdleFoodTired" : "MineIdleFoodBadTired");
						}
						break;
					case 1:
						if (this.equipment.equipmentType != Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Smith2IdleFoodTired" : "Smith2IdleFoodBadTired");
						}
						else if (this.equipment.equipmentType == Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Mine2IdleFoodTired" : "Mine2IdleFoodBadTired");
						}
						break;
					case 2:
						if (this.equipment.equipmentType != Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Smith3IdleFoodTired" : "Smith3IdleFoodBadTired");
						}
						else if (this.equipment.equipmentType == Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Mine3IdleFoodTired" : "Mine3IdleFoodBadTired");
						}
						break;
					case 3:
						if (this.equipment.equipmentType != Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Smith4IdleFoodTired" : "Smith4IdleFoodBadTired");
						}
						else if (this.equipment.equipmentType == Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Mine4IdleFoodTired" : "Mine4IdleFoodBadTired");
						}
						break;
					case 4:
						if (this.equipment.equipmentType != Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Smith05IdleFoodTired" : "Smith05IdleFoodBadTired");
						}
						else if (this.equipment.equipmentType == Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Mine5IdleFoodTired" : "Mine5IdleFoodBadTired");
						}
						break;
					case 5:
						if (this.equipment.equipmentType != Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Smith6IdleFoodTired" : "Smith6IdleFoodBadTired");
						}
						else if (this.equipment.equipmentType == Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Mine6IdleFoodTired" : "Mine6IdleFoodBadTired");
						}
						break;
					case 6:
						if (this.equipment.equipmentType != Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Smith7IdleFoodTired" : "Smith7IdleFoodBadTired");
						}
						else if (this.equipment.equipmentType == Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Mine7IdleFoodTired" : "Mine7IdleFoodBadTired");
						}
						break;
					case 7:
						if (this.equipment.equipmentType != Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Smith8IdleFoodTired" : "Smith8IdleFoodBadTired");
						}
						else if (this.equipment.equipmentType == Equipment.EquipmentTypes.WORK)
						{
							this.anim.Play((this.foodState == default(FoodStates)) ? "Mine8IdleFoodTired" : "Mine8IdleFoodBadTired");
						}
						break;
					}
				}
			}
			else if (this.sleep > 20f && this.satiety > 20f)
			{
				// The son idle clip is used only when the tutorial flag is set and the active
				// scene is named "Tutorial". Once the animator's Started bool is true, nothing is
				// played here, so the running animation is kept.
				if (Singleton<GameHandler>.Instance.tutorial && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Tutorial")
				{
					if (!this.anim.GetBool("Started"))
					{
						this.anim.Play("SonIdle");
					}
				}
				else
				{
					if (Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial())
					{
						if (this.type == 0)
						{
							this.anim.Play(this.carrying ? "OscarCarryingIdle" : "OscarIdle");
							return;
						}
					}

					// carryInt 0 picks the general carrying clips and 1 picks the log-carrying
					// clips. Any other value plays nothing.
					if (this.carrying)
					{
						int num = this.carryInt;
						if (num == 0)
						{
							switch (this.type)
							{
							case 0:
								this.anim.Play("SmithCarryingIdle");
								break;
							case 1:
								this.anim.Play("Smith2CarryingIdle");
								break;
							case 2:
								this.anim.Play("Smith3CarryingIdle");
								break;
							case 3:
								this.anim.Play("Smith4CarryingIdle");
								break;
							case 4:
								this.anim.Play("Smith05CarryingIdle");
								break;
							case 5:
								this.anim.Play("Smith6CarryingIdle");
								break;
							case 6:
								this.anim.Play("Smith7CarryingIdle");
								break;
							case 7:
								this.anim.Play("Smith8CarryingIdle");
								break;
							}
						}
						else if (num == 1)
						{
							switch (this.type)
							{
							case 0:
								this.anim.Play("LogsCarryingIdle");
								break;
							case 1:
								this.anim.Play("Logs2CarryingIdle");
								break;
							case 2:
								this.anim.Play("Logs3CarryingIdle");
								break;
							case 3:
								this.anim.Play("Logs4CarryingIdle");
								break;
							case 4:
								this.anim.Play("Logs5CarryingIdle");
								break;
							case 5:
								// During a fair, type 5 uses fair clips. This happens only in this
								// rested branch; the tired branch below has no fair variant.
								if (Singleton<GameHandler>.Instance.IsFair())
								{
									this.anim.Play("FairLogsCarryingIdle");
								}
								else
								{
									this.anim.Play("Logs6CarryingIdle");
								}
								break;
							case 6:
								this.anim.Play("Logs7CarryingIdle");
								break;
							case 7:
								this.anim.Play("Logs8CarryingIdle");
								break;
							}
						}
					}
					else
					{
						switch (this.type)
						{
						case 0:
							this.anim.Play("SmithIdle");
							break;
						case 1:
							this.anim.Play("Smith2Idle");
							break;
						case 2:
							this.anim.Play("Smith3Idle");
							break;
						case 3:
							this.anim.Play("Smith4Idle");
							break;
						case 4:
							this.anim.Play("Smith05Idle");
							break;
						case 5:
							if (Singleton<GameHandler>.Instance.IsFair())
							{
								this.anim.Play("SmithFairIdle");
							}
							else
							{
								this.anim.Play("Smith6Idle");
							}
							break;
						case 6:
							this.anim.Play("Smith7Idle");
							break;
						case 7:
							this.anim.Play("Smith8Idle");
							break;
						}
					}
				}
			}
			else
			{
				// The tired branch has no tutorial scene check, so the tutorial son clip only
				// appears while rested.
				if (Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial())
				{
					if (this.type == 0)
					{
						this.anim.Play(this.carrying ? "OscarCarryingIdleTired" : "OscarIdleTired");
						return;
					}
				}

				if (this.carrying)
				{
					int num = this.carryInt;
					if (num == 0)
					{
						switch (this.type)
						{
						case 0:
							this.anim.Play("SmithCarryingIdleTired");
							break;
						case 1:
							this.anim.Play("Smith2CarryingIdleTired");
							break;
						case 2:
							this.anim.Play("Smith3CarryingIdleTired");
							break;
						case 3:
							this.anim.Play("Smith4CarryingIdleTired");
							break;
						case 4:
							this.anim.Play("Smith05CarryingIdleTired");
							break;
						case 5:
							this.anim.Play("Smith6CarryingIdleTired");
							break;
						case 6:
							this.anim.Play("Smith7CarryingIdleTired");
							break;
						case 7:
							this.anim.Play("Smith8CarryingIdleTired");
							break;
						}
					}
					else if (num == 1)
					{
						switch (this.type)
						{
						case 0:
							this.anim.Play("LogsCarryingIdleTired");
							break;
						case 1:
							this.anim.Play("Logs2CarryingIdleTired");
							break;
						case 2:
							this.anim.Play("Logs3CarryingIdleTired");
							break;
						case 3:
							this.anim.Play("Logs4CarryingIdleTired");
							break;
						case 4:
							this.anim.Play("Logs5CarryingIdleTired");
							break;
						case 5:
							this.anim.Play("Logs6CarryingIdleTired");
							break;
						case 6:
							this.anim.Play("Logs7CarryingIdleTired");
							break;
						case 7:
							this.anim.Play("Logs8CarryingIdleTired");
							break;
						}
					}
				}
				else
				{
					switch (this.type)
					{
					case 0:
						this.anim.Play("SmithIdleTired");
						break;
					case 1:
						this.anim.Play("Smith2IdleTired");
						break;
					case 2:
						this.anim.Play("Smith3IdleTired");
						break;
					case 3:
						this.anim.Play("Smith4IdleTired");
						break;
					case 4:
						this.anim.Play("Smith05IdleTired");
						break;
					case 5:
						this.anim.Play("Smith6IdleTired");
						break;
					case 6:
						this.anim.Play("Smith7IdleTired");
						break;
					case 7:
						this.anim.Play("Smith8IdleTired");
						break;
					}
				}
			}
		}
		else if (this.equipment.equipmentType == Equipment.EquipmentTypes.WORK)
		{
			// WORK equipment uses the Mine clip family, with carrying choosing the carrying
			// variant. This path does not consult carryingProducts, carryingFood or the holiday
			// override, so WORK equipment always gets Mine clips.
			if (this.sleep > 20f && this.satiety > 20f)
			{
				switch (this.type)
				{
				case 0:
					this.anim.Play(this.carrying ? "MineCarryingIdle" : "MineIdle");
					break;
				case 1:
					this.anim.Play(this.carrying ? "Mine2CarryingIdle" : "Mine2Idle");
					break;
				case 2:
					this.anim.Play(this.carrying ? "Mine3CarryingIdle" : "Mine3Idle");
					break;
				case 3:
					this.anim.Play(this.carrying ? "Mine4CarryingIdle" : "Mine4Idle");
					break;
				case 4:
					this.anim.Play(this.carrying ? "Mine5CarryingIdle" : "Mine5Idle");
					break;
				case 5:
					this.anim.Play(this.carrying ? "Mine6CarryingIdle" : "Mine6Idle");
					break;
				case 6:
					this.anim.Play(this.carrying ? "Mine7CarryingIdle" : "Mine7Idle");
					break;
				case 7:
					this.anim.Play(this.carrying ? "Mine8CarryingIdle" : "Mine8Idle");
					break;
				}
			}
			else
			{
				switch (this.type)
				{
				case 0:
					this.anim.Play(this.carrying ? "MineCarryingIdleTired" : "MineIdleTired");
					break;
				case 1:
					this.anim.Play(this.carrying ? "Mine2CarryingIdleTired" : "Mine2IdleTired");
					break;
				case 2:
					this.anim.Play(this.carrying ? "Mine3CarryingIdleTired" : "Mine3IdleTired");
					break;
				case 3:
					this.anim.Play(this.carrying ? "Mine4CarryingIdleTired" : "Mine4IdleTired");
					break;
				case 4:
					this.anim.Play(this.carrying ? "Mine5CarryingIdleTired" : "Mine5IdleTired");
					break;
				case 5:
					this.anim.Play(this.carrying ? "Mine6CarryingIdleTired" : "Mine6IdleTired");
					break;
				case 6:
					this.anim.Play(this.carrying ? "Mine7CarryingIdleTired" : "Mine7IdleTired");
					break;
				case 7:
					this.anim.Play(this.carrying ? "Mine8CarryingIdleTired" : "Mine8IdleTired");
					break;
				}
			}
		}
	}

	/// <summary>
	/// Does nothing when no future work object is queued. A queued object that still fits becomes
	/// the work object, and futureObject stays assigned. One that no longer fits is dropped after a
	/// message is shown.
	/// </summary>
	private void SetFutureWork()
	{
		if (this.futureObject != null)
		{
			if (this.futureObject.GetComponent<FurnitureScript>().IsFit())
			{
				this.workObject = this.futureObject;
				// futureInt is carried over into moveInt, which SetMoving would otherwise reset to
				// 0. That is why this path sets state directly instead of calling SetMoving.
				this.moveInt = this.futureInt;
				if (this.floor == this.workObject.GetComponent<FurnitureScript>().floor)
				{
					// On the same floor, the object's position becomes the target without border
					// clamping or a workTimer change. The z coordinate is dropped in the
					// conversion to Vector2.
					this.target = this.workObject.transform.position;
					this.state = SmithScript.States.MOVING;
				}
				else
				{
					// The ladder direction comes from comparing floor numbers. workToDo marks that
					// the job should start after the climb, and SetState runs before FindLadder
					// here.
					if (this.floor < this.workObject.GetComponent<FurnitureScript>().floor)
					{
						this.ladderState = LadderStates.UP;
					}
					else
					{
						this.ladderState = LadderStates.DOWN;
					}
					this.workToDo = true;
					this.SetState(SmithScript.States.CLIMBING);
					this.FindLadder();
				}
			}
			else
			{
				// The twist message takes precedence over the generic unsuitable-tool message when
				// the TWIST modifier is present.
				if (this.HasModifier(ModifiersType.TWIST))
				{
					this.ShowTwist();
				}
				else
				{
					this.ShowUnsuitableInstrument();
				}
				this.futureObject = null;
			}
		}
	}

	/// <summary>
	/// Applies the effect for the action code that SetMoving armed. Codes 1 to 10 match SetMoving's
	/// workTimer cases, and any other value does nothing. Most cases call SetMoving with code 0,
	/// which resets actionInt to 0 so a repeated call finds no action. It also walks the character
	/// to x 0, clamped to the current borders.
	/// </summary>
	private void ActionSwitcher()
	{
		switch (this.actionInt)
		{
		case 1:
			this.SetMoving(new Vector2(0f, -2.26f), 0);
			Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/NinethDialogue", true, false);
			break;
		case 2:
			// The achievement is granted before the daughter lookup. The lookup needs a
			// DaughterScript with type 2 or 52 present in the scene.
			Singleton<GameHandler>.Instance.GiveAchievement("Punishment");
			UnityEngine.Object.FindObjectsOfType<DaughterScript>().Where((DaughterScript x) => x.type == 2 || x.type == 52).FirstOrDefault().StartAction();
			this.StartSlapping(0);
			break;
		case 3:
			// This case uses slapping variant 1, where cases 2 and 8 use variant 0.
			UnityEngine.Object.FindObjectsOfType<MidgetScript>().Where((MidgetScript x) => x.GetType() == 156).FirstOrDefault().StartAction();
			this.StartSlapping(1);
			break;
		case 4:
			// sleep is zeroed before SetMoving, so later fatigue checks such as IdleAnimation's
			// threshold of 20 pick the Tired clips.
			this.sleep = 0f;
			this.SetMoving(new Vector2(0f, -2.26f), 0);
			Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Monk/SecondFirstChoiceResult", true, false);
			break;
		case 5:
			this.sleep = 0f;
			this.SetMoving(new Vector2(0f, -2.26f), 0);
			Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Monk/SecondSecondChoiceResult", true, false);
			// This result differs from case 4 only by its dialogue and the PUNISHED modifier,
			// which is added after the dialogue is loaded.
			this.AddModifier(ModifiersType.PUNISHED, true);
			break;
		case 6:
			this.sleep = 0f;
			this.SetMoving(new Vector2(0f, -2.26f), 0);
			Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Hobbits/FirstChoiceResult", true, false);
			// The quest page is added after the dialogue starts. The title key passed in pairs
			// with the choice made in this case.
			SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("HobbitsFirstChoiceTitle");
			break;
		case 7:
			// Coins are granted before the move and dialogue. Unlike cases 4 to 6, sleep is left
			// unchanged here.
			SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 30, true);
			this.SetMoving(new Vector2(0f, -2.26f), 0);
			Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Hobbits/SecondChoiceResult", true, false);
			SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("HobbitsSecondChoiceTitle");
			break;
		case 8:
			// This needs a DaughterScript with type 91 in the scene, and then uses slapping
			// variant 0 as in case 2.
			UnityEngine.Object.FindObjectsOfType<DaughterScript>().Where((DaughterScript x) => x.type == 91).FirstOrDefault().StartAction();
			this.StartSlapping(0);
			break;
		case 9:
			this.sleep = 0f;
			// This case grants 100 coins and zeroes sleep before the move, and case 10 grants 3
			// food instead.
			SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 100, true);
			this.SetMoving(new Vector2(0f, -2.26f), 0);
			Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Dwarves/FirstChoiceResult", true, false);
			SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("DwarvesFirstChoiceTitle");
			break;
		case 10:
			this.sleep = 0f;
			SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.FOOD, 3, true);
			this.SetMoving(new Vector2(0f, -2.26f), 0);
			Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Dwarves/SecondChoiceResult", true, false);
			SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("DwarvesSecondChoiceTitle");
			break;
		}
	}
}
