/*
 * Enumerates maps, with Invalid at -1, TownHome at 0, and Num equal to 54, the count of valid
 * values.
 */
using UnityEngine;
using UnityEngine.Assertions;

public enum MapId
{
	Invalid = -1,

	// Begin
	TownHome = 0,
	S1A1P1,
	S1A1P2,
	S1A1P3,
	S1A2P1,
	S1A2P2,
	S1A2P3,
	S1A3P1,
	S1A3P2,
	S1A3P3,
	S1A4P1,
	S1A4P2,
	S1A4P3,
	S2A1P1,
	S2A1P2,
	S2A1P3,
	S2A2P1,
	S2A2P2,
	S2A2P3,
	S2A3P1,
	S2A3P2,
	S2A3P3,
	S2A4P1,
	S2A4P2,
	S2A4P3,
	S3A1P1,
	S3A1P2,
	S3A1P3,
	S3A2P1,
	S3A2P2,
	S3A2P3,
	S3A3P1,
	S3A3P2,
	S3A3P3,
	S3A4P1,
	S3A4P2,
	S3A4P3,
	/// <summary>
	/// From here on, each group holds four entries, except S3A8, which holds five.
	/// </summary>
	S3A5P1,
	S3A5P2,
	S3A5P3,
	S3A5P4,
	S3A6P1,
	S3A6P2,
	S3A6P3,
	S3A6P4,
	S3A7P1,
	S3A7P2,
	S3A7P3,
	S3A7P4,
	S3A8P1,
	S3A8P2,
	S3A8P3,
	S3A8P4,
	S3A8P5,
	// Max
	Num,
}
