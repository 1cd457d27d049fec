/// <summary>
/// Enum with two members, ATTACK then BLINK, holding default values 0 and 1.
/// </summary>
public enum PlayerSkillType {
    ATTACK ,
    BLINK ,
}
