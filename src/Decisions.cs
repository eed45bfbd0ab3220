/*
 * The two choices an event decision is given here: KEPT or GAVE.
 */
namespace F_EventDecision
{
	public enum Decisions
	{
		KEPT,
		GAVE
	}
}
