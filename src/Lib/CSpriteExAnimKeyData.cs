/*
 * Holds the data of one animation key: its category, interpolation type, time with a random range,
 * and up to three values, each with its own range. SetData fills every field and marks the slot
 * used, and Clear zeroes them and frees it.
 */
using System;
using UnityEngine;

namespace Telvefen.Lib
{
// キー
public class CSpriteExAnimKeyData {

	public	SpriteAnimCategory	m_Category		= SpriteAnimCategory.Invalid;
	public	CInterpolate.Type	m_ItplType		= CInterpolate.Type.Invalid;
	public	float				m_Time;
	public	float				m_TimeRnd;
	/// <summary>
	/// Types with fewer components ignore the later slots; the sprite-change types cast m_Value[0]
	/// to a SpriteDataId.
	/// </summary>
	public	float[]				m_Value		= new float[3];
	public	float[]				m_ValueRnd	= new float[3];

	/// <summary>
	/// Set only by SetData and cleared only by Clear.
	/// </summary>
	private bool				m_bUse;

	public CSpriteExAnimKeyData()
	{

	}

	public void Clear()
	{
		m_Category		= SpriteAnimCategory.Invalid;
		m_ItplType		= CInterpolate.Type.Invalid;
		m_Time			= 0.0f;
		m_TimeRnd		= 0.0f;

		for (int i = 0; i < m_Value.Length; ++i)
		{
			m_Value[i] = 0.0f;
		}

		for (int i = 0; i < m_ValueRnd.Length; ++i)
		{
			m_ValueRnd[i] = 0.0f;
		}

		m_bUse = false;
	}

	// アニメーション情報のセット
	public void SetData(SpriteAnimCategory ctg, CInterpolate.Type itplType, float time, float time_rnd,
							   float val1, float val1_rnd, float val2, float val2_rnd, float val3, float val3_rnd)
	{
		m_Category = ctg;
		m_ItplType = itplType;

		m_Time    = time;
		m_TimeRnd = time_rnd;

		m_Value[0] = val1;
		m_Value[1] = val2;
		m_Value[2] = val3;
		m_ValueRnd[0] = val1_rnd;
		m_ValueRnd[1] = val2_rnd;
		m_ValueRnd[2] = val3_rnd;

		m_bUse = true;
	}

	public bool IsUsed()
	{
		return (m_bUse);
	}
}

}
