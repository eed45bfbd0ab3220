/*
 * Declares an empty VisitorsFactory class with no fields or methods.
 */
namespace F_EventDecision
{
	public class VisitorsFactory
	{
	}
}
