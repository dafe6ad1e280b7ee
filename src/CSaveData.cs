/*
 * Stores config and game progress as tab-separated text written into one 128 KB byte buffer, and
 * reads them back by splitting that text into bracketed categories and key/value lines. Config
 * goes to disk as plain text. A game file is encrypted on save and prefixed with a 16-bit length,
 * then decrypted and parsed into CPlayData on load. Every public load or save first waits for any
 * running background save and then calls Clear, because all of them reuse m_Data and m_DataSize.
 * The background save runs on the singleton made by CreateInstance and reports through m_bBusy and
 * m_Result.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

/*
 ****************************************************************
 *  @brief
 *      セーブ・データ
 *  @date
 *      2013.03.26
 ****************************************************************
 */
namespace Telvefen
{
	public class CSaveData
	{
		public enum Result
		{
            Invalid = -1,
			Success = 0,
			FileNotFound,
			Failed,
			Broken,
			Exception,
			Num,
		}
        public enum SaveDataId
        {
            Invalid = -1,

            Config = 0,
            FileCommon,
            File01,
            File02,
            File03,

            Num,
        }

        /// <summary>
        /// All text building, parsing and encryption happen inside this one buffer, so a whole
        /// config or save file must fit in 131072 bytes.
        /// </summary>
        private const int BUFFER_SIZE = 131072;
        private byte[]  m_Data = new byte[ BUFFER_SIZE ];     /* セーブデータ */
        private int m_DataSize;     /* 上記m_Datダのデータサイズ格納 */
        /// <summary>
        /// When true, the next AddDataString writes no leading tab, so the first token of a line
        /// starts at column zero.
        /// </summary>
        private bool m_bHeadBlock;

        /// <summary>
        /// Static and filled by Clear, so no path exists until a load or save has run Clear.
        /// </summary>
        private static string[] m_SaveDataPath = new string[ (int)SaveDataId.Num ];

        /// <summary>
        /// Slot 0, 1 or 2, chosen in SaveFile; the background save writes to the path at File01
        /// plus this index.
        /// </summary>
        private int m_SaveFileIndex;

        /// <summary>
        /// True while a file save is in progress; Wait polls it and IsBusy exposes it.
        /// </summary>
        private bool m_bBusy = false;
        /// <summary>
        /// Raised by _SaveConfig and SetSaveData and cleared by OnUpdate, so IsRequestSave stays
        /// true only until the next update call.
        /// </summary>
        private bool m_bRequestSave = false;
        
        /// <summary>
        /// A field initializer cannot refer to an instance method, so the callback targets the
        /// static wrapper, which forwards to s_Instance.
        /// </summary>
        private WaitCallback m_WaitCallback = new WaitCallback( ProcThread_SaveFile );
        /// <summary>
        /// Outcome of the last background save; Invalid means none has finished since the last
        /// Clear or ResetResult.
        /// </summary>
        private Result m_Result = Result.Invalid;

        public void OnUpdate()
        {
            // セーブ関係イベントは１フレームのみ有効
            m_bRequestSave = false;
        }

        /// <summary>
        /// Wipes the whole buffer, resets its length and the save result, and rebuilds the path
        /// table from the save directory given by Lib.Utility.
        /// </summary>
        public void Clear()
        {
            // Zeroing lets the config parser, which reads to the end of the buffer, see the bytes
            // after the file content as '\0' lines that it skips.
            for ( int i = 0; i < m_Data.Length; i++ )
            {
                m_Data[ i ] = 0;
            }
            m_DataSize = 0;
            m_Result = Result.Invalid;
            string path = Lib.Utility.GetSaveDataDirectoryPath();
            m_SaveDataPath[ (int)SaveDataId.Config ] = path + "/Config.svt";
            m_SaveDataPath[ (int)SaveDataId.FileCommon ] = path + "/FileDemo.svb";
            m_SaveDataPath[ (int)SaveDataId.File01 ] = path + "/FileDemo.svb";
            m_SaveDataPath[ (int)SaveDataId.File02 ] = path + "/FileDemo.svb";
            m_SaveDataPath[ (int)SaveDataId.File03 ] = path + "/FileDemo.svb";
        }

        /// <summary>
        /// Configのロード
        /// </summary>
        /// <returns></returns>
        public Result LoadConfig()
        {
            // Waiting first keeps Clear from wiping m_Data while a background save is still
            // encrypting it.
            Wait();

            //******

            Clear();

            Result resCode = _LoadConfig();

            return resCode;
        }
        /// <summary>
        /// FileCommonのロード
        /// </summary>
        /// <returns></returns>
        public Result LoadFileCommon()
        {
            Wait();

            //******

            Clear();

            Result resCode = _LoadFileCommon();

            return resCode;
        }
        /// <summary>
        /// ファイルのロード
        /// </summary>
        /// <returns></returns>
        public Result LoadFile()
        {
            Wait();

            //******

            Clear();

            CGameData gd = CGameData.GetInstance();
            // The current slot index comes from CGameData; _LoadFile returns Success at once for
            // any index outside 0 to 2.
            Result resCode = _LoadFile( gd.GetSaveDataIndex() );

            return resCode;
        }

        /// <summary>
        /// Configのセーブ
        /// </summary>
        public Result SaveConfig()
        {
            Wait();

            //******

            Clear();

            Result resCode = _SaveConfig();
            
            return resCode;
        }
        /// <summary>
        /// FileCommonのセーブ
        /// </summary>
        public Result SaveFileCommon()
        {
            Wait();

            //******

            Clear();

            Result resCode = _SaveFileCommon();
            
            return resCode;
        }
        /// <summary>
        /// ファイルのセーブ
        /// </summary>
        /// <param name="bWait"></param>
        public void SaveFile( bool bWait )
        {
            Wait();

            //******

            Clear();

            CGameData gd = CGameData.GetInstance();
            int idx = gd.GetSaveDataIndex();
            m_SaveFileIndex = idx;

            // SetSaveData fills m_Data with the plain text, and the save step then encrypts it.
            SetSaveData( idx );

            // With bWait true the save runs on the calling thread and has finished on return.
            // Otherwise it is queued, and its outcome must be read later through IsBusy and
            // GetResult.
            if ( bWait )
            {
                ProcThread_SaveFile( null );
            }
            else
            {
                StartSaveFile();
            }
        }
        /// <summary>
        /// Waits for a running save before Clear, as SaveFile does.
        /// </summary>
        public Result SaveFileCurrent()
        {
            Result resCode;

            CGameData gd = CGameData.GetInstance();

            Wait();

            Clear();

            //******

            gd.SetSaveDataInfoFromPlayData();
            // The return value covers only this common step; the slot file is written in the
            // background, and its result arrives through GetResult.
            resCode = _SaveFileCommon();
            if ( resCode == Result.Success )
            {
                int idx = gd.GetSaveDataIndex();
                m_SaveFileIndex = idx;
                SetSaveData( idx );

                StartSaveFile();
            }

            return resCode;
        }

        /// <summary>
        /// ビジーチェック
        /// </summary>
        /// <returns></returns>
        public bool IsBusy()
        {
            return m_bBusy;
        }

        /// <summary>
        /// セーブ要求チェック
        /// </summary>
        /// <returns></returns>
        public bool IsRequestSave()
        {
            return m_bRequestSave;
        }

        /// <summary>
        /// ビジーが解除されるまで待つ
        /// </summary>
        public void Wait()
        {
            // Blocks the calling thread, checking once a second, until the background save clears
            // m_bBusy.
            while ( m_bBusy )
            {
                Thread.Sleep( 1000 );
            }
        }

        /// <summary>
        /// 結果の取得
        /// </summary>
        /// <returns></returns>
        public Result GetResult()
        {
            return m_Result;
        }
        /// <summary>
        /// 結果をリセットする
        /// </summary>
        public void ResetResult()
        {
            m_Result = Result.Invalid;
        }

        //******

        /// <summary>
        /// 結果コードの変換
        /// （FileのResultをSaveDataのResultに変換する）
        /// </summary>
        /// <param name="fileRes"></param>
        /// <returns></returns>
        private Result GetResultFromFileResult( Lib.CFile.Result fileRes )
        {
            // Any file result not listed, such as Invalid, maps to Result.Invalid. Broken never
            // comes from here, only from the load checks.
            Result ret = Result.Invalid;
            switch ( fileRes )
            {
                case Lib.CFile.Result.Success:      ret = Result.Success;       break;
                case Lib.CFile.Result.FileNotFound: ret = Result.FileNotFound;  break;
                case Lib.CFile.Result.Failed:       ret = Result.Failed;        break;
                case Lib.CFile.Result.Exception:    ret = Result.Exception;     break;
            }
            return ret;
        }

        //******

        /// <summary>
        /// Configの読み込み
        /// </summary>
        private Result _LoadConfig()
        {
            Result resCode = Result.Success;
            int size = -1;

            string path = m_SaveDataPath[ (int)SaveDataId.Config ];

            Lib.CFile file = new Lib.CFile();
            Lib.CFile.Result fileRes = file.Open( Lib.CFile.AccessType.BinaryRead, path );
                
            CConfigData cd = CConfigData.GetInstance();
                
            if ( fileRes == Lib.CFile.Result.Success )
            {
                // The whole file is read into m_Data at offset 0, so its size must not exceed the
                // 131072-byte buffer.
                size = (int)file.GetSize();
                fileRes = file.Read( ref m_Data, 0, size );
                    
                if ( fileRes == Lib.CFile.Result.Success )
                {
                    // Parsing starts at offset 0 because the config is stored as plain text with
                    // no header.
                    ResetDataCount();

                    SetupSaveCategoryDataList();

                    CSaveItemData dataItem;
                    CSaveCategoryData dataCategory;

                    // [Graphics]
                    dataCategory = GetSaveCategoryData( "[Graphics]" );
                    // Category names keep their brackets because the parser stores the whole line,
                    // so lookups use "[Graphics]". A missing category or key leaves the current
                    // setting unchanged.
                    if ( dataCategory != null )
                    {
                        dataItem = dataCategory.GetSaveItemData( "FilterMode" );
                        if ( dataItem != null )
                        {
                            string str = dataItem.GetString( 0 );
                            // Text that names no FilterMode member falls back to Trilinear. The
                            // other enum settings below fall back in the same way, to Pad,
                            // TypeXB360 and Circle.
                            FilterMode filterMode = FilterMode.Trilinear;
                            try
                            {
                                // FilterMode型に変換（string型->enum型）
                                filterMode = (FilterMode)System.Enum.Parse( typeof( FilterMode ), str );
                            }
                            catch ( System.ArgumentException e )
                            {
                                // free.
                                filterMode = FilterMode.Trilinear;
                            }

                            cd.SetFilterMode( filterMode );
                        }
                    }

                    // [Sound]
                    dataCategory = GetSaveCategoryData( "[Sound]" );
                    if ( dataCategory != null )
                    {
                        // Bgm
                        dataItem = dataCategory.GetSaveItemData( "VolumeBgm" );
                        if ( dataItem != null )
                        {
                            // GetValueInt uses int.Parse, so the stored volume must be plain
                            // decimal integer text.
                            cd.SetVolume( Lib.SoundType.Bgm, dataItem.GetValueInt( 0 ) );
                        }
                        // Se
                        dataItem = dataCategory.GetSaveItemData( "VolumeSe" );
                        if ( dataItem != null )
                        {
                            cd.SetVolume( Lib.SoundType.Se, dataItem.GetValueInt( 0 ) );
                        }
                    }

                    // [Input]
                    dataCategory = GetSaveCategoryData( "[Input]" );
                    if ( dataCategory != null )
                    {
                        // OperateType
                        dataItem = dataCategory.GetSaveItemData( "OperateType" );
                        if ( dataItem != null )
                        {
                            string str = dataItem.GetString( 0 );
                            Lib.OperateType operateType = Lib.OperateType.Invalid;
                            try
                            {
                                operateType = (Lib.OperateType)System.Enum.Parse( typeof( Lib.OperateType ), str );
                            }
                            catch ( System.ArgumentException e )
                            {
                                operateType = Lib.OperateType.Pad;
                            }

                            cd.SetOperateType( operateType );
                        }

                        // InputConfig
                        dataItem = dataCategory.GetSaveItemData( "InputConfig" );
                        if ( dataItem != null )
                        {
                            string str = dataItem.GetString( 0 );
                            Lib.InputConfig inputConfig = Lib.InputConfig.Invalid;
                            try
                            {
                                inputConfig = (Lib.InputConfig)System.Enum.Parse( typeof( Lib.InputConfig ), str );
                            }
                            catch ( System.ArgumentException e )
                            {
                                inputConfig = Lib.InputConfig.TypeXB360;
                            }

                            cd.SetInputConfig( inputConfig );
                        }

                        // ButtonConfig
                        dataItem = dataCategory.GetSaveItemData( "ButtonConfig" );
                        if ( dataItem != null )
                        {
                            string str = dataItem.GetString( 0 );
                            Lib.ButtonConfig buttonConfig = Lib.ButtonConfig.Invalid;
                            try
                            {
                                buttonConfig = (Lib.ButtonConfig)System.Enum.Parse( typeof( Lib.ButtonConfig ), str );
                            }
                            catch ( System.ArgumentException e )
                            {
                                // free.
                                buttonConfig = Lib.ButtonConfig.Circle;
                            }

                            cd.SetButtonConfig( buttonConfig );
                        }
                    }
                    
                    dataCategory = GetSaveCategoryData( "[ButtonAssign]" );
                    if ( dataCategory != null )
                    {
                        // Fourteen entries keyed by BtnEditBaseId names, the same keys _SaveConfig
                        // writes; each id is reused as a BtnEditId.
                        for ( int i = 0; i < 14; i++ )
                        {
                            Lib.BtnEditBaseId id = (Lib.BtnEditBaseId)i;
                            dataItem = dataCategory.GetSaveItemData( id.ToString() );
                            if ( dataItem != null )
                            {
                                cd.SetInputCodeCustom( (Lib.BtnEditId)id, dataItem.GetValueUInt( 0 ) );
                            }
                        }

                        // Runs once, after all stored codes are applied, and only when the
                        // [ButtonAssign] category exists.
                        cd.SetupInputConfig();
                    }
                    
                    // 言語
                    cd.InitLanguageId( Lib.LanguageId.jp );
                }
                
                // Reached only on the path where Open succeeded.
                file.Close();
            }
            file = null;
 
            // The result stays Success unless Open or Read failed, in which case the file result
            // is mapped.
            if ( fileRes != Lib.CFile.Result.Success )
            {
                resCode = GetResultFromFileResult( fileRes );
            }

            return resCode;
        }

        /// <summary>
        /// Reports Success without reading anything.
        /// </summary>
        private Result _LoadFileCommon()
        {
            Result resCode = Result.Success;

            return resCode;
        }
        private Result _LoadFile( int idx )
        {
            if ( idx < 0 || idx >= 3 )
            {
                // 無効なファイル番号
                return Result.Success;
            }

            Result resCode = Result.Success;
            int size = -1;

            string path = m_SaveDataPath[ 2 ];

            CPlayData pd = CPlayData.GetInstance();
            // Play data is cleared before the file is opened, so a Broken return below leaves it
            // empty rather than holding the previous slot.
            pd.Clear();

            Lib.CFile file = new Lib.CFile();

            Lib.CFile.Result fileRes = file.Open( Lib.CFile.AccessType.BinaryRead, path );
            if ( fileRes == Lib.CFile.Result.Success )
            {
                size = (int)file.GetSize();
                fileRes = file.Read( ref m_Data, 0, size );
                // The file is closed right after reading, so the early Broken returns below leave
                // no handle open.
                file.Close();
                if ( fileRes == Lib.CFile.Result.Success )
                {
                    // The first two bytes hold the length of the encrypted block that follows;
                    // GetDataU16 reads them and moves m_DataSize to 2.
                    ResetDataCount();

                    // データサイズ
                    ushort decDataSize = GetDataU16();

                    // A header larger than the file means a truncated or corrupt file.
                    if ( decDataSize > size )
                    {
                        return Result.Broken;
                    }
                    
                    // 復号化
                    byte[] dec = Lib.CEncrypt.Decrypt( m_Data, GetCount(), decDataSize, "SAVE_DATA_KEY_PLACEHOLDER" );
                    // The decrypted text is copied into m_Data starting at m_DataSize (2), and the
                    // rest of the buffer is zeroed. The parser, which starts at that same cursor,
                    // then sees the text followed only by '\0' lines.
                    if ( dec != null )
                    {
                        for ( int i = 0; i < dec.Length; i++ )
                        {
                            m_Data[ m_DataSize + i ] = dec[ i ];
                        }
                        for ( int i = m_DataSize + dec.Length; i < m_Data.Length; i++ )
                        {
                            m_Data[ i ] = 0;
                        }
                    }
                    else
                    {
                        return Result.Broken;
                    }

                    //***

                    SetupSaveCategoryDataList();

                    CSaveItemData dataItem;
                    CSaveCategoryData dataCategory;

                    // [System]
                    dataCategory = GetSaveCategoryData( "[System]" );
                    if ( dataCategory != null )
                    {
                        // セーブデータバージョンのチェック
                        dataItem = dataCategory.GetSaveItemData( "SaveDataVer" );
                        if ( dataItem != null )
                        {
                            uint ver = dataItem.GetValueUInt( 0 );
                            // A file whose SaveDataVer differs is rejected as Broken; a file with
                            // no SaveDataVer key passes this check.
                            if ( ver != 369430529u )
                            {
                                return Result.Broken;
                            }
                        }

                        dataItem = dataCategory.GetSaveItemData( "PlayTime" );
                        if ( dataItem != null )
                        {
                            pd.SetPlayTime_Total( dataItem.GetValueUInt( 0 ) );
                        }

                        // [StageData]
                        dataCategory = GetSaveCategoryData( "[StageData]" );
                        // The [StageData] lookup sits inside the [System] block, so stage records
                        // are read only when [System] is present.
                        if ( dataCategory != null )
                        {
                            // 16 stages times 2 difficulties gives 32 keys of the form stage name,
                            // underscore, difficulty name, matching what SetSaveData writes.
                            int cntStage = 16;
                            int cntDifficulty = 2;

                            for ( int i = 0; i < cntStage; i++ )
                            {
                                StageId stage = (StageId)i;
                                for ( int j = 0; j < cntDifficulty; j++ )
                                {
                                    DifficultyType dt = (DifficultyType)j;
                                    dataItem = dataCategory.GetSaveItemData( stage.ToString() + "_" + dt.ToString() );
                                    // Token 0 is the best time, narrowed to ushort, and token 1 is
                                    // the rank name; an unknown rank name becomes RankD.
                                    if ( dataItem != null )
                                    {
                                        // ベストタイム
                                        pd.SetRecordTime( stage, dt, (ushort)dataItem.GetValueUInt( 0 ) );

                                        // ランク
                                        string str = dataItem.GetString( 1 );
                                        ResultRank rank = ResultRank.Invalid;
                                        try
                                        {
                                            // ResultRank型に変換（string型->enum型）
                                            rank = (ResultRank)System.Enum.Parse( typeof( ResultRank ), str );
                                        }
                                        catch ( System.ArgumentException e )
                                        {
                                            rank = ResultRank.RankD;
                                        }
                                        pd.SetResultRank( stage, dt, rank );
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return resCode;
        }

        private Result _SaveConfig()
        {
            Result resCode = Result.Success;

            m_bRequestSave = true;

            string path = m_SaveDataPath[ (int)SaveDataId.Config ];

            Lib.CFile file = new Lib.CFile();
            Lib.CFile.Result fileRes = file.Open( Lib.CFile.AccessType.BinaryWrite, path );
            if ( fileRes == Lib.CFile.Result.Success )
            {
                CConfigData cd = CConfigData.GetInstance();

                // Config text is built from offset 0 and written as it is, with no length header
                // or encryption.
                ResetDataCount();

                // [Graphics]
                AddCategory( "Graphics" );

                // フィルタモード
                AddData_Set1( "FilterMode", cd.GetFilterMode().ToString() );

                // Each category ends with an empty line, which the reader skips.
                AddDataNewLine();

                // [Sound]
                AddCategory( "Sound" );

                // ボリューム
                AddData_Set1( "VolumeBgm", cd.GetVolume( Lib.SoundType.Bgm ) );
                AddData_Set1( "VolumeSe", cd.GetVolume( Lib.SoundType.Se ) );

                AddDataNewLine();

                // [Input]
                AddCategory( "Input" );

                AddData_Set1( "OperateType", cd.GetOperateType().ToString() );
                AddData_Set1( "InputConfig", cd.GetInputConfig().ToString() );
                AddData_Set1( "ButtonConfig", cd.GetButtonConfig().ToString() );

                AddDataNewLine();

                // [ButtonAssign]
                AddCategory( "ButtonAssign" );

                // Written in BtnEditBaseId order from 0 to 13, the keys that _LoadConfig looks up.
                for ( int i = 0; i < 14; i++ )
                {
                    Lib.BtnEditBaseId id = (Lib.BtnEditBaseId)i;
                    AddData_Set1( id.ToString(), cd.GetInputCodeCustom( (Lib.BtnEditId)id ) );
                }

                AddDataNewLine();

                int writeSize = GetCount();
                fileRes = file.Write( m_Data, 0, writeSize );

                file.Close();
            }
            file = null;

            if ( fileRes != Lib.CFile.Result.Success )
            {
                resCode = GetResultFromFileResult( fileRes );
            }

            return resCode;
        }

        /// <summary>
        /// Does nothing and reports Success, so SaveFileCurrent always goes on to the slot save.
        /// </summary>
        private Result _SaveFileCommon()
        {
            Result resCode = Result.Success;

            //******

            return resCode;
        }

        /// <summary>
        /// Builds the plain save text: a [System] block with the version and total play time, then
        /// under [StageData] one line per stage and difficulty, shaped as
        /// "&lt;stage&gt;_&lt;difficulty&gt;", a tab, the time, a tab and the rank name.
        /// </summary>
        private void SetSaveData( int idx )
        {
            CPlayData pd = CPlayData.GetInstance();

            m_bRequestSave = true;

            ResetDataCount();

            // [System]
            AddCategory( "System" );

            // _LoadFile compares SaveDataVer with this same constant, so changing one without the
            // other makes every file load as Broken.
            AddData_Set1( "SaveDataVer", 369430529u );

            AddData_Set1( "PlayTime", (int)pd.GetPlayTime_Total() );

            AddDataNewLine();

            // [StageData]
            AddCategory( "StageData" );
            {
                int cntStage = 16;
                int cntDifficulty = 2;

                for ( int i = 0; i < cntStage; i++ )
                {
                    StageId stage = (StageId)i;
                    for ( int j = 0; j < cntDifficulty; j++ )
                    {
                        DifficultyType dt = (DifficultyType)j;

                        // ランク
                        ResultRank rank = pd.GetResultRank( stage, dt );

                        // Prefixing string.Empty turns the recorded time into its decimal text.
                        AddData_Set2( stage.ToString() + "_" + dt.ToString(), string.Empty + pd.GetRecordTime( stage, dt ), rank.ToString() );
                    }
                }
            }

            AddDataNewLine();
        }

        private void StartSaveFile()
        {
            // Set before queueing so that IsBusy and Wait see the save at once, even before the
            // pool thread starts.
            m_bBusy = true;
            ThreadPool.QueueUserWorkItem( m_WaitCallback );
        }

        //*****

        private void ResetDataCount()
        {
            // m_DataSize serves as the write cursor while text is built and as the read cursor
            // while it is parsed.
            m_DataSize = 0;
        }
        private int GetCount()
        {
            return m_DataSize;
        }

        private void AddCategory( string nameCtg )
        {
            // With m_bHeadBlock set, the bracketed name gets no leading tab, giving a line such as
            // "[Sound]" followed by a newline.
            m_bHeadBlock = true;
            AddDataString( "[" + nameCtg + "]" );
            AddDataNewLine();
        }

        private void AddData_Set1( string key, string str )
        {
            // For example, AddData_Set1("VolumeBgm", 80) writes VolumeBgm, a tab, 80 and a
            // newline.
            AddDataString( key );
            AddDataString( str );
            AddDataNewLine();
        }
        private void AddData_Set1( string key, int val )
        {
            AddDataString( key );
            AddDataString( string.Empty + val );
            AddDataNewLine();
        }
        private void AddData_Set1( string key, uint val )
        {
            AddDataString( key );
            AddDataString( string.Empty + val );
            AddDataNewLine();
        }
        private void AddData_Set2( string key, int val1, int val2 )
        {
            AddDataString( key );
            AddDataString( string.Empty + val1 );
            AddDataString( string.Empty + val2 );
            AddDataNewLine();
        }
        private void AddData_Set2( string key, string str1, string str2 )
        {
            AddDataString( key );
            AddDataString( str1 );
            AddDataString( str2 );
            AddDataNewLine();
        }
        private void AddData_Set3( string key, string str1, string str2, string str3 )
        {
            AddDataString( key );
            AddDataString( str1 );
            AddDataString( str2 );
            AddDataString( str3 );
            AddDataNewLine();
        }
        /// <summary>
        /// Writes the key, the item id name, four values and a 1 or 0 new flag, the token order
        /// that CSaveItemData.GetItemData reads back.
        /// </summary>
        private void AddData_SetItemData( string key, CItemData item )
        {
            AddDataString( key );
            AddDataString( item.GetItemId().ToString() );
            AddDataString( string.Empty + item.GetValue( 0 ) );
            AddDataString( string.Empty + item.GetValue( 1 ) );
            AddDataString( string.Empty + item.GetValue( 2 ) );
            AddDataString( string.Empty + item.GetValue( 3 ) );
            AddDataString( item.GetNewFlag() ? "1" : "0" );
            AddDataNewLine();
        }

        private void AddDataString( string str )
        {
            // A tab separates tokens on a line; only the first token after a newline or a category
            // start goes without one.
            if ( !m_bHeadBlock )
            {
                m_Data[ m_DataSize ] = 0x09;   // TAB
                m_DataSize++;
            }
            m_bHeadBlock = false;

            char[] chars = str.ToCharArray();

            for ( int i = 0; i < chars.Length; i++ )
            {
                // Each char is stored as its low byte, matching the ASCII decoding on load, so the
                // text must stay in the ASCII range.
                m_Data[ m_DataSize + i ] = (byte)( chars[ i ] );
            }
            m_DataSize += chars.Length;
        }
        private void AddDataNewLine()
        {
            string str = "\n";

            char[] chars = str.ToCharArray();

            for ( int i = 0; i < chars.Length; i++ )
            {
                m_Data[ m_DataSize + i ] = (byte)( chars[ i ] );
            }
            m_DataSize += chars.Length;

            // The next token starts a new line, so it gets no tab.
            m_bHeadBlock = true;
        }

        private void AddDataU16( ushort val )
        {
            int size = 2;
            for ( int i = 0; i < size; i++ )
            {
                // Low byte first: 0x0123 is stored as 0x23 and then 0x01.
                m_Data[ m_DataSize + i ] = (byte)( ( val >> (i * 8) ) & 0xff );
            }
            m_DataSize += size;
        }
        private ushort GetDataU16()
        {
            ushort val = Lib.Utility.BytesToU16( m_Data, m_DataSize );
            m_DataSize += 2;
            return val;
        }

        //*****

        private void DebugFileOutput( string fileName )
        {
            // Writes the first 1152 bytes of the buffer as they are, whatever m_DataSize holds.
            int outputSize = 1152;

            Lib.CFile file = new Lib.CFile();
            Lib.CFile.Result fileRes = file.Open( Lib.CFile.AccessType.BinaryWrite, fileName );
            if ( fileRes == Lib.CFile.Result.Success )
            {
                fileRes = file.Write( m_Data, 0, outputSize );

                file.Close();
            }
            file = null;
        }

        //********

        private static CSaveData s_Instance = null;
        /// <summary>
        /// Thread-pool entry point. The state object is ignored and the work runs on s_Instance, so
        /// CreateInstance must have been called.
        /// </summary>
        private static void ProcThread_SaveFile( object obj )
        {
            s_Instance.ProcThread_SaveFile();
        }
        /// <summary>
        /// Forwards to s_Instance in the same way as the WaitCallback wrapper.
        /// </summary>
        private static void ProcThread_SaveFile_()
        {
            s_Instance.ProcThread_SaveFile();
        }
        private void ProcThread_SaveFile()
        {
            // StartSaveFile sets it before queueing; a waiting SaveFile comes straight here.
            m_bBusy = true;
            // Cleared at the start so that GetResult shows Invalid until this run finishes.
            m_Result = Result.Invalid;

            Lib.CFile.Result fileRes = Lib.CFile.Result.Invalid;
            // Slot index 0 picks File01, 1 picks File02 and 2 picks File03.
            string path = m_SaveDataPath[ (int)SaveDataId.File01 + m_SaveFileIndex ];

            Lib.CFile file = new Lib.CFile();
            fileRes = file.Open( Lib.CFile.AccessType.BinaryWrite, path );
            if ( fileRes == Lib.CFile.Result.Success )
            {
                byte[] dec = null;
                // Encrypts the text built by SetSaveData. The file then gets a 2-byte length of
                // the encrypted data followed by that data, which is the layout _LoadFile reads.
                dec = Lib.CEncrypt.Encrypt( m_Data, 0, m_DataSize, "SAVE_DATA_KEY_PLACEHOLDER" );

                // The output is rebuilt from offset 0 of m_Data, first the header and then the
                // bytes of dec.
                ResetDataCount();

                // 復号化する前のデータサイズ
                AddDataU16( (ushort)( dec.Length ) );

                // 暗号化したデータ
                for ( int i = 0; i < dec.Length; i++ )
                {
                    m_Data[ m_DataSize + i ] = dec[ i ];
                }
                m_DataSize += dec.Length;

                int writeSize = GetCount();
                fileRes = file.Write( m_Data, 0, writeSize );
                file.Close();
            }
            file = null;
  
            if ( fileRes != Lib.CFile.Result.Success )
            {
                m_Result = GetResultFromFileResult( fileRes );
            }
            else
            {
                m_Result = Result.Success;
            }

            // Cleared last, so a thread in Wait resumes only after m_Result has been set.
            m_bBusy = false;
        }

        //*****

        private class CSaveItemData
        {
            public string m_Key;
            /// <summary>
            /// The line's remaining tokens in order, without the key.
            /// </summary>
            public List<string> m_String = new List<string>();

            public int GetValueInt( int idx )
            {
                // Parses token idx as decimal text; an index past the last token, or non-numeric
                // text, throws.
                return int.Parse( m_String[ idx ] );
            }
            public uint GetValueUInt( int idx )
            {
                return uint.Parse( m_String[ idx ] );
            }
            public string GetString( int idx )
            {
                return m_String[ idx ];
            }
            public bool GetItemData( ref CItemData item )
            {
                ItemId itemId = ItemId.Invalid;
                try
                {
                    // ItemId型に変換（string型->enum型）
                    itemId = (ItemId)System.Enum.Parse( typeof( ItemId ), m_String[ 0 ] );
                }
                catch ( System.ArgumentException e )
                {
                    // free.
                }

                // The item is cleared before the id check, so a false return still leaves it
                // empty.
                item.Clear();
                if ( itemId == ItemId.Invalid )
                {
                    // 無効なIDの場合はデータクリア（ここまで）
                    return false;
                }

                item.SetItemId( itemId );

                // Tokens 1 to 4 become the four values, each truncated to a byte, and token 5 is
                // the new flag, where any nonzero number means set.
                item.SetValue( 0, (byte)GetValueInt( 1 ) );
                item.SetValue( 1, (byte)GetValueInt( 2 ) );
                item.SetValue( 2, (byte)GetValueInt( 3 ) );
                item.SetValue( 3, (byte)GetValueInt( 4 ) );

                item.SetNewFlag( GetValueInt( 5 ) != 0 ? true : false );

                return true;
            }
        }

        private class CSaveCategoryData
        {
            public string m_Name;
            public List<CSaveItemData> m_ItemList = new List<CSaveItemData>();

            /// <summary>
            /// Linear search by exact key: with duplicate keys the first wins, and a missing key
            /// gives null.
            /// </summary>
            public CSaveItemData GetSaveItemData( string key )
            {
                for ( int i = 0; i < m_ItemList.Count; i++ )
                {
                    if ( m_ItemList[ i ].m_Key == key )
                    {
                        return m_ItemList[ i ];
                    }
                }
                return null;
            }
        }

        private List<CSaveCategoryData> m_CategoryData = new List<CSaveCategoryData>();

        private void SetupSaveCategoryDataList()
        {
            // Any of these characters splits a line, so a stored value must not contain a space,
            // comma, period or colon; "1.5" would become two tokens.
            char[] delimiterChars = { ' ', ',', '.', ':', '\t' };

            ClearSaveCategoryDataList();

            // Decodes from the cursor to the end of the buffer, not just the loaded length, which
            // is why the zero-filled tail has to be skipped below.
            string str = Encoding.ASCII.GetString( m_Data, m_DataSize, m_Data.Length - m_DataSize );

            StringReader sr = new StringReader( str );

            string line;
            CSaveCategoryData dataCtgCurrent = null;

            while ( ( line = sr.ReadLine() ) != null )
            {
                if ( line.Length <= 0 )
                {
                    // 何もない行
                }
                else if ( line[ 0 ] == '[' )
                {
                    // カテゴリ
                    dataCtgCurrent = new CSaveCategoryData();
                    // The whole line, brackets included, becomes the name, so "[Sound]" is looked
                    // up with its brackets.
                    dataCtgCurrent.m_Name = line;

                    m_CategoryData.Add( dataCtgCurrent );
                }
                else if ( line[ 0 ] == '\r' || line[ 0 ] == '\n' || line[ 0 ] == '\0' )
                {
                    // 何もない行
                }
                else
                {
                    // For example, "VolumeSe", a tab and "60" split into the key VolumeSe and the
                    // token list ["60"].
                    string[] words = line.Split( delimiterChars );

                    if ( words.Length > 0 )
                    {
                        CSaveItemData dataItem = new CSaveItemData();
                        dataItem.m_Key = words[ 0 ];
                        for ( int i = 1; i < words.Length; i++ )
                        {
                            dataItem.m_String.Add( words[ i ] );
                        }
                        // Adds to the most recent category seen above this line.
                        dataCtgCurrent.m_ItemList.Add( dataItem );
                    }
                }
            }
        }
        private void ClearSaveCategoryDataList()
        {
            // Drops every reference before clearing the lists, so nothing from the previous parse
            // stays reachable.
            for ( int i = 0; i < m_CategoryData.Count; i++ )
            {
                CSaveCategoryData dataCtg = m_CategoryData[ i ];
                for ( int j = 0; j < dataCtg.m_ItemList.Count; j++ )
                {
                    CSaveItemData dataItem = dataCtg.m_ItemList[ j ];
                    for ( int k = 0; k < dataItem.m_String.Count; k++ )
                    {
                        dataItem.m_String[ k ] = null;
                    }

                    dataItem.m_Key = null;
                    dataItem.m_String.Clear();
                    dataCtg.m_ItemList[ j ] = null;
                }
                dataCtg.m_Name = null;
                dataCtg.m_ItemList.Clear();
                m_CategoryData[ i ] = null;
            }
            m_CategoryData.Clear();
        }

        /// <summary>
        /// Exact match on the bracketed name: the first of duplicate categories wins, and an absent
        /// one gives null.
        /// </summary>
        private CSaveCategoryData GetSaveCategoryData( string name )
        {
            for ( int i = 0; i < m_CategoryData.Count; i++ )
            {
                if ( m_CategoryData[ i ].m_Name == name )
                {
                    return m_CategoryData[ i ];
                }
            }
            return null;
        }

        //***

        public static void CreateInstance()
        {
            // Must run before any background save, because the save thread works only on
            // s_Instance.
            s_Instance = new CSaveData();
        }
        public static bool IsCreatedInstance()
        {
            return ( s_Instance != null );
        }
        public static CSaveData GetInstance()
        {
            return s_Instance;
        }

        //***
        
        private static CItemData m_ItemDataWork = new CItemData();
    }

} // Telvefen
