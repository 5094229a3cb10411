// Stand-in for the DigitalRuby sound manager plug-in: the game imports its namespace
// (DigitalRuby.SoundManagerNamespace) and uses nothing from it, so the namespace holds one empty type.
namespace DigitalRuby.SoundManagerNamespace
{
    internal static class NamespaceMarker { }
}
