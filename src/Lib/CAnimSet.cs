/*
 * Holds a grid of animation IDs, num1 sets of num2 slots each, plus a loop flag. The constructor
 * builds the grid through OnInit, Clear puts every slot back to AnimDataId.Invalid and the flag to
 * true, and OnExit drops the arrays. Clear and OnExit both need OnInit to have run first.
 */
namespace Telvefen.Lib{
	/// <summary>
	/// モーションセット要素
	/// </summary>
	public class CAnimSet{
		/// <summary>
		/// The constructor always calls OnInit, which replaces this five-entry array with one of
		/// num1 entries.
		/// </summary>
		public  CData[]         m_Data = new CData[ 5 ];                // データ本体
		public  bool            m_bLoop = true;                         // ループ

		/// <summary>
		/// 本体
		/// </summary>
		public class CData{
			public AnimDataId[] m_AnimId;                               // モーション要素配列
		}

		// コンストラクタ
		public	CAnimSet( int num1, int num2 ){
			OnInit( num1, num2 );
		}
		/// <summary>
		/// 初期化
		/// </summary>
		public void OnInit( int num1, int num2 ){
			m_Data = new CData[ num1 ];
			for( int i=0; i<m_Data.Length; i++ ){
				CData data = new CData();
				data.m_AnimId = new AnimDataId[ num2 ];
				for( int j=0; j<data.m_AnimId.Length; j++ ){
					data.m_AnimId[j] = AnimDataId.Invalid;
				}
				m_Data[i] = data;
			}
			// The slots are already Invalid at this point, so this call mainly resets m_bLoop to
			// true.
			Clear();
		}
		/// <summary>
		/// 終了処理
		/// </summary>
		public void OnExit(){
			for( int i=0; i<m_Data.Length; i++ ){
				m_Data[i].m_AnimId = null;
			}
			m_Data = null;
		}
		/// <summary>
		/// 各値を初期化
		/// </summary>
		public void Clear(){
			for( int i=0; i<m_Data.Length; i++ ){
				for( int j=0; j<m_Data[i].m_AnimId.Length; j++ ){
					m_Data[i].m_AnimId[j] = AnimDataId.Invalid;
				}
			}
			m_bLoop = true;
		}
	}
}
