/*
 * Abstract record for one choice in a local event, pointing to follow-up choices by ID and
 * carrying side effects such as quests, dialogue and global modifier changes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace F_EventDecision;
public abstract class Decision
{
	public Decision()
	{
		// Keeps the list non-null so LocalEvent.SetCurrentDecision can iterate it without a check.
		nextDecisionsIndexes = new List<int>();
	}

	public abstract Sprite GetSprite();
	public Sprite GetSprite(Decisions _decision)
	{
		switch (_decision)
		{
			default:
				return null;
			case Decisions.KEPT:
				return costSprite;
			case Decisions.GAVE:
				return giveSprite;
		}
	}

	public int ID;
	public string description;
	public int giveAmount;
	public int questReward;
	public int nextDecision;
	public int globalModifierChange;
	public string questID;
	public bool lostConnections;
	public bool changeArmory;
	public int changeToAmount;
	public string dialogueAddress;
	/// <summary>
	/// IDs matched against Decision.ID in LocalEvent.allDecisions.
	/// </summary>
	public List<int> nextDecisionsIndexes;
	public bool randomDecision;
	public int completeQuestId;
	public Sprite costSprite;
	public Sprite giveSprite;
	public Sprite geometricSprite;
	public int getArmoryLevel;
	public VisitorsFactory visitorsFactory;
	public RecipesFactory recipesFactory;
}
