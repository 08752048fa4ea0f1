// Stand-in for the UniDI namespace (a dependency-injection package): imported by scripts, nothing in
// it is used.
namespace UniDI
{
	internal static class UniDIPlaceholder { }
}
