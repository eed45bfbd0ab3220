/*
 * Runs a healer as a state machine over MOVING, CLIMBING, WORKING and LEAVING. SetTarget picks the
 * first ill smith from GameHandler's list and plans a route. MOVING walks to the smith or to a
 * ladder chosen by FindLadder. CLIMBING crosses floors through plain ladders or paired doors, then
 * Climbed either chains another ladder or switches to futureState. WORKING counts down, cures the
 * smith and asks SetTarget again. LEAVING walks to the object tagged exit and destroys the healer.
 * ladderState, workToDo and futureState carry the route between these steps.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using DG.Tweening;
public class HealerScript : MonoBehaviour
{
	[Header("Moving & climbing")]
	public bool workToDo;
	/// <summary>
	/// Changed only by Climbed, to the floor at the end of the ladder just used.
	/// </summary>
	public int floor;
	/// <summary>
	/// Destination floor of the chosen ladder, set by FindLadder; CLIMBING compares it with floor
	/// to pick which doors to open.
	/// </summary>
	public int futureFloor;
	public float speed;
	/// <summary>
	/// Snapshot of the smith's position taken in SetTarget; only x is used, so the healer stays on
	/// its current y.
	/// </summary>
	public Vector2 target;
	public SmithScript ill;
	public FurnitureScript exit;
	public GameObject ladder;

	[Header("Doors")]
	public bool moved;
	bool openingDoor;
	/// <summary>
	/// Countdown between requests to open the paired door; it restarts at 10 and drops 20 per
	/// second, so it repeats every 0.5 seconds.
	/// </summary>
	public float doorTimer=0f;
	/// <summary>
	/// Drops 60 per second, so 600 gives about 10 seconds of work at a time scale of 1.
	/// </summary>
	public float workingTimer=600f;

	[Header("States")]
	[SerializeField]private BuilderStates state;
	/// <summary>
	/// State taken once Climbed finds the healer on the right floor; either WORKING or LEAVING.
	/// </summary>
	[SerializeField]private BuilderStates futureState;
	/// <summary>
	/// Direction of travel; FindLadder filters ladders by it and climbing moves to upperPos or
	/// lowerPos by it.
	/// </summary>
	[SerializeField]private LadderStates ladderState;

	[ES3NonSerializable] Animator anim;

	public bool isSave;

	/// <summary>
	/// Merges the results of one tag search per tag; a Unity object carries a single tag, so none
	/// appears twice.
	/// </summary>
	public static GameObject[] FindGameObjectsByTags(string[] tags)
	{
	    List<GameObject> wgos = new List<GameObject>();
	    foreach(string t in tags)
	    {
	        wgos.AddRange(GameObject.FindGameObjectsWithTag(t));
	    }

	    return wgos.ToArray();
	}
	void Awake()
	{
		anim=GetComponent<Animator>();
		// Requires an object tagged exit that has a FurnitureScript when the healer wakes; the
		// LEAVING route depends on it.
		exit = GameObject.FindGameObjectWithTag("exit").GetComponent<FurnitureScript>();
	}
	// Use this for initialization
	void Start ()
	{
		if(!isSave)
		{
			// A fresh healer plans its first job at once.
			SetTarget();
		}
		else
		{
			isSave=true;
		}
	}
	// Update is called once per frame
	void Update ()
	{
		switch (state)
		{
			case BuilderStates.MOVING:
			WalkingAnimation();
				//Luego de la accion redirige al exit
				if(ill==null||(ill!=null&&ill.floor!=floor))
				{
					//Busca la escalera
					if(ladder==null)
					{
						// When there is no smith to reach, or the smith is on another floor, the
						// healer heads for a ladder. FindLadder leaves ladder null when nothing
						// matches, so the search repeats every frame.
						FindLadder();
					}
					else
					{
						//Se desplaza hacia la escalera mas cercana
						if(Singleton<GameHandler>.Instance.IsDialogueOpen())
						{
							// Unscaled time keeps the walking step independent of Time.timeScale
							// while a dialogue is open.
							transform.position = Vector3.MoveTowards(transform.position,new Vector3(ladder.transform.position.x,transform.position.y,transform.position.z),speed * Time.unscaledDeltaTime);
						}
						else
						{
							transform.position = Vector3.MoveTowards(transform.position,new Vector3(ladder.transform.position.x,transform.position.y,transform.position.z),speed * Time.deltaTime);
						}
						// Faces 0 degrees when the ladder is to the left and 180 otherwise; the
						// same rule is used for the smith and the exit.
						transform.eulerAngles=new Vector3(0f,(transform.position.x-ladder.transform.position.x)>0?0:180,0f);
						//Si llega a la escalera cambia el estado a subir
						if(Vector2.Distance(transform.position, new Vector2(ladder.transform.position.x,transform.position.y))<=0)
						{
							// At the ladder, the plan is rechecked: with no smith, or one no
							// longer ill, the route becomes leaving; otherwise the climb ends in
							// WORKING.
							if(ill==null||(ill!=null&&!ill.Ill()))
							{
								StartClimbing(BuilderStates.LEAVING);
							}
							else
							{
								StartClimbing(BuilderStates.WORKING);
							}
						}
					}
				}
				// On the smith's floor, the healer walks to the stored x and starts working on
				// arrival.
				if(ill!=null&&ill.floor==floor)
				{
					if(Singleton<GameHandler>.Instance.IsDialogueOpen())
					{
						transform.position = Vector3.MoveTowards(transform.position,new Vector3(target.x,transform.position.y,transform.position.z),speed * Time.unscaledDeltaTime);
					}
					else
					{
						transform.position = Vector3.MoveTowards(transform.position,new Vector3(target.x,transform.position.y,transform.position.z),speed * Time.deltaTime);
					}
					transform.eulerAngles=new Vector3(0f,(transform.position.x-target.x)>0?0:180,0f);
					//Si llega al herido, cambia de estado a trabajar
					if(Vector2.Distance(transform.position, new Vector2(target.x,transform.position.y))<=0)
					{
						state=BuilderStates.WORKING;
					}
				}
			break;
			case BuilderStates.CLIMBING:

				//Verificacion que el builder está bien colocado
				if(Vector2.Distance(transform.position,new Vector2(ladder.transform.position.x,transform.position.y))>0)
				{
					// Reached after Climbed picks a further ladder somewhere else: MOVING walks
					// there and StartClimbing runs again, with workToDo kept true.
					state=BuilderStates.MOVING;
					workToDo=true;
					futureState=BuilderStates.CLIMBING;
				}
				else
				{
					//Animacion de escalera
					if(ladder.GetComponent<LadderScript>().type==Types.LADDER)
					{
						ClimbingAnimation();

						// Climbs vertically at half the walking speed toward the ladder end chosen
						// by ladderState; for example, speed 4 climbs 2 units per second. Climbed
						// runs once the y is exact.
						if(Mathf.Abs(transform.position.y-((ladderState==LadderStates.UP)?ladder.GetComponent<LadderScript>().upperPos:ladder.GetComponent<LadderScript>().lowerPos))>0)
						{
							transform.position=Vector3.MoveTowards(transform.position,new Vector3(transform.position.x,(ladderState==LadderStates.UP)?ladder.GetComponent<LadderScript>().upperPos:ladder.GetComponent<LadderScript>().lowerPos,transform.position.z),(speed/2)*Time.deltaTime);
						}
						else
						{
							Climbed();
						}
					}
					//En caso de escalera de doble puerta
					else
					{
						//Abre la puerta
						if(!moved)
						{
							//Condicional para abrir una sola vez las puertas de la escalera
							if(!openingDoor)
							{

								// Opens this door on the side of travel only once per crossing,
								// guarded by openingDoor.
								if(futureFloor>floor)
								{
									ladder.GetComponent<LadderScript>().OpenUp();
								}
								else
								{
									ladder.GetComponent<LadderScript>().OpenDown();
								}
								openingDoor=true;
							}

							// The door at the other end is asked again every 0.5 seconds until
							// this ladder reports open; the healer idles meanwhile.
							if(doorTimer<=0)
							{
								if(futureFloor>floor)
								{
									ladder.GetComponent<LadderScript>().secondLadder.GetComponent<LadderScript>().OpenDown();
								}
								else
								{
									ladder.GetComponent<LadderScript>().secondLadder.GetComponent<LadderScript>().OpenUp();
								}
								doorTimer=10;
							}
							else
							{
								doorTimer-=Time.deltaTime*20;
							}
							IdleAnimation();

							//Si han abierto las puertas, cambia su posicion con la otra puerta de la escalera
							if(ladder.GetComponent<LadderScript>().open)
							{
								// Once the door is open, the healer jumps to the far end, and the
								// next frame's else branch calls Climbed and clears moved.
								transform.position=new Vector3(transform.position.x,(ladderState==LadderStates.UP)?ladder.GetComponent<LadderScript>().upperPos:ladder.GetComponent<LadderScript>().lowerPos,transform.position.z);
								openingDoor=false;
								moved=true;
							}
						}
						else
						{
							Climbed();
							moved=false;
						}
					}
				}
			break;
			case BuilderStates.WORKING:
				// If the healer has drifted off the target x, it returns to MOVING, which walks
				// back and sets WORKING again.
				if(Vector2.Distance(transform.position,new Vector2(target.x,transform.position.y))>0)
				{
					state=BuilderStates.MOVING;
				}
				else
				{
					WorkingAnimation();
					workingTimer-=Time.deltaTime*60;
					if(workingTimer<=0)
					{
						if(ill!=null)
						{
							// The smith may be gone by now; either way the timer resets and
							// SetTarget chooses the next job or the exit.
							ill.Cure();
						}
						workingTimer=600f;
						SetTarget();
					}
				}
			break;
			case BuilderStates.LEAVING:
				WalkingAnimation();
				if(Singleton<GameHandler>.Instance.IsDialogueOpen())
				{
					transform.position = Vector2.MoveTowards(transform.position, new Vector2(exit.transform.position.x,transform.position.y), (speed) * Time.unscaledDeltaTime);
				}
				else
				{
					transform.position = Vector2.MoveTowards(transform.position, new Vector2(exit.transform.position.x,transform.position.y), (speed) * Time.deltaTime);
				}
				transform.eulerAngles=new Vector3(0f,(transform.position.x-exit.transform.position.x)>0?0:180,0f);
				// The healer is destroyed only on an exact x match, which MoveTowards reaches.
				if(Vector2.Distance(transform.position, new Vector2(exit.transform.position.x,transform.position.y))<=0){
					Destroy (gameObject);
				}
			break;
		}	
	}

	//Animaciones
	void IdleAnimation()
	{
		// Each helper requests its clip every frame it is called.
		anim.Play("HealerIdle");
	}
	void WalkingAnimation()
	{
		anim.Play("HealerWalk");
	}
	void WorkingAnimation()
	{
		anim.Play("HealerWork");
	}
	void ClimbingAnimation()
	{
		anim.Play("HealerClimbing");
	}

	//Empieza a subir
	void StartClimbing(BuilderStates nextState)
	{
		// Picks the climb direction from the floor of the goal. Leaving toward an exit on the same
		// floor skips climbing entirely, as the comment below notes.
		futureState=nextState;
		state=BuilderStates.CLIMBING;
		if(nextState==BuilderStates.LEAVING)
		{
			// When the exit is on the same floor, no ladderState is set and the healer walks
			// straight to the exit.
			if(exit.GetComponent<FurnitureScript>()!=null&&exit.GetComponent<FurnitureScript>().floor>floor)
			{
				ladderState=LadderStates.UP;
				FindLadder();	
				workToDo=true;
				return;
			}
			else if(exit.GetComponent<FurnitureScript>()!=null&&exit.GetComponent<FurnitureScript>().floor<floor)
			{
				ladderState=LadderStates.DOWN;
				FindLadder();	
				workToDo=true;
				return;
			}
			else
			{
				state=BuilderStates.LEAVING;
			}
		}
		else
		{
			// When the smith shares the healer's floor, neither branch runs, so ladderState and
			// ladder keep their previous values.
			if(ill.GetComponent<SmithScript>().floor>floor)
			{
				ladderState=LadderStates.UP;
				FindLadder();	
				workToDo=true;
			}
			else if(ill.GetComponent<SmithScript>().floor<floor)
			{
				ladderState=LadderStates.DOWN;
				FindLadder();	
				workToDo=true;
			}
		}
		
	}

	//EN caso de llegar a una escalera en especifico
	void Climbed()
	{
		// Takes the floor at the end just reached, for example upperFloor after going UP.
		floor=(ladderState==LadderStates.UP)?ladder.GetComponent<LadderScript>().upperFloor:ladder.GetComponent<LadderScript>().lowerFloor;
		if(workToDo)
		{
			//En caso de tener un trabajo pendiente, dependiendo de este sigue subiendo o bajando
			switch (state)
			{
				case BuilderStates.MOVING:
					break;
				case BuilderStates.CLIMBING:
					// Chains another ladder while the goal floor differs; once floor matches, it
					// hands over to futureState and clears workToDo.
					if(futureState==BuilderStates.LEAVING)
					{
						if(exit!=null&&exit.floor>floor)
						{
							ladderState=LadderStates.UP;
							FindLadder();
						}
						else if(exit!=null&&exit.floor<floor)
						{
							ladderState=LadderStates.DOWN;
							FindLadder();
						}
						else
						{
							state=futureState;
							workToDo=false;
						}
					}
					else
					{
						if(ill.floor>floor)
						{
							ladderState=LadderStates.UP;
							FindLadder();
						}
						else if(ill.floor<floor)
						{
							ladderState=LadderStates.DOWN;
							FindLadder();
						}
						else
						{
							state=futureState;
							workToDo=false;
						}
					}
					break;
				case BuilderStates.WORKING:
					break;
				case BuilderStates.LEAVING:
					break;
			}
		}
	}

	//Busca la escalera mas cercana al builder, que sea en la direccion que el builder quiere, que este encendida y que este junto a la otra para que pueda atravesarla
	public void FindLadder()
	{
		// Every object tagged ladder or door must carry a LadderScript; disabled ones are skipped.
		GameObject[] all= FindGameObjectsByTags(new string[2]{"ladder","door"});

		List<GameObject> doors=new List<GameObject>();
		for (int i =0;i<all.Length;i++)
		{
			if(all[i].GetComponent<LadderScript>().enabled)
			{
				if(ladderState==LadderStates.UP)
				{
					// Going UP from floor 1, a ladder spanning 1 to 2 is kept and one spanning 0
					// to 1 is dropped; DOWN mirrors this.
					if(all[i].GetComponent<LadderScript>().lowerFloor==floor&&all[i].GetComponent<LadderScript>().upperFloor>floor)
					{
						doors.Add(all[i]);
					}
				}
				else
				{
					if(all[i].GetComponent<LadderScript>().upperFloor==floor&&all[i].GetComponent<LadderScript>().lowerFloor<floor)
					{
						doors.Add(all[i]);
					}
				}
			}
		}
		if(doors.Count!=0)
		{
			// Starts from a random candidate, then keeps any closer one, so the nearest candidate
			// is always chosen; with no candidates, ladder keeps its old value.
			ladder=doors[Random.Range(0,doors.Count-1)];
			if(ladder!=null)
			{
				foreach(GameObject d in doors)
				{
					if(Vector2.Distance(transform.position,d.transform.position)<Vector2.Distance(transform.position,ladder.transform.position))
					{
						ladder=d;
					}
				}
				// futureFloor becomes the floor at the far end of the chosen ladder.
				if(ladderState==LadderStates.UP)
				{
					futureFloor=ladder.GetComponent<LadderScript>().upperFloor;
				}
				else
				{
					futureFloor=ladder.GetComponent<LadderScript>().lowerFloor;
				}
			}
		}
	}

	//Setea el target como los smith heridos y busca un samith que este herido
	public void SetTarget()
	{
		// ill is cleared first, so a healer that finds no ill smith goes on to leave.
		ill=null;
		// List.Find returns the first ill smith in the list's order, not the nearest one.
		SmithScript tempSmith=Singleton<GameHandler>.Instance.smiths.Find(x=>x.Ill());
		if(tempSmith!=null)
		{
			target=tempSmith.transform.position;
			ill=tempSmith.GetComponent<SmithScript>();
			state=BuilderStates.MOVING;
			if(ill.floor!=floor)
			{
				ladderState=ill.floor>floor?LadderStates.UP:LadderStates.DOWN;
				FindLadder();
			}
		}
		else if (floor==0){
			// On floor 0 the healer walks straight to the exit without any ladder check; on other
			// floors it climbs toward the exit's floor first.
			state=BuilderStates.LEAVING;
		}
		else
		{
			StartClimbing(BuilderStates.LEAVING);
		}
	}
	public BuilderStates GetState()
	{
		// Exposes the current state for reading only.
		return state;
	}
}
