/// <summary>
/// Empty UGUIBehaviour subclass that PopWindow derives from.
/// </summary>
public class PopupBaseScript : UGUIBehaviour
{
}
