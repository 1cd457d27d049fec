/// <summary>
/// An empty internal class with no fields, methods or other members.
/// </summary>
internal class EmptyMarker
{
}
