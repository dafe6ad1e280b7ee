/*
 * Runs one visual effect as a fixed pool of sprite slots, each pairing a sprite with its own
 * stored position and flags. OnInit records the effect id and hands it to AddKeyList. Each frame
 * the caller drives OnUpdate and OnRender and can then poll IsEnd or IsPlay. Position, scale,
 * alpha and loop settings are fanned out to the slots that are in use. GetUsableSpriteData hands
 * out the lowest-index free slot.
 */
using Telvefen.Lib;
using UnityEngine;
using Random = UnityEngine.Random;
namespace Telvefen
{
    public partial class CEffect
    {
        /// <summary>
        /// Size of the slot pool; it never grows, so at most this many sprites play at once.
        /// </summary>
        const int SPR_NUM = 16;
        CSpriteData[] m_SprData;
        EffectId m_EffectId = EffectId.Invalid;
        /// <summary>
        /// Allocates every slot and its sprite up front, so later loops never meet a null entry.
        /// </summary>
        public CEffect()
        {
            m_SprData = new CSpriteData[SPR_NUM];
            for(int i = 0;i < m_SprData.Length;++i)
            {
                m_SprData[i] = new CSpriteData(); 
                m_SprData[i].m_Spr = new CSpriteEx();
            }
        }

        //==========================================================
        //  アップデート処理
        //========================================================== 
        public void OnInit(EffectId effect_id)
        {
            m_EffectId = effect_id;

            // Called after the id is stored, so the id is already set when AddKeyList runs.
            AddKeyList(effect_id);
        }

        public void OnExit()
        {
            // Shuts down all slots, whether or not they are in use.
            for (int i = 0; i < m_SprData.Length; ++i)
            {
                m_SprData[i].m_Spr.OnExit();
            }
        }

        public void OnUpdate()
        {
            // Advances every slot, including unused ones, while OnRender below skips unused slots.
            for(int i = 0;i < m_SprData.Length;++i)
            { 
                m_SprData[i].m_Spr.OnUpdate();
            }
        }


        public void OnRender()
        {
            for (int i = 0; i < m_SprData.Length; ++i)
            {
                if (m_SprData[i].m_Spr.IsUsed())
                {
                    m_SprData[i].m_Spr.OnRender();
                }
            }
        }
 

        //==========================================================
        //  スプライト操作
        //========================================================== 
        public void Start()
        {
            // Start, End and Abort act on all 16 slots, not only the used ones.
            for (int i = 0; i < m_SprData.Length; ++i)
            {
                m_SprData[i].m_Spr.Start();
            }
        }

        public void End()
        {
            for (int i = 0; i < m_SprData.Length; ++i)
            {
                m_SprData[i].m_Spr.End();
            }
        }

        public void Abort()
        {
            for (int i = 0; i < m_SprData.Length; ++i)
            {
                m_SprData[i].m_Spr.Abort();
            }
        }

        /// <summary>
        /// Returns true only when every slot's sprite reports IsEnd(false), so a single running
        /// slot keeps the effect alive.
        /// </summary>
        public bool IsEnd()
        {
            for (int i = 0; i < m_SprData.Length; ++i)
            {
                if (m_SprData[i].m_Spr.IsEnd(false) == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Always the negation of IsEnd: true as soon as any slot has not ended.
        /// </summary>
        public bool IsPlay()
        {
            for (int i = 0; i < m_SprData.Length; ++i)
            {
                if (!m_SprData[i].m_Spr.IsEnd(false))
                {
                    return true;
                }
            }
            return false;
        }

        //------------------------------------------
        //  CEffect固有関数
        //------------------------------------------
        static Vector2 s_WorkVec2;

        public void SetPos(Vector3 pos)
        {
            SetPos(pos.x, pos.y, pos.z);
        }
        public void SetPos(float x, float y, float z)
        {
            // The camera shift is added on every call, so even a slot whose stored position is
            // frozen still follows the camera.
            Vector3 v = CGameCamera.GetPosShift();
            for (int i = 0; i < m_SprData.Length; ++i)
            {
                CSpriteData s = m_SprData[i];
                if (s.m_Spr.IsUsed())
                {
                    // The stored position is replaced only for riding slots, a slot's first
                    // placement, or a sprite flagged by IsNotifyLoop; otherwise the slot stays
                    // where it was first placed.
                    if(s.m_bRide || s.m_bFirstSet || s.m_Spr.IsNotifyLoop())
                    {
                        s.m_Pos.x = x;
                        s.m_Pos.y = y;
                        s.m_Pos.z = z;
                        s.m_bFirstSet = false;
                    }
                    // For example, stored (1,2,0) with shift (10,0,0) puts the sprite at (11,2,0).
                    s.m_Spr.SetPos(v.x + s.m_Pos.x, v.y + s.m_Pos.y, v.z + s.m_Pos.z);
                }
            }
        }
        public void SetScale(float scale)
        {
            SetScale(scale, scale);
        }

        /// <summary>
        /// Goes through SetScaleBase and leaves unused slots untouched.
        /// </summary>
        public void SetScale(float x, float y)
        {
            for (int i = 0; i < m_SprData.Length; ++i)
            {
                if (m_SprData[i].m_Spr.IsUsed())
                {
                    m_SprData[i].m_Spr.SetScaleBase(x, y);
                }
            }
        }

        public void SetAlpha(float alpha)
        {
            for (int i = 0; i < m_SprData.Length; ++i)
            {
                if (m_SprData[i].m_Spr.IsUsed())
                {
                    m_SprData[i].m_Spr.SetAlpha(alpha);
                }
            }
        }

        public void SetLoop(bool bLoop)
        {
            for (int i = 0; i < m_SprData.Length; ++i)
            {
                if (m_SprData[i].m_Spr.IsUsed())
                {
                    m_SprData[i].m_Spr.SetLoop(bLoop);
                }
            }
        }

        //==========================================================
        //  内部処理用関数
        //==========================================================
        CSpriteData GetUsableSpriteData()
        {
            CSpriteData s = null;
            for (int i = 0; i < m_SprData.Length; ++i)
            {
                // Scans from index 0, so the lowest free slot is chosen.
                if (!m_SprData[i].m_Spr.IsUsed())
                {
                    s = m_SprData[i];
                    break;
                }
            }
            // A newly handed-out slot rides with later SetPos calls and takes the next position
            // given.
            s.m_bRide = true;
            s.m_bFirstSet = true;

            return s;
        }
        CSpriteEx GetUsableSprite()
        {
            CSpriteData s = GetUsableSpriteData();
            return s.m_Spr;
        }
    }
}
