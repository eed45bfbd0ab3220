/// <summary>
/// Event IDs for EventHandler.StartEvent: each is the event's index in EventHandler.allEvents, as
/// the other StartEvent and FinishEvent callers use it.
/// </summary>
public static class EventTitles
{
	/// <summary>
	/// The values rise but are not consecutive: no constant here takes 2, 5 to 11, 22, 24, 29, 30,
	/// 38 or 40.
	/// </summary>
	public const int REFUGE = 0;
	public const int CART = 1;
	public const int COMETA = 3;
	public const int SMITHER = 4;
	/// <summary>
	/// The numbers jump from 4 to 12 here; moving an entry in allEvents would shift every constant
	/// after it.
	/// </summary>
	public const int FIGHTS = 12;
	public const int RAIN = 13;
	public const int FOOL = 14;
	public const int ARCHERY = 15;
	public const int HOLIDAY = 16;
	public const int CONSTRUCTION = 17;
	public const int MERCENARIES = 18;
	public const int HARVEST = 19;
	public const int FIRE = 20;
	public const int SPRING = 21;
	public const int HUNTING = 23;
	public const int VLAD = 25;
	public const int VLADBARBERSHOP = 26;
	public const int GOBLINTIDE = 27;
	public const int TORTURER = 28;
	public const int DANNAPUPILS = 31;
	/// <summary>
	/// WITCHFAIR and WITCHFAIREND take neighbouring indices, 32 and 33, as do VLAD and
	/// VLADBARBERSHOP at 25 and 26.
	/// </summary>
	public const int WITCHFAIR = 32;
	public const int WITCHFAIREND = 33;
	public const int DANNAHEROS = 34;
	public const int MONKPIGEON = 35;
	public const int MONKFAIR = 36;
	public const int WITCHMONKFAIR = 37;
	public const int HOBITSFAIR = 39;
	public const int CHRISTMAS = 41;
	public const int HALLOWEEN = 42;
	public const int WINE = 43;
	public const int VALENTINE = 44;
	public const int BLIZZARD = 45;
	public const int ECLIPSE = 46;
	public const int CALIBRE = 47;
}
