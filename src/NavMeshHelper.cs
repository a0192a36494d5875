/// <summary>
/// Imported by Player with `using static`; it has no members in use.
/// </summary>
public static class NavMeshHelper
{
}
