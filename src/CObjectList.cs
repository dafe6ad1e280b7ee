/*
 * Keeps CObjects in a doubly linked chain ordered by ascending priority, threading the chain
 * through each object's own m_Prev and m_Next fields. Two Invalid-type sentinel objects sit at the
 * ends, so an insert or removal never has to check for a missing neighbour. Forward iteration runs
 * from begin until end, and reverse iteration runs from rbegin until rend. Because the links live
 * on the object itself, an object can be in only one such list at a time.
 */
namespace Telvefen {
    public class CObjectList {
        //=============================================================================
        // メンバ変数
        //=============================================================================
        private CObject m_Top;	///< 先頭オブジェクトへのポインタ
        /// <summary>
        /// Sentinel after the last real object; begin equals this when the list is empty.
        /// </summary>
        private CObject m_Tail;	///< 末尾オブジェクトへのポインタ
        /// <summary>
        /// Changed only by the insert, append and remove methods; clear resets it to zero.
        /// </summary>
        private int m_Num;	///< 登録数

        //=============================================================================
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CObjectList() {
            // Sentinels are never counted and never returned by begin or rbegin unless the list is
            // empty.
            m_Top = new CObject( ObjectType.Invalid);
            m_Tail = new CObject( ObjectType.Invalid);
            clear ();
        }
        //=============================================================================
        /// <summary>
        /// 登録したオブジェクトを全解除
        /// </summary>
        public void clear () {
            // Joins the sentinels directly, dropping every stored object from the chain but
            // leaving those objects' own link fields unchanged.
            m_Top.m_Next = m_Tail;
            m_Top.m_Prev = null;
            m_Tail.m_Next = null;
            m_Tail.m_Prev = m_Top;
            m_Num = 0;
        }
        //=============================================================================
        /// <summary>
        /// 生成リストの先頭取得
        /// @return 先頭オブジェクトへのポインタ
        /// </summary>
        public CObject begin () {
            // On an empty list this is m_Tail, so a loop from begin to end runs zero times.
            return m_Top.m_Next;
        }
        //=============================================================================
        /// <summary>
        /// 生成リストの末尾取得
        /// @return 末尾オブジェクトへのポインタ
        /// </summary>
        public CObject rbegin () {
            // On an empty list this is m_Top, which equals rend.
            return m_Tail.m_Prev;
        }

        //=============================================================================
        /// <summary>
        /// 生成リストの終端取得
        /// @return	終端オブジェクトへのポインタ
        /// </summary>
        public CObject end () {
            return m_Tail;
        }
        //=============================================================================
        /// <summary>
        /// 逆引生成リストの先頭取得
        /// @return	逆引リストの先頭ポインタ
        /// </summary>
        public CObject rend () {
            return m_Top;
        }

        //=============================================================================
        /// <summary>
        /// オブジェクト登録（優先順位を考慮した位置に挿入）
        /// @param	obj_new	登録するオブジェクト
        /// </summary>
        public void AddObject (CObject obj_new) {
            // The comparison is strict, so equal priorities go after existing ones. Example: with
            // priorities 1, 3, 3, 5, a new 3 stops at the 5 and lands after both 3s.
            int new_priority = obj_new.GetPriority();
            bool result = false;
            for (CObject obj_target = begin (); obj_target != end (); obj_target = obj_target.m_Next) {
                if (new_priority < obj_target.GetPriority()) {
                    InsertObject (obj_target, obj_new);
                    result = true;
                    break;
                }
            }
            // Taken when the list is empty or no stored priority is greater than the new one.
            if (!result) {
                // 上のforの中で挿入されなかったら
                // 最後尾に入っていないので末尾追加する
                push_back (obj_new);
            }
        }
        //=============================================================================
        /// <summary>
        /// 指定したオブジェクトの前に挿入する（なんらかの処理をするとき前後関係を変えたい時に便利）
        /// @param	obj_target	挿入したいオブジェクトの１個後ろ
        /// @param	obj_new		挿入するオブジェクト
        /// </summary>
        public void InsertObject (CObject obj_target, CObject obj_new) {
            obj_new.m_Prev = obj_target.m_Prev;
            obj_new.m_Next = obj_target;
            obj_target.m_Prev.m_Next = obj_new;
            obj_target.m_Prev = obj_new;
            m_Num++;
        }
        //=============================================================================
        /// <summary>
        /// 末尾にオブジェクト追加
        /// @param	obj	登録オブジェクト
        /// </summary>
        public void push_back (CObject obj) {
            // Same splice as InsertObject with m_Tail as the target, taking the old last object's
            // place next to the tail sentinel.
            obj.m_Prev = m_Tail.m_Prev;
            obj.m_Next = m_Tail;

            m_Tail.m_Prev.m_Next = obj;
            // 末尾の１個前はobjにしたい
            m_Tail.m_Prev = obj;
            m_Num++;
        }
        //=============================================================================
        /// <summary>
        /// オブジェクトを削除する。解放はCObjectManagerでしてる。
        /// @param	obj	削除したいオブジェクトのポインタ
        /// リストから自分を消したい
        /// </summary>
        public void RemoveObject (CObject obj) {
            // 自分をリストから消す
            obj.m_Next.m_Prev = obj.m_Prev;
            // The object must currently be in this list; a second call on the same object
            // dereferences the nulled links below and throws.
            obj.m_Prev.m_Next = obj.m_Next;
            obj.m_Next = null;	// 安全のためにどこ見ても取れなくしとく
            obj.m_Prev = null;
            // The count is not checked, so it relies on each removal matching an earlier insert.
            m_Num--;
        }

        //=============================================================================
        /// <summary>
        /// オブジェクト登録数取得
        /// @return	オブジェクト登録数
        /// </summary>
        public int GetNum () {
            return m_Num;
        }
    }
}
