/*
 * Keeps the list of factions and the one that currently rules, and drives the visuals, beggars,
 * ambassador, fame and tax demands tied to them. For a new game, Start loads the factions from the
 * Factions/Factions JSON resource and picks the ruler by scene and plot choices. For a save, it
 * reapplies the loaded ruler and its interface amounts instead. Lookups by name or enum rely on
 * list order, with entries 0 to 7 answering to England, France, Bandits, Church, Witches, Baron,
 * Finley and Olivia. A tax demand starts with SetScot and ends with PayScot or RefuseScot, which
 * share scot, scotSmith, cost and stolen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

    public class FactionScript : Singleton<FactionScript>, ISaloObject
    {
        /// <summary>
        /// The ruling faction; GetFaction and GetFactionName fall back to it for names they do not
        /// list.
        /// </summary>
        public Faction currentFaction;
		public List<Faction> factions;
		/// <summary>
		/// Set by PayScot when bandits were paid, and cleared whenever a new demand starts.
		/// </summary>
		public bool stolen;
		[ES3NonSerializable]
		public AmbassadorScript ambassador;
		[ES3NonSerializable]
		public GameObject bandit;
		/// <summary>
		/// Cached ambassador: found with FindObjectOfType when null, and cleared after a lightning
		/// strike or a paid demand.
		/// </summary>
		AmbassadorScript currentAmbassador;
		[ES3NonSerializable]
		public List<GameObject> flags;
		[ES3NonSerializable]
		public List<GameObject> miscellaneousObjects;
		[ES3NonSerializable]
		public List<FactionSpriteController> spriteControllers;
		[ES3NonSerializable]
		public List<BackgroundTentScript> tents;
		public BeggarScript currentBeggar;
		/// <summary>
		/// True while a tax demand waits for PayScot or RefuseScot.
		/// </summary>
		public bool scot = false;
        public string ClassSaveName { get { return "FactionScript"; } }
        /// <summary>
        /// Resolved through the SaloGUID component on every access, so that component must sit on
        /// the same object.
        /// </summary>
        public SerializableGUID GUID { get { return GetComponent<SaloGUID>().FindLocal(this); } }


        public static float Perc(float rate)
        {
            // Scales rate as a percentage of the smaller screen side: at 1920 by 1080, Perc(10) is
            // 1080 / 100 * 10 = 108.
            return (Screen.height > Screen.width ? Screen.width : Screen.height) / 100f * rate;
        }

        protected void Start()
        {
            // In a new game the list is replaced by the JSON resource, so entries set in the
            // inspector do not survive.
            if (!GameHandler.Instance.isSave)
            {
                factions.Clear();
                factions.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Faction>("Factions/Factions"));
                if (GameHandler.Instance.IsFair())
                {
                    if (SceneManager.GetActiveScene().name == "Fair")
                    {    
                        // In the Fair scene the ruler is France (index 1) if stage 0's FrenchOrder
                        // choice was positive, otherwise England (index 0).
                        currentFaction = PlotHandler.Instance.PositiveChoice(0, "FrenchOrder") ? factions[1] : factions[0];

                    } else
                    {
                        if (PlotHandler.Instance.PositiveChoice(1, "MonksThirdOrder") || PlotHandler.Instance.PositiveChoice(1, "WitchesThirdOrder"))
                        {
                        // Other fair scenes follow stage 1 choices: monks give index 3 and witches
                        // index 4, and monks win when both are positive.
                        currentFaction = PlotHandler.Instance.PositiveChoice(1, "MonksThirdOrder") ? factions[3] : factions[4];
                        } else
                        {
                        // Random.Range with ints excludes the upper bound, so this yields index 3
                        // or 4.
                        currentFaction = factions[(UnityEngine.Random.Range(3, 5))];
                        }
                        // The outcome is stored as the FairFactionMonks choice; the comparison
                        // uses the enum, not the object reference.
                        if (currentFaction.faction == factions[3].faction)
                        {
                            PlotHandler.Instance.SetChoice(1, "FairFactionMonks", PlotStatus.COMPLETE);
                        }
                        else
                        {
                            PlotHandler.Instance.SetChoice(1, "FairFactionMonks", PlotStatus.FAILED);
                        }
                    }
                }
                // Runs for every new game, including non-fair scenes, where currentFaction keeps
                // its serialized value.
                currentFaction.Initialize();
            } else
            {
                currentFaction.Initialize();
                // Each loaded faction's amount is pushed to the interface.
                foreach (Faction faction in factions)
                {
                    InterfaceHandler.Instance.SetFactionAmount(faction);
                }
                currentBeggar = FindObjectOfType<BeggarScript>();
                // Passing the current faction makes lastFaction equal the new one, so the fame
                // reset in ChangeFaction does not fire and only the visuals are reapplied.
                ChangeFaction(currentFaction);
            }
            // Soldiers are topped up only in SampleScene, and only when fewer than 4 of the ruling
            // faction exist.
            if (SoldiersCounter() < 4)
            {
                if (SceneManager.GetActiveScene().name == "SampleScene")
                {
                    StartCoroutine(SpawnHandler.Instance.SpawnSoldiers());
                }
            }
        }

        /// <summary>
        /// Counts soldiers whose faction enum matches the ruler's; every soldier-tagged object
        /// needs a SoldierScript.
        /// </summary>
        private int SoldiersCounter()
        {
            int counter = 0;
            GameObject[] soldiers = GameObject.FindGameObjectsWithTag("soldier");
            foreach (GameObject ssoldier in soldiers)
            {
                if (ssoldier.GetComponent<SoldierScript>().GetFaction() == currentFaction.faction)
                {
                    counter++;
                }
            }
            return counter;
        }

		public Faction GetFaction(string name)
		{
			// Each index answers to a readable name and to one opaque key, and the Church also
			// answers to a second readable name. Any unlisted name returns currentFaction rather
			// than null.
			switch (name)
			{
				case "kauLGoCKNiSaMfGa":
				{
					return factions[0];
				}
				case "England":
				{
					return factions[0];
				}
				case "ScIfNVnnDSKwgkpm":
				{
					return factions[1];
				}
				case "France":
				{
					return factions[1];
				}
				case "GfzBHDmSBXkiTHBz":
				{
					return factions[2];
				}
				case "Bandits":
				{
					return factions[2];
				}
				case "Church":
				{
					return factions[3];
				}
				case "The Holy Church":
				{
					return factions[3];
				}
				case "HcWPjSstwqBpNNxJ":
				{
					return factions[4];
				}
				case "Witches":
				{
					return factions[4];
				}
				case "Baron":
				{
					return factions[5];
				}
				case "Finley":
				{
					return factions[6];
				}
				case "Olivia":
				{
					return factions[7];
				}
				default:
				{
					return currentFaction;
				}
			}
		}

		public FactionsEnum GetFactionName(string name)
		{
			switch (name)
			{
				// Here the England keys map to index 0 and the France keys to index 1, as in
				// GetFaction.
				case "kauLGoCKNiSaMfGa":
				{
					return factions[0].faction;
				}
				case "England":
				{
					return factions[0].faction;
				}
				case "ScIfNVnnDSKwgkpm":
				{
					return factions[1].faction;
				}
				case "France":
				{
					return factions[1].faction;
				}
				case "GfzBHDmSBXkiTHBz":
				{
					return factions[2].faction;
				}
				case "Bandits":
				{
					return factions[2].faction;
				}
				case "Church":
				{
					return factions[3].faction;
				}
				case "The Holy Church":
				{
					return factions[3].faction;
				}
				case "HcWPjSstwqBpNNxJ":
				{
					return factions[4].faction;
				}
				case "Witches":
				{
					return factions[4].faction;
				}
				case "Baron":
				{
					return factions[5].faction;
				}
				case "Finley":
				{
					return factions[6].faction;
				}
				case "Olivia":
				{
					return factions[7].faction;
				}
				default:
				{
					return currentFaction.faction;
				}
			}
		}

		/// <summary>
		/// Maps the enum back to its readable name; enum values not listed return an empty string.
		/// </summary>
		public string GetFactionByEnum(FactionsEnum _faction)
		{
			switch (_faction)
			{
				case FactionsEnum.BANDITS:
				{
					return "Bandits";
				}
				case FactionsEnum.CHURCH:
				{
					return "Church";
				}
				case FactionsEnum.ENGLAND:
				{
					return "England";
				}
				case FactionsEnum.FRANCE:
				{
					return "France";
				}
				case FactionsEnum.WITCHES:
				{
					return "Witches";
				}
				case FactionsEnum.BARON:
				{
					return "Baron";
				}
				case FactionsEnum.FINLEY:
				{
					return "Finley";
				}
				case FactionsEnum.OLIVIA:
				{
					return "Olivia";
				}
				default:
				{
					return String.Empty;
				}
			}
		}

		public Faction GetFactionsByEnum(FactionsEnum _faction)
		{
			// Searches by enum and returns null when no faction in the list has it.
			return factions.Find(x => x.faction == _faction);
		}

		/// <summary>
		/// Keeps at most one beggar. One from another faction is sent away and replaced by a newly
		/// spawned one. One from this faction that was already leaving is switched back to MOVING
		/// and kept. With no beggar present, one is spawned.
		/// </summary>
		public void SwitchBeggar(FactionsEnum _faction)
		{
			if (currentBeggar != null)
			{
				if (currentBeggar.GetFaction() != _faction)
				{
					currentBeggar.SetReturning();
				}
				else if (currentBeggar.state == States.RETURNING)
				{
					currentBeggar.state = States.MOVING;
				}
			}
			if (currentBeggar == null || currentBeggar.GetFaction() != _faction)
			{
				currentBeggar = SpawnHandler.Instance.SpawnBeggar(_faction);
			}
		}

		public void RemoveBeggar(FactionsEnum _faction)
		{
			if (currentBeggar != null)
			{
				// The beggar is sent away only when it belongs to the given faction.
				if (currentBeggar.GetFaction() == _faction)
				{
					currentBeggar.SetReturning();
				}
			}
		}


		public void SpawnAmbassador()
		{
			// Spawns at a fixed world position and keeps the instance for PaymentDelay and
			// StrikeWithLightning.
			currentAmbassador = Instantiate(ambassador, new Vector3(-24, -2.27f, 8), transform.rotation);
		}

		public void PaymentDelay()
		{
			if (currentAmbassador == null)
			{
				// Falls back to any ambassador already in the scene when the cache is empty.
				currentAmbassador = FindObjectOfType<AmbassadorScript>();
			}
			if (currentAmbassador != null)
			{
				currentAmbassador.Delay();
			}
		}

		public void StrikeWithLightning()
		{
			if (currentAmbassador == null)
			{
				currentAmbassador = FindObjectOfType<AmbassadorScript>();
			}
			if (currentAmbassador != null)
			{
				currentAmbassador.StrikeWithLightning();
				// Cleared so that a later call searches the scene again.
				currentAmbassador = null;
			}
		}

		public void SpawnBandit()
		{
			// Unlike the ambassador, the spawned bandit is not kept.
			Instantiate(bandit, new Vector3(-21f, -2.26f, -1), transform.rotation);
		}

		public SmithScript scotSmith;
		public float scotTimer;
		public float totalScotTimer;
		float interfaceTimer;
		public int cost;

		public void SetScot(SmithScript _smith)
		{
			// In a smith demand, the smith's salary, computed here, becomes the amount PayScot
			// charges.
			scotSmith = _smith;
			scotSmith.CalculateSalary();
			stolen = false;
			scot = true;
		}

		public void SetScot(FactionsEnum _faction)
		{
			scotSmith = null;
			stolen = false;
			scot = true;
			// The faction demand price is Days plus 5 per room, so 10 days and 4 rooms give 30.
			// With the Church's first spell it halves to 15 (integer division); otherwise, under
			// bandit rule, it becomes floor(45) = 45. The Church case is tested first.
			cost = DayNightHandler.Instance.Days + GameHandler.Instance.roomsCount * 5;
			if (SpellsHandler.Instance.HasFirstSpell(FactionsEnum.CHURCH))
			{
				cost /= 2;
			}
			else if (currentFaction.faction == FactionsEnum.BANDITS)
			{
				cost = Mathf.FloorToInt(cost * 1.5f);
			}
			// Both timers restart with each new demand.
			totalScotTimer = 1800;
			scotTimer = 200;
			DialogueManager.Instance.LoadScotDialogue(_faction);
		}

		void ChangeFaction()
		{
			Faction lastFaction = currentFaction;
			// Picks among indices 0 to 2 and retries by recursion until the pick differs from the
			// current faction. It then plays the outgoing visuals, like ChangeFaction(Faction),
			// but without the fame reset.
			currentFaction = factions[Random.Range(0, 3)];
			if(lastFaction == currentFaction)
			{
				ChangeFaction();
				return;
			}

			foreach (GameObject sflag in flags)
			{
				// Only bandit, English and French rule have flag animations; other factions leave
				// the flags as they are.
				switch(lastFaction.faction)
				{
					case FactionsEnum.BANDITS:
					{
						sflag.GetComponent<Animator>().Play("BanditFlagBurning");
						break;
					}
					case FactionsEnum.ENGLAND:
					{
						sflag.GetComponent<Animator>().Play("EnglishFlagBurning");
						break;
					}
					case FactionsEnum.FRANCE:
					{
						sflag.GetComponent<Animator>().Play("FrenchFlagBurning");
						break;
					}
				}
			}
			foreach (GameObject misc in miscellaneousObjects)
			{
				switch (lastFaction.faction)
				{
					case FactionsEnum.BANDITS:
					{
						misc.GetComponent<Animator>().Play("GallowBurning");
						break;
					}
				}
			}
			foreach (BackgroundTentScript tent in tents)
			{
				tent.BurnTent(lastFaction.faction);
			}

			foreach (FactionSpriteController sprite in spriteControllers)
			{
				sprite.SetSprite();
			}
		}

		public string GetLowestFactionExcept(List<string> factionNames)
		{
			// Among factions not named in the argument and not Baron, Finley or Olivia, returns
			// the name with the lowest Fame. Because of the <= test, a later faction wins ties.
			// Falls back to the ruler's name when none qualify.
			string lowest_faction = null;

			foreach(Faction _faction in factions)
			{
				if(!factionNames.Contains(_faction.name) && _faction.faction != FactionsEnum.BARON && _faction.faction != FactionsEnum.FINLEY && _faction.faction != FactionsEnum.OLIVIA)
				{
					// The current lowest is fetched again by name through GetFaction at each
					// comparison.
					if(lowest_faction == null || _faction.Fame<=GetFaction(lowest_faction).Fame)
					{
						lowest_faction = _faction.name;
					}
				}
			}

			return lowest_faction ?? currentFaction.name;
		}

	public string GetRandomFactionExcept(List<string> factionNames)
	{
		// Chooses uniformly among the same eligible factions as GetLowestFactionExcept; at least
		// one must remain, since an empty list has no index to return.
		List<string> available_factions = new List<string>();

		foreach (Faction _faction in factions)
		{
			if (!factionNames.Contains(_faction.name) && _faction.faction != FactionsEnum.BARON && _faction.faction != FactionsEnum.FINLEY && _faction.faction != FactionsEnum.OLIVIA)
			{
				available_factions.Add(_faction.name);
			}
		}

		return available_factions[UnityEngine.Random.Range(0, available_factions.Count)];
	}

	public Faction GetHighestFaction()
		{
			// Starts from the ruler, or from Bandits when IsChristmas. Only England, France and
			// Bandits can replace the start, and only with a strictly higher Fame, so ties keep
			// it, and a ruler outside those three is returned if none beats it.
			Faction highest_faction = currentFaction;
			if (GameHandler.Instance.IsChristmas())
			{
				highest_faction = GetFaction("Bandits");
			}
			foreach (Faction _faction in factions)
			{
				if (_faction.name == "England" || _faction.name == "France" || _faction.name == "Bandits")
				{
					if (_faction.Fame > highest_faction.Fame)
					{
						highest_faction = _faction;
					}
				}
			}

			return highest_faction;
		}

		public void ChangeFaction(Faction newFaction)
		{
			Faction lastFaction = currentFaction;
			// Switches the ruler and plays the outgoing faction's burn visuals; ChangeFlag plays
			// the incoming faction's rise separately.
			currentFaction = newFaction;

            foreach (GameObject sflag in flags)
            {
                switch (lastFaction.faction)
                {
                    case FactionsEnum.BANDITS:
                        {
                            sflag.GetComponent<Animator>().Play("BanditFlagBurning");
                            break;
                        }
                    case FactionsEnum.ENGLAND:
                        {
                            sflag.GetComponent<Animator>().Play("EnglishFlagBurning");
                            break;
                        }
                    case FactionsEnum.FRANCE:
                        {
                            sflag.GetComponent<Animator>().Play("FrenchFlagBurning");
                            break;
                        }
                }
            }
            foreach (GameObject misc in miscellaneousObjects)
            {
                switch (lastFaction.faction)
                {
                    case FactionsEnum.BANDITS:
                        {
                            misc.GetComponent<Animator>().Play("GallowBurning");
                            break;
                        }
                }
            }
            foreach (BackgroundTentScript tent in tents)
            {
                tent.BurnTent(lastFaction.faction);
            }

            foreach (FactionSpriteController sprite in spriteControllers)
            {
                sprite.SetSprite();
            }

            // A faction that really changes and arrives with Fame below 1 is lifted to 5, so
            // France at 0 becomes 5; reapplying the same faction leaves Fame as it is.
            if (lastFaction.faction != currentFaction.faction && currentFaction.Fame < 1)
			{
				currentFaction.Fame = 5;
			}
		}

		public void ChangeFlag()
		{
			// Raises the ruler's flags, shows the gallows only under bandit rule, updates tents
			// and sprites, then starts a soldier spawn coroutine.
			foreach(GameObject sflag in flags)
			{
				switch (currentFaction.faction)
				{
					case FactionsEnum.BANDITS:
					{
						sflag.GetComponent<Animator>().Play("BanditFlagRise");
						break;
					}
					case FactionsEnum.ENGLAND:
					{
						sflag.GetComponent<Animator>().Play("EnglishFlagRise");
						break;
					}
					case FactionsEnum.FRANCE:
					{
						sflag.GetComponent<Animator>().Play("FrenchFlagRise");
						break;
					}
				}
			}
			foreach (GameObject misc in miscellaneousObjects)
			{
				switch(currentFaction.faction)
				{
					case FactionsEnum.BANDITS:
					{
						misc.SetActive(true);
						misc.GetComponent<Animator>().Play("GallowRise");
						break;
					}
					case FactionsEnum.FRANCE:
					{
						misc.SetActive(false);
						break;
					}
					case FactionsEnum.ENGLAND:
					{
						misc.SetActive(false);
						break;
					}
				}
			}
			foreach (BackgroundTentScript tent in tents)
			{
				tent.ChangeTent(currentFaction.faction);
			}

			foreach (FactionSpriteController sprite in spriteControllers)
			{
				sprite.SetSprite();
			}

			StartCoroutine(SpawnHandler.Instance.SpawnSoldiers());
		}

	public void PayScot()
	{
		// Settles a demand. A smith demand pays that smith's salary and adjusts its mood, while a
		// faction demand pays cost and credits fame.
		scot = false;
		currentAmbassador = null;
		if(scotSmith != null)
		{
			GameHandler.Instance.MoneySpent(scotSmith.salary);
			scotSmith.SetEmotions(8);
			scotSmith.AnnoyanceController(-1);
			scotSmith = null;
		}
		else
		{
			GameHandler.Instance.MoneySpent(cost);
			if (SpellsHandler.Instance.HasFirstSpell(FactionsEnum.CHURCH))
			{
				// With the Church's first spell, the Church rather than the ruler receives the
				// firstScot mark and the fame.
				factions.Find(x => x.faction == FactionsEnum.CHURCH).firstScot = true;
				factions.Find(x => x.faction == FactionsEnum.CHURCH).AddFame(5, 70);
			}
			else
			{
				factions.Find(x => x.faction == currentFaction.faction).firstScot = true;
				factions.Find(x => x.faction == currentFaction.faction).AddFame(5, 70);
			}
			if (currentFaction.faction == FactionsEnum.BANDITS)
			{
				// Paying under bandit rule sets stolen.
				stolen = true;
			}
		}
	}

	public void AddFame(string _factionName, int _amount, bool affectsOthers = false)
	{
		// GetFaction falls back to currentFaction, so an unknown name credits the ruler.
		Faction _faction = GetFaction(_factionName);
		if (_faction != null)
		{
			AddFameForItem(_faction, _amount, affectsOthers);
		}
		bool achieve = true;
		int destroyed = 0;
		// After every call, achievements are checked over the five main factions. All_top needs
		// all five at Fame 90 or more. Deathdoor needs at least two of England, France and Bandits
		// at 1 or less, for example England at 1 and France at 0.
		foreach (Faction fac in factions)
		{
			if (fac.name == "England" || fac.name == "France" || fac.name == "Bandits" || fac.name == "Church" || fac.name == "Witches")
			{
				if (fac.Fame < 90)
				{
					achieve = false;
				}
				if (fac.Fame <= 1 && fac.name != "Church" && fac.name != "Witches")
				{
					destroyed++;
				}
			}
		}

		if (achieve == true)
		{
			GameHandler.Instance.GiveAchievement("All_top");
		}
		if (destroyed >= 2)
		{
			GameHandler.Instance.GiveAchievement("Deathdoor");
		}
	}

	public void AddFameForItem(Faction _faction, int amount = 1, bool affectsOthers = false)
	{
		// Adds fame, then, when affectsOthers is set, takes fame from rivals. England and France
		// cost each other the same amount, Bandits cost both, and Church and Witches cost each
		// other five times over, so Church +2 removes 10 from Witches.
		_faction.AddFame(amount);
		if (affectsOthers)
		{
			switch (_faction.faction)
			{
				case FactionsEnum.ENGLAND:
				{
					GetFaction("France").RemoveFame(amount);
					break;
				}
				case FactionsEnum.FRANCE:
				{
					GetFaction("England").RemoveFame(amount);
					break;
				}
				case FactionsEnum.BANDITS:
				{
					GetFaction("England").RemoveFame(amount);
					GetFaction("France").RemoveFame(amount);
					break;
				}
				case FactionsEnum.CHURCH:
				{
					GetFaction("Witches").RemoveFame(amount * 5);
					break;
				}
				case FactionsEnum.WITCHES:
				{
					GetFaction("Church").RemoveFame(amount * 5);
					break;
				}
			}
		}
	}

	public void RefuseScot()
		{
			// A smith refusal only annoys the smith. A faction refusal drains 25 fame over time,
			// spawns a bandit under bandit rule when the Church spell is absent, and loads the
			// refusal dialogue.
			if (scotSmith != null)
			{
				scotSmith.Annoyed();
				scotSmith = null;
				scot = false;
			}
			else
			{
				if (SpellsHandler.Instance.HasFirstSpell(FactionsEnum.CHURCH))
				{
					StartCoroutine(SmoothDecreaser(25, GetFaction("Church")));
				}
				else
				{
					StartCoroutine(SmoothDecreaser(25, factions.Find(x => x.faction == currentFaction.faction)));
					if (currentFaction.faction == FactionsEnum.BANDITS)
					{
						SpawnBandit();
					}
				}

				DialogueManager.Instance.LoadScotRefuseDialogue();
				scot = false;
			}
		}

		IEnumerator SmoothDecreaser(int value, Faction _faction)
		{

			// Lowers Fame by one every 0.04 seconds for value steps, so 25 steps take about one
			// second; the coroutine stops if this object is disabled or destroyed.
			while (value > 0)
			{
				value--;
				_faction.Fame--;
				yield return new WaitForSeconds(0.04f);
			}
		}

	public bool Load(SaloHelper reader)
	{
		// Fields are restored only by the default component load; both Initialize overloads are
		// empty.
		bool basic = reader.DefaultLoadComponent();

		return basic;
	}

	public void Initialize(SaloHelper reader)
	{

	}

	public void Initialize()
	{

	}

	public void Save(SaloHelper writer)
	{
		// Saving likewise relies only on the default component save.
		writer.DefaultSaveComponent();
	}
}
