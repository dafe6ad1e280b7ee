/*
 * Draws one textured quad with position, size, scale, color, rotation and flip, plus optional
 * animation over a grid of chips in a texture sheet. OnUpdate advances the animation and rewrites
 * the texture coordinates when the chip changes. OnRender builds the four corners, rotates and
 * moves them, drops the sprite if it fails the owning list's screen test, and otherwise passes
 * corners, color and UVs to that list. OnStart restores defaults when the pool hands the sprite
 * out. Texture-coordinate setters need a sprite list attached first, because pixel coordinates are
 * converted with that list's texture size.
 */
using UnityEngine;

namespace Telvefen.Lib
{
	public class CSpriteSimple : CSpriteBase {

		// -------------------------------------
		// メンバ変数
		// -------------------------------------
		private Vector3				m_Pos = new Vector3();					// 座標
		private Vector3				m_PosOffset = new Vector3();			// 座標(オフセット)
		/// <summary>
		/// Signed offset from the sprite data; SetFromDBSpriteData puts its absolute value into
		/// m_CenterOffset.
		/// </summary>
		private Vector2 			m_PosOffsetSprData = new Vector2();		// 座標(オフセット)
		private Vector2				m_Size = new Vector2();					// サイズ
		private Vector2				m_Scale = new Vector2();				// スケール
		private Vector2				m_ScaleBase = new Vector2();			// スケール（基本）
		/// <summary>
		/// Stored as 0–1 after SetColor divides 0–255 inputs by 255; the drawn alpha is w times
		/// m_BaseAlpha times m_Alpha.
		/// </summary>
		private Vector4				m_Color = new Vector4();				// 色(0-1(0-255))
		private float				m_BaseAlpha = 1f;						// α（基本）
		private float				m_Alpha = 1f;							// α
		private float				m_Rotate = 0.0f;						// 回転角

		private Vector2				m_CenterOffset = new Vector2();			// ずらしオフセット

		// アニメーション用
		private int					m_ChipNo;								// チップ番号
		/// <summary>
		/// Fractional chip position advanced each update; m_ChipNo holds the integer part for which
		/// texture coordinates were last applied.
		/// </summary>
		private float				m_ChipNoF;								// チップ番号（float）

		private Vector2				m_ChipOffset = new Vector2();			// チップオフセット
		private Vector2				m_ChipSize = new Vector2();				// チップサイズ
		private Vector2				m_ChipNum = new Vector2();				// チップ数

		private float				m_AnimSpeed = 1f;						// アニメーション速度
		private float				m_AnimWait = 0f;						// ウェイト
		private float				m_WaitTimer;							// ウェイトタイマー

		private bool				m_bEnableAnim;							// アニメーションを行うか
		private bool				m_bLoop;								// ループ再生か
		private bool				m_bEnd;									// アニメーション終了済みか

		// 描画用
		private CTexCoord			m_TexCrd = new CTexCoord();				// テクスチャ座標
		/// <summary>
		/// Four UV corners in the same order as the quad corners built in OnRender, recomputed by
		/// UpdateTexCoord from m_TexCrd and the flip flags.
		/// </summary>
		private CVector2Array		m_TexCoord = new CVector2Array(4);		// テクスチャ座標
		private CDBSpriteData		m_SprData = null;						// スプライトデータ
		private bool				m_bFlipH;								// 水平反転
		private bool				m_bFlipV;								// 垂直反転

		// -------------------------------------
		// 静的メンバ変数
		// -------------------------------------

		// 作業用
		static private CVector3Array	s_Array_Pos = new CVector3Array(4);
		static private Vector2			s_ResVec2 = new Vector2();

		// =====================================
		// メンバ関数
		// =====================================

		// コンストラクタ
		public CSpriteSimple() {
		}

		// 更新処理
		public virtual void OnUpdate() {

			// 利用可能状態でなければリターン
			if(!m_bUse) {
				return;
			}

			// アニメーション可能かつ終了していなければ更新する
			if(!m_bEnd && m_bEnableAnim) {

				// ウェイト中
				if(m_WaitTimer > 0) {
					// While the timer is above zero the chips do not advance; it counts down by
					// frame time.
					m_WaitTimer -= CSystem.GetInstance().GetFrameTime();
				}
				// アニメーション処理
				else {
					// Advances by half the speed per unit of frame-time rate, so at speed 1 and
					// rate 1 each chip lasts two updates.
					m_ChipNoF += m_AnimSpeed * CSystem.GetInstance().GetFrameTimeRate() * 0.5f;

					// 終了
					if(m_ChipNoF >= m_ChipNum.x * m_ChipNum.y) {
						if(m_bLoop) {
							m_ChipNoF = 0;
							m_WaitTimer = m_AnimWait;
						}
						else {
							EndAnim();
						}
					}
				}
			}

			// int型のチップ番号が変わっていたら反映する
			int		chip_no = (int)m_ChipNoF;
			// Texture coordinates are rewritten only when the integer chip changes, not on every
			// update.
			if(chip_no != m_ChipNo) {
				m_ChipNo = chip_no;
				if(m_bEnableAnim) {
					int		cw = (int)m_ChipNum.x;
					// Min keeps a finished animation on its last chip. With 4 columns, chip 5 is
					// column 5 % 4 = 1 and row 5 / 4 = 1, so u is the offset plus one chip width
					// and v the offset plus one chip height.
					int		idx = Mathf.Min(chip_no, cw * (int)m_ChipNum.y - 1);
					SetTexCoord(m_ChipOffset.x + (idx % cw) * m_ChipSize.x, m_ChipOffset.y + (idx / cw) * m_ChipSize.y, m_ChipSize.x, m_ChipSize.y);
				}
			}
		}

		// 描画処理
		public virtual void OnRender() {

			if(!m_bVisible) {
				return;
			}

			// 基準点からどれだけずらすか
			float	px = m_CenterOffset.x * m_Scale.x * m_ScaleBase.x;
			float	py = m_CenterOffset.y * m_Scale.y * m_ScaleBase.y;

			// 左上座標と右下座標
			float	lx = -px;
			float	ly = -py;
			float	rx = lx + m_Size.x * m_Scale.x * m_ScaleBase.x;
			float	ry = ly + m_Size.y * m_Scale.y * m_ScaleBase.y;

			// 座標作成
			s_Array_Pos.vec[0].x = lx; s_Array_Pos.vec[0].y = ly;
			s_Array_Pos.vec[1].x = lx; s_Array_Pos.vec[1].y = ry;
			s_Array_Pos.vec[2].x = rx; s_Array_Pos.vec[2].y = ly;
			s_Array_Pos.vec[3].x = rx; s_Array_Pos.vec[3].y = ry;

			// 回転処理
			if(m_Rotate != 0) {

				// ラジアンに変換
				float			rad = Utility.DegToRad(m_Rotate);

				// Vector2 is a struct, so vec is a copy of the static scratch value.
				Vector2			vec = s_ResVec2;
				int				i;

				for(i = 0; i < s_Array_Pos.vec.Length; i++) {

					// 座標を作業用ベクトルにコピーして
					vec.x = s_Array_Pos.vec[i].x;
					vec.y = s_Array_Pos.vec[i].y;

					// 回転させ
					Telvefen.Lib.Math.Vector2.Rotate(ref vec, rad);

					// 座標に戻す
					s_Array_Pos.vec[i].x = vec.x;
					s_Array_Pos.vec[i].y = vec.y;
				}
			}

			// 座標オフセット値計算
			float			ox = (m_Pos.x + m_PosOffset.x + m_PosOffsetSprData.x) + m_CenterOffset.x;
			float			oy = (m_Pos.y + m_PosOffset.y + m_PosOffsetSprData.y) + m_CenterOffset.y - (m_Pos.z + m_PosOffset.z);

			// 座標に反映
			int				i1;
			for(i1 = 0; i1 < s_Array_Pos.vec.Length; i1++) {
				s_Array_Pos.vec[i1].x += ox;
				s_Array_Pos.vec[i1].y += oy;
			}

			// Unityちゃんの巨大化問題を解決するために固定画面サイズでおきかえ

			float			minx = 960.0f;
			float			miny = 540.0f;
			float			maxx = 0.0f;
			float			maxy = 0.0f;
			int				i2;
			float			x1, y1;
			for(i2 = 0; i2 < s_Array_Pos.vec.Length; i2++) {
				x1 = s_Array_Pos.vec[i2].x;
				y1 = s_Array_Pos.vec[i2].y;
				if(x1 < minx) {
					minx = x1;
				}

                if (y1 < miny) {
					miny = y1;
				}

                if (x1 > maxx) {
					maxx = x1;
				}

                if (y1 > maxy) {
					maxy = y1;
				}
			}

			// 画面外ならリターン
			if(!m_SprList.IsOnScreen(minx, miny, maxx, maxy)) {
				return;
			}

			// α値を含めた色情報作成
			Vector4			col = Work.Vector4.work1;
			col.x = m_Color.x;
			col.y = m_Color.y;
			col.z = m_Color.z;
			col.w = m_Color.w * m_BaseAlpha * m_Alpha;

			// スプライトリストに描画情報を渡す
			m_SprList.AddSpriteRenderData(s_Array_Pos, col, m_TexCoord);
		}

		// スタート
		public override void OnStart()
		{
			// Restores neutral defaults when the sprite is handed out. The chip-grid values are
			// kept, but animation stays off until SetAnimInfo is called.
			base.OnStart();

			// 各パラメータ設定
			m_Pos.x = 0;	m_Pos.y = 0;	m_Pos.z = 0;
			m_PosOffset.x = 0; m_PosOffset.y = 0; m_PosOffset.z = 0;
			m_PosOffsetSprData.x = 0; m_PosOffsetSprData.y = 0;
			m_Size.x = 0;	m_Size.y = 0;
			m_Scale.x = 1;	m_Scale.y = 1;
			m_ScaleBase.x = 1; m_ScaleBase.y = 1;
			m_BaseAlpha = 1f;
			m_Alpha = 1f;
			m_Rotate = 0.0f;
			m_CenterOffset.x = 0;	m_CenterOffset.y = 0;

			m_bEnableAnim = false;
			m_bLoop = false;
			m_bEnd = false;

			m_TexCrd.Clear();
			m_TexCoord.Clear();
			m_bFlipH = false;
			m_bFlipV = false;

			//明各でここのカラー設定（初期化）を行っているので生成時にデフォルト値を利用することを行わない
			SetColor(255,255,255,255);
		}

		// 破棄
		public override void OnDestroy()
		{
			base.OnDestroy();

			m_bEnableAnim = false;
			m_bLoop = false;
			m_bEnd = false;
		}

		// アニメーション情報設定
		public void SetAnimInfo(int chip_x, int chip_y, int chip_w, int chip_h, int chip_num_w, int chip_num_h) {

			m_ChipOffset.x = chip_x;
			m_ChipOffset.y = chip_y;
			m_ChipSize.x = chip_w;
			m_ChipSize.y = chip_h;
			m_ChipNum.x = chip_num_w;
			m_ChipNum.y = chip_num_h;

			m_ChipNo = 0;
			m_ChipNoF = 0;
			m_WaitTimer = 0;

			m_AnimSpeed = 1f;
			m_AnimWait = 0;

			// チップ数が0以下であればアニメーションしないことにする
			if(chip_num_w <= 0 || chip_num_h <= 0) {
				m_bEnableAnim = false;
			}
			else {
				m_bEnableAnim = true;
			}

			m_bLoop = false;
			m_bEnd = false;
		}

		// 座標設定
		public void SetPos(float x, float y) {
			m_Pos.x = x;	m_Pos.y = y;
		}
		public void SetPos(float x, float y, float z) {
			m_Pos.x = x;	m_Pos.y = y;	m_Pos.z = z;
		}
		public void SetPos(Vector2 pos) {
			m_Pos.x = pos.x;	m_Pos.y = pos.y;
		}
		public void SetPos(Vector3 pos) {
			m_Pos.x = pos.x;	m_Pos.y = pos.y;	m_Pos.z = pos.z;
		}

		// 座標Offset設定
		public void SetPosOffset(float x, float y) {
			m_PosOffset.x = x;	m_PosOffset.y = y;
		}
		public void SetPosOffset(float x, float y, float z) {
			m_PosOffset.x = x;	m_PosOffset.y = y;	m_PosOffset.z = z;
		}
		public void SetPosOffset(Vector2 offset) {
			m_PosOffset.x = offset.x;	m_PosOffset.y = offset.y;
		}
		public void SetPosOffset(Vector3 offset) {
			m_PosOffset.x = offset.x;	m_PosOffset.y = offset.y;	m_PosOffset.z = offset.z;
		}

		// サイズ設定
		public void SetSize(float w, float h) {
			// float.MaxValue means leave that side as it is: SetSize(32, float.MaxValue) changes
			// only the width.
			if(w != float.MaxValue) {
				m_Size.x = w;
			}
			if(h != float.MaxValue) {
				m_Size.y = h;
			}
		}
		public void SetSize(Vector2 size) {
			m_Size.x = size.x;	m_Size.y = size.y;
		}
		public void SetScale(float scale)
		{
			m_Scale.x = scale;
			m_Scale.y = scale;
		}
		public void SetScale(float scale_x, float scale_y)
		{
			m_Scale.x = scale_x;
			m_Scale.y = scale_y;
		}
		public void SetScale(Vector2 size) {
			m_Scale.x = size.x;	m_Scale.y = size.y;
		}

		// スケール基本設定
		public void SetScaleBase(float scale)
		{
			m_ScaleBase.x = scale;
			m_ScaleBase.y = scale;
		}
		public void SetScaleBase(float scale_x, float scale_y)
		{
			m_ScaleBase.x = scale_x;
			m_ScaleBase.y = scale_y;
		}
		public void SetScaleBase(Vector2 size) {
			m_ScaleBase.x = size.x;	m_ScaleBase.y = size.y;
		}

		// 回転設定
		public void SetRotate(float angle) {
			if(m_Rotate == angle) {
				return;
			}
			m_Rotate = angle;
		}

		// テクスチャ座標設定
		public void SetTexCoord(float u, float v, float w, float h) {
			// Takes pixel coordinates, which UpdateTexCoord converts with the attached list's
			// texture, so a sprite list must already be set.
			m_TexCrd.Set(u, v, w, h);
			UpdateTexCoord();
		}
		public void SetTexCoordSize(float w, float h) {
			m_TexCrd.SetSize(w, h);
			UpdateTexCoord();
		}

		// 反転フラグ設定
		public void SetFlip(bool bFlipH, bool bFlipV) {
			m_bFlipH = bFlipH;
			m_bFlipV = bFlipV;
			UpdateTexCoord();
		}

		// 色設定
		public void SetColor(float r, float g, float b, float a) {
			m_Color.x = r / 255f;
			m_Color.y = g / 255f;
			m_Color.z = b / 255f;
			m_Color.w = a / 255f;
		}
		public void SetColor(Vector4 col) {
			m_Color.x = col.x / 255f;
			m_Color.y = col.y / 255f;
			m_Color.z = col.z / 255f;
			m_Color.w = col.w / 255f;
		}

		// α値基本設定
		public void SetBaseAlpha(float alpha)
		{
			m_BaseAlpha = alpha;
		}

		// α値設定
		public void SetAlpha(float alpha)
		{
			m_Alpha = alpha;
		}
		// α値積算
		public void MulAlpha(float alpha)
		{
			m_Alpha *= alpha;
		}

		// 中心オフセット設定
		public void SetCenterOffset(float x, float y) {
			m_CenterOffset.x = x;
			m_CenterOffset.y = y;
		}

		// 中心オフセット設定 () 大きさから中心を取っている
		public void SetCenterOffset() {
			// Half the scaled size, without m_ScaleBase: a sprite 64 wide at scale 2 gets 64, and
			// OnRender then multiplies this by the scale again.
			m_CenterOffset.x = (m_Size.x * m_Scale.x) * 0.5f;
			m_CenterOffset.y = (m_Size.y * m_Scale.y) * 0.5f;
		}

		// 中心オフセット設定
		public void SetCenterOffset(Vector2 pos) {
			m_CenterOffset.x = pos.x;
			m_CenterOffset.y = pos.y;
		}

		// パラメータ設定
		public void SetParam(float x, float y, float u, float v, float uw, float vh, float w, float h)
		{
			SetPos(x, y);
			SetSize(w, h);
			SetTexCoord(u, v, uw, vh);
		}

		// パラメータ設定 (スプライトデータIDから)
		public void SetParam(SpriteDataId sd_id, float x, float y)
		{
			SetFromSpriteDataId(sd_id);

			SetPos(x, y);
		}

		// スプライトデータから設定する
		public void SetFromDBSpriteData(CDBSpriteData sd) {
			m_SprData = sd;
			SetSize(sd.m_DispW, sd.m_DispH);
			SetTexCoord(sd.m_TexU, sd.m_TexV, sd.m_TexW, sd.m_TexH);
			SetFlip(sd.m_bFlipH, sd.m_bFlipV);

			// The absolute offset becomes the center offset and the signed offset becomes the
			// position offset, so at scale 1 the left edge lands at pos.x + OffsetX. OffsetX 8
			// gives -8 + 8 + 8 = pos + 8, and OffsetX -8 gives -8 - 8 + 8 = pos - 8.
			SetCenterOffset(Mathf.Abs(sd.m_OffsetX), Mathf.Abs(sd.m_OffsetY));
			m_PosOffsetSprData.x = sd.m_OffsetX;
			m_PosOffsetSprData.y = sd.m_OffsetY;
		}
		public void SetFromSpriteDataId(SpriteDataId sdId) {
			CDBSpriteData		sd = CDBParam.GetSpriteData(sdId);
			SetFromDBSpriteData(sd);
		}

		// アニメ開始
		public void StartAnim() {
			// Restarts at chip 0 with no wait and clears the end flag; the loop flag and speed are
			// kept.
			m_bEnd = false;
			m_ChipNo = 0;
			m_ChipNoF = 0;
			m_WaitTimer = 0;
		}

		// アニメ終了
		public void EndAnim() {
			m_bEnd = true;
		}

		// アニメーションのフレームを指定して変更
		public void SetAnimFrame(int frame)
		{
			m_ChipNoF = Utility.LIMIT_I(frame, 0, (int)(m_ChipNum.x * m_ChipNum.y));
		}

		// アニメ速度設定
		public void SetSize(float speed) {
			m_AnimSpeed = speed;
		}
		public void SetAnimSpeed(float speed) {
			m_AnimSpeed = speed;
		}

		// ウェイト設定
		public void SetAnimWait(float wait) {
			// Setting both makes the wait apply before the first chip advances and again after
			// each loop; SetAnimInfo resets both to 0, so this call has to come after it.
			m_AnimWait = wait;
			m_WaitTimer = wait;
		}

		// ループフラグOn/Off
		public void SetLoopFlag(bool bLoop) {
			m_bLoop = bLoop;
		}

		// 終了しているかどうか取得
		public bool IsEnd() {
			return m_bEnd;
		}

		// 座標取得
		public Vector3 GetPos() {
			// Vector3 is a struct, so changing the returned value does not move the sprite.
			return m_Pos;
		}

		// 座標Offset取得
		public Vector3 GetPosOffset() {
			return m_PosOffset;
		}

		// サイズ取得
		public Vector2 GetSize() {
			return m_Size;
		}

		// スケール取得
		public Vector2 GetScale() {
			return m_Scale;
		}

		// スケール基本設定
		public Vector2 GetScaleBase()
		{
			return m_ScaleBase;
		}

		// 色取得
		public Vector4 GetColor() {
			return m_Color;
		}

		// α値基本設定
		public float GetBaseAlpha()
		{
			return m_BaseAlpha;
		}

		// α値取得
		public float GetAlpha()
		{
			return m_Alpha;
		}

		// 回転角取得
		public float GetRotate() {
			return m_Rotate;
		}

		// スプライトデータ取得
		public CDBSpriteData GetDBSpriteData() {
			return m_SprData;
		}

		// テクスチャ座標を更新する
		private void UpdateTexCoord() {

			float		u0, u1, v0, v1;

			// 水平反転しているかどうか
			if(m_bFlipH) {
				u0 = m_TexCrd.u1;
				u1 = m_TexCrd.u0;
			}
			else {
				u0 = m_TexCrd.u0;
				u1 = m_TexCrd.u1;
			}

			// 垂直反転しているかどうか
			if(m_bFlipV) {
				v0 = m_TexCrd.v1;
				v1 = m_TexCrd.v0;
			}
			else {
				v0 = m_TexCrd.v0;
				v1 = m_TexCrd.v1;
			}

			// 参照テクスチャからサイズを求めて、テクスチャ座標を算出する
			Texture2D		tex = m_SprList.GetTexture2D();
			// Without a texture, the coordinates stay in pixels.
			if(tex != null) {
				float		tex_w = (float)tex.width;
				float		tex_h = (float)tex.height;

				u0 /= tex_w;	u1 /= tex_w;
				// V is inverted because Unity UVs run up from the bottom: on a texture 256 high,
				// pixel row 64 becomes 1 - 64/256 = 0.75.
				v0 = 1f - (v0 / tex_h);
				v1 = 1f - (v1 / tex_h);
			}

			// テクスチャ座標作成
			m_TexCoord.vec[0].x = u0; m_TexCoord.vec[0].y = v0;
			m_TexCoord.vec[1].x = u0; m_TexCoord.vec[1].y = v1;
			m_TexCoord.vec[2].x = u1; m_TexCoord.vec[2].y = v0;
			m_TexCoord.vec[3].x = u1; m_TexCoord.vec[3].y = v1;
		}
	};
}
