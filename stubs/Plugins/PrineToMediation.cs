// Stand-in for the PrineTo mediation plugin's PrineTo.Mediation.Interface namespace. MainMenu
// only names the namespace in a using directive and calls nothing from it.
namespace PrineTo.Mediation.Interface
{
}
