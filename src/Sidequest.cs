// The event files that import this namespace use nothing from it.
namespace Sidequest
{
}
