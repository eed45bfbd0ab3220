/*
 * Draws the current dialogue box with Unity's immediate-mode GUI. When the player presses
 * continue, it advances the dialogue and applies the game effects tied to the task type of the
 * dialogue line. OnGUI first decides whether a box is shown at all, using the final-state, menu
 * and fade checks. It then draws the background, the speaker name with the text, any portrait, and
 * the continue button. A press takes one of two paths: in the scene named "Tutorial" a short table
 * of task types runs and DialogueDequeue follows every press; in any other scene DialogueNext
 * moves on while a line remains, and only the last line closes the menu, re-enables the canvas,
 * runs the large table of task types and then calls DialogueDequeue. The effects reach shared
 * singletons (GameHandler, QuestsHandler, PlotHandler, FactionScript, EventHandler,
 * DayNightHandler, SpawnHandler, ResourcesAdder, InterfaceHandler) and PlayerPrefs, so each
 * task-type number is a contract with the dialogue data that sets it.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Steamworks;
using DG.Tweening;


public partial class DialogueManager : Singleton<DialogueManager>, ISaloObject
{
	/// <summary>
	/// Unity calls OnGUI once per GUI event, which means several times a frame (layout, repaint,
	/// input events). All the drawing below repeats on each call, so anything that changes game
	/// state has to be tied to a single event: a GUI.Button click, or the Space check that only
	/// passes on Repaint.
	/// </summary>
	void OnGUI()
	{
		// In Unity, OnGUI output from a script with a lower GUI.depth is drawn over output from
		// scripts with a higher depth. Setting -1 puts this dialogue box above immediate-mode UI
		// that keeps the default depth of 0.
		GUI.depth = -1;
		// The box is drawn only while InterfaceHandler.final is false, with one exception: when
		// the string from LastShownDialogue() contains "Robbery", it is drawn even in the final
		// state. Example: final true and a last dialogue path containing Robbery draws the box;
		// final true with any other path draws nothing at all, continue button included.
		if (!InterfaceHandler.Instance.final || LastShownDialogue().Contains("Robbery"))
		{
			// There are two ways to show the box. Either a menu is open with type DIALOGUE, or the
			// journal menu is open during the tutorial and the current line has task type 15. The
			// second case lets that one tutorial line stay visible and clickable over the journal.
			if ((GameHandler.Instance.menuOpen && GameHandler.Instance.menuType == GameHandler.BuildTypes.DIALOGUE) || 
				(GameHandler.Instance.journalMenu && GameHandler.Instance.tutorial && GetDialogue().taskType == 15))
			{
				// Hides the box only while a type-1 fade is still in progress. It draws when no
				// fade-out is running, when the fade type is anything other than 1, or once faded
				// is set. Example: fadingOut true, fadeType 1, faded false skips everything below;
				// the same values with faded true draw it again.
				if (!GameHandler.Instance.fadingOut || GameHandler.Instance.fadeType != 1 || GameHandler.Instance.faded)
				{
					// The label settings are written onto the shared main skin on every call,
					// before the label is drawn. Colour, alignment and the size chosen below
					// therefore always hold for this draw, whatever they were on the previous
					// call.
					GUI.skin = main;
					main.label.normal.textColor = Color.white;
					main.label.alignment = TextAnchor.UpperLeft;
					// Font size follows the length of the text. The line's text has every
					// "color=yellow" substring removed, is passed through L.G, and its length is
					// compared with 180. Under 180 characters gets Perc(3.2f), otherwise
					// Perc(2.6f). A 200-character line gets the smaller size.
					if (L.G(GetDialogue().text.Replace("color=yellow", string.Empty)).Length < 180)
					{
						// FloorToInt drops any fraction before the value becomes an integer font
						// size, so a Perc result of 34.9 gives a size of 34, not 35.
						main.label.fontSize = Mathf.FloorToInt(Perc(3.2f));
					}
					else
					{
						main.label.fontSize = Mathf.FloorToInt(Perc(2.6f));
					}
					// The background rectangle starts at dialoguePos.x, is placed Perc(22) up from
					// the screen bottom and is Perc(77.7f) wide by Perc(20.4f) tall. The label,
					// portrait and buttons below are all placed by offsets from the same
					// dialoguePos.x and Screen.height, so moving dialoguePos moves the whole box
					// together.
					GUI.DrawTexture(new Rect(dialoguePos.x, Screen.height - Perc(22), Perc(77.7f), Perc(20.4f)), background);
					// The speaker's name, passed through L.G, is wrapped in a yellow rich-text tag
					// and followed by currentDialogue, not by the line's full text. Whatever
					// currentDialogue holds on this call is what appears. The text rectangle is
					// inset Perc(2) from the box's left edge and Perc(1.5) below its top.
					GUI.Label(new Rect(dialoguePos.x + Perc(2), Screen.height - Perc(20.5f), Perc(73.7f), Perc(19)), $"<color=yellow>{L.G(GetDialogue().name)}:</color> " + currentDialogue);
					// GetPortrait is called twice with the same line, once for the null test and
					// once for the draw. A line with no portrait draws no image and leaves the
					// rest of the box unchanged.
					if (CurrentPortrait().GetPortrait(GetDialogue()) != null)
					{
						// Lines flagged left put the portrait Perc(38) to the left of the box; all
						// others put it Perc(75) to the right. The portrait is Perc(40) square and
						// its top is Perc(40) above the screen bottom, so it rises above the box,
						// whose top is only Perc(22) up.
						GUI.DrawTexture(new Rect(dialoguePos.x + (GetDialogue().left ? -Perc(38) : Perc(75)), Screen.height - Perc(40), Perc(40), Perc(40)), CurrentPortrait().GetPortrait(GetDialogue()));
					}
					// The continue button uses its own skin, and its font size is written just
					// before the button is drawn. The main skin's label settings above are
					// unaffected.
					GUI.skin = continueSkin;
					continueSkin.button.fontSize = Mathf.FloorToInt(Perc(2.5f));
					// When IsSkippable() is false, the box is drawn with no continue button.
					// Neither a click nor Space can move the dialogue on from here, and the
					// father-tutorial skip button below is hidden as well.
					if (IsSkippable())
					{
						// The button and the Space key lead to the same handling. Space only
						// counts on the Repaint event: GetKeyDown stays true for the whole frame
						// while OnGUI runs for several events, so without the event test a single
						// key press would run the handling several times. The button sits Perc(59)
						// right of the box edge and Perc(8) up from the bottom. Its label is L.G
						// applied to an empty string.
						if (GUI.Button(new Rect(dialoguePos.x + Perc(59), Screen.height - Perc(8), Perc(16), Perc(4.4f)), L.G("")) || (Input.GetKeyDown(KeyCode.Space) && Event.current.type == EventType.Repaint))
						{
							// The scene named "Tutorial" has its own small table of task types and
							// ends every press with DialogueDequeue. Every other scene uses the
							// branch further down, where the large table runs only on a sequence's
							// last line.
							if (SceneManager.GetActiveScene().name == "Tutorial")
							{
								// True while at least one line follows the current one. With 5
								// dialogues, indices 0 to 3 take this branch and index 4, the
								// last, takes the else branch.
								if (dialogueIndex < dialogues.Count - 1)
								{
									// Checked on the line being left, before DialogueNext moves
									// the index. Task type 7 sets up the tutorial cast once, as
									// the press leaves that line.
									if (dialogues[dialogueIndex].taskType == 7)
									{
										// Spawns copies of the trader, daughter and jean prefabs
										// at fixed world positions on the same y of -2.26 (x -21,
										// -22 and 31), using this object's rotation.
										GameObject trader2 = Instantiate(trader, new Vector3(-21, -2.26f, 0), transform.rotation);
										GameObject daughter2 = Instantiate(daughter, new Vector3(-22, -2.26f, 0), transform.rotation);
										GameObject jean2 = Instantiate(jean, new Vector3(31, -2.26f, 0), transform.rotation);
										// Both DaughterScript copies are linked to the new trader
										// copy, and father's subject is pointed at it. All of them
										// therefore refer to the spawned instance rather than the
										// prefab asset.
										daughter2.GetComponent<DaughterScript>().SetFather(trader2);
										jean2.GetComponent<DaughterScript>().SetFather(trader2);
										father.subject = trader2;
									}
									// Like 7, task types 9000 and 9001 are read from the current
									// line before the move. 9000 adds 50 coins and spawns the
									// tutorial baron with id 1000; 9001 moves four tagged
									// characters and spawns id 1001.
									if (GetDialogue().taskType == 9000)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 50);
										SerializedSingleton<SpawnHandler>.Instance.SpawnTutorialBaron(1000);
									}
									if (GetDialogue().taskType == 9001)
									{
										// Each tagged tutorial character is given its own target x
										// (8.5, 7.5, 9.5 and 10.5), so they end up spaced apart.
										// All four tags must resolve at this point, because each
										// result is used directly.
										GameObject.FindGameObjectWithTag("tutorialmerchant").GetComponent<NPCScript>().SetMoving(8.5f);
										GameObject.FindGameObjectWithTag("tutorialdaughter").GetComponent<DaughterScript>().SetMoving(7.5f);
										GameObject.FindGameObjectWithTag("father").GetComponent<LookingScript>().SetMoving(9.5f);
										GameObject.FindGameObjectWithTag("tutorialjean").GetComponent<DaughterScript>().SetMoving(10.5f);
										SerializedSingleton<SpawnHandler>.Instance.SpawnTutorialBaron(1001);
									}
									// Moves to the next line. The check below reads
									// dialogues[dialogueIndex] again, so it sees the line just
									// reached, not the one that triggered the press.
									DialogueNext(false);
									// Task type 1 on the newly reached line adds quest 10000,
									// which gives the player a quest as soon as that line appears.
									if (dialogues[dialogueIndex].taskType == 1)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(10000);
									}
								}
								else
								{
									// Last line of the tutorial sequence: there is no DialogueNext
									// here, and these task types decide how the tutorial moves on
									// (new game, menu closed, event start, or the fair ending).
									if (GetDialogue().taskType == 9008)
									{
										// SaveLoadManager.IsNewGame is reached through the type
										// name, so it is a static member. It is set before
										// LoadScene starts the change to SampleScene; swapping the
										// two lines would start the load with the flag still
										// unset.
										SaveLoadManager.IsNewGame = true;
										SceneManager.LoadScene("SampleScene");
									}
									if (GetDialogue().taskType == 0)
									{
										GameHandler.Instance.menuOpen = false;
									}
									// Task type 10 starts event 0 through the event handler.
									if (GetDialogue().taskType == 10)
									{
										SerializedSingleton<EventHandler>.Instance.StartEvent(0);
									}
									// Ends the tutorial fair. Any headman with id 1000 or 1001
									// still at a doorPos under 32 is turned back, together with
									// the ambassador. Tutorial jean is sent to x 32, the menu
									// returns to building mode, a type-1 fade starts, and FairEnd
									// runs 2.5 seconds later.
									if (GetDialogue().taskType == 9005)
									{
										// FindCharacter is called twice per id, once for the null
										// test and once to read doorPos. An id that isn't present,
										// or one already at doorPos 32 or beyond, is left alone.
										if (FindCharacter("headman", 1000) != null && FindCharacter("headman", 1000).doorPos < 32)
										{
											GameObject.FindGameObjectWithTag("ambassador").GetComponent<DaughterScript>().SetMoving(-31);
											SetReturning("headman", 1000);
										}
										if (FindCharacter("headman", 1001) != null && FindCharacter("headman", 1001).doorPos < 32)
										{
											GameObject.FindGameObjectWithTag("ambassador").GetComponent<DaughterScript>().SetMoving(-31);
											SetReturning("headman", 1001);
										}
										// The tutorial jean may be missing. Any exception from the
										// lookup or from SetMoving is swallowed, so the menu
										// change, the fade and the FairEnd call below still
										// happen.
										try
										{
											GameObject.FindGameObjectWithTag("tutorialjean").GetComponent<DaughterScript>().SetMoving(32f);
										}
										catch {}
										GameHandler.Instance.menuOpen = false;
										GameHandler.Instance.menuType = GameHandler.BuildTypes.BUILDING;
										// Fade(150, 1) starts a type-1 fade, the case the drawing
										// gate at the top handles specially. The box hides until
										// faded is set.
										GameHandler.Instance.Fade(150, 1);
										// Invoke looks up FairEnd by its string name when it
										// fires. Renaming that method without changing this string
										// stops it from running, and neither the compiler nor
										// Invoke reports an error.
										Invoke("FairEnd", 2.5f);
									}
								}
								// These checks run after the if/else above, on GetDialogue() as it
								// is now. In the advancing case they see the newly reached line;
								// on the last line they see that line.
								if (GetDialogue().taskType == 9002)
								{
									// 9002 and 9003 each start one headman moving alarmed with 1.5
									// and hand control back: the menu closes in building mode.
									// 9002 also moves the merchant, daughter and father to new x
									// positions.
									FindCharacter("headman", 1000).SetMovingAlarmed(1.5f);
									GameObject.FindGameObjectWithTag("tutorialmerchant").GetComponent<NPCScript>().SetMoving(-4);
									GameObject.FindGameObjectWithTag("tutorialdaughter").GetComponent<DaughterScript>().SetMoving(-5);
									GameObject.FindGameObjectWithTag("father").GetComponent<LookingScript>().SetMoving(4);
									GameHandler.Instance.menuOpen = false;
									GameHandler.Instance.menuType = GameHandler.BuildTypes.BUILDING;
								}
								if (GetDialogue().taskType == 9003)
								{
									FindCharacter("headman", 1001).SetMovingAlarmed(1.5f);
									GameHandler.Instance.menuOpen = false;
									GameHandler.Instance.menuType = GameHandler.BuildTypes.BUILDING;
								}
								if (GetDialogue().taskType == 9004)
								{
									// Each try swallows exceptions from missing tagged characters
									// or a missing headman 1000, so the later moves in this block
									// still run. Headman 1001's move, the last line of the block,
									// is not wrapped.
									try
									{
										GameObject.FindGameObjectWithTag("ambassador").GetComponent<DaughterScript>().SetMoving(32);
										GameObject.FindGameObjectWithTag("tutorialjean").GetComponent<DaughterScript>().SetMoving(32);
									}
									catch { }
									try
									{
										FindCharacter("headman", 1000).SetMoving(32);
									}
									catch { }
									FindCharacter("headman", 1001).SetMoving(32);
								}
								if (GetDialogue().taskType == 9006)
								{
									// A type-1 fade, with Reloading called by name 3 seconds
									// later. As with FairEnd, the string must match the method's
									// name exactly.
									GameHandler.Instance.Fade(150, 1);
									Invoke("Reloading", 3);
								}
								if (GetDialogue().taskType == 9009)
								{
									// AudioStop runs as a coroutine started on this component, so
									// in Unity it stops if this GameObject is deactivated or
									// destroyed before it finishes.
									StartCoroutine(GameHandler.Instance.AudioStop());
								}
								// Event lines pass their eventName to InvokeDecisionChoice before
								// the dequeue.
								if (GetDialogue().eventDialogue)
								{
									SerializedSingleton<EventHandler>.Instance.InvokeDecisionChoice(GetDialogue().eventName);
								}
								// Runs on every continue press in the tutorial scene, whether or
								// not the index moved above, and after all of the task-type work.
								DialogueDequeue();
							}
							else
							{
								// Outside the tutorial, a line that isn't the last only advances.
								// The task types checked inside this block belong to the line just
								// reached; the large table in the else branch runs only when the
								// press comes on the last line.
								if (dialogueIndex < dialogues.Count - 1)
								{
									DialogueNext(false);
									// Task types 38 and 82 turn an ambassador back as soon as
									// their line comes up. 38 uses a tag lookup and needs an
									// object tagged banditambassador to exist.
									if (GetDialogue().taskType == 38)
									{
										GameObject.FindGameObjectWithTag("banditambassador").GetComponent<MidgetScript>().SetReturning(0);
									}
									if (GetDialogue().taskType == 82)
									{
										// Unlike 38, this lookup is null-checked, so a line with
										// task type 82 shown while no headman 26 exists does
										// nothing.
										MidgetScript ambass = FindCharacter("headman", 26);
										if (ambass != null)
										{
											ambass.SetReturning(0);
										}
									}

									if (GetDialogue().taskType == 94)
									{
										// Every FairSpeaker in the scene except the JEAN type may
										// start speaking, each with its own roll. Random.Range
										// with ints excludes the upper bound, so Range(1, 101)
										// gives 1 to 100, and <= 45 matches 45 of those values: a
										// 45% chance per speaker.
										FairSpeaker[] finleys = FindObjectsOfType<FairSpeaker>();
										foreach (FairSpeaker finley in finleys)
										{
											if (finley.type != SpeakerType.JEAN && UnityEngine.Random.Range(1, 100 + 1) <= 45)
											{
												finley.StartSpeaking();
											}
										}
									}
									// Fair win. Faircoins is stored in PlayerPrefs, so the value
									// survives the SampleScene load in 127. It is ArthurScore
									// times 15 in the second fair and times 10 otherwise. Example:
									// a score of 8 stores 120 or 80.
									if (GetDialogue().taskType == 119)
									{
										FairSpeaker[] finleys;
										if (GameHandler.Instance.IsSecondFair())
										{
											PlayerPrefs.SetInt("Faircoins", SerializedSingleton<QuestsHandler>.Instance.ArthurScore() * 15);
											// The FairWin choice goes in PlotHandler slot 1 for
											// the second fair and slot 0 for the first; the same
											// split is used everywhere this file branches on
											// IsSecondFair.
											SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "FairWin", PlotStatus.COMPLETE);
										}
										else
										{
											PlayerPrefs.SetInt("Faircoins", SerializedSingleton<QuestsHandler>.Instance.ArthurScore() * 10);
											SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "FairWin", PlotStatus.COMPLETE);
										}
										// In Unity, Destroy takes effect at the end of the current
										// frame, so the tutorial merchant object still exists for
										// the rest of this call, including the FindObjectsOfType
										// below.
										Destroy(GameObject.FindGameObjectWithTag("tutorialmerchant"));
										// SpawnFinley is a coroutine. Its body runs only up to its
										// first yield within this call, so anything it creates
										// after that isn't in the speaker list gathered on the
										// next line.
										StartCoroutine(SpawnFinley());
										finleys = FindObjectsOfType<FairSpeaker>();
										foreach (FairSpeaker finley in finleys)
										{
											if (finley.type != SpeakerType.JEAN)
											{
												// Every speaker except the JEAN type calls its name:
												// CryName(0) after a win here, and CryName(1) after
												// a loss in the 120 branch.
												finley.CryName(0);
											}
										}
									}
									// Fair loss. The FairWin choice is marked FAILED in the slot
									// for this fair and Faircoins is set to 0. When 127 later
									// leaves the first fair, it turns that 0 into -100.
									if (GetDialogue().taskType == 120)
									{
										FairSpeaker[] finleys;
										if (GameHandler.Instance.IsSecondFair())
										{
											SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "FairWin", PlotStatus.FAILED);
										}
										else
										{
											SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "FairWin", PlotStatus.FAILED);
										}
										PlayerPrefs.SetInt("Faircoins", 0);
										Destroy(GameObject.FindGameObjectWithTag("tutorialmerchant"));
										StartCoroutine(SpawnFinley());
										finleys = FindObjectsOfType<FairSpeaker>();
										foreach (FairSpeaker finley in finleys)
										{
											if (finley.type != SpeakerType.JEAN)
											{
												finley.CryName(1);
											}
										}
									}
									// Removes the tutorial daughter and starts SpawnOlivia.
									// Because Destroy is deferred, the old object disappears at
									// the end of the frame, not at this line.
									if (GetDialogue().taskType == 121)
									{
										Destroy(GameObject.FindGameObjectWithTag("tutorialdaughter"));
										StartCoroutine(SpawnOlivia());
									}
									// Headmen 51, 53 and 55, where present, each take the next
									// type number (52, 54, 56) and move to x 9.8. A missing one is
									// skipped without affecting the others.
									if (GetDialogue().taskType == 125)
									{
										MidgetScript _p = FindCharacter("headman", 51);
										if (_p != null)
										{
											_p.SetType(52);
											_p.SetMoving(9.8f);
										}
										_p = FindCharacter("headman", 53);
										if (_p != null)
										{
											_p.SetType(54);
											_p.SetMoving(9.8f);
										}
										_p = FindCharacter("headman", 55);
										if (_p != null)
										{
											_p.SetType(56);
											_p.SetMoving(9.8f);
										}
									}
									// These tips only apply in the father tutorial. Outside it,
									// lines with task types 20004, 20009 and 20010 do nothing
									// here.
									if (GameHandler.Instance.IsFatherTutorial())
									{
										if (GetDialogue().taskType == 20004)
										{
											SerializedSingleton<TutorialHandler>.Instance.ShowTip(TutorialType.ORDERARROW);
										}
										if (GetDialogue().taskType == 20009)
										{
											SerializedSingleton<TutorialHandler>.Instance.ShowTip(TutorialType.CAMERA);
										}
										if (GetDialogue().taskType == 20010)
										{
											SerializedSingleton<TutorialHandler>.Instance.ClearTips(TutorialType.NONE);
										}
									}
									// 20031 to 20034 manage headmen as lines come up. 20032 and
									// 20033 spawn types 8 and 9 at x -24, with third arguments of
									// -9.5 and -10.
									if (GetDialogue().taskType == 20031)
									{
										SetReturning("headman", 0);
									}
									if (GetDialogue().taskType == 20032)
									{
										SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(8, -24, -9.5f);
									}
									if (GetDialogue().taskType == 20033)
									{
										SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(9, -24, -10f);
									}
									if (GetDialogue().taskType == 20034)
									{
										SetReturning("headman", 9);
									}
									// 20040 to 20043 switch the global modifier shown through the
									// day/night handler: LONGRAIN, LOCALFIGHTS, WILDFIRE or NONE,
									// always passing false as the second argument.
									if (GetDialogue().taskType == 20040)
									{
										SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.LONGRAIN, false);
									}
									if (GetDialogue().taskType == 20041)
									{
										SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.LOCALFIGHTS, false);
									}
									if (GetDialogue().taskType == 20042)
									{
										SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.WILDFIRE, false);
									}
									if (GetDialogue().taskType == 20043)
									{
										SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.NONE, false);
									}
									// 2026 and 2027 swap one headman for another. The old type (18
									// or 19) goes through SetReturning and the new one (20 or 21)
									// is spawned at x -38, both while the dialogue continues.
									if (GetDialogue().taskType == 2026)
									{
										SetReturning("headman", 18);
										SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(20, -38, -8.5f);
									}
									if (GetDialogue().taskType == 2027)
									{
										SetReturning("headman", 19);
										SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(21, -38, -8.5f);
									}
									if (GetDialogue().taskType == 2030)
									{
										// Finds the worker whose name matches exactly and moves it
										// to (-6, -2.26) for a scripted scene with id 0.
										GameHandler.Instance.smiths.Find(x => x.name == "Oscar").SetMovingForMovie(new Vector2(-6f, -2.26f), 0);
									}
									if (GetDialogue().taskType == 5051)
									{
										// Changes headman 141's type to 142 while the sequence
										// continues.
										FindCharacter("headman", 141).SetType(142);
									}
									// Puts headman 207 at y -1.8, keeping its x and z, and then
									// changes its type to 216. The position is set before the type
									// change.
									if (GetDialogue().taskType == 51630)
									{
										MidgetScript _p = FindCharacter("headman", 207);
										_p.transform.position = new Vector3(_p.transform.position.x, -1.8f, _p.transform.position.z);
										_p.SetType(216);
									}
								}
								else
								{
									//we go to the next part of the game
									GameHandler.Instance.tutorial = false;
									// Reaching the last line hands control back first: tutorial is
									// cleared, the menu closes in building mode and the canvas is
									// enabled, all before any task type runs. Branches that need a
									// menu or a hidden canvas set it again afterwards, as 2005
									// does with tutorial and as complexOrder and eventDialogue do
									// at the end.
									GameHandler.Instance.menuOpen = false;
									GameHandler.Instance.menuType = GameHandler.BuildTypes.BUILDING;
									SerializedSingleton<InterfaceHandler>.Instance.ActivateCanvas(true);
									// From here on, each task type is its own if rather than an
									// else-if, and each re-reads GetDialogue(). An uncaught
									// exception in any branch leaves OnGUI before the later checks
									// and before DialogueDequeue; the try blocks in some branches
									// keep those running.
									if (GetDialogue().taskType == 9)
									{
										// Task type 9 points the building arrow just as control
										// returns to building mode.
										SerializedSingleton<InterfaceHandler>.Instance.SetArrowBuilding();
									}
									if (GetDialogue().taskType == 17)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(0);
									}
									// Antonio order success: the plot choice is set to COMPLETE.
									// Then every item whose name contains "merchant" and has no
									// owner is taken out of GameHandler.items, while owned
									// merchant items stay.
									if (GetDialogue().taskType == 23)//Antonio
									{
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "AntonioOrder", PlotStatus.COMPLETE);
										// Matches are gathered first and removed in a second loop
										// because removing from a List inside its own foreach
										// throws InvalidOperationException.
										List<Item> remove = new List<Item>();
										foreach (Item i in GameHandler.Instance.items)
										{
											if (i.name.Contains("merchant") && i.owner == null)
											{
												remove.Add(i);
											}
										}
										foreach (Item i in remove)
										{
											GameHandler.Instance.items.Remove(i);
										}
									}
									// The same cleanup as 23, but the order is marked FAILED and
									// the merchant tagged campaignmerchant is told Displeased
									// after the items are removed.
									if (GetDialogue().taskType == 231)
									{
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "AntonioOrder", PlotStatus.FAILED);
										List<Item> remove = new List<Item>();
										foreach (Item i in GameHandler.Instance.items)
										{
											if (i.name.Contains("merchant") && i.owner == null)
											{
												remove.Add(i);
											}
										}
										foreach (Item i in remove)
										{
											GameHandler.Instance.items.Remove(i);
										}
										GameObject.FindGameObjectWithTag("campaignmerchant").GetComponent<NPCScript>().Displeased();
									}
									// 531 and 532 only count toward quests 54 and 55 when HasMine
									// or HasMineSet already holds; otherwise the line has no
									// effect.
									if (GetDialogue().taskType == 531 && GameHandler.Instance.HasMine())
									{
										SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(54, 1);
									}
									if (GetDialogue().taskType == 532 && GameHandler.Instance.HasMineSet())
									{
										SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(55, 1);
									}
									// Quests 4 and 5 are added and then incremented at once when
									// their condition already holds: fewer smiths than
									// workersCount, or every room built. Example: 2 smiths with
									// workersCount 3 increments at once; 3 smiths with rooms
									// unfinished leaves it at the start.
									if (GetDialogue().taskType == 24)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(4);
										if (GameHandler.Instance.smiths.Count < GameHandler.Instance.workersCount || GameHandler.Instance.AllRoomsBuilt())
										{
											SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(4, 1);
										}
									}
									if (GetDialogue().taskType == 25)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(5);
										if (GameHandler.Instance.smiths.Count < GameHandler.Instance.workersCount || GameHandler.Instance.AllRoomsBuilt())
										{
											SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(5, 1);
										}
									}
									// Quest 6 is incremented at once when a workbench exists or
									// all rooms are built; quest 7 only checks for workbenches, so
									// building every room doesn't advance it.
									if (GetDialogue().taskType == 26)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(6);
										if (GameHandler.Instance.workbenchesCount > 0 || GameHandler.Instance.AllRoomsBuilt())
										{
											SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(6, 1);
										}
									}
									if (GetDialogue().taskType == 27)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(7);
										if (GameHandler.Instance.workbenchesCount > 0)
										{
											SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(7, 1);
										}
									}
									if (GetDialogue().taskType == 28)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(8);
									}
									if (GetDialogue().taskType == 29)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(9);
									}
									// Schedules event 3 for later today at Timer+300 while that
									// stays below 3000, otherwise for tomorrow at 300. Timer is
									// floored before the add. Example: Timer 2100.6 gives today at
									// 2400; Timer 2800 gives tomorrow at 300.
									if (GetDialogue().taskType == 30)
									{
										if (SerializedSingleton<DayNightHandler>.Instance.Timer < 2700)
										{
											SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer) + 300, 3, ""));
										}
										else
										{
											SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, 300, 3, ""));
										}
									}
									// Each named worker that exists is moved to x 31 for scene id
									// 1. Find returns null for a name not on the team, and the
									// catch absorbs the exception from calling on it, so the other
									// two still move.
									if (GetDialogue().taskType == 31)
									{
										try
										{
											GameHandler.Instance.smiths.Find(x => x.name == "YiqOrDjXqcQKRNBS").SetMovingForMovie(new Vector2(31, -2.26f), 1);
										}
										catch (Exception)
										{
										}
										try
										{
											GameHandler.Instance.smiths.Find(x => x.name == "ZcTQBsgVyiIjBraF").SetMovingForMovie(new Vector2(31, -2.26f), 1);
										}
										catch (Exception)
										{
										}
										try
										{
											GameHandler.Instance.smiths.Find(x => x.name == "HqDjcDFcaSKgbTRN").SetMovingForMovie(new Vector2(31, -2.26f), 1);
										}
										catch (Exception)
										{
										}
										// After the three moves, the object tagged midget is
										// turned back with SetReturning(0).
										GameObject.FindGameObjectWithTag("midget").GetComponent<MidgetScript>().SetReturning(0);
									}
									if (GetDialogue().taskType == 32)
									{
										// Task type 32 adds 80 through MoneyAdder, not through
										// ResourcesAdder as most coin rewards here do.
										GameHandler.Instance.MoneyAdder(80);
									}
									if (GetDialogue().taskType == 33)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(11);
									}
									if (GetDialogue().taskType == 34)
									{
										SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(11, 1);
										GameObject.FindGameObjectWithTag("headman").GetComponent<MidgetScript>().SetReturning(0);
									}
									if (GetDialogue().taskType == 35)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(13);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(14);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(15);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(16);
									}
									// Event 6 is scheduled for the next day at time 150, whatever
									// the current time is.
									if (GetDialogue().taskType == 36)
									{
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, 150, 6, ""));
									}
									if (GetDialogue().taskType == 37)
									{
										// 37, 41 and 43 each turn back the tagged character
										// already present before spawning bandits, spawning the
										// bandit leader or adding the next quest.
										GameObject.FindGameObjectWithTag("headman").GetComponent<MidgetScript>().SetReturning(0);
										SerializedSingleton<SpawnHandler>.Instance.SpawnBandits();
									}
									if (GetDialogue().taskType == 39)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(18);
									}
									if (GetDialogue().taskType == 40)
									{
										// Spawns headman 4 with 31 and 16 as its position
										// arguments; the same (31, 16) pair is used for the other
										// spawns on that side later in this table.
										SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(4, 31, 16);
									}
									if (GetDialogue().taskType == 41)
									{
										GameObject.FindGameObjectWithTag("headman").GetComponent<MidgetScript>().SetReturning(0);
										SerializedSingleton<SpawnHandler>.Instance.SpawnBanditLeader();
									}
									if (GetDialogue().taskType == 42)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(21);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(22);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(23);
									}
									if (GetDialogue().taskType == 43)
									{
										GameObject.FindGameObjectWithTag("banditambassador").GetComponent<MidgetScript>().SetReturning(0);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(24);
									}
									if (GetDialogue().taskType == 44)
									{
										FindCharacter("headman", 6).SetReturning(0);
									}
									// Opens the campaign merchant's complex menu with its
									// itemsFolder. If the lookup gives null, the member access
									// throws and the catch only logs, so the menu stays closed.
									if (GetDialogue().taskType == 45)
									{
										NPCScript campmerchant = FindCharacter("campaignmerchant");
										try
										{
											GameHandler.Instance.LoadComplexMenu(campmerchant, campmerchant.itemsFolder);
										}
										catch
										{
											Debug.Log("Can't find campaignmerchant on scene!");
										}
									}
									if (GetDialogue().taskType == 46)
									{
										SerializedSingleton<EventHandler>.Instance.StartEvent(5, false);
									}
									// 47, 471, 472 and 48 all close the baron order on headman 7
									// but differ in outcome. 47 gives 84 coins and +5 fame; 471
									// gives the same coins, +10 fame, the DadInstruments item and
									// the best achievement; 472 completes it with -10 fame and the
									// worst achievement; 48 fails it with -20.
									if (GetDialogue().taskType == 47)
									{
										FindCharacter("headman", 7).SetReturning(0);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "BaronOrder", PlotStatus.COMPLETE);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 84);
										Singleton<FactionScript>.Instance.AddFame("Baron", 5);
									}
									if (GetDialogue().taskType == 471)
									{
										FindCharacter("headman", 7).SetReturning(0);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "BaronOrder", PlotStatus.COMPLETE);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 84);
										Singleton<FactionScript>.Instance.AddFame("Baron", 10);
										Singleton<GameHandler>.Instance.AddItem("DadInstruments");
										Singleton<GameHandler>.Instance.GiveAchievement("Swords_order_best");
									}
									if (GetDialogue().taskType == 472)
									{
										FindCharacter("headman", 7).SetReturning(0);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "BaronOrder", PlotStatus.COMPLETE);
										Singleton<FactionScript>.Instance.AddFame("Baron", -10);
										Singleton<GameHandler>.Instance.GiveAchievement("Swords_order_worst");
									}
									if (GetDialogue().taskType == 48)
									{
										FindCharacter("headman", 7).SetReturning(0);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "BaronOrder", PlotStatus.FAILED);
										Singleton<FactionScript>.Instance.AddFame("Baron", -20);
										Singleton<GameHandler>.Instance.GiveAchievement("Swords_order_worst");
									}
									// 49 and 50 swap headman 8 for 9 or 10 and schedule event 7 or
									// 8 for today at Timer+500. The floor is taken after the add:
									// Timer 1234.6 gives 1734.
									if (GetDialogue().taskType == 49)
									{
										FindCharacter("headman", 8).SetReturning(0);
										SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(9, -24f, -8.5f);
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer + 500), 7, ""));
									}
									if (GetDialogue().taskType == 50)
									{
										FindCharacter("headman", 8).SetReturning(0);
										SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(10, -24f, -8.5f);
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer + 500), 8, ""));
									}
									// 51 and 52 mirror each other. If the other side's refusal
									// dialogue has been shown, this side's forced acceptance loads
									// instead of starting this side's event (6 or 7).
									if (GetDialogue().taskType == 51)
									{
										if (IsDialogueShown("Dialogues/Chapter1/MonthomeryRefuse"))
										{
											LoadDialogue("Dialogues/Chapter1/DelakurAcceptForced");
										}
										else
										{
											SerializedSingleton<EventHandler>.Instance.StartEvent(6, false);
										}
									}
									if (GetDialogue().taskType == 52)
									{
										if (IsDialogueShown("Dialogues/Chapter1/DelakurRefuse"))
										{
											LoadDialogue("Dialogues/Chapter1/MonthomeryAcceptForced");
										}
										else
										{
											SerializedSingleton<EventHandler>.Instance.StartEvent(7, false);
										}
									}
									// 53 and 54 decline the French or English order: -25 fame,
									// DECLINED in slot 0, the headman (9 or 10) turned back and a
									// declined journal page added.
									if (GetDialogue().taskType == 53)
									{
										Singleton<FactionScript>.Instance.AddFame("France", -25);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "FrenchOrder", PlotStatus.DECLINED);
										FindCharacter("headman", 9).SetReturning(0);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("FrenchDeclinedChapterOne");
									}
									if (GetDialogue().taskType == 54)
									{
										Singleton<FactionScript>.Instance.AddFame("England", -25);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "EnglishOrder", PlotStatus.DECLINED);
										FindCharacter("headman", 10).SetReturning(0);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("EnglishDeclinedChapterOne");
									}
									// Accepting France when either English quest (205 or 206)
									// already exists fails both of them and records the "Instead"
									// page; otherwise the plain accepted page is used. Quests 203
									// and 204 are added either way. 56 is the same with the sides
									// swapped.
									if (GetDialogue().taskType == 55)
									{
										FindCharacter("headman", 9).SetReturning(0);
										if (SerializedSingleton<QuestsHandler>.Instance.QuestExists(205) || SerializedSingleton<QuestsHandler>.Instance.QuestExists(206))
										{
											SerializedSingleton<QuestsHandler>.Instance.FailQuest(205, true);
											SerializedSingleton<QuestsHandler>.Instance.FailQuest(206, true);
											SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("FrenchAcceptedInsteadChapterOne");
										}
										else
										{
											SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("FrenchAcceptedChapterOne");
										}
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(203);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(204);
									}
									if (GetDialogue().taskType == 56)
									{
										FindCharacter("headman", 10).SetReturning(0);
										if (SerializedSingleton<QuestsHandler>.Instance.QuestExists(203) || SerializedSingleton<QuestsHandler>.Instance.QuestExists(204))
										{
											SerializedSingleton<QuestsHandler>.Instance.FailQuest(203, true);
											SerializedSingleton<QuestsHandler>.Instance.FailQuest(204, true);
											SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("EnglishAcceptedInsteadChapterOne");
										}
										else
										{
											SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("EnglishAcceptedChapterOne");
										}
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(205);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(206);
									}
									// Failure pages replace whichever accepted page was added:
									// both the plain and the Instead variant are removed before
									// the failure page is added. Fame -30 and plot FAILED go with
									// it.
									if (GetDialogue().taskType == 57)
									{
										Singleton<FactionScript>.Instance.AddFame("France", -30);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "FrenchOrder", PlotStatus.FAILED);
										SerializedSingleton<QuestsHandler>.Instance.RemoveCompletePage("FrenchAcceptedChapterOne");
										SerializedSingleton<QuestsHandler>.Instance.RemoveCompletePage("FrenchAcceptedInsteadChapterOne");
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("FrenchFailureChapterOne");
										FindCharacter("headman", 11).SetReturning(0);
									}
									if (GetDialogue().taskType == 58)
									{
										Singleton<FactionScript>.Instance.AddFame("England", -30);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "EnglishOrder", PlotStatus.FAILED);
										SerializedSingleton<QuestsHandler>.Instance.RemoveCompletePage("EnglishAcceptedChapterOne");
										SerializedSingleton<QuestsHandler>.Instance.RemoveCompletePage("EnglishAcceptedInsteadChapterOne");
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("EnglishFailureChapterOne");
										FindCharacter("headman", 12).SetReturning(0);
									}
									// Success pays 50 coins and +20 fame, replaces the accepted
									// pages with a completed page, and turns back headman 13. 60
									// is the English version with the calls in a different order.
									if (GetDialogue().taskType == 59)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 50);
										Singleton<FactionScript>.Instance.AddFame("France", 20);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "FrenchOrder", PlotStatus.COMPLETE);
										SerializedSingleton<QuestsHandler>.Instance.RemoveCompletePage("FrenchAcceptedChapterOne");
										SerializedSingleton<QuestsHandler>.Instance.RemoveCompletePage("FrenchAcceptedInsteadChapterOne");
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("FrenchCompletedChapterOne");
										FindCharacter("headman", 13).SetReturning(0);
									}
									if (GetDialogue().taskType == 60)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 50);
										Singleton<FactionScript>.Instance.AddFame("England", 20);
										SerializedSingleton<QuestsHandler>.Instance.RemoveCompletePage("EnglishAcceptedChapterOne");
										SerializedSingleton<QuestsHandler>.Instance.RemoveCompletePage("EnglishAcceptedInsteadChapterOne");
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("EnglishCompletedChapterOne");
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "EnglishOrder", PlotStatus.COMPLETE);
										FindCharacter("headman", 14).SetReturning(0);
									}
									// The event starts here, while the menu is already closed by
									// the code at the top of this branch.
									if (GetDialogue().taskType == 61)
									{	// Here is the Lost Baggage Event
										SerializedSingleton<EventHandler>.Instance.StartEvent(8);
									}
									// 62 accepts the bandit order by adding quests 207 and 208; 63
									// declines it with -25 fame. Both load BanditMonty when
									// HasSmith matches the name given.
									if (GetDialogue().taskType == 62)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(207);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(208);
										FindCharacter("headman", 15).SetReturning(0);
										if (GameHandler.Instance.HasSmith("ZcTQBsgVyiIjBraF"))
										{
											LoadDialogue("Dialogues/Chapter1/BanditMonty");
										}
									}
									if (GetDialogue().taskType == 63)
									{
										Singleton<FactionScript>.Instance.AddFame("Bandits", -25);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "BanditsOrder", PlotStatus.DECLINED);
										FindCharacter("headman", 15).SetReturning(0);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("BanditsDeclinedChapterOne");
										if (GameHandler.Instance.HasSmith("ZcTQBsgVyiIjBraF"))
										{
											LoadDialogue("Dialogues/Chapter1/BanditMonty");
										}
									}
									// Completing the bandit order pays 100 coins, +20 Bandits fame
									// and -10 each for England and France.
									if (GetDialogue().taskType == 64)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 100);
										Singleton<FactionScript>.Instance.AddFame("Bandits", 20);
										Singleton<FactionScript>.Instance.AddFame("England", -10);
										Singleton<FactionScript>.Instance.AddFame("France", -10);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "BanditsOrder", PlotStatus.COMPLETE);
										FindCharacter("headman", 16).SetReturning(0);
									}
									if (GetDialogue().taskType == 65)
									{
										Singleton<FactionScript>.Instance.AddFame("Bandits", -30);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "BanditsOrder", PlotStatus.FAILED);
										FindCharacter("headman", 17).SetReturning(0);
									}
									// 66 and 67 are mirrored endings. Each adds a victory page,
									// adds a defeat page for the other side only if that side's
									// order is FAILED, loads a leaving dialogue when the named
									// worker is present, and starts event 31 or 27 with true.
									if (GetDialogue().taskType == 66)
									{
										FindCharacter("headman", 18).SetReturning(0);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("VictoryFrance");
										if (SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "EnglishOrder") == PlotStatus.FAILED)
										{
											SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("DefeatEngland");
										}
										if (GameHandler.Instance.HasSmith("HqDjcDFcaSKgbTRN"))
										{
											LoadDialogue("Dialogues/Chapter1/StoneLeft");
										}
										SerializedSingleton<EventHandler>.Instance.StartEvent(31, true);
									}
									if (GetDialogue().taskType == 67)
									{
										FindCharacter("headman", 19).SetReturning(0);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("VictoryEngland");
										if (SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "FrenchOrder") == PlotStatus.FAILED)
										{
											SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("DefeatFrance");
										}
										if (GameHandler.Instance.HasSmith("YiqOrDjXqcQKRNBS"))
										{
											LoadDialogue("Dialogues/Chapter1/TherysLeft");
										}
										SerializedSingleton<EventHandler>.Instance.StartEvent(27, true);
									}
									// 68 and 69 fire one named worker with true and store "None"
									// under a run-scoped key. RunID 3 gives the key
									// "3_FairWorker"; with no RunID saved, the default 0 gives
									// "0_FairWorker".
									if (GetDialogue().taskType == 68)
									{
										GameHandler.Instance.smiths.Find(x => x.name == "HqDjcDFcaSKgbTRN").Fired(true);
										PlayerPrefs.SetString(PlayerPrefs.GetInt("RunID", 0) + "_FairWorker", "None");
										SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(true);
									}
									if (GetDialogue().taskType == 69)
									{
										GameHandler.Instance.smiths.Find(x => x.name == "YiqOrDjXqcQKRNBS").Fired(true);
										PlayerPrefs.SetString(PlayerPrefs.GetInt("RunID", 0) + "_FairWorker", "None");
										SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(true);
									}
									if (GetDialogue().taskType == 70)
									{
										SerializedSingleton<EventHandler>.Instance.StartEvent(9);
									}
									// 71 and 72 differ only in the fame amount, +10 or +5. The
									// headman is found before AddFame and turned back after it.
									if (GetDialogue().taskType == 71)
									{
										MidgetScript headman2 = FindCharacter("headman", 20);
										Singleton<FactionScript>.Instance.AddFame("Finley", 10);
										headman2.SetReturning(0);
									}
									if (GetDialogue().taskType == 72)
									{
										MidgetScript headman2 = FindCharacter("headman", 20);
										Singleton<FactionScript>.Instance.AddFame("Finley", 5);
										headman2.SetReturning(0);
									}
									// 73 declines the Finley order: -10 fame, DECLINED in slot 0
									// and a declined page. 74 is the failure with -30.
									if (GetDialogue().taskType == 73)
									{
										FindCharacter("headman", 20).SetReturning(0);
										Singleton<FactionScript>.Instance.AddFame("Finley", -10);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "FinleyOrder", PlotStatus.DECLINED);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("FinleyOrderDeclinedChapterOne");
									}
									if (GetDialogue().taskType == 74)//Finley
									{
										FindCharacter("headman", 21).SetReturning(0);
										Singleton<FactionScript>.Instance.AddFame("Finley", -30);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "FinleyOrder", PlotStatus.FAILED);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("FinleyOrderFailChapterOne");
									}
									if (GetDialogue().taskType == 75)//Olivia
									{
										SerializedSingleton<EventHandler>.Instance.StartEvent(10);
									}
									// 76 declines the Olivia order with -10 fame and a page; 78
									// only turns headman 22 back and changes nothing else.
									if (GetDialogue().taskType == 76)
									{
										FindCharacter("headman", 22).SetReturning(0);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "OliviaOrder", PlotStatus.DECLINED);
										Singleton<FactionScript>.Instance.AddFame("Olivia", -10);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("OliviaOrderDeclinedChapterOne");
									}
									// 77 completes the Olivia order at half: +5 Olivia, -10
									// Finley, the FinleyOrder page removed, a half page added and
									// the Olivia_half achievement given.
									if (GetDialogue().taskType == 77)//Olivia
									{
										FindCharacter("headman", 22).SetReturning(0);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "OliviaOrder", PlotStatus.COMPLETE);
										Singleton<FactionScript>.Instance.AddFame("Olivia", 5);
										Singleton<FactionScript>.Instance.AddFame("Finley", -10);
										SerializedSingleton<QuestsHandler>.Instance.RemoveCompletePage("FinleyOrder");
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("OliviaOrderHalfChapterOne");
										Singleton<GameHandler>.Instance.GiveAchievement("Olivia_half");
									}
									if (GetDialogue().taskType == 78)//Olivia
									{
										FindCharacter("headman", 22).SetReturning(0);
									}
									// 79 completes with +10; 791 fails with -30, using headman 23
									// rather than 24.
									if (GetDialogue().taskType == 79)//Olivia
									{
										FindCharacter("headman", 24).SetReturning(0);
										Singleton<FactionScript>.Instance.AddFame("Olivia", 10);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "OliviaOrder", PlotStatus.COMPLETE);
									}
									if (GetDialogue().taskType == 791)//Olivia
									{
										FindCharacter("headman", 23).SetReturning(0);
										Singleton<FactionScript>.Instance.AddFame("Olivia", -30);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "OliviaOrder", PlotStatus.FAILED);
									}
									// 80 and 81 both complete FinleyOrder for 230 coins. The page
									// chosen depends on whether OliviaOrder is also COMPLETE: if
									// so, the Half variant is added.
									if (GetDialogue().taskType == 80)
									{
										FindCharacter("headman", 25).SetReturning(0);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "FinleyOrder", PlotStatus.COMPLETE);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 230);
										if (SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "OliviaOrder") == PlotStatus.COMPLETE)
										{
											SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("FinleyOrderHalfSuccessChapterOne");
										}
										else
										{
											SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("FinleyOrderSuccessChapterOne");
										}
									}
									if (GetDialogue().taskType == 81)
									{
										FindCharacter("headman", 25).SetReturning(0);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "FinleyOrder", PlotStatus.COMPLETE);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 230);
										if (SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "OliviaOrder") == PlotStatus.COMPLETE)
										{
											SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("FinleyOrderHalfAverageChapterOne");
										}
										else
										{
											SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("FinleyOrderAverageChapterOne");
										}
									}
									if (GetDialogue().taskType == 83)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(216);
									}
									// Adds the JeanBook page and starts event 24 as headman 27
									// leaves.
									if (GetDialogue().taskType == 84)
									{
										FindCharacter("headman", 27).SetReturning(0);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("JeanBookChapterOne");
										SerializedSingleton<EventHandler>.Instance.StartEvent(24);
									}
									// From here fame changes use GetFaction(name).AddFame(amount,
									// 100) as well as AddFame(name, amount). Every GetFaction call
									// in this table passes 100 as the second argument.
									if (GetDialogue().taskType == 85)
									{
										//Here comes quest from faction
										Singleton<FactionScript>.Instance.GetFaction("Baron").AddFame(5, 100);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "BaronOrderEngrave", PlotStatus.COMPLETE);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 15);
										FindCharacter("headman", 28).SetReturning(0);
									}
									// 86 fails the engrave order with -15 baron fame and no coins.
									if (GetDialogue().taskType == 86)
									{
										Singleton<FactionScript>.Instance.GetFaction("Baron").AddFame(-15, 100);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "BaronOrderEngrave", PlotStatus.FAILED);
										FindCharacter("headman", 29).SetReturning(0);
									}
									if (GetDialogue().taskType == 87)
									{
										SerializedSingleton<EventHandler>.Instance.StartEvent(11);
									}
									// 88 to 93 cover the earrings order. 89 and 90 add quest 219
									// or 221, 92 marks IDEAL for 70 coins and +10, 93 marks
									// COMPLETE for 70 coins and +5.
									if (GetDialogue().taskType == 88)
									{
										Singleton<FactionScript>.Instance.GetFaction("Olivia").AddFame(-5, 100);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "OliviaOrderEarrings", PlotStatus.DECLINED);
										FindCharacter("headman", 30).SetReturning(0);
									}
									if (GetDialogue().taskType == 89)
									{
										FindCharacter("headman", 30).SetReturning(0);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(219);
									}
									if (GetDialogue().taskType == 90)
									{
										FindCharacter("headman", 30).SetReturning(0);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(221);
									}
									if (GetDialogue().taskType == 91)
									{
										Singleton<FactionScript>.Instance.GetFaction("Olivia").AddFame(-15, 100);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "OliviaOrderEarrings", PlotStatus.FAILED);
										FindCharacter("headman", 31).SetReturning(0);
									}
									if (GetDialogue().taskType == 92)
									{
										Singleton<FactionScript>.Instance.GetFaction("Olivia").AddFame(10, 100);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 70);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "OliviaOrderEarrings", PlotStatus.IDEAL);
										FindCharacter("headman", 32).SetReturning(0);
									}
									if (GetDialogue().taskType == 93)
									{
										Singleton<FactionScript>.Instance.GetFaction("Olivia").AddFame(5, 100);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 70);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(0, "OliviaOrderEarrings", PlotStatus.COMPLETE);
										FindCharacter("headman", 33).SetReturning(0);
									}
									// 95 starts the first fair's baron scene only when a worker
									// exists. Headmen 34, 35 and 36 move to 17, 15.4 and 13.9
									// (6.75 in the second fair) and take types 39, 37 and 38, and
									// the UI is turned back on.
									if (GetDialogue().taskType == 95)
									{
										MidgetScript totalBaron;
										if (SerializedSingleton<SpawnHandler>.Instance.HasNoWorker())
										{
											LoadDialogue("Dialogues/Chapter1Fair/BaronFirstNoApprentice");
										}
										else
										{
											// FindCharacter results are used directly for all
											// three headmen, so 34, 35 and 36 must all be present
											// when this line plays.
											totalBaron = FindCharacter("headman", 34);
											totalBaron.GetComponent<FairSpeaker>().StartSpeaking();
											totalBaron.SetMoving(17f);
											totalBaron.SetType(39);
											totalBaron = FindCharacter("headman", 35);
											totalBaron.SetMoving(15.40f);
											totalBaron.SetType(37);
											totalBaron = FindCharacter("headman", 36);
											if (GameHandler.Instance.IsSecondFair())
											{
												totalBaron.SetMoving(6.75f);
											}
											else
											{
												totalBaron.SetMoving(13.9f);
											}
											totalBaron.SetType(38);
											SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(true);
										}
									}
									// 950 applies only in the second fair. When neither third
									// order (monks, witches) is positive, a "Fine" dialogue chosen
									// by the current faction loads instead of the scene; otherwise
									// the setup matches 95.
									if (GetDialogue().taskType == 950)
									{
										if (GameHandler.Instance.IsSecondFair() && !SerializedSingleton<PlotHandler>.Instance.PositiveChoice(1, "MonksThirdOrder") && !SerializedSingleton<PlotHandler>.Instance.PositiveChoice(1, "WitchesThirdOrder"))
										{
											if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.CHURCH)
											{
												LoadDialogue("Dialogues/Chapter2Fair/BaronFirstChurchFine");
											}
											else
											{
												LoadDialogue("Dialogues/Chapter2Fair/BaronFirstWitchesFine");
											}
										}
										else
										{
											MidgetScript totalBaron = FindCharacter("headman", 34);
											totalBaron.GetComponent<FairSpeaker>().StartSpeaking();
											totalBaron.SetMoving(17f);
											totalBaron.SetType(39);
											totalBaron = FindCharacter("headman", 35);
											totalBaron.SetMoving(15.40f);
											totalBaron.SetType(37);
											totalBaron = FindCharacter("headman", 36);
											if (GameHandler.Instance.IsSecondFair())
											{
												totalBaron.SetMoving(6.75f);
											}
											else
											{
												totalBaron.SetMoving(13.9f);
											}
											totalBaron.SetType(38);
											FindObjectsOfType<FairSpeaker>();
											SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(true);
										}
									}
									// 951 picks the baron's first dialogue by faction; any faction
									// other than WITCHES gets the church version.
									if (GetDialogue().taskType == 951)
									{
										if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.WITCHES)
										{
											LoadDialogue("Dialogues/Chapter2Fair/BaronFirstWitches");
										}
										else
										{
											LoadDialogue("Dialogues/Chapter2Fair/BaronFirstChurch");
										}
									}
									// 952 checks the no-worker case first, then the same
									// third-order test as 950. The scene starts only when a third
									// order is positive, and always with the second-fair x of
									// 6.75.
									if (GetDialogue().taskType == 952)
									{
										if (SerializedSingleton<SpawnHandler>.Instance.HasNoWorker())
										{
											LoadDialogue("Dialogues/Chapter2Fair/BaronNoApprentice");
										}
										else if (!SerializedSingleton<PlotHandler>.Instance.PositiveChoice(1, "MonksThirdOrder") && !SerializedSingleton<PlotHandler>.Instance.PositiveChoice(1, "WitchesThirdOrder"))
										{
											if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.CHURCH)
											{
												LoadDialogue("Dialogues/Chapter2Fair/BaronFirstChurchFine");
											}
											else
											{
												LoadDialogue("Dialogues/Chapter2Fair/BaronFirstWitchesFine");
											}
										}
										else
										{
											MidgetScript totalBaron = FindCharacter("headman", 34);
											totalBaron.GetComponent<FairSpeaker>().StartSpeaking();
											totalBaron.SetMoving(17f);
											totalBaron.SetType(39);
											totalBaron = FindCharacter("headman", 35);
											totalBaron.SetMoving(15.40f);
											totalBaron.SetType(37);
											totalBaron = FindCharacter("headman", 36);
											totalBaron.SetMoving(6.75f);
											totalBaron.SetType(38);
											SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(true);
										}
									}
									// 953 runs no checks: it always applies -5 fair points with
									// true as the fourth argument and then starts the same scene.
									if (GetDialogue().taskType == 953)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, -5, 100, true);
										MidgetScript totalBaron = FindCharacter("headman", 34);
										totalBaron.GetComponent<FairSpeaker>().StartSpeaking();
										totalBaron.SetMoving(17f);
										totalBaron.SetType(39);
										totalBaron = FindCharacter("headman", 35);
										totalBaron.SetMoving(15.40f);
										totalBaron.SetType(37);
										totalBaron = FindCharacter("headman", 36);
										totalBaron.SetMoving(6.75f);
										totalBaron.SetType(38);
										FindObjectsOfType<FairSpeaker>();
										SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(true);
									}
									// 96 opens fair order 0. In the second fair with tentLevel 1
									// or less, the refuse dialogue plays once; on a later pass,
									// once it has been shown, headman 510 is retyped to 520 and
									// moved on. A higher tent, or the first fair, starts event 0.
									if (GetDialogue().taskType == 96)
									{
										if (GameHandler.Instance.IsSecondFair())
										{
											if (GameHandler.Instance.tentLevel <= 1)
											{
												if (!DialogueManager.Instance.IsDialogueShown("Dialogues/Chapter2Fair/Orders/1/OrderRefuse"))
												{
													DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/1/OrderRefuse");
												}
												else
												{
													SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(true);
													MidgetScript headman = FindCharacter("headman", 510);
													headman.SetType(520);
													headman.SetMoving(9.8f);
												}
											}
											else
											{
												SerializedSingleton<EventHandler>.Instance.StartEvent(0);
											}
										}
										else
										{
											SerializedSingleton<EventHandler>.Instance.StartEvent(0);
										}
									}
									// 97 to 102 finish fair order 0 with FinishEvent(false, 0) and
									// award fair points by outcome, with different amounts per
									// fair. For example, 97 gives 1 point in the second fair and 2
									// in the first.
									if (GetDialogue().taskType == 97)
									{
										SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 0);
										if (GameHandler.Instance.IsSecondFair())
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 1, 100);
											MidgetScript headman = FindCharacter("headman", 510);
											headman.SetType(520);
											headman.SetMoving(9.8f);
										}
										else
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 2, 100);
											// In the first fair, headman 39 is retyped to 34 and
											// sent to x 4 with the JeanLure path until that
											// dialogue has been shown. After that, headman 51
											// becomes 52 and moves to 9.8.
											if (!IsDialogueShown("Dialogues/Chapter1Fair/JeanLure"))
											{
												MidgetScript headman = FindCharacter("headman", 39);
												headman.SetType(34);
												headman.SetMoving(4f, "Dialogues/Chapter1Fair/JeanLure");
											}
											else
											{
												MidgetScript headman = FindCharacter("headman", 51);
												headman.SetType(52);
												headman.SetMoving(9.8f);
											}
										}
									}
									if (GetDialogue().taskType == 98)
									{
										SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 0);
										if (GameHandler.Instance.IsSecondFair())
										{
											MidgetScript headman = FindCharacter("headman", 510);
											headman.SetType(520);
											headman.SetMoving(9.8f);
										}
										else
										{
											if (!IsDialogueShown("Dialogues/Chapter1Fair/JeanLure"))
											{
												MidgetScript headman = FindCharacter("headman", 39);
												headman.SetType(34);
												headman.SetMoving(4f, "Dialogues/Chapter1Fair/JeanLure");
											}
											else
											{
												MidgetScript headman = FindCharacter("headman", 51);
												headman.SetType(52);
												headman.SetMoving(9.8f);
											}
										}
									}
									// 99 and 101 send the customer away with SetReturning(0)
									// instead of moving it on. 99 gives 7 points in the second
									// fair and 5 in the first; 101 gives 7 in both.
									if (GetDialogue().taskType == 99)
									{
										SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 0);
										if (GameHandler.Instance.IsSecondFair())
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 7, 100);
											MidgetScript headman = FindCharacter("headman", 510);
											headman.SetType(520);
											headman.SetReturning(0);
										}
										else
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 5, 100);
											MidgetScript headman = FindCharacter("headman", 51);
											headman.SetType(52);
											headman.SetReturning(0);
										}
									}
									if (GetDialogue().taskType == 100)
									{
										SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 0);
										if (GameHandler.Instance.IsSecondFair())
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 4, 100);
											MidgetScript headman = FindCharacter("headman", 510);
											headman.SetType(520);
											headman.SetMoving(9.8f);
										}
										else
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 3, 100);
											if (!IsDialogueShown("Dialogues/Chapter1Fair/JeanLure"))
											{
												MidgetScript headman = FindCharacter("headman", 39);
												headman.SetType(34);
												headman.SetMoving(4f, "Dialogues/Chapter1Fair/JeanLure");
											}
											else
											{
												MidgetScript headman = FindCharacter("headman", 51);
												headman.SetType(52);
												headman.SetMoving(9.8f);
											}
										}
									}
									if (GetDialogue().taskType == 101)
									{
										SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 0);
										if (GameHandler.Instance.IsSecondFair())
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 7, 100);
											FindCharacter("headman", 510).SetReturning(0);
										}
										else
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 7, 100);
											FindCharacter("headman", 51).SetReturning(0);
										}
									}
									// 102 gives no points in the second fair and moves 510 on,
									// while in the first fair it gives 4 points and turns 51 back.
									if (GetDialogue().taskType == 102)
									{
										SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 0);
										if (GameHandler.Instance.IsSecondFair())
										{
											MidgetScript headman = FindCharacter("headman", 510);
											headman.SetType(520);
											headman.SetMoving(9.8f);
										}
										else
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 4, 100);
											FindCharacter("headman", 51).SetReturning(0);
										}
									}
									// 103 mirrors 96 for order 1: the refuse dialogue is under
									// Orders/2, the headman is 530 retyped to 540, and the event
									// number is 1.
									if (GetDialogue().taskType == 103)
									{
										if (GameHandler.Instance.IsSecondFair())
										{
											if (GameHandler.Instance.tentLevel <= 1)
											{
												if (!DialogueManager.Instance.IsDialogueShown("Dialogues/Chapter2Fair/Orders/2/OrderRefuse"))
												{
													DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/2/OrderRefuse");
												}
												else
												{
													SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(true);
													MidgetScript headman = FindCharacter("headman", 530);
													headman.SetType(540);
													headman.SetMoving(9.8f);
												}
											}
											else
											{
												SerializedSingleton<EventHandler>.Instance.StartEvent(1);
											}
										}
										else
										{
											SerializedSingleton<EventHandler>.Instance.StartEvent(1);
										}
									}
									// 104 to 109 close order 1 with FinishEvent(false, 1). The
									// first fair uses headman 53 and the second uses 530.
									if (GetDialogue().taskType == 104)
									{
										SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 1);
										if (GameHandler.Instance.IsSecondFair())
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 4, 100);
											FindCharacter("headman", 530).SetReturning(0);
										}
										else
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 6, 100);
											FindCharacter("headman", 53).SetReturning(0);
										}
									}
									if (GetDialogue().taskType == 105)
									{
										SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 1);
										if (GameHandler.Instance.IsSecondFair())
										{
											MidgetScript headman = FindCharacter("headman", 530);
											headman.SetType(540);
											headman.SetMoving(9.8f);
										}
										else
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 2, 100);
											FindCharacter("headman", 53).SetReturning(0);
										}
									}
									if (GetDialogue().taskType == 106)
									{
										SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 1);
										if (GameHandler.Instance.IsSecondFair())
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 7, 100);
											FindCharacter("headman", 530).SetReturning(0);
										}
										else
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 7, 100);
											FindCharacter("headman", 53).SetReturning(0);
										}
									}
									if (GetDialogue().taskType == 107)
									{
										SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 1);
										if (GameHandler.Instance.IsSecondFair())
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 4, 100);
											FindCharacter("headman", 530).SetReturning(0);
										}
										else
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 4, 100);
											FindCharacter("headman", 53).SetReturning(0);
										}
									}
									if (GetDialogue().taskType == 108)
									{
										SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 1);
										if (GameHandler.Instance.IsSecondFair())
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 4, 100);
											FindCharacter("headman", 530).SetReturning(0);
										}
										else
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 5, 100);
											// Headman 53 is looked up before the branch but used
											// only when JeanLure has already been shown; otherwise
											// headman 39 takes the JeanLure route.
											MidgetScript headman = FindCharacter("headman", 53);
											if (!IsDialogueShown("Dialogues/Chapter1Fair/JeanLure"))
											{
												MidgetScript headman2 = FindCharacter("headman", 39);
												headman2.SetType(34);
												headman2.SetMoving(4f, "Dialogues/Chapter1Fair/JeanLure");
											}
											else
											{
												headman.SetType(54);
												headman.SetMoving(9.8f);
											}
										}
									}
									if (GetDialogue().taskType == 109)
									{
										SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 1);
										if (GameHandler.Instance.IsSecondFair())
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 1, 100);
											MidgetScript headman = FindCharacter("headman", 530);
											headman.SetType(540);
											headman.SetMoving(9.8f);
										}
										else
										{
											MidgetScript headman = FindCharacter("headman", 53);
											if (!IsDialogueShown("Dialogues/Chapter1Fair/JeanLure"))
											{
												MidgetScript headman2 = FindCharacter("headman", 39);
												headman2.SetType(34);
												headman2.SetMoving(4f, "Dialogues/Chapter1Fair/JeanLure");
											}
											else
											{
												headman.SetType(54);
												headman.SetMoving(9.8f);
											}
										}
									}
									// 110 starts order event 2; 111 to 116 finish it, using
									// headman 55 in the first fair and 550 in the second.
									if (GetDialogue().taskType == 110)
									{
										SerializedSingleton<EventHandler>.Instance.StartEvent(2);
									}
									if (GetDialogue().taskType == 111)
									{
										SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 2);
										if (GameHandler.Instance.IsSecondFair())
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 4, 100);
											FindCharacter("headman", 550).SetReturning(0);
										}
										else
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 5, 100);
											FindCharacter("headman", 55).SetReturning(0);
										}
									}
									if (GetDialogue().taskType == 112)
									{
										SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 2);
										if (GameHandler.Instance.IsSecondFair())
										{
											MidgetScript headman = FindCharacter("headman", 550);
											headman.SetType(560);
											headman.SetMoving(9.8f);
										}
										else
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 1, 100);
											MidgetScript headman = FindCharacter("headman", 55);
											if (!IsDialogueShown("Dialogues/Chapter1Fair/JeanLure"))
											{
												MidgetScript headman2 = FindCharacter("headman", 39);
												headman2.SetType(34);
												headman2.SetMoving(4f, "Dialogues/Chapter1Fair/JeanLure");
											}
											else
											{
												headman.SetType(56);
												headman.SetMoving(9.8f);
											}
										}
									}
									if (GetDialogue().taskType == 113)
									{
										SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 2);
										if (GameHandler.Instance.IsSecondFair())
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 7, 100);
											FindCharacter("headman", 550).SetReturning(0);
										}
										else
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 5, 100);
											FindCharacter("headman", 55).SetReturning(0);
										}
									}
									if (GetDialogue().taskType == 114)
									{
										SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 2);
										if (GameHandler.Instance.IsSecondFair())
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 4, 100);
											FindCharacter("headman", 550).SetReturning(0);
										}
										else
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 3, 100);
											MidgetScript headman = FindCharacter("headman", 55);
											if (!IsDialogueShown("Dialogues/Chapter1Fair/JeanLure"))
											{
												MidgetScript headman2 = FindCharacter("headman", 39);
												headman2.SetType(34);
												headman2.SetMoving(4f, "Dialogues/Chapter1Fair/JeanLure");
											}
											else
											{
												headman.SetType(56);
												headman.SetMoving(9.8f);
											}
										}
									}
									if (GetDialogue().taskType == 115)
									{
										SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 2);
										if (GameHandler.Instance.IsSecondFair())
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 7, 100);
											FindCharacter("headman", 550).SetReturning(0);
										}
										else
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 7, 100);
											FindCharacter("headman", 55).SetReturning(0);
										}
									}
									if (GetDialogue().taskType == 116)
									{
										SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 2);
										if (GameHandler.Instance.IsSecondFair())
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 2, 100);
											MidgetScript headman = FindCharacter("headman", 550);
											headman.SetType(560);
											headman.SetMoving(9.8f);
										}
										else
										{
											SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 4, 100);
											MidgetScript headman = FindCharacter("headman", 55);
											if (!IsDialogueShown("Dialogues/Chapter1Fair/JeanLure"))
											{
												MidgetScript headman2 = FindCharacter("headman", 39);
												headman2.SetType(34);
												headman2.SetMoving(4f, "Dialogues/Chapter1Fair/JeanLure");
											}
											else
											{
												headman.SetType(56);
												headman.SetMoving(9.8f);
											}
										}
									}
									// 117 and 118 hide the UI and load a Finley or Olivia result
									// dialogue chosen by plot slot: 1 with FinleyOrder or
									// OliviaNecklace in the second fair, 0 with FinleyOrder or
									// OliviaOrderEarrings in the first.
									if (GetDialogue().taskType == 117)
									{
										SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(false);
										if (GameHandler.Instance.IsSecondFair())
										{
											if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(1, "FinleyOrder"))
											{
												LoadDialogue("Dialogues/Chapter2Fair/FinleyGood");
											}
											else
											{
												LoadDialogue("Dialogues/Chapter2Fair/FinleyBad");
											}
										}
										else
										{
											if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FinleyOrder"))
											{
												LoadDialogue("Dialogues/Chapter1Fair/FinleyGood");
											}
											else
											{
												LoadDialogue("Dialogues/Chapter1Fair/FinleyBad");
											}
										}
									}
									if (GetDialogue().taskType == 118)
									{
										SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(false);
										FindCharacter("headman", 57).SetReturning(0);
										if (GameHandler.Instance.IsSecondFair())
										{
											if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(1, "OliviaNecklace"))
											{
												LoadDialogue("Dialogues/Chapter2Fair/OliviaGood");
											}
											else
											{
												LoadDialogue("Dialogues/Chapter2Fair/OliviaBad");
											}
										}
										else
										{
											if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "OliviaOrderEarrings"))
											{
												LoadDialogue("Dialogues/Chapter1Fair/OliviaGood");
											}
											else
											{
												LoadDialogue("Dialogues/Chapter1Fair/OliviaBad");
											}
										}
									}
									// 122 and 123 each fix the Olivia half of the result (good for
									// 122, bad for 123) and choose the Finley half from
									// FinleyOrder in slot 0.
									if (GetDialogue().taskType == 122)
									{
										SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(false);
										if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FinleyOrder"))
										{
											LoadDialogue("Dialogues/Chapter1Fair/OliviaGoodFinleyGood");
										}
										else
										{
											LoadDialogue("Dialogues/Chapter1Fair/OliviaGoodFinleyBad");
										}
									}
									if (GetDialogue().taskType == 123)
									{
										SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(false);
										if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FinleyOrder"))
										{
											LoadDialogue("Dialogues/Chapter1Fair/OliviaBadFinleyGood");
										}
										else
										{
											LoadDialogue("Dialogues/Chapter1Fair/OliviaBadFinleyBad");
										}
									}
									// 124 turns back headman 58 and calls FinishFair with the slot
									// for this fair, 1 or 0.
									if (GetDialogue().taskType == 124)
									{
										FindCharacter("headman", 58).SetReturning(0);
										if (GameHandler.Instance.IsSecondFair())
										{
											SerializedSingleton<PlotHandler>.Instance.FinishFair(1);
										}
										else
										{
											SerializedSingleton<PlotHandler>.Instance.FinishFair(0);
										}
									}
									// 126 restarts only the baron part of the scene: headman 34
									// becomes 39, speaks and moves to 17.
									if (GetDialogue().taskType == 126)
									{
										MidgetScript headman = FindCharacter("headman", 34);
										headman.SetType(39);
										headman.GetComponent<FairSpeaker>().StartSpeaking();
										headman.SetMoving(17f);
									}
									// 127 in the second fair finishes the chapter. In the first
									// fair it sets Fromfair to 1, halves a positive Faircoins with
									// integer division or replaces any other value with -100, and
									// writes both before SampleScene loads. Examples: 75 becomes
									// 37, 0 becomes -100, -20 becomes -100.
									if (GetDialogue().taskType == 127)
									{
										if (GameHandler.Instance.IsSecondFair())
										{
											SerializedSingleton<InterfaceHandler>.Instance.FinishChapter();
										}
										else
										{
											GameHandler.Instance.menuOpen = false;
											PlayerPrefs.SetInt("Fromfair", 1);
											int coins = PlayerPrefs.GetInt("Faircoins", 0);
											if (coins > 0)
											{
												coins /= 2;
											}
											else
											{
												coins = -100;//food shortage
											}
											PlayerPrefs.SetInt("Faircoins", coins);
											SceneManager.LoadScene("SampleScene");
										}
									}
									// Schedules event 101 200 units from now and rolls into the
									// next day past 3000. Timer 2950.8 floors to 2950, plus 200 is
									// 3150, giving Days + 1 at time 150; Timer 1000 gives today at
									// 1200.
									if (GetDialogue().taskType == 1001)
									{
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + (Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer) + 200) / 3000, (Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer) + 200) % 3000, 101, ""));
										SetReturning("headman", 105);
									}
									if (GetDialogue().taskType == 1002)
									{
										SetReturning("headman", 101);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(101);
									}
									// 1003 and 1006 are mirrored rewards for two factions: 100
									// money, +10 fame with 100 as the second argument, refugees
									// removed, and event 103 set for the same time tomorrow.
									if (GetDialogue().taskType == 1003)
									{
										Singleton<GameHandler>.Instance.MoneyAdder(100);
										Singleton<FactionScript>.Instance.GetFaction("kauLGoCKNiSaMfGa").AddFame(10, 100);
										SerializedSingleton<EventHandler>.Instance.RemoveRefugees();
										SetReturning("headman", 103);
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 103, ""));
									}
									if (GetDialogue().taskType == 1004)
									{
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + (Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer) + 200) / 3000, (Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer) + 200) % 3000, 102, ""));
										SetReturning("headman", 105);
									}
									if (GetDialogue().taskType == 1005)
									{
										SetReturning("headman", 102);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(104);
									}
									if (GetDialogue().taskType == 1006)
									{
										Singleton<GameHandler>.Instance.MoneyAdder(100);
										Singleton<FactionScript>.Instance.GetFaction("ScIfNVnnDSKwgkpm").AddFame(10, 100);
										SetReturning("headman", 104);
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 103, ""));
										SerializedSingleton<EventHandler>.Instance.RemoveRefugees();
									}
									// 1007 passes 10 and 0 to RemoveLimitedFame for both factions,
									// then schedules event 104 for tomorrow and 107 for seven days
									// out, both at the current floored Timer.
									if (GetDialogue().taskType == 1007)
									{
										Singleton<FactionScript>.Instance.GetFaction("kauLGoCKNiSaMfGa").RemoveLimitedFame(10, 0);
										Singleton<FactionScript>.Instance.GetFaction("ScIfNVnnDSKwgkpm").RemoveLimitedFame(10, 0);
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 104, ""));
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 7, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 107, ""));
										SetReturning("headman", 105);
									}
									// 1008 and 1009 both turn smoke on, and 1009 also schedules
									// event 106 for tomorrow; 1010 turns smoke off.
									if (GetDialogue().taskType == 1008)
									{
										SetReturning("headman", 106);
										SerializedSingleton<EventHandler>.Instance.SwitchSmokeState(true);
									}
									if (GetDialogue().taskType == 1009)
									{
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 106, ""));
										SetReturning("headman", 106);
										SerializedSingleton<EventHandler>.Instance.SwitchSmokeState(true);
									}
									if (GetDialogue().taskType == 1010)
									{
										SerializedSingleton<EventHandler>.Instance.SwitchSmokeState(false);
										SetReturning("headman", 107);
									}
									// Sets SpawnHandler.onlyPeasants to true; no branch in this
									// table sets it back to false.
									if (GetDialogue().taskType == 1011)
									{
										SerializedSingleton<SpawnHandler>.Instance.onlyPeasants = true;
										SetReturning("headman", 105);
									}
									if (GetDialogue().taskType == 1012)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(107);
										SetReturning("headman", 108);
									}
									if (GetDialogue().taskType == 1013)
									{
										Singleton<GameHandler>.Instance.MoneyAdder(100);
										SetReturning("headman", 109);
									}
									if (GetDialogue().taskType == 1014)
									{
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true);
										SetReturning("headman", 110);
									}
									// Random.Range(2, 5) with ints returns 2, 3 or 4, so event 109
									// lands two to four days later at the current floored Timer.
									if (GetDialogue().taskType == 1015)
									{
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + UnityEngine.Random.Range(2, 5), Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 109, ""));
										SetReturning("headman", 111);
										SetReturning("headman", 120);
									}
									// 1016, 1018 and 1025 charge money through MoneySpent (30, 15
									// and 50) before scheduling their follow-up events 110, 111
									// and 116.
									if (GetDialogue().taskType == 1016)
									{
										Singleton<GameHandler>.Instance.MoneySpent(30);
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 110, ""));
										SetReturning("headman", 111);
									}
									if (GetDialogue().taskType == 1017)
									{
										SerializedSingleton<EventHandler>.Instance.FinishEvent(false);
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + UnityEngine.Random.Range(2, 5), Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 115, ""));
										SetReturning("headman", 114);
										SetReturning("headman", 115);
									}
									if (GetDialogue().taskType == 1018)
									{
										Singleton<GameHandler>.Instance.MoneySpent(15);
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + (Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer) + 200) / 3000, (Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer) + 200) % 3000, 111, ""));
										SetReturning("headman", 111);
									}
									if (GetDialogue().taskType == 1019)
									{
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 2, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 112, ""));
									}
									if (GetDialogue().taskType == 1020)
									{
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + (Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer) + 200) / 3000, (Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer) + 200) % 3000, 113, ""));
										SetReturning("headman", 111);
									}
									// 1021 adds quest 108 and gives 20 ORE and 30 WOOD through
									// AddExtraResources rather than AddResources.
									if (GetDialogue().taskType == 1021)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(108);
										SetReturning("headman", 117);
										SerializedSingleton<ResourcesAdder>.Instance.AddExtraResources(ResourcesType.ORE, 20);
										SerializedSingleton<ResourcesAdder>.Instance.AddExtraResources(ResourcesType.WOOD, 30);
									}
									if (GetDialogue().taskType == 1022)
									{
										Singleton<GameHandler>.Instance.MoneyAdder(100);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(false);
										SetReturning("headman", 118);
									}
									// 1023 scales goods prices by 0.95 (a price of 100 becomes
									// 95), finishes the event and schedules 115 two to four days
									// out.
									if (GetDialogue().taskType == 1023)
									{
										Singleton<GameHandler>.Instance.ChangeGoodsPrices(0.95f);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(false);
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + UnityEngine.Random.Range(2, 5), Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 115, ""));
										SetReturning("headman", 119);
									}
									if (GetDialogue().taskType == 1024)
									{
										Singleton<GameHandler>.Instance.MoneyAdder(30);
										SetReturning("headman", 116);
									}
									if (GetDialogue().taskType == 1025)
									{
										Singleton<GameHandler>.Instance.MoneySpent(50);
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 116, ""));
										SetReturning("headman", 120);
									}
									if (GetDialogue().taskType == 1026)
									{
										SerializedSingleton<EventHandler>.Instance.FinishEvent(false);
										SetReturning("headman", 112);
									}
									if (GetDialogue().taskType == 1027)
									{
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 118, ""));
									}
									if (GetDialogue().taskType == 1028)
									{
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + (Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer) + 200) / 3000, (Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer) + 200) % 3000, 119, ""));
									}
									if (GetDialogue().taskType == 1029)
									{
										SetReturning("headman", 121);
									}
									// Confirms the pending order NPC with 2 and then clears
									// orderNPC, so a later pass can't confirm the same order
									// again.
									if (GetDialogue().taskType == 1999 && orderNPC != null)
									{
										Singleton<GameHandler>.Instance.OrderConfirmation(orderNPC, 2);
										orderNPC = null;
									}
									// 2000 to 2010 serve two flows. In the father tutorial they
									// add the early quests and show tips; otherwise they add other
									// quest numbers and turn back headmen.
									if (GetDialogue().taskType == 2000)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(0);
										if (GameHandler.Instance.IsFatherTutorial())
										{
											SerializedSingleton<TutorialHandler>.Instance.ShowTip(TutorialType.LEFTCLICK);
										}
									}
									if (GetDialogue().taskType == 2001)
									{
										if (GameHandler.Instance.IsFatherTutorial())
										{
											// In the father tutorial, 2001 stops the chosen worker
											// with false and spawns at once; outside it, 2001 adds
											// quest 1.
											GameHandler.Instance.chosenSmith.StopWorking(false);
											SerializedSingleton<SpawnHandler>.Instance.SpawnImmediately(false);
										}
										else
										{
											SerializedSingleton<QuestsHandler>.Instance.AddQuest(1);
										}
									}
									if (GetDialogue().taskType == 2002)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(1);
									}
									if (GetDialogue().taskType == 2003)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(2);
									}
									if (GetDialogue().taskType == 20001)
									{
										LoadDialogue("Dialogues/Christmas/StartingDialogueIngots");
									}
									if (GetDialogue().taskType == 20002)
									{
										// 2002 opens the first SignScript found in the scene and
										// spawns headman 0 at x -24.
										FindObjectOfType<SignScript>().Open();
										SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(0, -24, -8.5f);
									}
									if (GetDialogue().taskType == 20003)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(3);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(4);
									}
									if (GetDialogue().taskType == 2004)
									{
										if (GameHandler.Instance.IsFatherTutorial())
										{
											SerializedSingleton<QuestsHandler>.Instance.AddQuest(1);
											SerializedSingleton<TutorialHandler>.Instance.ShowTip(TutorialType.RIGHTCLICK);
										}
										else
										{
											SerializedSingleton<QuestsHandler>.Instance.AddQuest(5);
											SetReturning("headman", 1);
										}
									}
									if (GetDialogue().taskType == 2005)
									{
										if (GameHandler.Instance.IsFatherTutorial())
										{
											SerializedSingleton<TutorialHandler>.Instance.ShowTip(TutorialType.MARKET);
											SerializedSingleton<QuestsHandler>.Instance.AddQuest(2);
											// Sets tutorial back to true after the unconditional
											// false at the top of this branch, so the father
											// tutorial stays in tutorial mode past this line.
											GameHandler.Instance.tutorial = true;
										}
										else
										{
											SerializedSingleton<QuestsHandler>.Instance.AddQuest(6);
										}
									}
									if (GetDialogue().taskType == 2006)
									{
										if (GameHandler.Instance.IsFatherTutorial())
										{
											SerializedSingleton<TutorialHandler>.Instance.ClearTips(TutorialType.NONE);
											SerializedSingleton<QuestsHandler>.Instance.AddQuest(3);
										}
										else
										{
											SerializedSingleton<EventHandler>.Instance.StartEvent(0);
										}
									}
									if (GetDialogue().taskType == 2007)
									{
										if (GameHandler.Instance.IsFatherTutorial())
										{
											SerializedSingleton<QuestsHandler>.Instance.AddQuest(4);
										}
										else
										{
											SetReturning("headman", 3);
											SerializedSingleton<QuestsHandler>.Instance.AddQuest(7);
										}
									}
									if (GetDialogue().taskType == 2008)
									{
										if (GameHandler.Instance.IsFatherTutorial())
										{
											SerializedSingleton<TutorialHandler>.Instance.ShowTip(TutorialType.CONSTRUCTION);
											SerializedSingleton<QuestsHandler>.Instance.AddQuest(5);
										}
										else
										{
											SetReturning("headman", 3);
											SerializedSingleton<QuestsHandler>.Instance.AddQuest(8);
										}
									}
									if (GetDialogue().taskType == 2009)
									{
										if (GameHandler.Instance.IsFatherTutorial())
										{
											SerializedSingleton<TutorialHandler>.Instance.ShowTip(TutorialType.FURNITURE);
											SerializedSingleton<QuestsHandler>.Instance.AddQuest(6);
											SerializedSingleton<QuestsHandler>.Instance.AddQuest(7);
											SerializedSingleton<QuestsHandler>.Instance.AddQuest(8);
										}
										else
										{
											SetReturning("headman", 3);
											SerializedSingleton<QuestsHandler>.Instance.AddQuest(9);
										}

									}
									// In the father tutorial, 2010 ends the tutorial; otherwise it
									// turns back headmen 6 and 8 and adds quest 16.
									if (GetDialogue().taskType == 2010)
									{
										if (GameHandler.Instance.IsFatherTutorial())
										{
											SerializedSingleton<InterfaceHandler>.Instance.FinishFatherTutorial();
										}
										else
										{
											SetReturning("headman", 6);
											SetReturning("headman", 8);
											SerializedSingleton<QuestsHandler>.Instance.AddQuest(16);
										}
									}
									// Many of 2011 to 2029 follow one pattern: turn back one
									// headman and add quest 16.
									if (GetDialogue().taskType == 2011)
									{
										SetReturning("headman", 7);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(16);
									}
									// 2012 deals the first worker damage of hp - 1, with true, and
									// adds ILL. With hp 10, the damage passed is 9.
									if (GetDialogue().taskType == 2012)
									{
										SetReturning("headman", 4);
										GameHandler.Instance.smiths[0].GetDamage(GameHandler.Instance.smiths[0].hp - 1, true);
										GameHandler.Instance.smiths[0].AddModifier(ModifiersType.ILL);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(16);
									}
									if (GetDialogue().taskType == 20012)
									{
										SetReturning("headman", 5);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(16);
									}
									if (GetDialogue().taskType == 2013)
									{
										SerializedSingleton<EventHandler>.Instance.StartEvent(1);
									}
									if (GetDialogue().taskType == 2014)
									{
										SetReturning("headman", 10);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(10);
									}
									if (GetDialogue().taskType == 2015)
									{
										SetReturning("headman", 10);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(11);
									}
									if (GetDialogue().taskType == 2016)
									{
										SetReturning("headman", 10);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(12);
									}
									if (GetDialogue().taskType == 2017)
									{
										SetReturning("headman", 11);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(16);
									}
									if (GetDialogue().taskType == 2018)
									{
										SetReturning("headman", 12);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(16);
									}
									if (GetDialogue().taskType == 2019)
									{
										SetReturning("headman", 13);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(16);
									}
									if (GetDialogue().taskType == 2020)
									{
										SetReturning("headman", 14);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(16);
									}
									if (GetDialogue().taskType == 2021)
									{
										SerializedSingleton<EventHandler>.Instance.StartEvent(2);
									}
									if (GetDialogue().taskType == 2022)
									{
										SetReturning("headman", 15);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(13);
									}
									if (GetDialogue().taskType == 2023)
									{
										SetReturning("headman", 15);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(14);
									}
									if (GetDialogue().taskType == 2024)
									{
										SetReturning("headman", 15);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(15);
									}
									if (GetDialogue().taskType == 2025)
									{
										SetReturning("headman", 17);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(16);
									}
									if (GetDialogue().taskType == 2028)
									{
										SetReturning("headman", 20);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(16);
									}
									if (GetDialogue().taskType == 2029)
									{
										SetReturning("headman", 21);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(16);
									}
									// 200031 ends the demo.
									if (GetDialogue().taskType == 200031)
									{
										SerializedSingleton<InterfaceHandler>.Instance.FinishDemo();
									}
									// 5000 to 5002 act on the order NPC named on the line. The
									// journal page name is its itemsFolder plus a suffix (Order,
									// OrderDeclined or OrderFailed), so an itemsFolder of "X"
									// gives "XOrder". Only the page call sits inside try; the
									// finish or decline call after it is outside.
									if (GetDialogue().taskType == 5000)//ConfirmedTasks
									{
										try
										{
											SerializedSingleton<QuestsHandler>.Instance.AddCompletePage(GameHandler.Instance.FindOrderNPC(GetDialogue().orderNPC).itemsFolder + "Order");
										}
										catch
										{
										}
										GameHandler.Instance.FindOrderNPC(GetDialogue().orderNPC).FinishComplex();
									}
									if (GetDialogue().taskType == 5001)//DeclinedTasks
									{
										try
										{
											SerializedSingleton<QuestsHandler>.Instance.AddCompletePage(GameHandler.Instance.FindOrderNPC(GetDialogue().orderNPC).itemsFolder + "OrderDeclined");
										}
										catch
										{
										}
										GameHandler.Instance.FindOrderNPC(GetDialogue().orderNPC).DeclineComplex();
									}
									// An orderNPC of "Death" is handled apart from the others and
									// ends with Death(true) instead of declining an order.
									if (GetDialogue().taskType == 5002)//ConfirmedTasksToConflict
									{
										if (GetDialogue().orderNPC == "Death")
										{
											SerializedSingleton<InterfaceHandler>.Instance.Death(true);
										}
										else
										{
											try
											{
												SerializedSingleton<QuestsHandler>.Instance.AddCompletePage(GameHandler.Instance.FindOrderNPC(GetDialogue().orderNPC).itemsFolder + "OrderFailed");
											}
											catch
											{
											}
											GameHandler.Instance.FindOrderNPC(GetDialogue().orderNPC).DeclineComplex();
											// Failing a confirmed order costs 4 REKNOWN on top of
											// the decline.
											SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.REKNOWN, -4);
										}
									}
									if (GetDialogue().taskType == 5003)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(112);
									}
									// 5004 and 5005 act on whichever of headmen 122, 123 and 124
									// are present, each tied to one faction: -10 fame on refusal,
									// +5 when the paper is accepted. More than one can apply in
									// the same pass.
									if (GetDialogue().taskType == 5004)//FrenchBlockaderChoiceRefuse
									{
										if (FindCharacter("headman", 122) != null)
										{
											Singleton<FactionScript>.Instance.AddFame("France", -10);
											SetReturning("headman", 122);
										}
										if (FindCharacter("headman", 123) != null)
										{
											Singleton<FactionScript>.Instance.AddFame("England", -10);
											SetReturning("headman", 123);
										}
										if (FindCharacter("headman", 124) != null)
										{
											Singleton<FactionScript>.Instance.AddFame("Bandits", -10);
											SetReturning("headman", 124);
										}
									}
									if (GetDialogue().taskType == 5005)//FrenchBlockaderChoiceAcceptPaper
									{
										if (FindCharacter("headman", 122) != null)
										{
											Singleton<FactionScript>.Instance.AddFame("France", 5);
											SetReturning("headman", 122);
										}
										if (FindCharacter("headman", 123) != null)
										{
											Singleton<FactionScript>.Instance.AddFame("England", 5);
											SetReturning("headman", 123);
										}
										if (FindCharacter("headman", 124) != null)
										{
											Singleton<FactionScript>.Instance.AddFame("Bandits", 5);
											SetReturning("headman", 124);
										}
									}
									// From 5006 to 5039, the headman is retyped to a result number
									// and then turned back under that new number, so SetType must
									// come first. For example, 125 becomes 1250 and SetReturning
									// then looks up 1250.
									if (GetDialogue().taskType == 5006)//LawerRefuseLost
									{
										FindCharacter("headman", 125).SetType(1250);
										SetReturning("headman", 1250);
										// Losing the case costs 50 coins.
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, -50);
									}
									if (GetDialogue().taskType == 5007)//LawerRefuse
									{
										FindCharacter("headman", 125).SetType(1251);
										SetReturning("headman", 1251);
									}
									if (GetDialogue().taskType == 5008)//LawerConvinceYes
									{
										Singleton<FactionScript>.Instance.AddFame("France", 5);
										FindCharacter("headman", 126).SetType(1260);
										SetReturning("headman", 1260);
									}
									if (GetDialogue().taskType == 5009)//LawerConvinceNo
									{
										Singleton<FactionScript>.Instance.AddFame("France", -5);
										FindCharacter("headman", 126).SetType(1261);
										SetReturning("headman", 1261);
									}
									if (GetDialogue().taskType == 5010)
									{SerializedSingleton<QuestsHandler>.Instance.AddQuest(113);}

									if (GetDialogue().taskType == 5011)
									{
										Singleton<FactionScript>.Instance.AddFame("France", -10);
										FindCharacter("headman", 126).SetType(1262);
										SetReturning("headman", 1262);
									}
									if (GetDialogue().taskType == 5012)
									{
										Singleton<FactionScript>.Instance.AddFame("England", 5);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(false);
										SerializedSingleton<EventHandler>.Instance.StartEvent(22);
									}
									// 50121 to 50123 close event 22. The first two also cost 50 or
									// 150 coins and schedule event 122 or 123 for tomorrow at 500.
									if (GetDialogue().taskType == 50121)
									{
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, 500, 122, ""));
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, -50);
										FindCharacter("headman", 127).SetType(1270);
										SetReturning("headman", 1270);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 22);
									}
									if (GetDialogue().taskType == 50122)
									{
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, 500, 123, ""));
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, -150);
										FindCharacter("headman", 127).SetType(1270);
										SetReturning("headman", 1270);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 22);
									}
									if (GetDialogue().taskType == 50123)
									{
										FindCharacter("headman", 127).SetType(1270);
										SetReturning("headman", 1270);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 22);
									}
									// 50124 to 50127 settle the contest bet. Wins pay 500 or 150
									// coins, and each removes its result dialogue by path through
									// RemoveDialogue.
									if (GetDialogue().taskType == 50124)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 500);
										SetReturning("headman", 136);
										RemoveDialogue("Dialogues/Modifiers/ContestBet/AcceptBigWin");
									}
									if (GetDialogue().taskType == 50125)
									{
										SetReturning("headman", 136);
										RemoveDialogue("Dialogues/Modifiers/ContestBet/AcceptBigLose");
									}
									if (GetDialogue().taskType == 50126)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 150);
										SetReturning("headman", 135);
										RemoveDialogue("Dialogues/Modifiers/ContestBet/AcceptWin");
									}
									if (GetDialogue().taskType == 50127)
									{
										SetReturning("headman", 135);
										RemoveDialogue("Dialogues/Modifiers/ContestBet/AcceptLose");
									}
									if (GetDialogue().taskType == 5013)
									{
										Singleton<FactionScript>.Instance.AddFame("England", -5);
										FindCharacter("headman", 127).SetType(1271);
										SetReturning("headman", 1271);
									}
									if (GetDialogue().taskType == 5014)
									{SerializedSingleton<QuestsHandler>.Instance.AddQuest(114); }	
									
									if (GetDialogue().taskType == 5015)
									{
										Singleton<FactionScript>.Instance.AddFame("England", -10);
										FindCharacter("headman", 127).SetType(1272);
										SetReturning("headman", 1272);
									}
									if (GetDialogue().taskType == 5016)
									{
										FindCharacter("headman", 128).SetType(1280);
										SetReturning("headman", 1280);
									}
									if (GetDialogue().taskType == 5017)
									{
										FindCharacter("headman", 128).SetType(1281);
										SetReturning("headman", 1281);
									}
									if (GetDialogue().taskType == 5018)
									{SerializedSingleton<QuestsHandler>.Instance.AddQuest(115);}

									if (GetDialogue().taskType == 5019)
									{
										FindCharacter("headman", 128).SetType(1282);
										SetReturning("headman", 1282);
									}
									if (GetDialogue().taskType == 5020)
									{
										FindCharacter("headman", 129).SetType(1290);
										SetReturning("headman", 1290);
									}
									if (GetDialogue().taskType == 5021)
									{
										FindCharacter("headman", 129).SetType(1291);
										SetReturning("headman", 1291);
									}
									if (GetDialogue().taskType == 5022)
									{SerializedSingleton<QuestsHandler>.Instance.AddQuest(116);}
									
									if (GetDialogue().taskType == 5023)
									{
										FindCharacter("headman", 129).SetType(1292);
										SetReturning("headman", 1292);
									}
									// 5024 pays 100 coins at -5 fame with both England and France.
									if (GetDialogue().taskType == 5024)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 100);
										Singleton<FactionScript>.Instance.AddFame("England", -5);
										Singleton<FactionScript>.Instance.AddFame("France", -5);
										FindCharacter("headman", 130).SetType(1300);
										SetReturning("headman", 1300);
									}
									if (GetDialogue().taskType == 5025)
									{
										FindCharacter("headman", 130).SetType(1301);
										SetReturning("headman", 1301);
									}
									if (GetDialogue().taskType == 5026)
									{SerializedSingleton<QuestsHandler>.Instance.AddQuest(117);}

									
									if (GetDialogue().taskType == 5027)
									{
										FindCharacter("headman", 130).SetType(1302);
										SetReturning("headman", 1302);
									}
									if (GetDialogue().taskType == 5028)
									{
										FindCharacter("headman", 131).SetType(1310);
										SetReturning("headman", 1310);
									}
									if (GetDialogue().taskType == 5029)
									{
										FindCharacter("headman", 131).SetType(1311);
										SetReturning("headman", 1311);
									}
									if (GetDialogue().taskType == 5030)
									{SerializedSingleton<QuestsHandler>.Instance.AddQuest(118);}

									if (GetDialogue().taskType == 5031)
									{
										FindCharacter("headman", 131).SetType(1312);
										SetReturning("headman", 1312);
									}
									if (GetDialogue().taskType == 5032)
									{
										FindCharacter("headman", 132).SetType(1320);
										SetReturning("headman", 1320);
									}
									if (GetDialogue().taskType == 5033)
									{
										FindCharacter("headman", 132).SetType(1321);
										SetReturning("headman", 1321);
									}
									if (GetDialogue().taskType == 5034)
									{SerializedSingleton<QuestsHandler>.Instance.AddQuest(119);}

									if (GetDialogue().taskType == 5035)
									{
										FindCharacter("headman", 132).SetType(1322);
										SetReturning("headman", 1322);
									}
									if (GetDialogue().taskType == 5036)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 25);
										FindCharacter("headman", 133).SetType(1330);
										SetReturning("headman", 1330);
									}
									if (GetDialogue().taskType == 5037)
									{
										FindCharacter("headman", 133).SetType(1331);
										SetReturning("headman", 1331);
									}
									if (GetDialogue().taskType == 5038)
									{SerializedSingleton<QuestsHandler>.Instance.AddQuest(120);}
									
									if (GetDialogue().taskType == 5039)
									{
										FindCharacter("headman", 133).SetType(1332);
										SetReturning("headman", 1332);
									}
									// 5040 gives 3 FOOD and turns back headman 134.
									if (GetDialogue().taskType == 5040)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.FOOD, 3);
										SetReturning("headman", 134);
									}
									if (GetDialogue().taskType == 5041)
									{SerializedSingleton<QuestsHandler>.Instance.AddQuest(121);}

									
									if (GetDialogue().taskType == 5042)
									{SerializedSingleton<QuestsHandler>.Instance.AddQuest(122);}

									
									if (GetDialogue().taskType == 5043)
									{SerializedSingleton<QuestsHandler>.Instance.AddQuest(123);}

									// 5044 to 5046 each pay 50 coins and set which event, 124, 125
									// or 126, happens tomorrow at 500; 5050 only turns back
									// headman 137.
									if (GetDialogue().taskType == 5044)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 50);
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, 500, 124, ""));
										SetReturning("headman", 137);
									}
									if (GetDialogue().taskType == 5045)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 50);
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, 500, 125, ""));
										SetReturning("headman", 137);
									}
									if (GetDialogue().taskType == 5046)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 50);
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, 500, 126, ""));
										SetReturning("headman", 137);
									}
									if (GetDialogue().taskType == 5047)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.FOOD, 1);
										RemoveDialogue("Dialogues/Modifiers/Hunt/ResultRabbit");
										SetReturning("headman", 138);
									}
									if (GetDialogue().taskType == 5048)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.FOOD, 3);
										RemoveDialogue("Dialogues/Modifiers/Hunt/ResultDuck");
										SetReturning("headman", 139);
									}
									if (GetDialogue().taskType == 5049)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.FOOD, 5);
										RemoveDialogue("Dialogues/Modifiers/Hunt/ResultBoar");
										SetReturning("headman", 140);
									}
									if (GetDialogue().taskType == 5050)
									{
										SetReturning("headman", 137);
									}
									// 5052 retypes 142 to 143 and turns it back under 143,
									// finishing event 25 with true.
									if (GetDialogue().taskType == 5052)
									{
										FindCharacter("headman", 142).SetType(143);
										SetReturning("headman", 143);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 25);
									}
									// 5053 schedules event 127 six days ahead. 5054 schedules 128
									// for later today or tomorrow at 300, using the same 2700
									// cut-off as 30.
									if (GetDialogue().taskType == 5053)
									{
										SetReturning("headman", 142);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 25);
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 6, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 127, ""));
									}
									if (GetDialogue().taskType == 5054)
									{
										SetReturning("headman", 142);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 25);
										if (SerializedSingleton<DayNightHandler>.Instance.Timer < 2700)
										{
											SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer) + 300, 128, ""));
										}
										else
										{
											SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, 300, 128, ""));
										}
									}
									if (GetDialogue().taskType == 5055)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 200);
										SetReturning("headman", 144);
									}
									if (GetDialogue().taskType == 5056)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 100);
										SetReturning("headman", 145);
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 6, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 129, ""));
									}
									if (GetDialogue().taskType == 5057)
									{
										SetReturning("headman", 146);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 26);
									}
									if (GetDialogue().taskType == 5058)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 200);
										SetReturning("headman", 146);
									}
									if (GetDialogue().taskType == 5059)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 100);
										SetReturning("headman", 146);
									}
									if (GetDialogue().taskType == 5060)
									{
										FindCharacter("headman", 147).SetType(148);
										SetReturning("headman", 148);
									}
									if (GetDialogue().taskType == 5061)
									{
										Singleton<FactionScript>.Instance.AddFame("England", -10);
										FindCharacter("headman", 147).SetType(150);
										SetReturning("headman", 150);
									}
									// 5062 pays 300 coins with +15 England and schedules event 134
									// by the 2700 rule. Outside campaign mode it also switches the
									// current faction.
									if (GetDialogue().taskType == 5062)
									{
										Singleton<FactionScript>.Instance.AddFame("England", 15);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 300);
										FindCharacter("headman", 147).SetType(149);
										SetReturning("headman", 149);
										if (SerializedSingleton<DayNightHandler>.Instance.Timer < 2700)
										{
											SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer) + 300, 134, ""));
										}
										else
										{
											SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, 300, 134, ""));
										}
										//Do not change faction in campaign mode
										if (!GameHandler.Instance.campaign)
										{
											Singleton<FactionScript>.Instance.ChangeFaction(Singleton<FactionScript>.Instance.GetFaction("kauLGoCKNiSaMfGa"));
										}
									}
									// 5063 applies -15 Bandits fame and schedules event 131 for
									// later today or tomorrow at 300.
									if (GetDialogue().taskType == 5063)
									{
										Singleton<FactionScript>.Instance.AddFame("Bandits", -15);
										SetReturning("headman", 151);
										if (SerializedSingleton<DayNightHandler>.Instance.Timer < 2700)
										{
											SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer) + 300, 131, ""));
										}
										else
										{
											SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, 300, 131, ""));
										}
									}
									// 5064 finishes event 28, starts 29 with true and invokes an
									// empty decision choice, then schedules 131.
									if (GetDialogue().taskType == 5064)
									{
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 28);
										SerializedSingleton<EventHandler>.Instance.StartEvent(29, true);
										SerializedSingleton<EventHandler>.Instance.InvokeDecisionChoice("");
										if (SerializedSingleton<DayNightHandler>.Instance.Timer < 2700)
										{
											SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer) + 300, 131, ""));
										}
										else
										{
											SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, 300, 131, ""));
										}
									}
									if (GetDialogue().taskType == 5065)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 150);
										SetReturning("headman", 151);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 29);
									}
									if (GetDialogue().taskType == 5066)
									{
										Singleton<FactionScript>.Instance.AddFame("Bandits", -10);
										SetReturning("headman", 151);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 29);
									}
									if (GetDialogue().taskType == 5067)
									{
										SerializedSingleton<EventHandler>.Instance.InvokeDecisionChoice("");
									}
									if (GetDialogue().taskType == 5068)
									{
										Singleton<FactionScript>.Instance.AddFame("England", -20);
										SetReturning("headman", 152);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 30);
									}
									// 5069 pays 300 coins, retypes 152 to 153 and schedules event
									// 132.
									if (GetDialogue().taskType == 5069)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 300);
										FindCharacter("headman", 152).SetType(153);
										SetReturning("headman", 153);
										if (SerializedSingleton<DayNightHandler>.Instance.Timer < 2700)
										{
											SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer) + 300, 132, ""));
										}
										else
										{
											SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, 300, 132, ""));
										}
										// Finishing event 30 is inside try, so an exception there
										// doesn't stop the later checks or DialogueDequeue.
										try
										{
											SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 30);
										}
										catch
										{}
									}
									// 50690 records the refused Hobin order and finishes event 40,
									// also inside try.
									if (GetDialogue().taskType == 50690)
									{
										SetReturning("headman", 152);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("HobinFourthOrderRefused");
										try
										{
											SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 40);
										}
										catch
										{}
									}
									// 5070 pays 300 and retypes 152 to 153. If event 30 is still
									// in process, it schedules 133 and finishes 30; otherwise it
									// gives +10 England and finishes 40.
									if (GetDialogue().taskType == 5070)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 300);
										FindCharacter("headman", 152).SetType(153);
										SetReturning("headman", 153);
										if (SerializedSingleton<EventHandler>.Instance.EventInProcess(30))
										{
											if (SerializedSingleton<DayNightHandler>.Instance.Timer < 2700)
											{
												SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer) + 300, 133, ""));
											}
											else
											{
												SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, 300, 133, ""));
											}
											try
											{
												SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 30);
											}
											catch
											{}
										}
										else
										{
											Singleton<FactionScript>.Instance.AddFame("England", 10);
											try
											{
												SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 40);
											}
											catch
											{}
										}
										
									}
									// 5071 and 5072 are mirrored fame trades between England and
									// Bandits: -25/+15 or +10/-20.
									if (GetDialogue().taskType == 5071)
									{
										Singleton<FactionScript>.Instance.AddFame("England", -25);
										Singleton<FactionScript>.Instance.AddFame("Bandits", 15);
										SetReturning("headman", 154);
									}
									if (GetDialogue().taskType == 5072)
									{
										Singleton<FactionScript>.Instance.AddFame("Bandits", -20);
										Singleton<FactionScript>.Instance.AddFame("England", 10);
										SetReturning("headman", 155);
									}
									if (GetDialogue().taskType == 5073)
									{//Да Жан, ты связался с плохой компанией!
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("JoanFirstOrderThirdTitle");
										SetReturning("headman", 156);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 31);
									}
									if (GetDialogue().taskType == 5074)
									{//Похоже, хозяева мельницы не одобрили твоего помощника.
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("JoanFirstOrderThirdTitle");
										SetReturning("headman", 156);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 31);
									}
									// 5075 records the first title and 80 coins and finishes event
									// 31. Outside campaign mode it switches faction; in campaign
									// mode it schedules event 1341 two days ahead at 300 instead.
									if (GetDialogue().taskType == 5075)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("JoanFirstOrderFirstTitle");
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 80);
										FindCharacter("headman", 156).SetType(157);
										SetReturning("headman", 157);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 31);
										if (!GameHandler.Instance.campaign)
										{
											Singleton<FactionScript>.Instance.ChangeFaction(Singleton<FactionScript>.Instance.GetFaction("ScIfNVnnDSKwgkpm"));
										}
										else
										{
											SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 2, 300, 1341, ""));
										}
									}
									// 5076 always schedules event 135 two days out at the current
									// time, and in campaign mode also 1341 at 300.
									if (GetDialogue().taskType == 5076)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("JoanFirstOrderSecondTitle");
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 20);
										FindCharacter("headman", 156).SetType(157);
										SetReturning("headman", 157);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 31);
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 2, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 135, ""));
										if (GameHandler.Instance.campaign)
										{
											SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 2, 300, 1341, ""));
										}
									}
									// 5077 and 5078 close witch event 32 by reward or refusal;
									// only the reward schedules event 137.
									if (GetDialogue().taskType == 5077)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 50);
										Singleton<FactionScript>.Instance.AddFame("Witches", 10);
										FindCharacter("headman", 158).SetType(159);
										SetReturning("headman", 159);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 32);
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 2, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 137, ""));
									}
									if (GetDialogue().taskType == 5078)
									{
										Singleton<FactionScript>.Instance.AddFame("Witches", -10);
										SetReturning("headman", 158);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 32);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("WitchQuest");
									}
									if (GetDialogue().taskType == 5079)
									{//Первая награда за Радагаст
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 120);
										Singleton<FactionScript>.Instance.AddFame("Witches", 15);
										FindCharacter("headman", 160).SetType(161);
										SetReturning("headman", 161);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 33);
									}
									// 5080 refuses the second witch order, schedules event 136 for
									// tomorrow and adds the page.
									if (GetDialogue().taskType == 5080)
									{
										Singleton<FactionScript>.Instance.AddFame("Witches", -10);
										SetReturning("headman", 160);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 33);
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 136, ""));
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("WitchSecondQuest");
									}
									if (GetDialogue().taskType == 5081)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("JoanSecondOrderThirdTitle");
										SetReturning("headman", 162);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 34);
									}
									if (GetDialogue().taskType == 5082)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("JoanSecondOrderFirstTitle");
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 70);
										FindCharacter("headman", 162).SetType(163);
										SetReturning("headman", 163);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 34);
									}
									if (GetDialogue().taskType == 5083)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("JoanSecondOrderSecondTitle");
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 40);
										FindCharacter("headman", 162).SetType(163);
										SetReturning("headman", 163);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 34);
									}
									// 5084 and 5085 replace the earlier title page with its Final
									// version; only 5084 pays 60 coins.
									if (GetDialogue().taskType == 5084)
									{
										SerializedSingleton<QuestsHandler>.Instance.RemoveCompletePage("JoanSecondOrderSecondTitle");
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("JoanSecondOrderSecondTitleFinal");
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 60);
										SetReturning("headman", 164);
									}
									if (GetDialogue().taskType == 5085)
									{
										SerializedSingleton<QuestsHandler>.Instance.RemoveCompletePage("JoanSecondOrderFirstTitle");
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("JoanSecondOrderFirstTitleFinal");
										SetReturning("headman", 164);
									}
									// 5086 closes monk event 35 with 70 coins and +10 Church, and
									// schedules event 140 two days out.
									if (GetDialogue().taskType == 5086)
									{//Первая награда за монаха!
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 70);
										Singleton<FactionScript>.Instance.AddFame("Church", 10);
										FindCharacter("headman", 165).SetType(166);
										SetReturning("headman", 166);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 35);
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 2, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 140, ""));
									}
									if (GetDialogue().taskType == 5087)
									{
										Singleton<FactionScript>.Instance.AddFame("Church", -10);
										SetReturning("headman", 165);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 35);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("MonkQuest");
									}
									// 5088 wraps Choose on smiths[0] in try, so with an empty
									// smiths list the index exception is absorbed and the headman
									// still leaves.
									if (GetDialogue().taskType == 5088)
									{//Вторая награда за монаха!
										try
										{
											GameHandler.Instance.smiths[0].Choose();
										}
										catch (Exception)
										{
										}
										SetReturning("headman", 167);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 36);
									}
									if (GetDialogue().taskType == 5089)
									{
										GameHandler.Instance.smiths[0].Choose();
										SetReturning("headman", 167);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 36);
									}
									if (GetDialogue().taskType == 5090)
									{
										SetReturning("headman", 167);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 36);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("MonkSecondDecline");
									}
									// 5091 and 5092 both finish 37 and start 38, differing in how
									// headman 168 leaves and in a fame change of +15 or -15.
									if (GetDialogue().taskType == 5091)
									{
										FindCharacter("headman", 168).SetMovingAlarmed(3f);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 37);
										SerializedSingleton<EventHandler>.Instance.StartEvent(38);
										Singleton<FactionScript>.Instance.AddFame("Witches", 15);
									}
									if (GetDialogue().taskType == 5092)
									{
										FindCharacter("headman", 168).SetReturning(40f);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 37);
										SerializedSingleton<EventHandler>.Instance.StartEvent(38);
										Singleton<FactionScript>.Instance.AddFame("Witches", -15);
									}
									if (GetDialogue().taskType == 5093)
									{//Fire monk
										FindCharacter("headman", 169).SetReturning(40f);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 38);
										Singleton<FactionScript>.Instance.AddFame("Church", 15);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("MonkWitchDecline");
									}
									// 5094 retypes 169 to 170 and then moves the headman found
									// under 170 to x 22, with -30 Witches and +15 Church.
									if (GetDialogue().taskType == 5094)
									{//attack witch
										FindCharacter("headman", 168).SetReturning(40f);
										FindCharacter("headman", 169).SetType(170);
										FindCharacter("headman", 170).SetMoving(22f);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 38);
										Singleton<FactionScript>.Instance.AddFame("Witches", -30);
										Singleton<FactionScript>.Instance.AddFame("Church", 15);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("MonkWitchBetrayed");
									}
									// 5095 retypes 169 to 171 and turns it back under 171.
									if (GetDialogue().taskType == 5095)
									{
										FindCharacter("headman", 169).SetType(171);
										FindCharacter("headman", 171).SetReturning(0);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 38);
										Singleton<FactionScript>.Instance.AddFame("Witches", 15);
									}
									if (GetDialogue().taskType == 5096)
									{//Witch beat monk
										FindCharacter("headman", 168).SetReturning(40f);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 200);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("MonkWitchSaved");
									}
									if (GetDialogue().taskType == 5097)
									{//Fire hobbits
										FindCharacter("headman", 172).SetReturning(0);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("HobbitsDecline");
									}
									// 5098 and 5099 move the worker named by drunkWorker to x -31
									// with scene ids 6 or 7. 5098 also calls Choose on the first
									// worker first.
									if (GetDialogue().taskType == 5098)
									{
										GameHandler.Instance.smiths[0].Choose();
										FindCharacter("headman", 172).SetReturning(0);
										GameHandler.Instance.GetSmith(drunkWorker).SetMovingForMovie(new Vector2(-31f, -2.26f), 6);
									}
									if (GetDialogue().taskType == 5099)
									{
										FindCharacter("headman", 172).SetReturning(0);
										GameHandler.Instance.GetSmith(drunkWorker).SetMovingForMovie(new Vector2(-31f, -2.26f), 7);
									}
									// Quest 140 is added with the current grindStonesCount as its
									// second argument.
									if (GetDialogue().taskType == 5100)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(140, GameHandler.Instance.grindStonesCount);
									}
									if (GetDialogue().taskType == 5101)
									{
										FindCharacter("headman", 173).SetReturning(0f);
									}
									if (GetDialogue().taskType == 5102)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(141);
									}
									if (GetDialogue().taskType == 5103)
									{
										FindCharacter("headman", 173).SetType(174);
										FindCharacter("headman", 174).SetReturning(0f);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 90);
									}
									// With woodenItems set, quest 142 is skipped and the finished
									// dialogue loads at once.
									if (GetDialogue().taskType == 5104)
									{
										if (GameHandler.Instance.woodenItems)
										{//SpecialCases
											DialogueManager.Instance.LoadDialogue("Dialogues/Sidequests/SirPhilipp/ThirdFinished");
										}
										else
										{
											SerializedSingleton<QuestsHandler>.Instance.AddQuest(142);
										}
									}
									if (GetDialogue().taskType == 5105)
									{
										FindCharacter("headman", 175).SetReturning(0f);
									}
									if (GetDialogue().taskType == 5106)
									{
										SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(true);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(144);
									}
									if (GetDialogue().taskType == 5107)
									{
										FindCharacter("headman", 175).SetType(176);
										FindCharacter("headman", 176).SetReturning(0f);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 200);
									}
									if (GetDialogue().taskType == 5108)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(145);
									}
									if (GetDialogue().taskType == 5109)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(146);
									}
									if (GetDialogue().taskType == 5110)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(147);
									}
									// 5111 turns back headman 183 and finishes event 41; 5112 to
									// 5114 retype 183 to 184, 185 or 186 and turn back that new
									// number.
									if (GetDialogue().taskType == 5111)
									{
										//Start goblin's event
										SetReturning("headman", 183);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 41);
									}
									if (GetDialogue().taskType == 5112)
									{
										FindCharacter("headman", 183).SetType(184);
										FindCharacter("headman", 184).SetReturning(0);
									}
									if (GetDialogue().taskType == 5113)
									{
										FindCharacter("headman", 183).SetType(185);
										FindCharacter("headman", 185).SetReturning(0);
									}
									if (GetDialogue().taskType == 5114)
									{
										FindCharacter("headman", 183).SetType(186);
										FindCharacter("headman", 186).SetReturning(0);
									}
									// 5115 to 5117 set BLIZZARD, ECLIPSE or CHRISTMAS as the
									// modifier with false.
									if (GetDialogue().taskType == 5115)
									{
										SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.BLIZZARD, false);
									}
									if (GetDialogue().taskType == 5116)
									{
										SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.ECLIPSE, false);
									}
									if (GetDialogue().taskType == 5117)
									{
										SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.CHRISTMAS, false);
									}
									if (GetDialogue().taskType == 5118)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(148);
									}
									if (GetDialogue().taskType == 5119)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(149);
									}
									if (GetDialogue().taskType == 5120)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(150);
									}
									if (GetDialogue().taskType == 5121)
									{//Sira orders Mine
										SetReturning("headman", 187);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 42);
									}
									// 5122 to 5124 each retype headman 187 and pay 130, 70 or 45
									// coins.
									if (GetDialogue().taskType == 5122)
									{
										FindCharacter("headman", 187).SetType(188);
										FindCharacter("headman", 188).SetReturning(0);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 130);
									}
									if (GetDialogue().taskType == 5123)
									{//Sira orders Beekeeper
										FindCharacter("headman", 187).SetType(189);
										FindCharacter("headman", 189).SetReturning(0);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 70);
									}
									if (GetDialogue().taskType == 5124)
									{//Sira orders Gem Shop
										FindCharacter("headman", 187).SetType(190);
										FindCharacter("headman", 190).SetReturning(0);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 45);
									}
									if (GetDialogue().taskType == 5125)
									{//Sira give milk
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.FOOD, 1);
										FindCharacter("headman", 191).SetReturning(0f);
									}
									if (GetDialogue().taskType == 5126)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.FOOD, 3);
										FindCharacter("headman", 192).SetReturning(0f);
									}
									if (GetDialogue().taskType == 5127)
									{
										FindCharacter("headman", 193).SetReturning(0f);
									}
									if (GetDialogue().taskType == 5128)
									{
										FindCharacter("headman", 194).SetReturning(0f);
									}
									if (GetDialogue().taskType == 5129)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(151);
									}
									if (GetDialogue().taskType == 5130)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(152);
									}
									if (GetDialogue().taskType == 5131)
									{//Start burglars' event
										SetReturning("headman", 195);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 43);
									}
									if (GetDialogue().taskType == 5132)
									{
										SetReturning("headman", 195);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 43);
									}
									if (GetDialogue().taskType == 5133)
									{
										FindCharacter("headman", 195).SetType(196);
										FindCharacter("headman", 196).SetReturning(0);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 130);
									}
									if (GetDialogue().taskType == 5134)
									{
										FindCharacter("headman", 195).SetType(197);
										FindCharacter("headman", 197).SetReturning(0);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 70);
									}
									// 5135 and 5136 give every worker on the team the DRUNK
									// modifier, not only the one in the scene.
									if (GetDialogue().taskType == 5135)
									{
										FindCharacter("headman", 198).SetReturning(0f);
										foreach (SmithScript worker in GameHandler.Instance.smiths)
										{
											worker.AddModifier(ModifiersType.DRUNK);
										}
									}
									if (GetDialogue().taskType == 5136)
									{
										FindCharacter("headman", 199).SetReturning(0f);
										foreach (SmithScript worker in GameHandler.Instance.smiths)
										{
											worker.AddModifier(ModifiersType.DRUNK);
										}
									}
									if (GetDialogue().taskType == 5137)
									{
										FindCharacter("headman", 200).SetReturning(0f);
									}
									if (GetDialogue().taskType == 5138)
									{
										FindCharacter("headman", 201).SetReturning(0f);
									}
									if (GetDialogue().taskType == 5139)
									{//Start archaeologists' event
										FindCharacter("headman", 202).SetType(203);
										FindCharacter("headman", 203).SetReturning(0);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 44);
									}
									if (GetDialogue().taskType == 5140)
									{
										SetReturning("headman", 202);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 44);
									}
									if (GetDialogue().taskType == 5141)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(153);
									}
									if (GetDialogue().taskType == 5142)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(154);
									}
									if (GetDialogue().taskType == 5143)
									{
										FindCharacter("headman", 202).SetType(204);
										FindCharacter("headman", 204).SetReturning(0);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 30);
									}
									if (GetDialogue().taskType == 5144)
									{
										FindCharacter("headman", 202).SetType(204);
										FindCharacter("headman", 204).SetReturning(0);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 30);
									}
									if (GetDialogue().taskType == 5145)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(155);
									}
									if (GetDialogue().taskType == 5146)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(156);
									}
									if (GetDialogue().taskType == 5147)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(157);
									}
									if (GetDialogue().taskType == 5148)
									{//Sira do not wort on blizzard
										FindCharacter("headman", 205).SetReturning(0f);
										SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.BLIZZARD, false);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 45);
									}
									if (GetDialogue().taskType == 5149)
									{//Sira do not worry no Blizzard
										FindCharacter("headman", 205).SetReturning(0f);
										SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.BLIZZARD, false);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 45);
										// 5149 deals the first worker damage equal to its full hp,
										// with true.
										GameHandler.Instance.smiths[0].GetDamage(GameHandler.Instance.smiths[0].hp, true);
									}
									if (GetDialogue().taskType == 5150)
									{//Sira do not worry but there is Blizzard
										// Random.Range(1, 101) gives 1 to 100, so BadResult loads
										// 70% of the time and BadResultBad the other 30%.
										if (UnityEngine.Random.Range(1, 101) <= 70)
										{
											LoadDialogue("Dialogues/Modifiers/Blizzard/BadResult");
										}
										else
										{
											LoadDialogue("Dialogues/Modifiers/Blizzard/BadResultBad");
										}
									}
									if (GetDialogue().taskType == 5151)
									{//Sira do not sad on eclipse
										FindCharacter("headman", 205).SetReturning(0f);
										SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.ECLIPSE, false);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 45);
									}
									if (GetDialogue().taskType == 5152)
									{//Sira do not worry on Christmas
										FindCharacter("headman", 205).SetReturning(0f);
										FindCharacter("headman", 206).SetReturning(0f);
										SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.CHRISTMAS, false);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 45);
									}
									if (GetDialogue().taskType == 5153)
									{
										// The same 70/30 split: either spawn headman 206 at (31,
										// 16), or load the bad Christmas result.
										if (UnityEngine.Random.Range(1, 101) <= 70)
										{//Танцы у елочки с Сирой
											SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(206, 31, 16);
										}
										else
										{//Sira do not worry on Christmas
											LoadDialogue("Dialogues/Modifiers/Blizzard/ChristmasResultBad");
										}
									}
									if (GetDialogue().taskType == 5154)
									{//Квесты Виккинга
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(158);
									}
									if (GetDialogue().taskType == 5155)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(159);
									}
									if (GetDialogue().taskType == 5156)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(160);
									}
									// 5157 to 5159 retype headman 207 to 208, 209 or 210 and turn
									// back that number.
									if (GetDialogue().taskType == 5157)
									{//Deal with Vygin
										FindCharacter("headman", 207).SetType(208);
										FindCharacter("headman", 208).SetReturning(0);
									}
									if (GetDialogue().taskType == 5158)
									{//Deal with Vygin
										FindCharacter("headman", 207).SetType(209);
										FindCharacter("headman", 209).SetReturning(0);
									}
									if (GetDialogue().taskType == 5159)
									{//Deal with Vygin
										FindCharacter("headman", 207).SetType(210);
										FindCharacter("headman", 210).SetReturning(0);
									}
									if (GetDialogue().taskType == 5160)
									{//Deal with Lublin
										FindCharacter("headman", 212).SetReturning(0);
									}
									if (GetDialogue().taskType == 5161)
									{//Deal with Piast
										FindCharacter("headman", 214).SetReturning(0);
									}
									if (GetDialogue().taskType == 5162)
									{//Deal with Rurik
										FindCharacter("headman", 211).SetReturning(0);
									}
									// 5163 to 5165 retype one headman (216, 213 or 217) to 215
									// without turning it back.
									if (GetDialogue().taskType == 5163)
									{//Kill Vygin
										FindCharacter("headman", 216).SetType(215);
									}
									if (GetDialogue().taskType == 5164)
									{//Kill Lublin
										FindCharacter("headman", 213).SetType(215);
									}
									if (GetDialogue().taskType == 5165)
									{//Kill Piast
										FindCharacter("headman", 217).SetType(215);
									}
									// 5166 to 5168 pick one of two follow-up dialogues from slot-0
									// plot choices: FrenchOrder, OliviaOrderEarrings or FairWin.
									if (GetDialogue().taskType == 5166)
									{//Jean after first campaign event
										if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder"))
										{
											LoadDialogue("Dialogues/Chapter2/JeanDialogueFrance");
										}
										else
										{
											LoadDialogue("Dialogues/Chapter2/JeanDialogueEngland");
										}
									}
									if (GetDialogue().taskType == 5167)
									{//Jean after Olivia
										if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "OliviaOrderEarrings"))
										{
											LoadDialogue("Dialogues/Chapter2/JeanDialogueOlivia");
										}
										else
										{
											LoadDialogue("Dialogues/Chapter2/JeanDialogueOliviaLost");
										}
									}
									if (GetDialogue().taskType == 5168)
									{//Jean after the fair
										if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FairWin"))
										{
											LoadDialogue("Dialogues/Chapter2/JeanDialogueWin");
										}
										else
										{
											LoadDialogue("Dialogues/Chapter2/JeanDialogueLost");
										}
									}
									if (GetDialogue().taskType == 5169)
									{
										SetReturning("headman", 218);
										SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(true);
									}
									if (GetDialogue().taskType == 5170)
									{
										SetReturning("headman", 219);
										SerializedSingleton<ResourcesAdder>.Instance.AddExtraResources(ResourcesType.COINS, 350);
									}
									if (GetDialogue().taskType == 5171)
									{//Start Sira's event
										SerializedSingleton<EventHandler>.Instance.StartEvent(49);
									}
									if (GetDialogue().taskType == 5172)
									{//Add second part Jean's
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(237);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(238);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("FrenchAcceptedChapterTwo");
									}
									// 5173 to 5175 close mill event 49: decline and fail cost -20
									// France and give +10 England, while completion pays 140 and
									// trades +15/-15 the other way.
									if (GetDialogue().taskType == 5173)
									{//Jean mill, british, decline.
										SetReturning("headman", 220);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 49);
										Singleton<FactionScript>.Instance.AddFame("France", -20);
										Singleton<FactionScript>.Instance.AddFame("England", 10);
										SerializedSingleton<QuestsHandler>.Instance.RemoveCompletePage("FrenchAcceptedChapterTwo");
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("FrenchDeclinedChapterTwo");
									}
									if (GetDialogue().taskType == 5174)
									{//Jean mill, british, fail.
										SetReturning("headman", 220);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 49);
										Singleton<FactionScript>.Instance.AddFame("France", -20);
										Singleton<FactionScript>.Instance.AddFame("England", 10);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("FrenchFailureChapterTwo");
									}
									if (GetDialogue().taskType == 5175)
									{//Jean mill, british, complete.
										SetReturning("headman", 220);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 49);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 140);
										Singleton<FactionScript>.Instance.AddFame("France", 15);
										Singleton<FactionScript>.Instance.AddFame("England", -15);
										SerializedSingleton<QuestsHandler>.Instance.RemoveCompletePage("FrenchAcceptedChapterTwo");
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("FrenchCompletedChapterTwo");
									}
									if (GetDialogue().taskType == 5176)
									{//British Jean mill second quest
										SerializedSingleton<EventHandler>.Instance.StartEvent(50);
									}
									// 5177 to 5180 mirror the mill closings for England's order in
									// event 50.
									if (GetDialogue().taskType == 5177)
									{//British Jean mill second quest, Accepted
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(239);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(240);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("EnglishAcceptedChapterTwo");
									}
									if (GetDialogue().taskType == 5178)
									{//British Jean mill second quest, Decline.
										SetReturning("headman", 221);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 50);
										Singleton<FactionScript>.Instance.AddFame("England", -20);
										Singleton<FactionScript>.Instance.AddFame("France", 10);
										SerializedSingleton<QuestsHandler>.Instance.RemoveCompletePage("EnglishAcceptedChapterTwo");
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("EnglishFailureChapterTwo");
									}
									if (GetDialogue().taskType == 5179)
									{//British Jean mill second quest, Talked off.
										SetReturning("headman", 221);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 50);
										Singleton<FactionScript>.Instance.AddFame("England", -20);
										Singleton<FactionScript>.Instance.AddFame("France", 10);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("EnglishDeclinedChapterTwo");
									}
									if (GetDialogue().taskType == 5180)
									{//British Jean mill second quest, Accepted Object.
										SetReturning("headman", 221);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 50);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 140);
										Singleton<FactionScript>.Instance.AddFame("England", 15);
										Singleton<FactionScript>.Instance.AddFame("France", -15);
										SerializedSingleton<QuestsHandler>.Instance.RemoveCompletePage("EnglishAcceptedChapterTwo");
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("EnglishCompletedChapterTwo");
									}
									if (GetDialogue().taskType == 5181)
									{//Satan's event
										SerializedSingleton<EventHandler>.Instance.StartEvent(51);
									}
									if (GetDialogue().taskType == 5182)
									{//Satan event first quest
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(241);
									}
									// Each ending of event 51 spawns headman 223 on the right
									// while event 52 is still possible. 5188 to 5190 do the
									// reverse, spawning 222 on the left while 51 is possible, so
									// whichever event finishes first opens the other.
									if (GetDialogue().taskType == 5183)
									{//Satan's first quest, decline
										SetReturning("headman", 222);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 51);
										Singleton<FactionScript>.Instance.AddFame("Church", -15);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("AbelardDeclinedChapterTwo");
										if (SerializedSingleton<EventHandler>.Instance.IsPossible(52))
										{
											SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(223, 31, 16);//Hydra's event
										}
										// The MonksOrder choice in slot 1 records the outcome:
										// DECLINED, COMPLETE or FAILED, matching 5183 to 5185.
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "MonksOrder", PlotStatus.DECLINED);
									}
									if (GetDialogue().taskType == 5184)
									{//Satan's first quest, complete
										SetReturning("headman", 222);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 51);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 35);
										Singleton<FactionScript>.Instance.AddFame("Church", 10);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("AbelardCompletedChapterTwo");
										if (SerializedSingleton<EventHandler>.Instance.IsPossible(52))
										{
											SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(223, 31, 16);//Hydra's event
										}
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "MonksOrder", PlotStatus.COMPLETE);
									}
									if (GetDialogue().taskType == 5185)
									{//Satan's first quest, fail
										SetReturning("headman", 222);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 51);
										Singleton<FactionScript>.Instance.AddFame("Church", -15);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("AbelardFailureChapterTwo");
										if (SerializedSingleton<EventHandler>.Instance.IsPossible(52))
										{
											SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(223, 31, 16);//Hydra's event
										}
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "MonksOrder", PlotStatus.FAILED);
									}
									if (GetDialogue().taskType == 5186)
									{//Hydra's event
										SerializedSingleton<EventHandler>.Instance.StartEvent(52);
									}
									if (GetDialogue().taskType == 5187)
									{//Hydra's first event
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(242);
									}
									if (GetDialogue().taskType == 5188)
									{//Hydra's first event, decline
										SetReturning("headman", 223);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 52);
										Singleton<FactionScript>.Instance.AddFame("Witches", -15);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("BrunhildeDeclinedChapterTwo");
										if (SerializedSingleton<EventHandler>.Instance.IsPossible(51))
										{
											SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(222, -24, -8.5f);//Abelard event
										}
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "WitchesOrder", PlotStatus.DECLINED);
									}
									if (GetDialogue().taskType == 5189)
									{//Hydra's first event, complete
										SetReturning("headman", 223);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 52);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 35);
										Singleton<FactionScript>.Instance.AddFame("Witches", 10);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("BrunhildeCompletedChapterTwo");
										if (SerializedSingleton<EventHandler>.Instance.IsPossible(51))
										{
											SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(222, -24, -8.5f);//Abelard event
										}
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "WitchesOrder", PlotStatus.COMPLETE);
									}
									if (GetDialogue().taskType == 5190)
									{//Hydra's first event, fail
										SetReturning("headman", 223);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 52);
										Singleton<FactionScript>.Instance.AddFame("Witches", -15);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("BrunhildeFailureChapterTwo");
										if (SerializedSingleton<EventHandler>.Instance.IsPossible(51))
										{
											SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(222, -24, -8.5f);//Abelard event
										}
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "WitchesOrder", PlotStatus.FAILED);
									}
									if (GetDialogue().taskType == 5191)
									{//Bandits's event
										SerializedSingleton<EventHandler>.Instance.StartEvent(53);
									}
									if (GetDialogue().taskType == 5192)
									{//Bandits event first quest
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(243);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(244);
									}
									// 5193 to 5195 close bandit event 53; only completion pays 150
									// coins, with -10 England and -10 France.
									if (GetDialogue().taskType == 5193)
									{//Bandits, decline
										SetReturning("headman", 224);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 53);
										Singleton<FactionScript>.Instance.AddFame("Bandits", -20);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("BanditsDeclinedChapterTwo");
									}
									if (GetDialogue().taskType == 5194)
									{//Bandits, complete
										SetReturning("headman", 224);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 53);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 150);
										Singleton<FactionScript>.Instance.AddFame("Bandits", 15);
										Singleton<FactionScript>.Instance.AddFame("England", -10);
										Singleton<FactionScript>.Instance.AddFame("France", -10);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("BanditsCompletedChapterTwo");
									}
									if (GetDialogue().taskType == 5195)
									{//Bandits, fail
										SetReturning("headman", 224);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 53);
										Singleton<FactionScript>.Instance.AddFame("Bandits", -20);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("BanditsFailureChapterTwo");
									}
									//Next event will start after the rats quest complete
									if (GetDialogue().taskType == 5196)
									{//Rats this event start after rats
										SerializedSingleton<EventHandler>.Instance.StartEvent(54);
									}
									if (GetDialogue().taskType == 5197)
									{//Rats - paraziten
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(245);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(246);
									}
									if (GetDialogue().taskType == 5198)
									{//Rats - rats' leader
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(247);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(248);
									}
									if (GetDialogue().taskType == 5199)
									{//Rats - cats
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(249);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(250);
									}
									// 5200 to 5204 close rats event 54 and set BaronOrder in slot
									// 1 to FAILED, IDEAL, COMPLETE or DECLINED.
									if (GetDialogue().taskType == 5200)
									{//Rats - shtazy
										SetReturning("headman", 225);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 54);
										Singleton<FactionScript>.Instance.AddFame("Baron", -10);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("BaronFailureChapterTwo");
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "BaronOrder", PlotStatus.FAILED);
									}
									if (GetDialogue().taskType == 5201)
									{//Rats - leshiy
										SetReturning("headman", 225);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 54);
										Singleton<FactionScript>.Instance.AddFame("Baron", 15);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 250);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("BaronGoodChapterTwo");
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "BaronOrder", PlotStatus.IDEAL);
									}
									if (GetDialogue().taskType == 5202)
									{//Rats - zigiz
										SetReturning("headman", 225);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 54);
										Singleton<FactionScript>.Instance.AddFame("Baron", 7);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 250);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("BaronNormalChapterTwo");
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "BaronOrder", PlotStatus.COMPLETE);
									}
									if (GetDialogue().taskType == 5204)
									{//Rats - zigiz
										SetReturning("headman", 225);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 54);
										Singleton<FactionScript>.Instance.AddFame("Baron", -10);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 125);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("BaronBadChapterTwo");
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "BaronOrder", PlotStatus.DECLINED);
									}
									//Next events start after the monk, witch and hydra events
									if (GetDialogue().taskType == 5205)
									{//Monk second order
										SerializedSingleton<EventHandler>.Instance.StartEvent(55);
									}
									// Adding monk quest 251 also spawns witch headman 227 on the
									// right while event 56 is still possible.
									if (GetDialogue().taskType == 5206)
									{//Monk second order - first quest
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(251);
										if (SerializedSingleton<EventHandler>.Instance.IsPossible(56))
										{
											SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(227, 31, 16);
										}
									}
									// 5207 fails witch quest 252 with false and adds monk quest
									// 251, with -5 Witches and WitchesSecondOrder FAILED.
									if (GetDialogue().taskType == 5207)
									{//Monk second order - if first fail - second witch quest fail
										SerializedSingleton<QuestsHandler>.Instance.FailQuest(252, false);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(251);
										Singleton<FactionScript>.Instance.AddFame("Witches", -5);
										SetReturning("headman", 227);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "WitchesSecondOrder", PlotStatus.FAILED);
									}
									if (GetDialogue().taskType == 5208)
									{//Monk second order - decline
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 55);
										SetReturning("headman", 226);
										Singleton<FactionScript>.Instance.AddFame("Church", -20);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("AbelardSecondDeclinedChapterTwo");
										if (SerializedSingleton<EventHandler>.Instance.IsPossible(56))
										{
											SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(227, 31, 16);
										}
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "MonksSecondOrder", PlotStatus.DECLINED);
									}
									if (GetDialogue().taskType == 5209)
									{//Monk second order - complete
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 55);
										SetReturning("headman", 226);
										Singleton<FactionScript>.Instance.AddFame("Church", 15);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 80);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("AbelardSecondCompletedChapterTwo");
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "MonksSecondOrder", PlotStatus.COMPLETE);
									}
									// The Instead completion pays double the normal one: 160
									// against 80.
									if (GetDialogue().taskType == 5210)
									{//Monk second order - complete, first quest fail
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 55);
										SetReturning("headman", 226);
										Singleton<FactionScript>.Instance.AddFame("Church", 15);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 160);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("AbelardSecondCompletedInsteadChapterTwo");
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "MonksSecondOrder", PlotStatus.COMPLETE);
									}
									if (GetDialogue().taskType == 5211)
									{//Monk second order - fail
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 55);
										SetReturning("headman", 226);
										Singleton<FactionScript>.Instance.AddFame("Church", -20);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("AbelardSecondFailureChapterTwo");
										SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(true);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "MonksSecondOrder", PlotStatus.FAILED);
									}

									if (GetDialogue().taskType == 5212)
									{//Witch second order
										SerializedSingleton<EventHandler>.Instance.StartEvent(56);
									}
									if (GetDialogue().taskType == 5213)
									{//Witch second order - first quest
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(252);
										if (SerializedSingleton<EventHandler>.Instance.IsPossible(55))
										{
											SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(226, -24, -8.5f);//Monk event
										}
									}
									// 5214 mirrors 5207: it fails monk quest 251 and adds 252.
									if (GetDialogue().taskType == 5214)
									{//Witch second order - if first fail - second monk quest fail

										SerializedSingleton<QuestsHandler>.Instance.FailQuest(251, false);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(252);
										Singleton<FactionScript>.Instance.AddFame("Church", -5);
										SetReturning("headman", 226);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "MonksSecondOrder", PlotStatus.FAILED);
									}
									if (GetDialogue().taskType == 5215)
									{//Witch second order - decline
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 56);
										SetReturning("headman", 227);
										Singleton<FactionScript>.Instance.AddFame("Witches", -20);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("BrunhildeSecondDeclinedChapterTwo");
										if (SerializedSingleton<EventHandler>.Instance.IsPossible(55))
										{
											SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(226, -24, -8.5f);//Monk event
										}
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "WitchesSecondOrder", PlotStatus.DECLINED);
									}
									if (GetDialogue().taskType == 5216)
									{//Witch second order - complete
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 56);
										SetReturning("headman", 227);
										Singleton<FactionScript>.Instance.AddFame("Witches", 15);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 165);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("BrunhildeSecondCompletedChapterTwo");
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "WitchesSecondOrder", PlotStatus.COMPLETE);
									}
									// The Instead completion pays 330 against 165 for the normal
									// one.
									if (GetDialogue().taskType == 5217)
									{//Witch second order - complete, first quest fail
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 56);
										SetReturning("headman", 227);
										Singleton<FactionScript>.Instance.AddFame("Witches", 15);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 330);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("BrunhildeSecondCompletedInsteadChapterTwo");
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "WitchesSecondOrder", PlotStatus.COMPLETE);
									}
									if (GetDialogue().taskType == 5218)
									{//Witch second order - fail
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 56);
										SetReturning("headman", 227);
										Singleton<FactionScript>.Instance.AddFame("Witches", -20);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("BrunhildeSecondFailureChapterTwo");
										SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(true);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "WitchesSecondOrder", PlotStatus.FAILED);
									}
									if (GetDialogue().taskType == 5219)
									{//Hydra event
										SerializedSingleton<EventHandler>.Instance.StartEvent(57);
									}
									// 5220 and 5221 each add three quests (253 to 255, or 256 to
									// 258) and finish event 57.
									if (GetDialogue().taskType == 5220)
									{//Hydra  - First Quest
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(253);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(254);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(255);
										SetReturning("headman", 228);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 57);
									}
									if (GetDialogue().taskType == 5221)
									{//Hydra  - Second quest
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(256);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(257);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(258);
										SetReturning("headman", 228);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 57);
									}
									if (GetDialogue().taskType == 5222)
									{//Hydra  - decline
										Singleton<FactionScript>.Instance.AddFame("Finley", -15);
										SetReturning("headman", 228);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 57);
									}
									if (GetDialogue().taskType == 5223)
									{//Bandit's Bag Event
										SerializedSingleton<EventHandler>.Instance.StartEvent(58);
									}
									if (GetDialogue().taskType == 5224)
									{//Bandit's bag, accept bag and truth
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 58);
										FindCharacter("headman", 229).SetMovingAlarmed(7.5f);
										// Schedules event 144 400 units ahead. Under 2600 it stays
										// on the same day: Timer 2599.9 plus 400 floors to 2999.
										// Otherwise it goes to the next day at 400.
										if (SerializedSingleton<DayNightHandler>.Instance.Timer < 2600)
										{
											SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer + 400), 144, ""));
										}
										else
										{
											SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, 400, 144, ""));
										}
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "BanditsBag", PlotStatus.COMPLETE);
										Singleton<FactionScript>.Instance.AddFame("Bandits", 10);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("BanditsBagAcceptedChapterTwo");
									}
									if (GetDialogue().taskType == 5225)
									{//Bandit's bag, decline bag and truth
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 58);
										SetReturning("headman", 229);
										if (SerializedSingleton<DayNightHandler>.Instance.Timer < 2600)
										{
											SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer + 400), 144, ""));
										}
										else
										{
											SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, 400, 144, ""));
										}
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "BanditsBag", PlotStatus.DECLINED);
										Singleton<FactionScript>.Instance.AddFame("Bandits", -10);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("BanditsBagDeclinedChapterTwo");
									}
									// With a positive BanditsBag choice, event 59 starts with
									// true. Otherwise the refusal dialogue is chosen by faction,
									// and any faction other than ENGLAND gets the French one.
									if (GetDialogue().taskType == 5226)
									{//Bandit's bag
										if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(1, "BanditsBag"))
										{
											SerializedSingleton<EventHandler>.Instance.StartEvent(59, true);
										}
										else
										{
											if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND)
											{
												LoadDialogue("Dialogues/Chapter2/BanditsBagEnglishRefuseTruth");
											}
											else
											{
												LoadDialogue("Dialogues/Chapter2/BanditsBagFrenchRefuseTruth");
											}
										}
									}
									// 5227 and 5229 finish event 59 with truth or lies: +15 to the
									// current side, or -5 to it with +10 Bandits, marking
									// BanditsBag DECLINED or IDEAL.
									if (GetDialogue().taskType == 5227)
									{//Bandit's bag, first quest truth 
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 59);
										FindCharacter("headman", 230).SetMovingAlarmed(7.5f);
										if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND)
										{
											Singleton<FactionScript>.Instance.AddFame("England", 15);
										}
										else
										{
											Singleton<FactionScript>.Instance.AddFame("France", 15);
										}
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("BanditsBagSoldierTruthChapterTwo");
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "BanditsBag", PlotStatus.DECLINED);
									}
									if (GetDialogue().taskType == 5228)
									{//Bandit's bag, first quest truth 
										FindCharacter("headman", 230).SetReturning(0f);
										if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND)
										{
											Singleton<FactionScript>.Instance.AddFame("England", 15);
										}
										else
										{
											Singleton<FactionScript>.Instance.AddFame("France", 15);
										}
										SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(true);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("BanditsBagSoldierTruthChapterTwo");
									}
									if (GetDialogue().taskType == 5229)
									{//Bandit's bag, first quest lies 
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 59);
										FindCharacter("headman", 230).SetReturning(45f);
										if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND)
										{
											Singleton<FactionScript>.Instance.AddFame("England", -5);
										}
										else
										{
											Singleton<FactionScript>.Instance.AddFame("France", -5);
										}
										Singleton<FactionScript>.Instance.AddFame("Bandits", 10);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("BanditsBagSoldierLiedChapterTwo");
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "BanditsBag", PlotStatus.IDEAL);
									}
									if (GetDialogue().taskType == 5230)
									{//Plot's event
										SerializedSingleton<EventHandler>.Instance.StartEvent(60);
									}
									if (GetDialogue().taskType == 5231)
									{//Plot - 1 quest
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 60);
										FindCharacter("headman", 231).SetReturning(0);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(259);
									}
									if (GetDialogue().taskType == 5232)
									{//Plot - 2 quest
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 60);
										FindCharacter("headman", 231).SetReturning(0);
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(260);
									}
									if (GetDialogue().taskType == 5233)
									{//Plot - decline
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 60);
										FindCharacter("headman", 231).SetReturning(0);
										Singleton<FactionScript>.Instance.AddFame("Olivia", -5);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "OliviaNecklace", PlotStatus.DECLINED);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("OliviaSecondDeclinedChapterTwo");
									}
									// 5237 pays 470 coins. It adds Finley fame of +15 if
									// FinleyOrder in slot 1 is IDEAL, else +7, plus +10/+10 Olivia
									// and Finley for an IDEAL necklace or +5/+5 for COMPLETE.
									if (GetDialogue().taskType == 5237)
									{//Finley after Black Dol
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 470);
										if (SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "FinleyOrder") == PlotStatus.IDEAL)
										{
											Singleton<FactionScript>.Instance.AddFame("Finley", 15);
										}
										else
										{
											Singleton<FactionScript>.Instance.AddFame("Finley", 7);
										}
										if (SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "OliviaNecklace") == PlotStatus.IDEAL)
										{
											Singleton<FactionScript>.Instance.AddFame("Olivia", 10);
											Singleton<FactionScript>.Instance.AddFame("Finley", 10);
										}
										if (SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "OliviaNecklace") == PlotStatus.COMPLETE)//not else
										{
											Singleton<FactionScript>.Instance.AddFame("Olivia", 5);
											Singleton<FactionScript>.Instance.AddFame("Finley", 5);
										}
										FindCharacter("headman", 232).SetReturning(0);
									}
									if (GetDialogue().taskType == 5238)
									{//Finley after Black Dol
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 400);
										if (SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "FinleyOrder") == PlotStatus.IDEAL)
										{
											Singleton<FactionScript>.Instance.AddFame("Finley", 15);
										}
										else
										{
											Singleton<FactionScript>.Instance.AddFame("Finley", 7);
										}
										FindCharacter("headman", 232).SetReturning(0);
									}
									if (GetDialogue().taskType == 5239)
									{//Finley after Black Dol
										Singleton<FactionScript>.Instance.AddFame("Finley", -15);
										FindCharacter("headman", 232).SetReturning(0);
									}
									// 5240 ends at a Finley change of -15 plus any necklace bonus:
									// -5 overall with IDEAL, -10 with COMPLETE, -15 otherwise.
									if (GetDialogue().taskType == 5240)//Finley
									{//Finley after Black Dol
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 70);
										if (SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "OliviaNecklace") == PlotStatus.IDEAL)
										{
											Singleton<FactionScript>.Instance.AddFame("Olivia", 10);
											Singleton<FactionScript>.Instance.AddFame("Finley", 10);
										}
										if (SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "OliviaNecklace") == PlotStatus.COMPLETE)
										{
											Singleton<FactionScript>.Instance.AddFame("Olivia", 5);
											Singleton<FactionScript>.Instance.AddFame("Finley", 5);
										}
										Singleton<FactionScript>.Instance.AddFame("Finley", -15);
										FindCharacter("headman", 232).SetReturning(0);
									}
									// 5241 costs 350 coins and -30 Bandits; 5242 gives 350 coins
									// and starts headman 233 moving alarmed.
									if (GetDialogue().taskType == 5241)
									{//Bandits after Black Dol
										Singleton<FactionScript>.Instance.AddFame("Bandits", -30);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, -350);
										FindCharacter("headman", 233).SetReturning(0f);
									}
									if (GetDialogue().taskType == 5242)
									{//Bandits - Pay
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 350);
										FindCharacter("headman", 233).SetMovingAlarmed(7.5f);
									}
									if (GetDialogue().taskType == 5243)
									{//Olivia's event
										SerializedSingleton<EventHandler>.Instance.StartEvent(61);
									}
									if (GetDialogue().taskType == 5244)
									{//Olivia's event first quest
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(261);
									}
									if (GetDialogue().taskType == 5245)
									{//Olivia's event after first quest
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(262);
									}
									// 5246 to 5249 close event 61 and set OliviaScalpels to IDEAL,
									// COMPLETE, DECLINED or FAILED; both positive outcomes give
									// KindSoul.
									if (GetDialogue().taskType == 5246)
									{//Olivia's event after second quest, good
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 61);
										FindCharacter("headman", 234).SetReturning(0);
										Singleton<FactionScript>.Instance.AddFame("Olivia", 15);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "OliviaScalpels", PlotStatus.IDEAL);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("OliviaThirdGoodChapterTwo");
										Singleton<GameHandler>.Instance.GiveAchievement("KindSoul");
									}
									if (GetDialogue().taskType == 5247)
									{//Olivia's event, bad
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 61);
										FindCharacter("headman", 234).SetReturning(0);
										Singleton<FactionScript>.Instance.AddFame("Olivia", 7);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "OliviaScalpels", PlotStatus.COMPLETE);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("OliviaThirdNormalChapterTwo");
										Singleton<GameHandler>.Instance.GiveAchievement("KindSoul");
									}
									if (GetDialogue().taskType == 5248)
									{//Olivia's event, decline
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 61);
										FindCharacter("headman", 234).SetReturning(0);
										Singleton<FactionScript>.Instance.AddFame("Olivia", -10);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "OliviaScalpels", PlotStatus.DECLINED);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("OliviaThirdDeclinedChapterTwo");
									}
									if (GetDialogue().taskType == 5249)
									{//Olivia's event, fail
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 61);
										FindCharacter("headman", 234).SetReturning(0);
										Singleton<FactionScript>.Instance.AddFame("Olivia", -10);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "OliviaScalpels", PlotStatus.FAILED);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("OliviaThirdFailedChapterTwo");
									}
									// The spy event is chosen by faction: FRANCE uses event 62 and
									// quest 263, any other faction event 63 and quest 264.
									if (GetDialogue().taskType == 5250)
									{//spy event
										if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.FRANCE)
										{
											SerializedSingleton<EventHandler>.Instance.StartEvent(62);
										}
										else
										{
											SerializedSingleton<EventHandler>.Instance.StartEvent(63);
										}
										
									}
									if (GetDialogue().taskType == 5251)
									{//Spy event, first quest
										if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.FRANCE)
										{
											SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 62);
											FindCharacter("headman", 235).SetReturning(0);
											SerializedSingleton<QuestsHandler>.Instance.AddQuest(263);
										}
										else
										{
											SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 63);
											FindCharacter("headman", 235).SetReturning(0);
											SerializedSingleton<QuestsHandler>.Instance.AddQuest(264);
										}
										
									}
									if (GetDialogue().taskType == 5252)
									{//Spy event, second quest
										FindCharacter("headman", 236).SetReturning(0);
										if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.FRANCE)
										{
											Singleton<FactionScript>.Instance.AddFame("France", 15);
										}
										else
										{
											Singleton<FactionScript>.Instance.AddFame("England", 15);
										}
									}
									if (GetDialogue().taskType == 5253)
									{//Jean Pari event
										SerializedSingleton<EventHandler>.Instance.StartEvent(64);
									}
									// 5254 and 5255 close event 64 with JeanPari COMPLETE or
									// DECLINED and turn the UI back on.
									if (GetDialogue().taskType == 5254)
									{//Jean Pari, accept
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 64);
										FindCharacter("headman", 238).SetReturning(0);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "JeanPari", PlotStatus.COMPLETE);
										SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(true);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("JeanPariAcceptChapterTwo");
										Singleton<GameHandler>.Instance.GiveAchievement("SpinLover");
									}
									if (GetDialogue().taskType == 5255)
									{//Jean Pari, refuse
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 64);
										FindCharacter("headman", 238).SetReturning(0);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "JeanPari", PlotStatus.DECLINED);
										SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(true);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("JeanPariRefuseChapterTwo");
									}
									if (GetDialogue().taskType == 5256)
									{//Hydra quest 2
										SerializedSingleton<EventHandler>.Instance.StartEvent(65);
									}
									if (GetDialogue().taskType == 5257)
									{//Hydra quest 2 accept
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(265);
									}
									// 5258 to 5260 close event 65 and set MonksThirdOrder, the
									// value that 950 and 952 test.
									if (GetDialogue().taskType == 5258)
									{//Hydra quest 2, decline
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 65);
										FindCharacter("headman", 239).SetReturning(0);
										Singleton<FactionScript>.Instance.AddFame("Church", -15);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "MonksThirdOrder", PlotStatus.DECLINED);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("AbelardThirdDeclinedChapterTwo");
									}
									if (GetDialogue().taskType == 5259)
									{//Hydra quest 2, complete
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 65);
										FindCharacter("headman", 239).SetReturning(0);
										Singleton<FactionScript>.Instance.AddFame("Church", 10);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "MonksThirdOrder", PlotStatus.COMPLETE);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 180);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("AbelardThirdCompletedChapterTwo");
										Singleton<GameHandler>.Instance.GiveAchievement("BeerLover");
									}
									if (GetDialogue().taskType == 5260)
									{//Hydra quest 2, fail
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 65);
										FindCharacter("headman", 239).SetReturning(0);
										Singleton<FactionScript>.Instance.AddFame("Church", -20);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "MonksThirdOrder", PlotStatus.FAILED);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("AbelardThirdFailureChapterTwo");
									}
									if (GetDialogue().taskType == 5261)
									{//Hydra quest 3
										SerializedSingleton<EventHandler>.Instance.StartEvent(66);
									}
									if (GetDialogue().taskType == 5262)
									{//Hydra quest 3 accept
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(266);
									}
									// 5263 to 5265 set WitchesThirdOrder, the other value tested
									// in 950 and 952.
									if (GetDialogue().taskType == 5263)
									{//Hydra quest 3, decline
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 66);
										FindCharacter("headman", 240).SetReturning(0);
										Singleton<FactionScript>.Instance.AddFame("Witches", -15);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "WitchesThirdOrder", PlotStatus.DECLINED);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("BrunhildThirdDeclinedChapterTwo");
									}
									if (GetDialogue().taskType == 5264)
									{//Hydra quest 3
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 66);
										FindCharacter("headman", 240).SetReturning(0);
										Singleton<FactionScript>.Instance.AddFame("Witches", 10);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "WitchesThirdOrder", PlotStatus.COMPLETE);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 180);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("BrunhildThirdCompletedChapterTwo");
										Singleton<GameHandler>.Instance.GiveAchievement("SatnsFriend");
									}
									if (GetDialogue().taskType == 5265)
									{//Hydra quest 3
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 66);
										FindCharacter("headman", 240).SetReturning(0);
										Singleton<FactionScript>.Instance.AddFame("Witches", -20);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "WitchesThirdOrder", PlotStatus.FAILED);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("BrunhildThirdFailureChapterTwo");
									}
									if (GetDialogue().taskType == 5266)
									{//Baron's second order
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(267);
									}
									// 5267 completes the baron's second order for 30 coins and +5;
									// 5268 fails it with -10.
									if (GetDialogue().taskType == 5267)
									{//Baron's second order
										FindCharacter("headman", 241).SetReturning(0);
										Singleton<FactionScript>.Instance.AddFame("Baron", 5);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 30);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "BaronSecondOrder", PlotStatus.COMPLETE);
									}
									if (GetDialogue().taskType == 5268)
									{//Baron's second order fail
										FindCharacter("headman", 241).SetReturning(0);
										Singleton<FactionScript>.Instance.AddFame("Baron", -10);
										SerializedSingleton<PlotHandler>.Instance.SetChoice(1, "BaronSecondOrder", PlotStatus.FAILED);
									}
									// 5269 to 5274 close events 67 and 68 with a page each;
									// completion pays 100 coins with +10 Baron, and failure costs
									// -15.
									if (GetDialogue().taskType == 5269)
									{//Dwarves first order decline
										SetReturning("headman", 242);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("SwordsFirstOrderDeclined");
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 67);
									}
									if (GetDialogue().taskType == 5270)
									{//Dwarves first order complete
										Singleton<FactionScript>.Instance.AddFame("Baron", 10);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 100);
										SetReturning("headman", 242);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("SwordsFirstOrder");
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 67);
									}
									if (GetDialogue().taskType == 5271)
									{//Dwarves first order fail
										Singleton<FactionScript>.Instance.AddFame("Baron", -15);
										SetReturning("headman", 242);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("SwordsFirstOrderFailed");
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 67);
									}
									if (GetDialogue().taskType == 5272)
									{//Dwarves second order decline
										SetReturning("headman", 243);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("SwordsSecondOrderDeclined");
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 68);
									}
									if (GetDialogue().taskType == 5273)
									{//Dwarves second order complete
										Singleton<FactionScript>.Instance.AddFame("Baron", 10);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 100);
										SetReturning("headman", 243);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("SwordsSecondOrder");
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 68);
									}
									if (GetDialogue().taskType == 5274)
									{//Dwarves second order fail
										Singleton<FactionScript>.Instance.AddFame("Baron", -15);
										SetReturning("headman", 243);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("SwordsSecondOrderFailed");
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 68);
									}
									//Jean nerd event
									if (GetDialogue().taskType == 5275)
									{//Decline
										SetReturning("headman", 244);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("JoanThirdDeclined");
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 69);
									}
									// The talked-off and failed outcomes of events 69 and 71
									// schedule event 151 two days later, at the current floored
									// Timer.
									if (GetDialogue().taskType == 5276)
									{//Talked off
										SetReturning("headman", 244);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("JoanThirdTalkedOff");
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 69);
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 2, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 151, ""));
									}
									if (GetDialogue().taskType == 5277)
									{//Complete
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 130);
										SetReturning("headman", 244);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("JoanThirdFinished");
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 69);
									}
									if (GetDialogue().taskType == 5278)
									{//Fail
										SetReturning("headman", 244);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("JoanThirdFailed");
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 69);
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 2, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 151, ""));
									}
									if (GetDialogue().taskType == 5279)
									{//Decline
										SetReturning("headman", 245);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("JoanFourthDeclined");
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 70);
									}
									if (GetDialogue().taskType == 5280)
									{//Complete
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 100);
										SetReturning("headman", 245);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("JoanFourthFinished");
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 70);
										Singleton<GameHandler>.Instance.GiveAchievement("JoanDishes");
									}
									if (GetDialogue().taskType == 5281)
									{//Fail
										SetReturning("headman", 245);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("JoanFourthFailed");
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 70);
									}
									if (GetDialogue().taskType == 5282)
									{//Decline
										SetReturning("headman", 246);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("JoanFifthDeclined");
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 71);
									}
									if (GetDialogue().taskType == 5283)
									{//Talked off
										SetReturning("headman", 246);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("JoanFifthTalkedOff");
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 71);
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 2, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 151, ""));
									}
									if (GetDialogue().taskType == 5284)
									{//Complete
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 130);
										SetReturning("headman", 246);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("JoanFifthFinished");
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 71);
									}
									if (GetDialogue().taskType == 5285)
									{//Fail
										SetReturning("headman", 246);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("JoanFifthFailed");
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 71);
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 2, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 151, ""));
									}
									//Teeth event
									if (GetDialogue().taskType == 5286)
									{
										// 5286 retypes 247 to 248 and turns it back under 248,
										// adding the declined page.
										FindCharacter("headman", 247).SetType(248);
										SetReturning("headman", 248);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("VladThirdOrderDeclined");
									}
									if (GetDialogue().taskType == 5287)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 150);
										SetReturning("headman", 247);
									}
									if (GetDialogue().taskType == 5288)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 150);
										SetReturning("headman", 247);
									}
									if (GetDialogue().taskType == 5289)
									{
										SetReturning("headman", 247);
									}
									//Teeth 2, fourth quest
									if (GetDialogue().taskType == 5290)
									{
										FindCharacter("headman", 249).SetType(250);
										SetReturning("headman", 250);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("VladFourthOrderDeclined");
									}
									// 5291 and 5292 both pay 150 and schedule event 148 for
									// tomorrow; only 5291 gives GoldenTeeth.
									if (GetDialogue().taskType == 5291)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 150);
										SetReturning("headman", 249);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("VladFourthFirstFinished");
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 148, ""));
										Singleton<GameHandler>.Instance.GiveAchievement("GoldenTeeth");
									}
									if (GetDialogue().taskType == 5292)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 150);
										SetReturning("headman", 249);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("VladFourthSecondFinished");
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 148, ""));
									}
									if (GetDialogue().taskType == 5293)
									{
										SetReturning("headman", 249);
									}
									//Teeth 2, fifth quest
									if (GetDialogue().taskType == 5294)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 150);
										SetReturning("headman", 251);
									}
									// 52940 turns back headman 251 and deactivates the tooth
									// object.
									if (GetDialogue().taskType == 52940)
									{
										SetReturning("headman", 251);
										tooth.SetActive(false);
									}
									if (GetDialogue().taskType == 5295)
									{
										SetReturning("headman", 252);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("HobinFifthOrderDeclined");
									}
									if (GetDialogue().taskType == 5296)
									{
										FindCharacter("headman", 252).SetType(253);
										SetReturning("headman", 253);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 150);
									}
									if (GetDialogue().taskType == 5297)
									{
										SetReturning("headman", 252);
									}
									// The week closes with -10 Bandits only if SixthSecondChoice
									// was shown, then event 75 is finished.
									if (GetDialogue().taskType == 5298)
									{//Done with event week
										SetReturning("headman", 254);
										if (IsDialogueShown("Dialogues/Sidequests/Hobin/SixthSecondChoice"))
										{
											Singleton<FactionScript>.Instance.AddFame("Bandits", -10);
										}
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 75);
									}
									if (GetDialogue().taskType == 5299)
									{//Добропожаловать - Hobin's event-week
										SetReturning("headman", 255);
									}
									if (GetDialogue().taskType == 5300)
									{//Добропожаловать - Hobin's seventh quest third order decline
										Singleton<FactionScript>.Instance.AddFame("Bandits", 20);
										SetReturning("headman", 256);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("HobinSeventhOrderThird");
									}
									//Добропожаловать - Hobin's seventh quest first or second order accept
									if (GetDialogue().taskType == 5301)
									{
										// 5301 costs 500 coins and -10 Bandits. The page checks
										// after it are independent, so both pages are added when
										// quests 171 and 172 are each complete or failed.
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, -500);
										Singleton<FactionScript>.Instance.AddFame("Bandits", -10);
										SetReturning("headman", 256);
										if (SerializedSingleton<QuestsHandler>.Instance.QuestComplete(171) || SerializedSingleton<QuestsHandler>.Instance.QuestFailed(171))
										{//Sira's event 1
											SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("HobinSeventhOrderFirst");
										}
										if (SerializedSingleton<QuestsHandler>.Instance.QuestComplete(172) || SerializedSingleton<QuestsHandler>.Instance.QuestFailed(172))
										{//Sira's event 2
											SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("HobinSeventhOrderSecond");
										}
									}
									//Ragnar's event
									if (GetDialogue().taskType == 5302)
									{
										SetReturning("headman", 257);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("RagnarFirstOrderDeclined");
										Singleton<GameHandler>.Instance.GiveAchievement("NoRaiders");
									}
									//Ragnar's event; fail on any step
									if (GetDialogue().taskType == 5303)
									{
										// 5303 checks 257, then 259, and otherwise falls back to
										// 261 without a null test. Event 153 is scheduled only in
										// that last case.
										if (FindCharacter("headman", 257) != null)
										{
											SetReturning("headman", 257);
											SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("RagnarFirstOrderFailed");
										}
										else if (FindCharacter("headman", 259) != null)
										{
											SetReturning("headman", 259);
											SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("RagnarSecondOrderFailed");
										}
										else
										{
											SetReturning("headman", 261);
											SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("RagnarThirdOrderFailed");
											SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 153, ""));
										}
									}
									if (GetDialogue().taskType == 5304)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 200);
										SetReturning("headman", 257);
										// Whether FirstChoice was shown decides which side loses
										// 15 fame. 5306 applies the opposite side for the second
										// order, so one side pays each time.
										if (IsDialogueShown("Dialogues/Sidequests/Ragnar/FirstChoice"))
										{
											Singleton<FactionScript>.Instance.AddFame("France", -15);
											SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("RagnarFirstOrderFirst");
										}
										else
										{
											Singleton<FactionScript>.Instance.AddFame("England", -15);
											SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("RagnarFirstOrderSecond");
										}
									}
									//Ragnar's event; Order two opens
									if (GetDialogue().taskType == 5305)
									{
										SetReturning("headman", 259);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("RagnarSecondOrderDeclined");
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, -300);
									}
									if (GetDialogue().taskType == 5306)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 200);
										FindCharacter("headman", 259).SetType(260);
										SetReturning("headman", 260);
										if (IsDialogueShown("Dialogues/Sidequests/Ragnar/FirstChoice"))
										{
											Singleton<FactionScript>.Instance.AddFame("England", -15);
											SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("RagnarSecondOrderFirstEngland");
										}
										else
										{
											Singleton<FactionScript>.Instance.AddFame("France", -15);
											SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("RagnarSecondOrderFirstFrance");
										}
									}
									//Ragnar's event; Order three opens
									if (GetDialogue().taskType == 5307)
									{
										SetReturning("headman", 261);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("RagnarThirdOrderDeclined");
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, -300);
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 153, ""));
									}
									// 5308 retypes 261 to 262, pays 200 and schedules event 152;
									// 5307 and 5309 schedule 153 instead.
									if (GetDialogue().taskType == 5308)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 200);
										FindCharacter("headman", 261).SetType(262);
										SetReturning("headman", 262);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("RagnarThirdOrderFirst");
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 152, ""));
									}
									if (GetDialogue().taskType == 5309)
									{
										SetReturning("headman", 263);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 500);
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 153, ""));
									}
									// 5310 to 5312 close the Ragnar baron step: -500 with -15,
									// nothing, or +200 with +15.
									if (GetDialogue().taskType == 5310)
									{
										SetReturning("headman", 264);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, -500);
										Singleton<FactionScript>.Instance.AddFame("Baron", -15);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("RagnarBaronBad");
									}
									if (GetDialogue().taskType == 5311)
									{
										SetReturning("headman", 264);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("RagnarBaronGood");
									}
									if (GetDialogue().taskType == 5312)
									{
										SetReturning("headman", 264);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 200);
										Singleton<FactionScript>.Instance.AddFame("Baron", 15);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("RagnarBaronVeryGood");
									}
									//Arthur
									//firstThird
									if (GetDialogue().taskType == 5313)
									{
										// 5313 to 5320 share one pattern for headmen 265 and 266:
										// the third option adds only a page, the two quests pay
										// 150 or 200, and failure adds only a page.
										SetReturning("headman", 265);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("TrueKingArthurFirstThird");
									}
									//first
									if (GetDialogue().taskType == 5314)
									{
										SetReturning("headman", 265);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 150);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("TrueKingArthurFirstFirstQuest");
									}
									if (GetDialogue().taskType == 5315)
									{
										SetReturning("headman", 265);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 150);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("TrueKingArthurFirstSecondQuest");
									}
									if (GetDialogue().taskType == 5316)
									{
										SetReturning("headman", 265);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("TrueKingArthurFirstFailure");
									}
									//second
									if (GetDialogue().taskType == 5317)
									{
										SetReturning("headman", 266);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("TrueKingArthurSecondThird");
									}
									if (GetDialogue().taskType == 5318)
									{
										SetReturning("headman", 266);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 200);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("TrueKingArthurSecondFirstQuest");
									}
									if (GetDialogue().taskType == 5319)
									{
										SetReturning("headman", 266);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 200);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("TrueKingArthurSecondSecondQuest");
									}
									if (GetDialogue().taskType == 5320)
									{
										SetReturning("headman", 266);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("TrueKingArthurSecondFailure");
									}
									//Ragnar's event; Order three, true king Arthur, second order choices
									if (GetDialogue().taskType == 5321)
									{
										SetReturning("headman", 267);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("KingArthurSecond");
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 82);
									}
									if (GetDialogue().taskType == 5322)
									{
										SetReturning("headman", 267);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("KingArthurFirst");
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 82);
									}
									if (GetDialogue().taskType == 5323)
									{
										SetReturning("headman", 267);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("KingArthurFailure");
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 82);
									}
									//fourth - deal, not tears, true king Arthur third order, second choice
									if (GetDialogue().taskType == 5324)
									{
										SetReturning("headman", 268);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("KingArthurSecondSecond");
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 83);
									}
									if (GetDialogue().taskType == 5325)
									{
										SetReturning("headman", 268);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("KingArthurSecondFirst");
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 165, ""));
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 83);
									}
									if (GetDialogue().taskType == 5326)
									{
										SetReturning("headman", 268);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("KingArthurSecondFailure");
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 83);
									}
									//Arthur's Crown
									//first - trash knight
									if (GetDialogue().taskType == 5327)
									{
										SetReturning("headman", 269);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("KingArthurThirdSecond");
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 84);
									}
									if (GetDialogue().taskType == 5328)//good knight
									{
										SetReturning("headman", 269);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, -100);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("KingArthurThirdFirst");
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 166, ""));
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 84);
									}
									//second - magpie
									if (GetDialogue().taskType == 5329)//good
									{
										// 5329 costs 5 ORE and pays 200; 5330 pays 200 without the
										// ore. Both schedule event 167 for tomorrow.
										SetReturning("headman", 270);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.ORE, -5);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 200);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("KingArthurFourthFirst");
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 167, ""));
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 85);
									}
									if (GetDialogue().taskType == 5330)//bad knight
									{
										SetReturning("headman", 270);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 200);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("KingArthurFourthSecond");
										SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 167, ""));
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 85);
									}
									if (GetDialogue().taskType == 5331)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 200);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("KingArthurFourthThird");
										// The transform is kept before Destroy. Destroy is
										// deferred to the end of the frame in Unity, so
										// _p.transform.position.x is still readable on the next
										// line. The new worker is spawned at that x and given the
										// CRAZY trait.
										Transform _p = FindCharacter("headman", 270).transform;
										Destroy(_p.gameObject);
										SerializedSingleton<SpawnHandler>.Instance.SpawnSmith(new Smith("SmithArthurShort", 0, 0, 10, 1, 0, 0, 0, 1, GameHandler.Instance.portraits[8], GameHandler.Instance.illPortraits[8]), _p.transform.position.x).SetTrait(TraitsType.CRAZY);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 85);
									}
									//third - shop
									if (GetDialogue().taskType == 5332)
									{
										// 5332 replaces both possible fourth-step pages with the
										// result page.
										SetReturning("headman", 271);
										SerializedSingleton<QuestsHandler>.Instance.RemoveCompletePage("KingArthurFourthSecond");
										SerializedSingleton<QuestsHandler>.Instance.RemoveCompletePage("KingArthurFourthThird");
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("KingArthurFourthResult");
									}
									//fifth - hammered like smith
									if (GetDialogue().taskType == 5333)
									{
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("DwarvesThirdChoiceTitle");
										FindCharacter("headman", 272).SetReturning(0f);
									}
									// 5334 and 5335 move the worker named by drunkWorker to x -31
									// with scene ids 9 or 10; 5334 calls Choose on the first
									// worker first.
									if (GetDialogue().taskType == 5334)
									{
										GameHandler.Instance.smiths[0].Choose();
										FindCharacter("headman", 272).SetReturning(0f);
										GameHandler.Instance.GetSmith(drunkWorker).SetMovingForMovie(new Vector2(-31f, -2.26f), 9);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("DwarvesFirstChoiceTitle");
									}
									if (GetDialogue().taskType == 5335)
									{
										FindCharacter("headman", 272).SetReturning(0f);
										GameHandler.Instance.GetSmith(drunkWorker).SetMovingForMovie(new Vector2(-31f, -2.26f), 10);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("DwarvesSecondChoiceTitle");
									}
									//First method version for both conditions - fail or spare 1 ore
									if (GetDialogue().taskType == 5336)
									{//Хорошо, первое предложение Луи - к Рагнару!
										FindCharacter("headman", 273).SetReturning(0f);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 88);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("Chapter1LouisQuestFail");
									}
									// 5337 and 5339 both pay 200 coins and finish event 88 or 89
									// without adding a page.
									if (GetDialogue().taskType == 5337)
									{//Отказ и не подай руку жизни - без денег и руды
										FindCharacter("headman", 273).SetReturning(0f);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 200);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 88);
									}
									//Yenney method version for both conditions - fail or spare 1 ore
									if (GetDialogue().taskType == 5338)
									{//Хорошо, первое предложение Луи - к Яннику!
										FindCharacter("headman", 274).SetReturning(0f);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 89);
										SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("Chapter2LouisQuestFail");
									}
									if (GetDialogue().taskType == 5339)
									{//Отказ и не подай руку жизни - без денег и руды
										FindCharacter("headman", 274).SetReturning(0f);
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 200);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 89);
									}
									// 9000 saves with true before LoadFair, so the fair starts
									// from a fresh save.
									if (GetDialogue().taskType == 9000)
									{
										Singleton<SaveHandler>.Instance.Save(true);
										SerializedSingleton<InterfaceHandler>.Instance.LoadFair();
									}
									if (GetDialogue().taskType == 9001)
									{
										SetReturning("headman", 9000);
										SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 48);
									}
									// 9999 gives 200 coins, adds a worker through SmithsAdder and
									// adds quest 51.
									if (GetDialogue().taskType == 9999)
									{
										SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 200);
										Singleton<GameHandler>.Instance.SmithsAdder();
										SerializedSingleton<QuestsHandler>.Instance.AddQuest(51);
									}
									if (GetDialogue().taskType == 10000)
									{
										SerializedSingleton<InterfaceHandler>.Instance.Death(false);
									}
									// 10001 turns back headmen 180 to 182 and turns the UI back
									// on.
									if (GetDialogue().taskType == 10001)
									{
										SetReturning("headman", 180);
										SetReturning("headman", 181);
										SetReturning("headman", 182);
										SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(true);
									}
									if (GetDialogue().taskType == 10002)
									{
										SerializedSingleton<InterfaceHandler>.Instance.Death(true);
									}
									// This runs after every task-type check. complexOrder reopens
									// the menu as COMPLEXORDER, overriding the menu close done on
									// entry to this branch.
									if (GetDialogue().complexOrder)
									{
										GameHandler.Instance.menuOpen = true;
										GameHandler.Instance.menuType = GameHandler.BuildTypes.COMPLEXORDER;
									}
									// Event lines turn the canvas off again, undoing
									// ActivateCanvas(true) from the top of this branch, and then
									// pass eventName on.
									if (GetDialogue().eventDialogue)
									{
										SerializedSingleton<InterfaceHandler>.Instance.ActivateCanvas(false);
										SerializedSingleton<EventHandler>.Instance.InvokeDecisionChoice(GetDialogue().eventName);
									}
									// Outside the tutorial scene, only a sequence's last line
									// reaches DialogueDequeue; earlier lines just advance.
									DialogueDequeue();
								}
							}
						}
						// The skip button sits left of continue (offset Perc(42) against
						// Perc(59)). It is drawn only while the line is skippable and the father
						// tutorial is running, since it is inside the IsSkippable block.
						if (GameHandler.Instance.IsFatherTutorial())
						{
							// Shares continue's size and row; clicking it calls
							// FinishFatherTutorial directly, with no dialogue handling and no
							// DialogueDequeue.
							if (GUI.Button(new Rect(dialoguePos.x + Perc(42), Screen.height - Perc(8), Perc(16), Perc(4.4f)), L.G("SkipTutorial")))
							{
								SerializedSingleton<InterfaceHandler>.Instance.FinishFatherTutorial();
							}
						}
					}
				}
			}
		}
	}
}
