/*
 * Drives a companion figure that walks beside an owner, which is either an NPCScript (father) or a
 * MidgetScript (fatherTut). On a fresh spawn, Start binds the owner; a restored copy is instead
 * destroyed shortly afterwards if neither owner reference is set. Each frame, Update reads the
 * owner's state. While the owner is WAITING, the figure walks to toPos and shows walk or idle
 * clips chosen by type. While the owner is RETURNING, it walks to awayPos and destroys itself
 * there. Finally it matches the owner's facing.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class DaughterScript : MonoBehaviour
{
	/// <summary>
	/// Selects the clip set and a few behaviours. Types 2, 52 and 91 bind to a MidgetScript and
	/// have a slap clip. Type 1 can move in unscaled time. Type 3 moves without an owner and turns
	/// itself.
	/// </summary>
	public int type=0;
	/// <summary>
	/// False marks a fresh spawn that Start must bind to an owner; true sends Start down the
	/// restore path in LoadAfterSave.
	/// </summary>
	public bool isSave;
	public bool action;
	[SerializeField] private float speed;
	/// <summary>
	/// X coordinate walked toward while the owner waits; only x is used and y and z are kept.
	/// </summary>
	[SerializeField] private float toPos;
	/// <summary>
	/// X coordinate walked to while the owner returns; reaching it destroys the figure.
	/// </summary>
	[SerializeField] private float awayPos;
	/// <summary>
	/// Update checks both owner references, so when both are set either one being WAITING triggers
	/// movement.
	/// </summary>
	public NPCScript father;
	public MidgetScript fatherTut;
	[SerializeField] private Animator anim;

	//Inicia el trigger anim
	void Awake()
	{
		anim=GetComponent<Animator>();
	}
	public void SetAwayPos(float _awayPos)
	{
		awayPos=_awayPos;
	}
	public void SetDoorPos(float _doorPos)
	{
		toPos=_doorPos;
	}
	// Use this for initialization
	void Start ()
	{
		if(!isSave)
		{
			// Binds to the nearest MidgetScript by starting from the first one found and keeping
			// any closer one; with distances 5, 2 and 7 it ends on the one at 2. Indexing element
			// 0 needs at least one MidgetScript in the scene.
			if(type==2||type==52||type==91)
			{
				father=null;
				if(fatherTut==null)
				{
					MidgetScript[] arrayFatherTut=FindObjectsOfType<MidgetScript>();
					fatherTut=arrayFatherTut[0];
					foreach (MidgetScript fT in arrayFatherTut)
					{
						if(Vector2.Distance(transform.position,fT.transform.position)<Vector2.Distance(transform.position,fatherTut.transform.position))
						{
							fatherTut=fT;
						}
					}
				}
			}
			else if(type==1)
			{
				fatherTut=null;
			}
			// Only this branch sets isSave, so a copy that carries true skips binding and goes
			// through LoadAfterSave.
			isSave=true;
		}
		else
		{
			StartCoroutine(LoadAfterSave());
		}
	}
	IEnumerator LoadAfterSave()
	{
		// The check runs 0.1 seconds of scaled time after Start rather than at once; if neither
		// owner is set by then, the figure is removed.
		yield return new WaitForSeconds(0.1f);
		if(father==null&&fatherTut==null)
		{
			Destroy(this.gameObject);
		}
	}


	//Cambiar hacia donde se mueve el personaje
	public void SetMoving(float posX)
	{
		toPos=posX;
	}

	//Empieza la accion de abofetear
	public void StartAction()
	{
		// While action is true, Update plays a slap clip for types 2, 52 and 91 and skips every
		// walk and idle branch for all types.
		action=true;
	}
	//Para la accion de abofetear
	public void StopAction()
	{
		// A zero awayPos on the owner is treated as unset, so the figure's own awayPos is kept in
		// that case.
		action=false;

		if(fatherTut!=null)
		{
			if(fatherTut.awayPos!=0)
			{
				awayPos=fatherTut.awayPos;
			}
		}
	}
	// Update is called once per frame
	void Update ()
	{
		//Sin el parametro activado realiza el movimiento
		if(action)
		{
			// The same clip is requested every frame while acting.
			switch (type)
			{
			case 2:
				anim.Play("AmbassadorSlapFrench");
				break;
			case 52:
				anim.Play("AmbassadorSlapFrench");
				break;
			case 91:
				anim.Play("AmbassadorSlapFrench");
				break;
			}
		}
		else if((father!=null&&father.GetState()==States.WAITING)||(fatherTut!=null&&fatherTut.GetState()==States.WAITING)||type==3)
		{
			//Animaciones de cambio
			if(Vector2.Distance(transform.position, new Vector2(toPos,transform.position.y))>0)
			{	
				// Moves only when an owner is WAITING, or always for type 3. MoveTowards lands
				// exactly on toPos, which brings the distance to 0 and switches to the idle switch
				// below. Type 1 uses unscaled time while a dialogue is open, so its step does not
				// depend on Time.timeScale.
				if(Singleton<GameHandler>.Instance.IsDialogueOpen()&&type==1)
				{
					transform.position = Vector3.MoveTowards(transform.position,
		                                        new Vector3(toPos, transform.position.y, transform.position.z),
		                                         speed * Time.unscaledDeltaTime);
				}
				else
				{
					transform.position = Vector3.MoveTowards(transform.position,
		                                        new Vector3(toPos, transform.position.y, transform.position.z),
		                                         speed * Time.deltaTime);
				}

				// Types 62 and 64 pick the French or English clip from the current faction. Types
				// 92 and 93 switch to the carry clip once either of their two dialogues has been
				// shown. Types not listed keep whatever clip is already playing.
				switch (type)
				{
				case 0:
					anim.Play("DaughterWalk");
					break;
				case 1:
					anim.Play("MidgetsWalk");
					break;
				case 2:
					anim.Play("BaronSoldierWalk");
					break;
				case 3:
					anim.Play("JeanTutWalk");
					break;
				case 4:
					anim.Play("EnglishGuardWalk");
					break;
				case 5:
					anim.Play("FrenchGuardWalk");
					break;
				case 6:
					anim.Play("BanditGuardWalk");
					break;
				case 47:
					anim.Play("FrenchGuardWalk");
					break;
				case 48:
					anim.Play("EnglishGuardWalk");
					break;
				case 51:
					anim.Play("BanditGuardWalk");
					break;
				case 52:
					anim.Play("BaronSoldierWalk");
					break;
				case 56:
					anim.Play("BanditCarrying");
					break;
				case 62:
					if(Singleton<FactionScript>.Instance.currentFaction.faction==FactionsEnum.FRANCE)
					{
						anim.Play("FrenchGuardWalk");
					}
					else
					{
						anim.Play("EnglishGuardWalk");
					}
					break;
				case 64:
					if(Singleton<FactionScript>.Instance.currentFaction.faction==FactionsEnum.FRANCE)
					{
						anim.Play("FrenchGuardWalk");
					}
					else
					{
						anim.Play("EnglishGuardWalk");
					}
					break;
				case 68:
					anim.Play("BaronSoldierWalk");
					break;
				case 91:
					anim.Play("BaronSoldierWalk");
					break;
				case 92:
					if(Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/TrueKing/FirstChoiceFinished")||Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/TrueKing/SecondChoiceFinished"))
					{
						anim.Play("ServantCarry");
					}
					else
					{
						anim.Play("ServantWalk");
					}
					break;
				case 93:
					if(Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/TrueKing/SecondFirstChoiceFinished")||Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/TrueKing/SecondSecondChoiceFinished"))
					{
						anim.Play("ServantCarry");
					}
					else
					{
						anim.Play("ServantWalk");
					}
					break;
				case 99:
					anim.Play("DwarvesCrowdWalk");
					break;
				}
			}
			else
			{
				// Idle counterpart of the walk switch; here 92 and 93 always idle the same way,
				// whatever dialogues were shown.
				switch (type)
			 	{
				   case 0:
					  anim.Play("DaughterIdle");
					  break;
				   case 1:
					  anim.Play("MidgetsIdle");
					  break;
				   case 2:
					  anim.Play("BaronSoldierIdle");
					  break;
				   case 3:
					  anim.Play("JeanTutIdle");
					  break;
				   case 4:
					  anim.Play("EnglishGuardIdle");
					  break;
				   case 5:
					  anim.Play("FrenchGuardIdle");
					  break;
				   case 6:
					  anim.Play("BanditGuardIdle");
					  break;
				   case 47:
					  anim.Play("FrenchGuardIdle");
					  break;
				   case 48:
					  anim.Play("EnglishGuardIdle");
					  break;
				   case 51:
					  anim.Play("BanditGuardIdle");
					  break;
				   case 52:
					  anim.Play("BaronSoldierIdle");
					  break;
				   case 56:
					  anim.Play("BanditCarryingIdle");
					  break;
				   case 62:
					  if(Singleton<FactionScript>.Instance.currentFaction.faction==FactionsEnum.FRANCE)
						{
							anim.Play("FrenchGuardIdle");
						}
						else
						{
							anim.Play("EnglishGuardIdle");
						}
					  break;
				   case 64:
					  if(Singleton<FactionScript>.Instance.currentFaction.faction==FactionsEnum.FRANCE)
						{
							anim.Play("FrenchGuardIdle");
						}
						else
						{
							anim.Play("EnglishGuardIdle");
						}
					  break;
				   case 68:
					  anim.Play("BaronSoldierIdle");
					  break;
				   case 91:
					  anim.Play("BaronSoldierIdle");
					  break;
				   case 92:
					  anim.Play("ServantIdle");
					  break;
				   case 93:
					  anim.Play("ServantIdle");
					  break;
				   case 99:
					  anim.Play("DwarvesCrowdIdle");
					  break;
			 	}
			}
			// Type 3 faces by itself: 0 degrees when at or right of toPos, 180 when left; for
			// example x 3 and toPos 5 gives 180.
			if(type==3)
			{
				if(transform.position.x-toPos>=0)
				{
					transform.eulerAngles=new Vector3(0f,0f,0f);
				}
				else
				{
					transform.eulerAngles=new Vector3(0f,180f,0f);
				}
			}
		}

		//Sin el parametro activado en la espera
		else if(fatherTut!=null&&fatherTut.GetState()==States.WAITING)
		{
			switch (type)
		 	{
			   case 0:
				  anim.Play("DaughterIdle");
				  break;
			   case 1:
				  anim.Play("MidgetsIdle");
				  break;
			   case 2:
				  anim.Play("BaronSoldierIdle");
				  break;
			   case 3:
				  anim.Play("JeanTutIdle");
				  break;
			   case 4:
				  anim.Play("EnglishGuardIdle");
				  break;
			   case 5:
				  anim.Play("FrenchGuardIdle");
				  break;
			   case 6:
				  anim.Play("BanditGuardIdle");
				  break;
			   case 47:
				  anim.Play("FrenchGuardIdle");
				  break;
			   case 48:
				  anim.Play("EnglishGuardIdle");
				  break;
			   case 51:
				  anim.Play("BanditGuardIdle");
				  break;
			   case 52:
				  anim.Play("BaronSoldierIdle");
				  break;
			   case 56:
				  anim.Play("BanditCarryingIdle");
				  break;
			   case 62:
				  if(Singleton<FactionScript>.Instance.currentFaction.faction==FactionsEnum.FRANCE)
					{
						anim.Play("FrenchGuardIdle");
					}
					else
					{
						anim.Play("EnglishGuardIdle");
					}
				  break;
			   case 64:
				  if(Singleton<FactionScript>.Instance.currentFaction.faction==FactionsEnum.FRANCE)
					{
						anim.Play("FrenchGuardIdle");
					}
					else
					{
						anim.Play("EnglishGuardIdle");
					}
				  break;
			   case 68:
				  anim.Play("BaronSoldierIdle");
				  break;
			   case 91:
				  anim.Play("BaronSoldierIdle");
				  break;
			   case 92:
				  anim.Play("ServantIdle");
				  break;
			   case 93:
				  anim.Play("ServantIdle");
				  break;
			   case 99:
				  anim.Play("DwarvesCrowdIdle");
				  break;
		 	}
		}

		//Hace invisible la figura
		if((father!=null&&father.GetState()==States.RETURNING&&father.animShown)||(fatherTut!=null&&fatherTut.GetState()==States.RETURNING))
		{
			// Leaving goes ahead when the loaded level index is 2, when no menu is open, when a
			// non-dialogue menu is open, or when the current dialogue's taskType is at least 82;
			// otherwise the figure stays where it is.
			if(Application.loadedLevel==2||Singleton<GameHandler>.Instance.menuOpen==false||(Singleton<GameHandler>.Instance.menuOpen&&Singleton<GameHandler>.Instance.menuType!=GameHandler.BuildTypes.DIALOGUE)||(Singleton<GameHandler>.Instance.menuOpen&&Singleton<GameHandler>.Instance.menuType==GameHandler.BuildTypes.DIALOGUE&&Singleton<DialogueManager>.Instance.GetDialogue().taskType>=82))
			{
				if(fatherTut!=null)
				{
					// Re-read every frame while returning, so a new nonzero awayPos on the owner
					// redirects the figure mid-walk.
					if(fatherTut.awayPos!=0&&awayPos!=fatherTut.awayPos)
					{
						awayPos=fatherTut.awayPos;
					}
				}
				// Unlike the waiting branch, this walk always uses scaled time, for every type.
				if(Vector2.Distance(transform.position, new Vector2(awayPos, transform.position.y))>0)
				{
					transform.position = Vector3.MoveTowards(transform.position,
		                                        new Vector3(awayPos, transform.position.y, transform.position.z),
		                                         speed * Time.deltaTime);

					switch (type)
					{
					case 0:
						anim.Play("DaughterWalk");
						break;
					case 1:
						anim.Play("MidgetsWalk");
						break;
					case 2:
						anim.Play("BaronSoldierWalk");
						break;
					case 3:
						anim.Play("JeanTutWalk");
						break;
					case 4:
						anim.Play("EnglishGuardWalk");
						break;
					case 5:
						anim.Play("FrenchGuardWalk");
						break;
					case 6:
						anim.Play("BanditGuardWalk");
						break;
					case 47:
						anim.Play("FrenchGuardWalk");
						break;
					case 48:
						anim.Play("EnglishGuardWalk");
						break;
					case 51:
						anim.Play("BanditGuardWalk");
						break;
					case 52:
						anim.Play("BaronSoldierWalk");
						break;
					case 56:
						// Type 56 drops its carrying clip once that dialogue has been shown.
						if(Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Chapter2/BanditsBagAccept"))
						{
							anim.Play("BanditWalk");
						}
						else
						{
							anim.Play("BanditCarrying");
						}
						break;
					case 62:
						if(Singleton<FactionScript>.Instance.currentFaction.faction==FactionsEnum.FRANCE)
						{
							anim.Play("FrenchGuardWalk");
						}
						else
						{
							anim.Play("EnglishGuardWalk");
						}
						break;
					case 64:
						if(Singleton<FactionScript>.Instance.currentFaction.faction==FactionsEnum.FRANCE)
						{
							anim.Play("FrenchGuardWalk");
						}
						else
						{
							anim.Play("EnglishGuardWalk");
						}
						break;
					case 68:
						anim.Play("BaronSoldierWalk");
						break;
					case 91:
						anim.Play("BaronSoldierWalk");
						break;
					case 92:
						if(Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/TrueKing/FirstChoiceFinished")||Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/TrueKing/SecondChoiceFinished"))
						{
							anim.Play("ServantCarry");
						}
						else
						{
							anim.Play("ServantWalk");
						}
						break;
					case 93:
						if(Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/TrueKing/SecondFirstChoiceFinished")||Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/TrueKing/SecondSecondChoiceFinished"))
						{
							anim.Play("ServantCarry");
						}
						else
						{
							anim.Play("ServantWalk");
						}
						break;
					case 99:
						anim.Play("DwarvesCrowdWalk");
						break;
					}
				}
				else
				{
					// Unity defers Destroy to the end of the frame, so the facing code below still
					// runs this frame.
					Destroy(this.gameObject);
				}
				if(type==3)
				{
					if(transform.position.x-awayPos>=0)
					{
						transform.eulerAngles=new Vector3(0f,0f,0f);
					}
					else
					{
						transform.eulerAngles=new Vector3(0f,180f,0f);
					}
				}
			}
		}


		//Dependiendo de su NPC, gira en el mismo sentido
		if(type!=3)
		{
			// Type 3 keeps the facing set above; other types copy the owner's y rotation, and
			// fatherTut is applied last, so it wins when both owners are set.
			if(father!=null)
			{
				transform.eulerAngles=new Vector3(0f,father.transform.eulerAngles.y,0f);
			}
			if(fatherTut!=null)
			{
				transform.eulerAngles=new Vector3(0f,fatherTut.transform.eulerAngles.y,0f);
			}
		}
	}

	//Setea el NPC
	public void SetFather(GameObject f)
	{
		// GetComponent yields null when f has no NPCScript, which leaves the figure without this
		// owner.
		father = f.GetComponent<NPCScript>();
	}
	public void SetFatherTut(GameObject f)
	{
		// f must carry a MidgetScript, because awayPos is read from it straight away; a zero
		// awayPos leaves the current one in place.
		fatherTut = f.GetComponent<MidgetScript>();

		if(fatherTut.awayPos!=0)
		{
			awayPos=fatherTut.awayPos;
		}
	}
	public void SetType(int _type)
	{
		// Stores the argument minus 173; for example, 175 gives type 2.
		type=_type-173;
	}
}
