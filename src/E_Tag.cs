/// <summary>
/// Object tag names as enum members, ending with Null; values count from zero.
/// </summary>
public enum E_Tag {
    Untagged,
    Respawn,
    Finish,
    EditorOnly,
    MainCamera,
    Player,
    GameController,
    TwoWayPlatfrom,
    UICamera,
    Enemy,
    Friend,
    Item,
    Weapon,
    CinemachineTarget,
    FxTemporaire,
    Ground,
    Null,
}
