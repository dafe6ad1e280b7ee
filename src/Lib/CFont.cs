//----------------------------------------------------------------
// 
//  名前：フォントクラス
//  内容：リストにあるスプライトに一文字ずつ送ってフォントの描画を行います
//  作成：2016/01/07
// 
//----------------------------------------------------------------
using UnityEngine;
//
namespace Telvefen.Lib{
///////////////////////////////////////////////////////////////////////
///
///     フォント描画管理クラス
///
///////////////////////////////////////////////////////////////////////
public class CFont
{

	//----------------------------------------------------------------
	//	定数宣言
	//----------------------------------------------------------------
    public const uint CODE_SPACE_HAN    = 0x0020;   //スペース半角
    public const uint CODE_SPACE_ZEN    = 0x3000;   //スペース全角
    public const uint CODE_NEW_LINE     = 0x000a;   //改行文字
    public const uint CODE_WAIT         = 0x000a;   //Waitタグ
    public const uint CODE_DUMMY        = 0x002a;   //エラー文字
    /// <summary>
    /// Besides codes up to 0xff, this code also counts as half width in monospaced layout (see
    /// GetTexW and GetDispW).
    /// </summary>
    public const uint CODE_MONEY_G      = 0xff04;   //○Ｇ記号

	//----------------------------------------------------------------
	//	列挙型
	//----------------------------------------------------------------
    public enum FontDataType
    {
        /// <summary>
        /// Returned by GetFontData and GetFontDataTypeFromCode. The drawing and measuring loops
        /// branch on it, and Space falls into the same width advance as Set.
        /// </summary>
        Invalid = -1,

        Set = 0,    //文字
        Space,      //スペース
        NewLine,    //改行
        Wait,       //ウェイト
        
        Num,
    };
    

	//----------------------------------------------------------------
	//	クラス
	//----------------------------------------------------------------
	public class CharaData{
		public CSpriteSimple m_Spr;	//スプライト
		public uint m_Code;			//フォントコード
	}

	//----------------------------------------------------------------
	//	データ
	//----------------------------------------------------------------
    private CDBFontData[]   m_FontDataArray;
    /// <summary>
    /// Looked up once in OnInit so spaces skip the table search on each character; it is null when
    /// the table has no entry for that code.
    /// </summary>
    private CDBFontData     m_FontDataSpaceHan;   //半角スペースデータ
    private CDBFontData     m_FontDataSpaceZen;   //全角スペースデータ
    /// <summary>
    /// The CODE_DUMMY entry. It stands in for any code missing from the table and for newline and
    /// wait codes, and its display height is the one-line height used by GetHeight and
    /// GetStringSize.
    /// </summary>
    private CDBFontData     m_FontDataDummy;        //飛ばし文字データ
    /// <summary>
    /// Line advance before scaling. OnInit seeds it with the dummy glyph height and SetIntervalY
    /// can override it; each newline moves down by (m_IntervalY + nlAddY) * scaleY.
    /// </summary>
    private float           m_IntervalY;
    private bool            m_bInit;

    private int             m_FontType = -1;
    /// <summary>
    /// Fixed advances used while m_bMonospaced is set: half and full width of the full-width space
    /// glyph, e.g. 16 and 32 when that glyph is 32 wide. They stay 0 if the table lacks that glyph.
    /// </summary>
    private float           m_MonospacedWidthHan;
    private float           m_MonospacedWidthZen;
    /// <summary>
    /// When set, code 36 also counts as a newline; CFontMan.AddFont sets it after OnInit.
    /// </summary>
    private bool            m_bSpNewLineCode;
    /// <summary>
    /// Shared mode read by GetTexW and GetDispW. Each draw and measure entry overwrites it from its
    /// own bProportional argument, so it only reflects the latest call.
    /// </summary>
    private bool            m_bMonospaced;

	//----------------------------------------------------------------
	//	メソッド
	//----------------------------------------------------------------
    public void OnInit( int font_type, CDBFontData[] font_data_array )
    {
        // Caches the space and dummy entries from the given table, then derives the monospaced
        // widths and the line interval from them. Setting m_bInit makes the font visible to
        // CFontMan.GetFont by font_type and takes its slot out of reuse by AddFont.
        m_FontType = font_type;
        m_FontDataArray     = font_data_array;
        m_FontDataSpaceHan  = GetFontData( CODE_SPACE_HAN );
        m_FontDataSpaceZen  = GetFontData( CODE_SPACE_ZEN );
        m_FontDataDummy     = GetFontData( CODE_DUMMY );
        if (m_FontDataSpaceZen != null)
        {
        	m_MonospacedWidthHan = m_FontDataSpaceZen.m_DispW / 2;
        	m_MonospacedWidthZen = m_FontDataSpaceZen.m_DispW;
        }

        // Zero when the table has no dummy entry.
        m_IntervalY = (m_FontDataDummy != null) ? m_FontDataDummy.m_DispH : 0;
        m_bInit = true;
    }

    public void OnExit()
    {
        // Only clears the type and the init flag; the table reference stays. After this,
        // CFontMan.AddFont may hand the slot out again.
        if( !m_bInit ) return;
        m_FontType = -1;

        m_bInit = false;
    }

    public void AddDrawText( SpriteListId sl_id, float x, float y, float nlAddY, float scaleX, float scaleY, float r, float g, float b, float a, float alpha, string str, bool bCenteringW, bool bCenteringH, bool bCollectCenter, int chr_num, bool bProportional )
    {   //文字列を描画
        // Does nothing before OnInit or after OnExit.
        if (!m_bInit) return;

        char[] buf = str.ToCharArray();
        AddDrawText( sl_id, x, y, nlAddY, scaleX, scaleY, r, g, b, a, alpha, buf, bCenteringW, bCenteringH, bCollectCenter, chr_num, bProportional );
    }

    public void AddDrawText( SpriteListId sl_id, float x, float y, float nlAddY, float scaleX, float scaleY, float r, float g, float b, float a, float alpha, char[] buf, bool bCenteringW, bool bCenteringH, bool bCollectCenter, int chr_num, bool bProportional )
    {	//文字列を描画
        if (!m_bInit) return;

       	// Walks buf once, drawing each Set glyph with a pooled sprite from CFontMan and advancing
       	// the pen x. Newlines send x back to the start column and move y down, and chr_cnt counts
       	// every non-newline code so chr_num can cap how much is shown.
       	int     i       = 0;
        int     buf_num = buf.Length;
        int     chr_cnt = 0;    //文字位置カウント
        int     line    = 0;    //改行カウント

        uint                code;
        bool                bCenteringLineW = true;
        float               centeringAdjustX = 0;
        FontDataType        fd_type;
        CDBFontData         fd = null;
        CSpriteSimple       spr;
        CFontMan            font_man = CFontMan.GetInstance();
        // Start column, restored at each newline; sy is not read again.
        float               sx      = x;
        float               sy      = y;

        if (bCollectCenter)
        {	//各行の最大文字列幅に合わせて、それぞれ折り返しマーク以外の中央に配置する
	        int   lines   = 0;
	        float max_len = 0;
	        while (true)
	        {
	            float len = GetStringSizeW(scaleX, buf, lines, bProportional);
	            if (len <= 0)
	            {
	                break;
	            }
	            if (max_len < len)
	            {
	                max_len = len;
	            }
	            lines++;
	        }
	    	// One shift for every line, half the widest width: widths 40 and 100 give -50, so both
	    	// lines start at x - 50 and share a left edge. Per-line centering is then switched off
	    	// and vertical centering forced on.
	    	centeringAdjustX = -max_len / 2;    //-作成物の半分
	    	lines++;
	        bCenteringW = false;
	        bCenteringH = true;
        }

        if (bCenteringH)
        {
            // Moves the start up by half the total height. Two lines with height 24, interval 24
            // and no extra gap measure 48, so y moves up by 24.
            float size_h = GetStringSizeH(scaleY, nlAddY, buf);
            y -= size_h / 2;
        }

        // Comes after the measuring above, because GetStringSizeH and GetStringSizeW rewrite
        // m_bMonospaced, and GetDispW and GetTexW below need this call's mode.
        SetMonospacedFlag( !bProportional );

        while( i < buf_num )
        {
            if (bCenteringW)
            {
                // Runs at the first character and again after each newline, so each line is
                // centered on its own width.
                if (bCenteringLineW)
                {
                    float size_w = GetStringSizeW(scaleX, buf, line, bProportional);
                    centeringAdjustX = -size_w / 2; //-作成物の半分
                    bCenteringLineW = false;
                }
            }

            code = buf[i]; i++;    //文字取得
            // Codes that are not a space, newline or wait code are Set; codes missing from the
            // table are drawn with the dummy entry's glyph.
            fd_type = GetFontData( out fd, code );
            if( fd_type == FontDataType.Set )
            {
                // Takes the next free sprite from the shared pool. When none is free the loop
                // stops, so the rest of the text is not drawn.
                spr = font_man.GetUsableSprite();
                if (spr != null)
                {
                    if (bProportional)
                    {
                        // Proportional glyphs first step by their own offset. It is added to x
                        // itself, so it carries into the following advance as well.
                        x += fd.m_OffsetX * scaleX;
                    }
                    spr.OnStart();
                    spr.SetSpriteList( sl_id );
                    // The pixel position is truncated to int after the centering shift is added.
                    spr.SetPos( ( int )( x + centeringAdjustX ), ( int )y );

                    if (bProportional)
                    {	//可変幅
	                    spr.SetSize( fd.m_DispW * scaleX, fd.m_DispH * scaleY );
	                    spr.SetTexCoord( fd.m_TexU, fd.m_TexV, fd.m_TexW, fd.m_TexH );
	                }
	                else
	                {	//等幅
                    	// Monospaced: the quad gets the fixed cell width, and the texture window
                    	// starts m_OffsetU left of the glyph with that same width, so each glyph
                    	// sits in an equal cell.
                    	float texW = GetTexW( fd );
	                    spr.SetSize( texW * scaleX, fd.m_DispH * scaleY );
	                    spr.SetTexCoord( fd.m_TexU - fd.m_OffsetU, fd.m_TexV, texW, fd.m_TexH );
	                }

                	spr.SetColor( r, g, b, a );
                    spr.SetAlpha( alpha );
                    spr.OnRender();
                }
                else
                {
                    break;
                }
            }
			
            // Newlines draw nothing, take no width and are not counted toward chr_num.
            if ( fd_type == FontDataType.NewLine )
            {
                x = sx;
                y += ( m_IntervalY + nlAddY ) * scaleY;
                line++;
                bCenteringLineW = true;
            }
            else if( fd_type == FontDataType.Wait )
            {
                // Wait codes count toward chr_num but take no width and draw nothing.
                chr_cnt++;
            }
            else
            {
                // Set and Space advance by the width for the current mode. With a 32-wide
                // full-width space in monospaced mode, 'A' adds 16 * scaleX and a full-width glyph
                // adds 32 * scaleX.
                x += GetDispW( fd ) * scaleX;
                chr_cnt++;
            }
			
            // -1 draws everything; otherwise drawing stops once chr_cnt reaches chr_num. chr_num 3
            // on "ab\ncd" draws a, b and c, since the newline isn't counted; GetCharaNum gives the
            // count for a whole text.
            if( chr_num != -1 )
            {   //文字数指定あり
                if( chr_cnt >= chr_num )
                {
                    break;
                }
            }
        }
    }

    

    public void GetStringSize( ref Vector2 size, float scaleX, float scaleY, float nlAddY, string str, bool bProportional )
    {	//文字列の大きさ取得
        char[] buf = str.ToCharArray();
        GetStringSize( ref size, scaleX, scaleY, nlAddY, buf, bProportional );
    }

    public void GetStringSize( ref Vector2 size, float scaleX, float scaleY, float nlAddY, char[] buf, bool bProportional )
    {	//文字列の大きさ取得
        // Puts the widest line width in size.x and the total height in size.y, using the same
        // advances as AddDrawText. Height starts at one dummy-glyph height and grows per newline:
        // height 24, interval 24, nlAddY 4 and scale 1 turn "a\nb" into 24 + 28 = 52. An empty
        // buffer yields width 0 and one line of height.
        int                 i       = 0;
        int                 buf_num = buf.Length;

        uint                code;
        float               x       = 0;        //次フォントを出す座標
		// The starting height comes from the dummy entry, so the table must hold a CODE_DUMMY
		// glyph.
		float               y       = m_FontDataDummy.m_DispH * scaleY;  //次行フォントを出す座標
        CDBFontData         fd      = null;

        SetMonospacedFlag( !bProportional );

        size.x = x;
		size.y = y;
        while( i < buf_num )
        {
            code = buf[i]; i++;    //文字取得
            FontDataType fd_type = GetFontData( out fd, code );

            if( fd_type == FontDataType.NewLine )
            {
                x = 0;
                y += ( m_IntervalY + nlAddY ) * scaleY;
                size.y = Mathf.Max( y, size.y );
            }
            else if( fd_type == FontDataType.Wait )
            {
                continue;
            }
			else
			{
                if (bProportional)
                {
                    x += fd.m_OffsetX * scaleX;
                }
                x += GetDispW( fd )* scaleX;
                size.x = Mathf.Max( x, size.x );
            }
        }
    }

    public float GetStringSizeW( float scaleX, char[] buf, int line, bool bProportional )
    {
        int                 i       = 0;
        int                 buf_num = buf.Length;
        // Sums advances for the numbered line only, counting lines from 0 at each newline, and
        // stops at that line's newline. An empty line or an index past the last line returns 0,
        // which the collect-center loop in AddDrawText uses to stop.
        int                 line_no = 0;

        uint                code;
        float               x       = 0;        //次フォントを出す座標
        CDBFontData         fd      = null;

        SetMonospacedFlag( !bProportional );

        while( i < buf_num )
        {
            code = buf[i]; i++;    //文字取得
            FontDataType fd_type = GetFontData( out fd, code );

            if( fd_type == FontDataType.NewLine )
            {
                if( line == line_no )
                {   //次行に行くのを検出したので終了
                    break;
                }
                line_no++;
            }
            else if( fd_type == FontDataType.Wait )
            {
                continue;
            }
			else
			{	//フォントをセットする
                if( line == line_no )
                {
                    if (bProportional)
                    {
                        x += fd.m_OffsetX * scaleX;
                    }
                    x += GetDispW(fd) * scaleX;
                }
            }
        }
        return x;
    }

    public float GetHeight()
    {
        return m_FontDataDummy.m_DispH;
    }

    /// <summary>
    /// Shared scratch for the overloads below. Each call overwrites it and reads the result back
    /// straight away.
    /// </summary>
    private static Vector2   s_Work_Size = new Vector2();


    public float GetStringSizeW( float scale, string str, bool bProportional )
    {
        // Same scale on both axes and no extra line gap; only the width is returned.
        GetStringSize( ref s_Work_Size, scale, scale, 0, str, bProportional );
        return s_Work_Size.x;
    }

    public float GetStringSizeH( float scale, float nlAddY, string str )
    {
        // Height does not depend on glyph widths, so proportional false is passed; this leaves
        // m_bMonospaced set.
        GetStringSize( ref s_Work_Size, scale, scale, nlAddY, str, false );
        return s_Work_Size.y;
    }

    public float GetStringSizeH( float scale, float nlAddY, char[] buf )
    {
        GetStringSize( ref s_Work_Size, scale, scale, nlAddY, buf, false );
        return s_Work_Size.y;
    }

    public int GetCharaNum( string str )
    {
		// Counts every code except newline codes, matching how AddDrawText counts toward chr_num,
		// so the result shows the whole text. Whether code 36 is skipped depends on the current
		// m_bSpNewLineCode.
		int chrNum = 0;
        char[] buf = str.ToCharArray();

        int i = 0;
        int buf_num = buf.Length;
        uint code;
        CDBFontData fd = null;
        while( i < buf_num )
        {
            code = buf[i]; i++;    //文字取得
            FontDataType fd_type = GetFontData( out fd, code );
            if( fd_type != FontDataType.NewLine )
            {
                chrNum++;
            }
        }
        return chrNum;
    }

	public FontDataType GetFontDataTypeFromIndex( string str, int idx )
	{	//文字インデックスから文字コードのタイプ取得
        char[] buf = str.ToCharArray();
        // idx must fall inside the string.
        uint code = buf[idx];
		return GetFontDataTypeFromCode( code );
	}

	public FontDataType GetFontDataTypeFromCode( uint code )
	{	//文字コードから文字コードのタイプ取得
		// Same classification as GetFontData(out, code) but without the table lookup; code 0x7c is
		// grouped with the half-width space.
		FontDataType type = FontDataType.Invalid;
        if( ( code == CODE_SPACE_HAN ) || ( code == 0x00007c ) )
        {
        	type = FontDataType.Space;
        }
        else if( code == CODE_SPACE_ZEN )
        {
        	type = FontDataType.Space;
        }
        else if( code == CODE_NEW_LINE )
        {	//改行文字
        	type = FontDataType.NewLine;
        }
        else if(m_bSpNewLineCode && ( code == 36 ))
        {	//改行文字（「$」を改行文字として使用できるように処理）
        	type = FontDataType.NewLine;
        }
        else if( code == 0x00005e )
        {	//Waitタグ
        	type = FontDataType.Wait;
        }
        else
        {
        	type = FontDataType.Set;
        }
        return type;
	}

	public int GetFontType()
	{
		return m_FontType;
	}

	public void SetIntervalY( float val )
	{
		m_IntervalY = val;
	}

	public void SetSpNewLineCode( bool bFlag )
	{
		m_bSpNewLineCode = bFlag;
	}

    public void SetMonospacedFlag( bool bFlag )
    {
        m_bMonospaced = bFlag;
    }

	public bool IsInitialized()
	{
		return m_bInit;
	}

    private CDBFontData GetFontData( uint code )
    {   //テーブル検索を行いフォントデータを返す
        // Linear search: the first entry with a matching code wins, and null means the table has
        // none.
        for (int i = 0; i < m_FontDataArray.Length; i++)
        {
            if ( m_FontDataArray[i].m_Code == code )
            {
                return m_FontDataArray[i];
            }
        }
        return null;    //見つからなかった
    }

    private FontDataType GetFontData( out CDBFontData fd, uint code )
    {
    	// Special codes are matched before any table search, so a table entry for a space, newline
    	// or wait code is never drawn as a glyph.
    	FontDataType type = FontDataType.Invalid;

        if( ( code == CODE_SPACE_HAN ) || ( code == 0x00007c ) )
        {
            fd = m_FontDataSpaceHan;
            type = FontDataType.Space;
        }
        else if( code == CODE_SPACE_ZEN )
        {
            fd = m_FontDataSpaceZen;
            type = FontDataType.Space;
        }
        else if( code == CODE_NEW_LINE )
        {	//改行文字
            fd = m_FontDataDummy;
        	type = FontDataType.NewLine;
        }
        else if(m_bSpNewLineCode && ( code == 36 ))
        {	//改行文字（「$」を改行文字として使用できるように処理）
            fd = m_FontDataDummy;
        	type = FontDataType.NewLine;
        }
        else if( code == 0x00005e )
        {	//Waitタグ
            fd = m_FontDataDummy;
        	type = FontDataType.Wait;
        }
        else
        {
            fd = GetFontData( code );
            if( fd == null )
            {   //見つからない　ダミーに置き換える
                fd = m_FontDataDummy;
            }
            type = FontDataType.Set;
        }
        return type;
    }

    private float GetTexW( CDBFontData fd )
    {
        float tw;
        // Monospaced texture width follows the same half or full width split as GetDispW; in
        // proportional mode the glyph's own texture width is used.
        if( m_bMonospaced )
        {
        	if( ( fd.m_Code <= 0x00ff ) || ( fd.m_Code == CODE_MONEY_G ) )
        	{
        		tw = m_MonospacedWidthHan;
        	}
			else
			{
        		tw = m_MonospacedWidthZen;
			}
        }
        else
		{
        	tw = fd.m_TexW;
        }

        return tw;
    }

    private float GetDispW( CDBFontData fd )
    {
        float dw;
        // Monospaced advance: half width for codes up to 0xff and CODE_MONEY_G, full width for
        // everything else. In proportional mode the glyph's own display width is used.
        if( m_bMonospaced )
        {
        	if( ( fd.m_Code <= 0x00ff ) || ( fd.m_Code == CODE_MONEY_G ) )
        	{
        		dw = m_MonospacedWidthHan;
        	}
			else
			{
        		dw = m_MonospacedWidthZen;
			}
        }
        else
		{
        	dw = fd.m_DispW;
        }

        return dw;
    }
}





///////////////////////////////////////////////////////////////////////
///
///     フォント枠クラス
///
///////////////////////////////////////////////////////////////////////
public class CFontMan
{
    /// <summary>
    /// Fixed at OnInit: up to 16 fonts and 1024 glyph sprites, all shared by every font.
    /// </summary>
    private const int   SPR_NUM  = 1024;
    private const int   FONT_NUM = 16;
    private CFont[]     m_FontList;
    private CSpriteSimple[]  m_SprList;
    /// <summary>
    /// Where the next free-sprite search starts. It moves past each sprite handed out and wraps to
    /// 0.
    /// </summary>
    private int         m_SprListIndex;

    /// <summary>
    /// Set by OnInit. CFont.AddDrawText and CFontObject reach the manager through GetInstance, so
    /// OnInit has to run before any font is added or drawn.
    /// </summary>
    private static CFontMan s_Instance;

    public void OnInit()
    {
        s_Instance = this;
        m_FontList = new CFont[FONT_NUM];
        for (int i = 0; i < m_FontList.Length; i++)
        {
            m_FontList[i] = new CFont();
        }

        m_SprList = new CSpriteSimple[SPR_NUM];
        for (int i = 0; i < m_SprList.Length; i++)
        {
            m_SprList[i] = new CSpriteSimple();
        }
        m_SprListIndex = 0;
    }

    public void OnExit()
    {
        for (int i = 0; i < m_SprList.Length; i++)
        {
            m_SprList[i].OnDestroy();
            m_SprList[i] = null;
        }
        m_SprList = null;
        m_SprListIndex = 0;

        for (int i = 0; i < m_FontList.Length; i++)
        {
            m_FontList[i].OnExit();
            m_FontList[i] = null;
        }
        m_FontList = null;

        s_Instance = null;
    }

    public void ResetSprite()
    {   //使用スプライトをリセット
        // Calls OnDestroy on each sprite reporting IsUsed, then rewinds the cursor so the next
        // search starts at slot 0.
        for( int i = 0; i < m_SprList.Length; i++ )
        {
            if( m_SprList[i].IsUsed() )
            {
                m_SprList[i].OnDestroy();
            }
        }
        m_SprListIndex = 0;
    }

    public CFont AddFont( int font_type, CDBFontData[] font_data_array, bool bSpNewLineCode )
    {
        CFont font = null;

        // Reuses the first slot whose font is not initialized. SetSpNewLineCode runs after OnInit,
        // which leaves that flag untouched.
        for( int i = 0; i < m_FontList.Length; i++ )
        {
            if( !m_FontList[i].IsInitialized() )
            {
                font = m_FontList[i];
                break;
            }
        }
        font.OnInit( font_type, font_data_array );
        font.SetSpNewLineCode( bSpNewLineCode );

        return font;
    }

    public void RemoveFont( int font_type )
    {
        // The first initialized font with this type is the one released.
        CFont font = GetFont( font_type );
        font.OnExit();
    }

    public CFont GetFont( int font_type )
    {
        for( int i = 0; i < m_FontList.Length; i++ )
        {
            if( m_FontList[i].IsInitialized() )
            {
                if( m_FontList[i].GetFontType() == font_type )
                {
                    return m_FontList[i];
                }
            }
        }
        return null;
    }

    public CSpriteSimple GetUsableSprite()
    {	//CSpriteSimpleのフルスキャンして使用されていないCSpriteSimpleを取得する
    	// Checks at most SPR_NUM slots, starting at the cursor and wrapping. With the cursor at
    	// 1023 and that slot in use, slot 0 is checked next; null comes back only when every
    	// sprite reports IsUsed.
    	int idx = m_SprListIndex;
    	CSpriteSimple spr = null;
        for( int i = 0; i < m_SprList.Length; i++ )
        {
            if( m_SprList[idx].IsUsed() )
            {
                idx++;
                if( idx >= m_SprList.Length ) idx = 0;
            }
            else
            {
                spr = m_SprList[idx];
            	// The next search starts just after the sprite handed out, wrapping past the end.
            	m_SprListIndex = idx + 1;
	            if( m_SprListIndex >= m_SprList.Length ) m_SprListIndex = 0;
                break;
            }
        }

        return spr;
    }

    public int GetUsableSpriteNum()
    {
		// Derived from the cursor alone, not from a scan. After 10 sprites are handed out from a
		// reset pool it returns 1014, whatever the real use of the slots.
		return SPR_NUM - m_SprListIndex;
    }

    public static CFontMan GetInstance()
    {
        return s_Instance;
    }
}





///////////////////////////////////////////////////////////////////////
///
///     フォント描画の対象とするオブジェクト用のクラス
///
///////////////////////////////////////////////////////////////////////
public class CFontObject
{
    /// <summary>
    /// Resolved once in OnInit. The setters only store values, and OnRender passes them all to
    /// CFont.AddDrawText.
    /// </summary>
    private CFont           m_Font;
    private SpriteListId    m_SprListId = SpriteListId.Invalid;
    private string          m_Str;
    /// <summary>
    /// Kept alongside m_Str so each render passes the char array without converting again.
    /// </summary>
    private char[]          m_Text;
    private Vector2         m_Pos = new Vector2();
    private Vector2         m_PosOffset = new Vector2();
    private Vector2         m_Scale = new Vector2();
    /// <summary>
    /// Color channels in x, y, z and w; Clear sets each to 255.
    /// </summary>
    private Vector4         m_Color = new Vector4();
    private float           m_Alpha = 1.0f;             //アルファ
    private float           m_NewLineAddY;    //改行時に行間を調整するためのもの
    private bool            m_bCenteringW;
    private bool            m_bCenteringH;
    private bool            m_bCollectCenter;
    private bool            m_bProportional;
    private bool            m_bInit;
    private bool            m_bVisible = true;


    public void OnInit( FontType font_type )
    {
        // m_Font stays null unless CFontMan is initialized and a font of this type was added.
        m_Font = CFontMan.GetInstance().GetFont( (int)font_type );

        Clear();
        m_bInit = true;
    }

    public void OnExit()
    {
        if( !m_bInit ) return;

        m_Font = null;
        Clear();
        m_bInit = false;
    }

    public void OnRender( int chr_num = -1 )
    {
        if( !m_bInit ) return;

        // Any of these draws nothing: hidden, zero color w, zero m_Alpha, no text, or no sprite
        // list chosen.
        if( !m_bVisible )   return;
        if( m_Color.w == 0 )   return;
        if( m_Alpha == 0 )   return;
        if( m_Text == null   ) return;
        if( m_SprListId == SpriteListId.Invalid ) return;

        // Draws at m_Pos plus m_PosOffset; the default chr_num of -1 draws all characters.
        m_Font.AddDrawText( m_SprListId, m_Pos.x + m_PosOffset.x, m_Pos.y + m_PosOffset.y, m_NewLineAddY, m_Scale.x, m_Scale.y, m_Color.x, m_Color.y, m_Color.z, m_Color.w, m_Alpha, m_Text, m_bCenteringW, m_bCenteringH, m_bCollectCenter, chr_num, m_bProportional );
    }

    public void Clear()
    {
        // Resets the layout and text to defaults (scale 1, color 255 per channel, alpha 1, no
        // centering, visible). m_Font, m_bProportional and m_bInit stay as they are.
        m_SprListId = SpriteListId.Invalid;
        m_Str = null;
        m_Text = null;
        m_Pos.x = 0;
        m_Pos.y = 0;
        m_PosOffset.x = 0;
        m_PosOffset.y = 0;
        m_Scale.x = 1;
        m_Scale.y = 1;
        m_Color.x = 255;
        m_Color.y = 255;
        m_Color.z = 255;
        m_Color.w = 255;
        m_Alpha = 1.0f;
        m_NewLineAddY = 0;
        m_bCenteringW = false;
        m_bCenteringH = false;
        m_bCollectCenter = false;
        m_bVisible = true;
    }

    public void  SetInfo( SpriteListId sl_id, float x, float y, float alpha, string str )
    {
        // Clear runs first, so any scale, color, offset or centering set earlier is lost.
        Clear();
        SetSpriteListId( sl_id );
        SetPos( x, y );
        SetAlpha( alpha );
        SetText( str );
    }

    public void SetSpriteListId( SpriteListId sl_id )
    {
    	m_SprListId = sl_id;
    }

    public void SetText( string str )
    {
        m_Str = str;
        // str must not be null, since it is converted here.
        m_Text = str.ToCharArray();
    }
    
    public void SetPos( float x, float y )
    {
        m_Pos.x         = x;
        m_Pos.y         = y;
    }

    public void SetPosOffset( float x, float y )
    {
        m_PosOffset.x   = x;
        m_PosOffset.y   = y;
    }

    public void SetScale( float scale )
    {
        m_Scale.x = scale;
        m_Scale.y = scale;
    }

    public void SetScale( float scale_x, float scale_y )
    {
        m_Scale.x = scale_x;
        m_Scale.y = scale_y;
    }

    public void SetColor( Vector4 color )
    {   
        m_Color.x = color.x;
        m_Color.y = color.y;
        m_Color.z = color.z;
        m_Color.w = color.w;
    }

    public void SetAlpha( float alpha )
    {
        m_Alpha = alpha;
    }

    public void SetNewLineAddY( float val )
    {   //改行時に行間を調整するためのもの
        m_NewLineAddY = val;
    }

    public void SetCenteringW( bool bCentering )
    {
        m_bCenteringW = bCentering;
    }

    public void SetCenteringH( bool bCentering )
    {
        m_bCenteringH = bCentering;
    }

    public void SetCollectCenter( bool bCollectCenter )
    {
        m_bCollectCenter = bCollectCenter;
    }

    public void SetProportionalFlag( bool bProportional )
    {
        m_bProportional = bProportional;
    }

    public void SetVisible( bool bVisible )
    {
        m_bVisible = bVisible;
    }

    public CFont GetFont()
    {
    	return m_Font;
    }

    public string GetText()
    {
        return m_Str;
    }

    public char[] GetTextArray()
    {
        return m_Text;
    }

    public Vector2 GetPos()
    {
        return m_Pos; 
    }

    public Vector2 GetPosOffset()
    {
        return m_PosOffset; 
    }

    public bool IsVisible()
    {
        return m_bVisible;
    }

    public float GetHeight()
    {
        return m_Font.GetHeight();
    }


    public void GetStringSize( ref Vector2 size, float scale, float nlAddY, string str )
    {
        m_Font.GetStringSize( ref size, scale, scale, nlAddY, str, m_bProportional );
    }

    public float GetStringSizeW( float scale, string str )
    {
        return m_Font.GetStringSizeW( scale, str, m_bProportional );
    }

    public float GetStringSizeW( float scale )
    {
        // Measures m_Str, the text last passed to SetText.
        return GetStringSizeW( scale, m_Str );
    }

    public float GetStringSizeW()
    {
        // Uses the horizontal scale currently set.
        return GetStringSizeW( m_Scale.x );
    }

    public float GetStringSizeH( float scale, float nlAddY, string str )
    {
        // Ignores m_bProportional, because CFont measures height in monospaced mode.
        return m_Font.GetStringSizeH( scale, nlAddY, str );
    }

    public float GetStringSizeH( float scale, float nlAddY )
    {
        return GetStringSizeH( scale, nlAddY, m_Str );
    }
}

/// <summary>
/// Builds a stretchable frame from up to nine sprites in a 3x3 grid in row-major order (SprId index
/// = row * 3 + column). Corner pieces keep their size, and Calc stretches the middle row and column
/// to fill m_Size. Sprites have to be assigned through a SetSprite method before SetPos,
/// SetPosOffset or SetSize, since each of those runs Calc on the slots of the panel's Type.
/// </summary>
public class CPanel
{
	//----------------------------------------------------------------
	//	列挙型
	//----------------------------------------------------------------
    public enum Type
    {
        Invalid = -1,

        /// <summary>
        /// Panel3H uses slots 0, 1, 2; Panel3V uses 0, 3, 6; Panel8 uses all but center slot 4;
        /// Panel9 uses all nine.
        /// </summary>
        Panel3H = 0,
        Panel3V,
        Panel8,
        Panel9,

        Num,
    };

    public enum SprId
    {
        Invalid = -1,

        UL = 0,
        UC,
        UR,
        CL,
        CC,
        CR,
        DL,
        DC,
        DR,

        Num,
    };

	//----------------------------------------------------------------
	//	データ
	//----------------------------------------------------------------
    private CSpriteSimple[]     m_Spr;
	private Type				m_Type = Type.Invalid;
    private PanelType           m_PanelType = PanelType.Invalid;
    private SpriteListId        m_SprListId = SpriteListId.Invalid;
	private Vector3				m_Pos = new Vector3();
	private Vector3				m_PosOffset = new Vector3();
	private Vector2				m_Size = new Vector2();
    private bool                m_bInit;
    private bool                m_bVisible = true;

	//----------------------------------------------------------------
	//	メソッド
	//----------------------------------------------------------------
    public CPanel()
    {
        // Nine slots, all starting empty. Slots that stay null are skipped by render, alpha, color
        // and exit.
        m_Spr = new CSpriteSimple[ (int)SprId.Num ];
    }

    public void OnInit( CPanel.Type type, PanelType panelType, SpriteListId sl_id )
    {
        // Resets position, offset, size and visibility but leaves the sprite slots as they are.
        m_Type = type;
        m_PanelType = panelType;
        m_SprListId = sl_id;
        m_Pos.x = 0;
        m_Pos.y = 0;
        m_Pos.z = 0;
        m_PosOffset.x = 0;
        m_PosOffset.y = 0;
        m_PosOffset.z = 0;
        m_Size.x = 0;
        m_Size.y = 0;
        m_bVisible = true;

        m_bInit = true;
    }

    public void OnExit()
    {
        if( !m_bInit ) return;

        // Destroys and clears the slots, so sprites must be set again after the next OnInit.
        for( int i=0; i<m_Spr.Length; i++ )
        {
            if (m_Spr[i] != null)
            {
                m_Spr[i].OnDestroy();
                m_Spr[i] = null;
            }
        }

        m_bInit = false;
    }

    public void OnRender()
    {
        if (!m_bInit) return;
        if (!m_bVisible)    return;

        for (int i = 0; i < m_Spr.Length; i++ )
        {
            if (m_Spr[i] != null)
            {
                m_Spr[i].OnRender();
            }
        }
    }

    public void SetSprite( CPanel.SprId spr_id, float disp_w, float disp_h, float tex_u, float tex_v, float tex_w, float tex_h, bool bFlipH, bool bFlipV )
    {
    	// Fills one slot with its own size, texture window and flip, replacing any sprite already
    	// in that slot.
    	CSpriteSimple spr = CSpriteMan.GetInstance().GetUsableSimpleFromSpriteListId( m_SprListId );
        spr.SetSize( disp_w, disp_h );
        spr.SetTexCoord( tex_u, tex_v, tex_w, tex_h );
        spr.SetFlip( bFlipH, bFlipV );
        m_Spr[(int)spr_id] = spr;
    }

    public void SetSprite( float tex_u, float tex_v, float tex_w, float tex_h, float disp_w, float disp_h )
    {
    	CSpriteMan sMan = CSpriteMan.GetInstance();
        // Cuts the tiles from one sheet laid out like the grid, each tex_w by tex_h, and gives
        // them all the same display size.
        switch( m_Type )
        {
        case CPanel.Type.Panel3H:
            m_Spr[0] = sMan.GetUsableSimpleFromSpriteListId( m_SprListId );
            m_Spr[1] = sMan.GetUsableSimpleFromSpriteListId( m_SprListId );
            m_Spr[2] = sMan.GetUsableSimpleFromSpriteListId( m_SprListId );
            m_Spr[0].SetParam( 0, 0, tex_u, tex_v, tex_w, tex_h, disp_w, disp_h );
            // The horizontal strip's tiles sit side by side in the texture.
            tex_u += tex_w;
            m_Spr[1].SetParam( 0, 0, tex_u, tex_v, tex_w, tex_h, disp_w, disp_h );
            tex_u += tex_w;
            m_Spr[2].SetParam( 0, 0, tex_u, tex_v, tex_w, tex_h, disp_w, disp_h );
            break;
        case CPanel.Type.Panel3V:
            m_Spr[0] = sMan.GetUsableSimpleFromSpriteListId( m_SprListId );
            m_Spr[3] = sMan.GetUsableSimpleFromSpriteListId( m_SprListId );
            m_Spr[6] = sMan.GetUsableSimpleFromSpriteListId( m_SprListId );
            m_Spr[0].SetParam( 0, 0, tex_u, tex_v, tex_w, tex_h, disp_w, disp_h );
            // The vertical strip's tiles are stacked downward in the texture.
            tex_v += tex_h;
            m_Spr[3].SetParam( 0, 0, tex_u, tex_v, tex_w, tex_h, disp_w, disp_h );
            tex_v += tex_h;
            m_Spr[6].SetParam( 0, 0, tex_u, tex_v, tex_w, tex_h, disp_w, disp_h );
            break;
        case CPanel.Type.Panel8:
        case CPanel.Type.Panel9:
			for( int i=0; i<m_Spr.Length; i++ )
			{
				// Panel8 leaves the center slot empty.
				if( (m_Type == CPanel.Type.Panel8) && (i == 4) )	continue;

                // Tile position follows the grid: Panel9 slot 5 (row 1, column 2) samples from
                // (tex_u + 2 * tex_w, tex_v + tex_h).
                float tx = tex_u + (i%3)*tex_w;
                float ty = tex_v + (i/3)*tex_h;
				m_Spr[i] = sMan.GetUsableSimpleFromSpriteListId( m_SprListId );
			    m_Spr[i].SetTexCoord( tx, ty, tex_w, tex_h );
			    m_Spr[i].SetSize( disp_w, disp_h );
			}
            break;
        }
    }

    public void SetSpriteFromSpriteDataId( SpriteDataId sd_u_l,    SpriteDataId sd_u_c,   SpriteDataId sd_u_r,  
                                           SpriteDataId sd_c_l,    SpriteDataId sd_c_c,   SpriteDataId sd_c_r,  
                                           SpriteDataId sd_d_l,    SpriteDataId sd_d_c,   SpriteDataId sd_d_r )
    {
        // Each argument names the sprite data for one slot; Invalid leaves that slot as it was.
        SpriteDataId sd_id = SpriteDataId.Invalid;
        for (int i = 0; i < m_Spr.Length; i++)
        {
            switch ( (CPanel.SprId)i )
            {
            case CPanel.SprId.UL: sd_id = sd_u_l;   break;
            case CPanel.SprId.UC: sd_id = sd_u_c;   break;
            case CPanel.SprId.UR: sd_id = sd_u_r;   break;
            case CPanel.SprId.CL: sd_id = sd_c_l;   break;
            case CPanel.SprId.CC: sd_id = sd_c_c;   break;
            case CPanel.SprId.CR: sd_id = sd_c_r;   break;
            case CPanel.SprId.DL: sd_id = sd_d_l;   break;
            case CPanel.SprId.DC: sd_id = sd_d_c;   break;
            case CPanel.SprId.DR: sd_id = sd_d_r;   break;
            }

            if (sd_id != SpriteDataId.Invalid)
            {
                m_Spr[i] = CSpriteMan.GetInstance().GetUsableSimpleFromSpriteListId(m_SprListId);
                m_Spr[i].SetFromSpriteDataId( sd_id );
            }
        }
    }

    public void SetPos( float x, float y )
    {
        m_Pos.x         = x;
        m_Pos.y         = y;
        // z is reset to 0.
        m_Pos.z         = 0;
        Calc();
    }

    public void SetPosOffset( float x, float y )
    {
        m_PosOffset.x   = x;
        m_PosOffset.y   = y;
        m_PosOffset.z   = 0;
        Calc();
    }

	public void SetSize( float w, float h )
	{
		m_Size.x = w;
		m_Size.y = h;

        Calc();
    }

    public void SetAlpha( float a )
    {
		for( int i=0; i<m_Spr.Length; i++ )
		{
            if (m_Spr[i] != null)
            {
                m_Spr[i].SetAlpha(a);
            }
        }
    }

    public void SetColor( Vector4 color )
    {
        for( int i=0; i<m_Spr.Length; i++ )
        {
            if (m_Spr[i] != null)
            {
                m_Spr[i].SetColor( color );
            }
        }
    }

    public void SetVisible( bool bVisible )
    {
        m_bVisible = bVisible;
    }

    public Vector3 GetPos()
    {
        return m_Pos; 
    }

    public Vector3 GetPosOffset()
    {
        return m_PosOffset; 
    }

    public Vector2 GetSize()
    {
        return m_Size; 
    }

    public bool IsVisible()
    {
        return m_bVisible;
    }

    //
    // INTERNAL
    //
    private void Calc()
    {
        // Column widths: left from slot 0, right from slot 2, middle = m_Size.x - left - right;
        // rows likewise from slots 0 and 6. Panel3H 100 wide with 16-wide ends puts the middle at
        // x + 16, 68 wide, and the right end at x + 84.
        float x = 0;        //Ⅰ列目の座標
        float y = 0;        //Ⅰ行目の座標
        float x1;           //Ⅱ列目の座標
        float x2;           //Ⅲ列目の座標
        float y1;           //Ⅱ行目の座標
        float y2;           //Ⅲ行目の座標
        float w = 0;        //Ⅰ列目の幅
        float h = 0;        //Ⅰ行目の高さ
        float w1;           //Ⅱ列目の幅
        float w2;           //Ⅲ列目の幅
        float h1;           //Ⅱ行目の高さ
        float h2;           //Ⅲ行目の高さ

        float px = m_Pos.x + m_PosOffset.x;
        float py = m_Pos.y + m_PosOffset.y;

        switch( m_Type )
        {
        case CPanel.Type.Panel3H:
            w = m_Spr[0].GetSize().x;
            w2 = m_Spr[2].GetSize().x;
            w1 = m_Size.x - w - w2;

            // The middle piece takes the height of slot 0.
            h = m_Spr[0].GetSize().y;

            x = px;
            x1 = x + w;
            x2 = x1 + w1;
            y = py;

            m_Spr[0].SetPos( x, y );
            m_Spr[1].SetPos( x1, y );
            m_Spr[2].SetPos( x2, y );

            m_Spr[1].SetSize( w1, h );
            break;
        case CPanel.Type.Panel3V:
            w = m_Spr[0].GetSize().x;
            h = m_Spr[0].GetSize().y;

            h2 = m_Spr[6].GetSize().y;
            h1 = m_Size.y-h-h2;
            
            x = px;
            y = py;
            y1 = y + h;
            y2 = y1 + h1;

            m_Spr[0].SetPos( x, y );
            m_Spr[3].SetPos( x, y1 );
            m_Spr[6].SetPos( x, y2 );

            m_Spr[3].SetSize( w, h1 );
            break;

        case CPanel.Type.Panel8:
        case CPanel.Type.Panel9:
            w = m_Spr[0].GetSize().x;
            w2 = m_Spr[2].GetSize().x;
            w1 = m_Size.x - w - w2;

            h = m_Spr[0].GetSize().y;
            h2 = m_Spr[6].GetSize().y;
            h1 = m_Size.y - h - h2;
            
            x = px;
            x1 = x + w;
            x2 = x1 + w1;
            y = py;
            y1 = y + h;
            y2 = y1 + h1;

            m_Spr[0].SetPos( x, y );
            m_Spr[1].SetPos( x1, y );
            m_Spr[2].SetPos( x2, y );
            m_Spr[3].SetPos( x, y1 );
            m_Spr[5].SetPos( x2, y1 );
            m_Spr[6].SetPos( x, y2 );
            m_Spr[7].SetPos( x1, y2 );
            m_Spr[8].SetPos( x2, y2 );

            // Panel8 has no center sprite, so slot 4 is left alone.
            if( m_Type != CPanel.Type.Panel8 )
            {
                m_Spr[4].SetPos( x1, y1 );
            }

            // Only edge and center pieces are resized; corners keep the size given to them in
            // SetSprite.
            m_Spr[3].SetSize( w, h1 );
            m_Spr[5].SetSize( w2, h1 );
            m_Spr[1].SetSize( w1, h );
            m_Spr[7].SetSize( w1, h2 );

            if( m_Type != CPanel.Type.Panel8 )
            {
                m_Spr[4].SetSize( w1, h1 );
            }
            break;
        }
    }
}

}   //Telvefen.Lib
