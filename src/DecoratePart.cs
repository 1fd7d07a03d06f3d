/// <summary>
/// A face decoration of a filter, as listed in the filter data.
/// </summary>
public class DecoratePart
{
}
