/// <summary>
/// Numbers sixteen skills at three levels each, in consecutive blocks of three. Dividing a valid
/// value by 3 gives the skill's block, and the remainder gives its level minus one.
/// </summary>
public enum SkillId
{
    Invalid = -1,
    MagicRay_Lv1 = 0,
    MagicRay_Lv2 = 1,
    MagicRay_Lv3 = 2,
    Satellite_Lv1 = 3,
    Satellite_Lv2 = 4,
    Satellite_Lv3 = 5,
    MagicSprite_Lv1 = 6,
    MagicSprite_Lv2 = 7,
    MagicSprite_Lv3 = 8,
    GravityField_Lv1 = 9,
    GravityField_Lv2 = 10,
    GravityField_Lv3 = 11,
    FireBall_Lv1 = 12,
    FireBall_Lv2 = 13,
    FireBall_Lv3 = 14,
    FlameLance_Lv1 = 15,
    FlameLance_Lv2 = 16,
    FlameLance_Lv3 = 17,
    /// <summary>
    /// For example, Explode_Lv2 is 19, so 19 / 3 = 6 is its block and 19 % 3 = 1 means level 2.
    /// </summary>
    Explode_Lv1 = 18,
    Explode_Lv2 = 19,
    Explode_Lv3 = 20,
    BurstBomb_Lv1 = 21,
    BurstBomb_Lv2 = 22,
    BurstBomb_Lv3 = 23,
    IceNeedle_Lv1 = 24,
    IceNeedle_Lv2 = 25,
    IceNeedle_Lv3 = 26,
    DiamondDust_Lv1 = 27,
    DiamondDust_Lv2 = 28,
    DiamondDust_Lv3 = 29,
    FreezeMist_Lv1 = 30,
    FreezeMist_Lv2 = 31,
    FreezeMist_Lv3 = 32,
    IceWall_Lv1 = 33,
    IceWall_Lv2 = 34,
    IceWall_Lv3 = 35,
    ThunderBolt_Lv1 = 36,
    ThunderBolt_Lv2 = 37,
    ThunderBolt_Lv3 = 38,
    ThunderShock_Lv1 = 39,
    ThunderShock_Lv2 = 40,
    ThunderShock_Lv3 = 41,
    ThunderBlade_Lv1 = 42,
    ThunderBlade_Lv2 = 43,
    ThunderBlade_Lv3 = 44,
    Lightning_Lv1 = 45,
    Lightning_Lv2 = 46,
    Lightning_Lv3 = 47,
    /// <summary>
    /// Num is 48, which is 16 skills times 3 levels. It excludes Invalid.
    /// </summary>
    Num = 48,
}
