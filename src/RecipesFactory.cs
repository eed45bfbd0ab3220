/*
 * Declares RecipesFactory, a class with no members, in namespace F_EventDecision.
 */
namespace F_EventDecision
{
	public class RecipesFactory
	{
	}
}
