/// <summary>
/// Slots of globalvars.keybinds that the scripts name. Values are indexes into that array.
/// </summary>
public enum keybind
{
    INTERACT = 4,
    BACK = 9
}
