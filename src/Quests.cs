/// <summary>
/// Quest IDs passed to QuestsHandler.QuestIncrement when a room part gets a new style in the
/// campaign. They are the four upgrade quests added together (AddQuest 13 to 16) and counted up by
/// QuestsHandler.AddQuest from the built rooms' roofID, type, doorID and floorID.
/// </summary>
public enum Quests
{
	CAMPAIGNUPGRADEROOF = 13,
	CAMPAIGNUPGRADEWALL = 14,
	CAMPAIGNUPGRADEDOOR = 15,
	CAMPAIGNUPGRADEFLOOR = 16
}
