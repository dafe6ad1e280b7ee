/// <summary>
/// Lists special status effects by contiguous ids from 0 to 38. None and Invalid are separate
/// values.
/// </summary>
public enum SpStatusId
{
    Invalid = -1,
    /// <summary>
    /// None is a valid member at 0, distinct from Invalid at -1.
    /// </summary>
    None = 0,
    AddHp = 1,
    AddMp = 2,
    AddInt = 3,
    AddCoinRate = 4,
    AddItemDropRate = 5,
    AddManaRate = 6,
    AddMoveRate = 7,
    AddDashRate = 8,
    AddDmgRndRate = 9,
    HpRecovery = 10,
    MpRecovery = 11,
    HpRecoveryWait = 12,
    ReduceUseMp = 13,
    AddSkillRateAndUseMp = 14,
    ReduceDamage = 15,
    AntiPoison = 16,
    AntiParalysis = 17,
    AntiSlow = 18,
    AntiFreeze = 19,
    AntiBurn = 20,
    InvAbnormalStatus = 21,
    /// <summary>
    /// SkillBoostG1 to G4 are consecutive, so G1 + 2 gives G3 (22 + 2 = 24).
    /// </summary>
    SkillBoostG1 = 22,
    SkillBoostG2 = 23,
    SkillBoostG3 = 24,
    SkillBoostG4 = 25,
    AutoItemUse = 26,
    HpRecoveryFromDamage = 27,
    AdrenalineRush = 28,
    AddDropHerbRate = 29,
    AddDropWeaponRate = 30,
    AddDropStoneRate = 31,
    AddDropPotionRate = 32,
    QuickCharge = 33,
    QuickReload = 34,
    BoostMagicNone = 35,
    BoostMagicFire = 36,
    BoostMagicIce = 37,
    BoostMagicThunder = 38,
    /// <summary>
    /// Num is 39, one past BoostMagicThunder. It counts None but not Invalid.
    /// </summary>
    Num = 39,
}
