/*
 * Controls a clickable sign that opens or closes the shop (type 0) or the wooden-goods counter
 * (type 1). Hovering sets shown, which Update turns into the highlight material and OnGUI into a
 * tooltip. Clicking toggles the matching flag on GameHandler and plays the open or close
 * animation; closing also sends away queued customers whose goods can no longer be served. During
 * the tutorial, the father tutorial and the Christmas quest, the sign bobs a guide arrow above
 * itself and advances quests or dialogue. Save and Initialize carry the animator's current state
 * through SaloHelper custom data.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SignScript : MonoBehaviour, ISaloObject {
	/// <summary>
	/// Set by OnMouseOver and cleared by OnMouseExit and by the tutorial click; it gates clicks and
	/// the tooltip.
	/// </summary>
	private bool shown;
	[ES3NonSerializable]
	public Material defMat;
	[ES3NonSerializable]
	public Material shownMat;
	[ES3NonSerializable]
	public Texture2D backgroundTexture;
	[ES3NonSerializable]
	public GUISkin main;
	/// <summary>
	/// 0 is the shop sign and 1 the wooden-items sign; any other value falls through every switch.
	/// </summary>
	[SerializeField]
	private int type;
	[SerializeField]
	private string signOpen = "SignOpen";
	[SerializeField]
	private string signClose = "SignClose";
	[SerializeField]
	private Texture2D arrow;
	/// <summary>
	/// 0 grows arrowScale and 1 shrinks it; Update flips it when the scale reaches maxArrowScale or
	/// drops below zero.
	/// </summary>
	private int arrowType;
	/// <summary>
	/// Moves between 0 and about 30 at 60 units per second, so each rise or fall lasts about half a
	/// second.
	/// </summary>
	private float arrowScale;
	private float maxArrowScale = 30f;
	private Vector3 screenPos;
	[ES3NonSerializable]
	private SpriteRenderer SR;
	[ES3NonSerializable]
	private Animator anim;
	private bool tutSpawned;

	public string ClassSaveName => "SignScript";

	public SerializableGUID GUID => GetComponent<SaloGUID>().FindLocal(this);

	/// <summary>
	/// Gives the same percentage of the shorter screen side as SettingsManager.Perc.
	/// </summary>
	public static float Perc(float rate) {
		float min = Screen.height > Screen.width ? Screen.width : Screen.height;
		return (min / 100) * rate;
	}

	private void Start() {
		SR = GetComponent<SpriteRenderer>();
		anim = GetComponent<Animator>();

		// Restores the open animation when the shop was already open on load.
		if(GameHandler.Instance.shopOpen) {
			anim.Play(signOpen);
		}
	}

	public static class WindowsTypes {
		public const int WOODENTOOLS = 1;
	}

	public int GetType() {
		return type;
	}

	private void Update() {
		// Reapplied every frame so the highlight follows shown.
		SR.material = shown ? shownMat : defMat;
		
		if(GameHandler.Instance.tutorial && DialogueManager.Instance.GetDialogue() != null) {
			if(DialogueManager.Instance.GetDialogue().taskType == 2 || DialogueManager.Instance.GetDialogue().taskType == 9007) {
				switch(arrowType) {
					case 0:
						arrowScale += Time.deltaTime * 60.0f;
						break;
					case 1:
						arrowScale -= Time.deltaTime * 60.0f;
						break;
				}

				if(arrowScale >= maxArrowScale || arrowScale < 0.0f) {
					arrowType += 1;
					if(arrowType > 1) {
						arrowType = 0;
					}
				}
			}
		}

		// Bobs the arrow while father-tutorial quest 0 or its sign dialogue is active, or while
		// Christmas quest 2 exists and no pause or dialogue menu is open.
		if((GameHandler.Instance.IsFatherTutorial() && (QuestsHandler.Instance.QuestExists(0) || (GameHandler.Instance.menuOpen && GameHandler.Instance.menuType == GameHandler.BuildTypes.DIALOGUE && DialogueManager.Instance.GetDialogue().taskType == 20008))) || (GameHandler.Instance.IsChristmas() && (!GameHandler.Instance.menuOpen || (GameHandler.Instance.menuType != GameHandler.BuildTypes.PAUSED && GameHandler.Instance.menuType != GameHandler.BuildTypes.DIALOGUE)) && QuestsHandler.Instance.QuestExists(2))) {
			switch(arrowType) {
				case 0:
					arrowScale += Time.deltaTime * 60.0f;
					break;
				case 1:
					arrowScale -= Time.deltaTime * 60.0f;
					break;
			}

			if(arrowScale >= maxArrowScale || arrowScale < 0.0f) {
				arrowType += 1;
				if(arrowType > 1) {
					arrowType = 0;
				}
			}
		}

		// The wooden sign is visible only once wooden items are enabled.
		if(type == 1) {
			SR.enabled = GameHandler.Instance.woodenItems;
		}
	}

	private void OnMouseOver() {
		// Hover is accepted outside menus and the tutorial, or during the tutorial steps that
		// point at the sign; task 2 stops qualifying once tutSpawned is set.
		if(
			(!GameHandler.Instance.menuOpen && !GameHandler.Instance.tutorial) || 
            (GameHandler.Instance.tutorial && ((DialogueManager.Instance.GetDialogue().taskType == 2 && !tutSpawned) || DialogueManager.Instance.GetDialogue().taskType == 9007)) ||
            (GameHandler.Instance.IsFatherTutorial() && DialogueManager.Instance.GetDialogue().taskType == 20008)
        ) {
			// Hover is also blocked while the market, unit, journal or options panels are open, or
			// when the interface refuses to show hovers.
			if(!GameHandler.Instance.marketMenu && !GameHandler.Instance.unitMenu && !GameHandler.Instance.journalMenu && !GameHandler.Instance.optionsCanvas.activeSelf && InterfaceHandler.Instance.CanBeShown()) {
				GameHandler.Instance.itemHover = true;
				shown = true;
			}				
		}
	}
	
	public void Open() {
		GameHandler.Instance.shopOpen = true;
		anim.Play(signOpen);

		if(GameHandler.Instance.IsChristmas()) {
			QuestsHandler.Instance.QuestIncrement(2, 1);
		}

		if(GameHandler.Instance.IsFatherTutorial()) {
			QuestsHandler.Instance.QuestIncrement(0, 1);
		}
	}

	public void OpenWood() {
		GameHandler.Instance.woodOpen = true;
		anim.Play(signOpen);
	}

	private void OnMouseDown() {
		if(shown) {
			List<NPCScript> questCustomers = new List<NPCScript>();

			if(type == 0 && (GameHandler.Instance.IsChristmas() || GameHandler.Instance.IsFatherTutorial())) {
				// During the holiday or father tutorial, clicks on the shop's sign count only while
				// the related quest applies. Otherwise the click is swallowed by the return below.
				if((GameHandler.Instance.IsFatherTutorial() && (QuestsHandler.Instance.QuestExists(0) || (GameHandler.Instance.menuOpen && GameHandler.Instance.menuType == GameHandler.BuildTypes.DIALOGUE && DialogueManager.Instance.GetDialogue().taskType == 20008))) || 
                   (GameHandler.Instance.IsChristmas() && (QuestsHandler.Instance.QuestExists(2) || QuestsHandler.Instance.QuestComplete(2) || QuestsHandler.Instance.QuestFailed(2)))
                ) {
					anim.enabled = true;
					// Closing records lastIronDay and turns away queued customers who are neither
					// waiting nor arrived, carry steel, rusty or mixed goods, and own no entry in
					// GameHandler's items. They are removed in a second loop so the queue is not
					// changed while it is being enumerated.
					GameHandler.Instance.shopOpen = !GameHandler.Instance.shopOpen;

					if(!GameHandler.Instance.shopOpen) {
						DayNightHandler.Instance.lastIronDay = DayNightHandler.Instance.Days;
						foreach(NPCScript customer in GameHandler.Instance.queue) {
							if(customer.state != States.WAITING && !customer.queueArrived && (customer.items.Any(item => item.type == ItemTypes.STEEL || item.type == ItemTypes.RUSTY || item.type == ItemTypes.MIXED))) {
								if(GameHandler.Instance.items.Find(x => x.owner == customer) == null) {
									customer.emotionsInt = CustomerEmotions.DISPLEASED;
									customer.SetReturning();
									questCustomers.Add(customer);
								}
							}
						}

						Debug.Log("Customers: " + questCustomers.Count);

						foreach(NPCScript customer in questCustomers) {
							GameHandler.Instance.queue.Remove(customer);
						}
					}else if(!GameHandler.Instance.IsFatherTutorial()) {
						QuestsHandler.Instance.QuestIncrement(2, 1);
					}

					if(GameHandler.Instance.IsFatherTutorial()) {
						// If the tutorial's sign dialogue is open, the click advances it;
						// otherwise it counts toward quest 0 and triggers two immediate spawns.
						if(GameHandler.Instance.menuOpen && GameHandler.Instance.menuType == GameHandler.BuildTypes.DIALOGUE && DialogueManager.Instance.GetDialogue().taskType == 20008) {
							DialogueManager.Instance.DialogueNext(false);
						}else{
							QuestsHandler.Instance.QuestIncrement(0, 1);
							SpawnHandler.Instance.SpawnImmediately(true);
							SpawnHandler.Instance.SpawnImmediately(false, -3f);
						}
					}

					if(GameHandler.Instance.shopOpen) {
						anim.Play(signOpen);
					}else{
						anim.Play(signClose);
					}
				}

				// Whether or not the quest applied, the shop sign's click ends here, so the
				// ordinary toggle below never runs during these events.
				return;
			}

			GameHandler.Instance.DialogueNext(9007);

			// In tutorial task 2 the first click advances the dialogue and sets tutSpawned, which
			// stops OnMouseOver from accepting further task 2 hovers.
			if(GameHandler.Instance.tutorial && DialogueManager.Instance.GetDialogue().taskType == 2) {
				GameHandler.Instance.DialogueNext(2);
				tutSpawned = true;
				shown = false;
			}
			
			// Re-enables the animator, which AnimOff switches off, so the following Play takes
			// effect.
			anim.enabled = true;

			switch(type) {
				case 0:
					GameHandler.Instance.shopOpen = !GameHandler.Instance.shopOpen;
					
					if(!GameHandler.Instance.shopOpen) {
						foreach(NPCScript customer in GameHandler.Instance.queue) {
							if(customer.state != States.WAITING && !customer.queueArrived && (customer.items.Any(item => item.type == ItemTypes.STEEL || item.type == ItemTypes.RUSTY || item.type == ItemTypes.MIXED))) {
								if(GameHandler.Instance.items.Find(x => x.owner == customer) == null) {
									customer.emotionsInt = CustomerEmotions.DISPLEASED;
									customer.SetReturning();
									questCustomers.Add(customer);
								}
							}
						}

						foreach(NPCScript customer in questCustomers) {
							GameHandler.Instance.queue.Remove(customer);
						}
					}

					if(GameHandler.Instance.shopOpen) {
						anim.Play(signOpen);
					}else{
						anim.Play(signClose);
					}

					break;
				case 1:
					GameHandler.Instance.woodOpen = !GameHandler.Instance.woodOpen;

					// Closing the wooden counter turns away the same kind of customers, but only
					// those carrying wooden or mixed goods.
					if(!GameHandler.Instance.woodOpen) {
						foreach(NPCScript customer in GameHandler.Instance.queue) {
							if(customer.state != States.WAITING && !customer.queueArrived && (customer.items.Any(item => item.type == ItemTypes.WOODEN || item.type == ItemTypes.MIXED))) {
								if(GameHandler.Instance.items.Find(x => x.owner == customer) == null) {
									customer.emotionsInt = CustomerEmotions.DISPLEASED;
									customer.SetReturning();
									questCustomers.Add(customer);
								}
							}
						}

						foreach(NPCScript customer in questCustomers) {
							GameHandler.Instance.queue.Remove(customer);
						}
					}

					if(GameHandler.Instance.woodOpen) {
						anim.Play(signOpen);
					}else{
						anim.Play(signClose);
					}

					break;
			}
		}
	}

	private void OnMouseExit() {
		GameHandler.Instance.itemHover = false;
		shown = false;
	}

	/// <summary>
	/// Turns the animator off; while it is disabled, Save stores no animation state.
	/// </summary>
	private void AnimOff() {
		anim.enabled = false;
	}

	private void OnGUI() {
		if(!CheatsHandler.Instance.uiDisabled && !GameHandler.Instance.optionsCanvas.activeSelf && !InterfaceHandler.Instance.final) {
			GUI.skin = main;

			if(GameHandler.Instance.tutorial) {
				if(DialogueManager.Instance.GetDialogue().taskType == 2 || DialogueManager.Instance.GetDialogue().taskType == 9007) {
					screenPos = Camera.main.WorldToScreenPoint(transform.position);
					// Centers an arrow 7.5% wide on the sign's screen point and 15% above it,
					// lowered by up to 1% as arrowScale rises. GUI y grows downward, hence
					// Screen.height minus screenPos.y. At 1080 pixels the arrow is 81 wide, 162 up
					// and bobs 10.8.
					GUI.DrawTexture(new Rect(screenPos.x - Perc(3.75f), Screen.height - screenPos.y - Perc(15f) + (Perc(1f) * (arrowScale / maxArrowScale)), Perc(7.5f), Perc(7.5f)), arrow);
				}
			}

			if((GameHandler.Instance.IsFatherTutorial() && type == 0 && (QuestsHandler.Instance.QuestExists(0) || (GameHandler.Instance.menuOpen && GameHandler.Instance.menuType == GameHandler.BuildTypes.DIALOGUE && DialogueManager.Instance.GetDialogue().taskType == 20008))) ||
			   (GameHandler.Instance.IsChristmas() && (!GameHandler.Instance.menuOpen || (GameHandler.Instance.menuType != GameHandler.BuildTypes.PAUSED && GameHandler.Instance.menuType != GameHandler.BuildTypes.DIALOGUE && GameHandler.Instance.menuType != GameHandler.BuildTypes.DECISIONCHOICE)) && QuestsHandler.Instance.QuestExists(2))) {
				screenPos = Camera.main.WorldToScreenPoint(transform.position);
				GUI.DrawTexture(new Rect(screenPos.x - Perc(3.75f), Screen.height - screenPos.y - Perc(15f) + (Perc(1f) * (arrowScale / maxArrowScale)), Perc(7.5f), Perc(7.5f)), arrow);
			}

			if(shown && (!GameHandler.Instance.menuOpen || (GameHandler.Instance.tutorial && (DialogueManager.Instance.GetDialogue().taskType == 2 || DialogueManager.Instance.GetDialogue().taskType == 9007)))) {
				if(!GameHandler.Instance.marketMenu && !GameHandler.Instance.unitMenu && !GameHandler.Instance.journalMenu) {
					switch(type) {
						case 0:              

							// When wooden items exist, the shop sign's tooltip reports the wooden
							// counter's state instead of the shop's.
							if(GameHandler.Instance.woodenItems){
								if(GameHandler.Instance.woodOpen) {
									UI.DrawPanel(Perc(20), Perc(10), L.G("journal.tooltip.signlabel2") + "<br>" + L.G("journal.tooltip.sign2"), backgroundTexture);
								}else{
									UI.DrawPanel(Perc(20), Perc(10), L.G("journal.tooltip.signlabel2") + "<br>" + L.G("journal.tooltip.openw"), backgroundTexture);
								}
							}else{
								if(GameHandler.Instance.shopOpen) {
									UI.DrawPanel(Perc(20), Perc(10), L.G("journal.tooltip.signlabel") + "<br>" + L.G("journal.tooltip.sign"), backgroundTexture);
								}else{
									UI.DrawPanel(Perc(20), Perc(10), L.G("journal.tooltip.signlabel") + "<br>" + L.G("journal.tooltip.open"), backgroundTexture);
								}
							}
							break;
						case 1:
							// The wooden sign shows a tooltip only when wooden items exist.
							if(GameHandler.Instance.woodenItems){
								if(GameHandler.Instance.woodOpen) {
									UI.DrawPanel(Perc(20), Perc(10), L.G("journal.tooltip.signlabel3") + "<br>" + L.G("journal.tooltip.sign4"), backgroundTexture);
								}else{
									UI.DrawPanel(Perc(20), Perc(10), L.G("journal.tooltip.signlabel3") + "<br>" + L.G("journal.tooltip.openw2"), backgroundTexture);
								}
							}
							break;
					}
				}
			}
		}
	}
	
	public bool Load(SaloHelper reader) {
		return reader.DefaultLoadComponent();
	}

	public void Initialize(SaloHelper reader) {
		SR = GetComponent<SpriteRenderer>();
		anim = GetComponent<Animator>();

		// Restores the animation only when both the hash and the time were saved and parse;
		// otherwise the animator keeps its default state.
		if (int.TryParse(reader.GetCustomData("anim.fullPathHash"), out int animFullPathHash)) {
			float animNormalizedTime = -1f;
			if (float.TryParse(reader.GetCustomData("anim.normalizedTime"), out animNormalizedTime)) {
				anim?.Play(animFullPathHash, 0, animNormalizedTime);
			}
		}
	}

	public void Initialize() {
	}

	public void Save(SaloHelper writer) {
		writer.DefaultSaveComponent();
		// Animator state is written only while the animator is enabled, so a sign left idle after
		// AnimOff loads without a restored clip.
		if (anim && anim.enabled) {
			var ast = anim.GetCurrentAnimatorStateInfo(0);
			writer.AddCustomData("anim.fullPathHash", ast.fullPathHash.ToString());
			writer.AddCustomData("anim.normalizedTime", ast.normalizedTime.ToString());
		}
	}
}
