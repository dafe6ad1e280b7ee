/*
 * Keeps a fixed-capacity, append-only table of CObject references together with a count of how
 * many slots have been filled. AddObject writes into the next free slot until the capacity given
 * to the constructor runs out. GetObject reads any slot below that capacity. Clear empties the
 * slots and resets the count so the same array can be refilled.
 */
namespace Telvefen {
    public class CObjectArray {

        /// <summary>
        /// Created once at construction size and never resized, so its Length is the capacity.
        /// </summary>
        private CObject[] m_Array;

        /// <summary>
        /// Count of filled slots, which is also the index the next AddObject writes to.
        /// </summary>
        private int m_Num;

        //=============================================================================
        /// <summary>
        /// コンストラクタ
        /// @param	size		管理する数
        /// </summary>
        public CObjectArray(int size)
        {
            // With size 0 every AddObject returns false.
            m_Array = new CObject[size];
            m_Num = 0;
        }
        //=============================================================================
        /// <summary>
        /// 管理中データをクリア
        /// </summary>
        public void Clear () {
            // Walks the whole capacity, not just the first m_Num slots, so no earlier reference is
            // left in any slot.
            for (int i = 0; i < m_Array.Length; i++) {
                m_Array[i] = null;
            }
            m_Num = 0;
        }
        //=============================================================================
        /// <summary>
        /// CObjectPoolにあるobjectをここに登録する。
        /// モードごとにこのクラスの生成と破棄を行う
        /// 登録したものも、pool内の解放は別途しないと駄目
        /// @param	obj		登録するオブジェクト
        /// @retval	true	登録成功
        /// @retval	false	登録失敗
        /// </summary>
        public bool AddObject (CObject obj) {
            // Example: with size 3, the fourth call finds m_Num 3 and refuses without touching the
            // array.
            if (m_Num >= m_Array.Length) {
                return false;
            }
            // There is no duplicate or null check, so the same object can fill several slots.
            m_Array[m_Num] = obj;
            m_Num++;
            return true;
        }
        //=============================================================================
        /// <summary>
        /// 指定方法が「CObjectPoolと同じ」
        /// 指定インデックスobject取得
        /// @param	idx		取得するオブジェクトの番号
        /// </summary>
        public CObject GetObject (int idx) {
            if (idx < 0) {
                return null;
            }
            // The bound is capacity, not m_Num, so an index between the count and capacity returns
            // that slot's content, which is null after construction or Clear.
            if (idx >= m_Array.Length) {
                return null;
            }
            return m_Array[idx];
        }
        //=============================================================================
        /// <summary>
        /// 登録数取得
        /// @return	登録数
        /// </summary>
        public int GetNum () {
            return m_Num;
        }
    }
}
