/// <summary>
/// Three cursor modes, numbered from zero in declaration order.
/// </summary>
public enum E_Cursor_Mode {
    FOLLW,
    GRID,
    Fix,
}
