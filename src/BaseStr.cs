/// <summary>
/// Holds shared string constants for comparing text values.
/// </summary>
public class BaseStr
{
    public const string Prototype = "prototype";
    public const string None = "None";
    public const string Polygon = "polygon";
}
