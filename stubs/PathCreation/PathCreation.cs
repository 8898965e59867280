// Stand-in for Path Creator (PathCreation): only named by a using directive in the game's scripts.
namespace PathCreation
{
    internal static class NamespaceMarker { }
}
