/// <summary>
/// Names shop lineups by contiguous integer ids from 0 to 31, with -1 as the sentinel below that
/// range and Num counting the valid members.
/// </summary>
public enum ShopLineupId
{
    Invalid = -1,
    S1A1_1 = 0,
    S1A1_2 = 1,
    S1A2_1 = 2,
    S1A2_2 = 3,
    S1A3_1 = 4,
    S1A3_2 = 5,
    S1A4_1 = 6,
    S1A4_2 = 7,
    S2A1_1 = 8,
    S2A1_2 = 9,
    S2A2_1 = 10,
    S2A2_2 = 11,
    S2A3_1 = 12,
    S2A3_2 = 13,
    S2A4_1 = 14,
    S2A4_2 = 15,
    S3A1_1 = 16,
    S3A1_2 = 17,
    S3A2_1 = 18,
    S3A2_2 = 19,
    S3A3_1 = 20,
    S3A3_2 = 21,
    S3A4_1 = 22,
    S3A4_2 = 23,
    S3A5_1 = 24,
    S3A5_2 = 25,
    S3A6_1 = 26,
    S3A6_2 = 27,
    S3A7_1 = 28,
    S3A7_2 = 29,
    S3A8_1 = 30,
    S3A8_2 = 31,
    /// <summary>
    /// Num is 32, one past S3A8_2, so it can bound loops or size arrays indexed by lineup.
    /// </summary>
    Num = 32,
}
