// Replacement for the Bridge framework's namespace lorrevia.com.Bridge.Code, which can't be had
// here. The project imports it, but calls nothing in it; a namespace of a referenced assembly
// exists only through a type, so this one holds an empty internal one.
namespace lorrevia.com.Bridge.Code
{
    internal static class NamespaceMarker
    {
    }
}
