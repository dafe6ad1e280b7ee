/*
 * Runs a small command script that is built at run time. Callers fill a fixed array of CommandData
 * slots through the addCommand_* methods and then call OnUpdate once per frame. OnUpdate advances
 * the timers and the wait countdown by the frame time. UpdateCommand then executes commands in
 * order within the same frame until one of them waits or the script ends. Conditional commands
 * branch by finding the slot of a Label command with the requested number. Derived classes handle
 * command numbers the switch does not list through UpdateCommandUser and InitCommandUser, and
 * InitScript empties the script and all variables so the same instance can be refilled and run
 * again.
 */
using UnityEngine;

namespace Telvefen.Lib
{
	/*
	========================================
	スクリプトエンジン基底クラス
	========================================
	*/
	public class CScriptEngineBase
	{
		////////////////
		//	定義	//
		////////////////

		public const int INVALID_LABEL		= -1;				// 無効なラベル

		// コマンド
		protected const int	CMD_INVALID				= -1;		// 無効なコマンド
		/// <summary>
		/// End stops execution and sets the end flag, the same as reaching an unused slot that
		/// still holds CMD_INVALID.
		/// </summary>
		protected const int	CMD_END					= 0;		// スクリプト終了
		/// <summary>
		/// Reaching a Label only advances; its m_ValueInt[0] is the number that jumps search for.
		/// </summary>
		protected const int	CMD_LABEL				= 10;		// ラベル
		protected const int	CMD_JUMP_LABEL			= 11;		// ラベルジャンプ
		/// <summary>
		/// For all If commands, m_ValueInt[0] is the label taken when the test holds and
		/// m_ValueInt[1] the label taken otherwise. m_ValueInt[2] is the index of the variable,
		/// flag or timer tested, and m_ValueInt[3] or m_ValueFloat[0] is the value it is compared
		/// with.
		/// </summary>
		protected const int	CMD_IF_VAL_INT_EQUAL	= 20;		// 整数値が指定値に等しいラベルに移動
		protected const int	CMD_IF_VAL_INT_LESS		= 21;		// 整数値が指定値より小さいラベルに移動
		protected const int	CMD_IF_VAL_INT_GREAGER	= 22;		// 整数値が指定値より大きいラベルに移動
		protected const int	CMD_IF_VAL_FLOAT_LESS	= 23;		// 実数値が指定値より小さいラベルに移動
		protected const int	CMD_IF_VAL_FLOAT_GREAGER= 24;		// 実数値が指定値より大きいラベルに移動
		protected const int	CMD_IF_FLAG_EQUAL		= 25;		// フラグが指定値に等しいラベルに移動
		protected const int	CMD_IF_TIMER_LESS		= 26;		// タイマーが指定時間より小さいラベルに移動
		protected const int	CMD_IF_TIMER_GREATER	= 27;		// タイマーが指定時間より大きいラベルに移動
		protected const int	CMD_VAL_INT_SET			= 30;		// 整数値変数に整数値を設定
		protected const int	CMD_VAL_INT_ADD			= 31;		// 整数値変数に整数値を加算
		protected const int	CMD_VAL_FLOAT_SET		= 40;		// 実数値変数に実数値を設定
		protected const int	CMD_VAL_FLOAT_ADD		= 41;		// 実数値変数に実数値を加算
		protected const int	CMD_FLAG_SET			= 50;		// フラグに値をセット
		protected const int	CMD_TIMER_SET			= 60;		// タイマーをセット
		protected const int	CMD_TIMER_START			= 61;		// タイマー開始
		protected const int	CMD_TIMER_END			= 62;		// タイマー終了
		/// <summary>
		/// Wait commands keep the script on the same slot across frames; UpdateCommand returns and
		/// resumes on this slot at the next OnUpdate.
		/// </summary>
		protected const int	CMD_WAIT_TIME			= 70;		// 時間待ち
		protected const int	CMD_WAIT_LOAD			= 71;		// データロード待ち
		protected const int	CMD_LOAD_BGM			= 101;		// ＢＧＭのロードを開始
		protected const int	CMD_UNLOAD_BGM			= 102;		// ＢＧＭのアンロードを開始
		protected const int	CMD_PLAY_BGM			= 103;		// ＢＧＭを再生
		protected const int	CMD_STOP_BGM			= 104;		// ＢＧＭを停止
		protected const int	CMD_WAIT_STOP_BGM		= 105;		// ＢＧＭ停止完了待ち

		// ユーザーコマンド定義の開始
		protected const int	CMD_USER_TOP			= 10000;	// ユーザーコマンド定義の開始


		/*
		========================================
		コマンドデータクラス
		========================================
		*/
		public class CommandData
		{
			/// <summary>
			/// CMD_INVALID marks a slot that has not been filled since it was last cleared.
			/// </summary>
			public int	m_Command;
			/// <summary>
			/// Four integer parameters whose meaning depends on m_Command, such as label numbers,
			/// variable indices or a BGM index.
			/// </summary>
			public int	[]m_ValueInt;
			/// <summary>
			/// Four float parameters; the commands handled in this class read only element 0.
			/// </summary>
			public float [] m_ValueFloat;

			public CommandData()
			{
				m_Command	=	CMD_INVALID;
				m_ValueInt	=	new int[4];
				m_ValueFloat=	new float[4];
			}

			/// <summary>
			/// Returns the slot to the unused state, so the script ends if execution reaches it.
			/// Every parameter is zeroed so no value from an earlier script leaks into a command
			/// that leaves some parameters unset.
			/// </summary>
			public void clear()
			{
				m_Command	=	CMD_INVALID;
				for( int i = 0; i < m_ValueInt.Length; i++ ) {
					m_ValueInt[i]	=	0;
				}
				for( int i = 0; i < m_ValueFloat.Length; i++ ) {
					m_ValueFloat[i]	=	0.0f;
				}
			}
		}


		////////////////
		//	メンバ	//
		////////////////
		
		protected CommandData[] m_CmdData;
		/// <summary>
		/// This is also the index of the next slot that GetUsableCommandData hands out.
		/// </summary>
		protected int	m_CmdDataNum;			// コマンドデータ配置数
		/// <summary>
		/// Moves only by advancing one slot or by jumping to the slot of a label.
		/// </summary>
		protected int	m_CmdDataIndex;			// 実行中のコマンドデータインデックス
		/// <summary>
		/// Script variables are addressed by index from commands; an index outside 0..num_int-1
		/// raises IndexOutOfRangeException when the command runs.
		/// </summary>
		protected int[]	m_ValueInt;				// 整数値
		protected float[]	m_ValueFloat;		// 実数値
		protected bool[] m_bFlag;				// ブーリアンフラグ
		/// <summary>
		/// Holds elapsed time per timer; float.MaxValue means stopped, and OnUpdate does not
		/// advance a stopped timer.
		/// </summary>
		protected float[]	m_Timer;			// タイマー
		/// <summary>
		/// Loaded by InitCommand and decreased by OnUpdate, never below zero.
		/// </summary>
		protected float	m_WaitTimer;			// 待ちタイマー	
		/// <summary>
		/// A command clears this to end the current UpdateCommand loop for this frame.
		/// </summary>
		protected bool	m_bContinue;			// 継続フラグ
		/// <summary>
		/// A command sets this to move to the next slot once the switch is done.
		/// </summary>
		protected bool	m_bNextCommand;			// 次コマンド移行フラグ
		/// <summary>
		/// Set after a jump or an advance so InitCommand prepares the new current command.
		/// </summary>
		protected bool	m_bResetParam;			// パラメータリセットフラグ
		/// <summary>
		/// Records whether InitCommand has run for the current command; UpdateCommand checks it at
		/// the start of each call.
		/// </summary>
		protected bool	m_bInitEach;			// 初期化済みフラグ
		/// <summary>
		/// Has two entries filled by SetFileName_Bgm.
		/// </summary>
		protected string[] m_FileName_Bgm;		// ＢＧＭファイル名
		/// <summary>
		/// Once set, OnUpdate does nothing until InitScript clears it.
		/// </summary>
		protected bool	m_bEnd;					// 終了フラグ


		////////////////
		//	コード	//
		////////////////

		/*
		========================================
		コンストラクタ
		========================================
		*/
		public CScriptEngineBase( int num_cmd, int num_int, int num_float, int num_flag, int num_timer )
		{
			// Sizes are fixed here: num_cmd command slots plus the variable, flag and timer
			// arrays, which scripts then address by index.
			m_CmdData	=	new CommandData[num_cmd];
			for( int i = 0; i < m_CmdData.Length; i++ ) {
				m_CmdData[i]	=	new CommandData();
			}
			m_ValueInt	=	new int[num_int];
			m_ValueFloat=	new float[num_float];
			m_bFlag		=	new bool[num_flag];
			m_Timer		=	new float[num_timer];
			m_FileName_Bgm=	new string[2];

			// Every slot starts unused and every timer stopped, so a new engine ends on its first
			// OnUpdate unless commands were added first.
			InitScript();
		}


		/*
		========================================
		更新処理
		========================================
		*/
		public void OnUpdate()
		{
			// After the end, the timers and the wait countdown also stop changing.
			if( m_bEnd ) {
				return;
			}
			// Frame time from CSystem is added to running timers and subtracted from the wait, so
			// all timer and wait values share its unit.
			float frame_time	=	CSystem.GetInstance().GetFrameTime();

			// タイマー更新
			for( int i = 0; i < m_Timer.Length; i++ ) {
				// Stopped timers stay at float.MaxValue instead of advancing.
				if( m_Timer[i] == float.MaxValue ) {
					continue;
				}
				// Example: a timer set to 0 reads 0.5 after 25 updates with a frame time of 0.02.
				m_Timer[i]	=	m_Timer[i]+frame_time;
			}
			// Example: a 1.0 wait with a frame time of 0.25 reaches 0 on the fourth OnUpdate after
			// the one that entered it. The clamp below keeps it at exactly 0 when the last step
			// overshoots, as with 0.1 minus 0.25.
			if( m_WaitTimer > 0.0f ) {
				m_WaitTimer	=	m_WaitTimer-frame_time;
				if( m_WaitTimer < 0.0f ) {
					m_WaitTimer	=	0.0f;
				}
			}

			// コマンド更新
			UpdateCommand();
		}


		/*
		========================================
		スクリプト初期化
		========================================
		*/
		public void InitScript()
		{
			// コマンドクリア
			for( int i = 0; i < m_CmdData.Length; i++ ) {
				// Slots are cleared and m_CmdDataNum is reset, so any commands registered earlier
				// are discarded. m_bEnd is reset below.
				m_CmdData[i].clear();
			}
			// The next addCommand_* call writes to slot 0 again.
			m_CmdDataNum	=	0;
			m_CmdDataIndex	=	0;
			m_bEnd			=	false;
			// Makes the next UpdateCommand run InitCommand before it executes slot 0.
			m_bInitEach		=	false;
			// 整数値クリア
			for( int i = 0; i < m_ValueInt.Length; i++ ) {
				m_ValueInt[i]	=	0;
			}
			// 実数値クリア
			for( int i = 0; i < m_ValueFloat.Length; i++ ) {
				m_ValueFloat[i]	=	0.0f;
			}
			// フラグクリア
			for( int i = 0; i < m_bFlag.Length; i++ ) {
				m_bFlag[i]	=	false;
			}
			// タイマー初期化
			for( int i = 0; i < m_Timer.Length; i++ ) {
				// A timer counts only after a command writes a value into it.
				m_Timer[i]	=	 float.MaxValue;
			}
		}


		/*
		========================================
		コマンド更新
		========================================
		*/
		public void UpdateCommand()
		{
			// Each command advances, jumps, or stops the loop by clearing m_bContinue (waits and
			// End). Any number of instant commands can therefore run within one frame.
			CommandData cd = null;
			m_bContinue		=	true;
			m_bNextCommand	=	false;
			m_bResetParam	=	false;
			// Runs InitCommand for the current slot when no earlier call has, such as right after
			// InitScript; from then on the advance and jump paths below do it.
			if( !m_bInitEach ) {
				InitCommand();
				m_bInitEach	=	true;
			}

			// The loop ends only when a command clears m_bContinue, so a chain of jumps that never
			// reaches a wait or End keeps it running.
			while( m_bContinue ) {
				cd	=	m_CmdData[m_CmdDataIndex];
				switch( cd.m_Command ) {
				// A script without End stops after its last filled command, provided an unused
				// slot follows it.
				case CMD_INVALID:
				case CMD_END:
					m_bContinue	=	false;
					m_bEnd		=	true;
					break;
				// Jumps land on the label slot itself and then step past it here.
				case CMD_LABEL:
					m_bNextCommand	=	true;
					break;
				case CMD_JUMP_LABEL:
					// Jumps to the first slot holding a Label with this number; that slot is
					// prepared by InitCommand and executed on the next loop pass.
					m_CmdDataIndex	=	GetCommandDataIndexFromLabel( cd.m_ValueInt[0] );
					m_bResetParam	=	true;
					break;
				case CMD_IF_VAL_INT_EQUAL:
				case CMD_IF_VAL_INT_LESS:
				case CMD_IF_VAL_INT_GREAGER:
					{
						// INVALID_LABEL as the chosen label means fall through. Example:
						// IfValIntLess with variable 2 holding 7, value 5, true label 10 and false
						// label -1 takes the false branch, gets -1 and advances to the next slot.
						int label	=	INVALID_LABEL;
						int label_t	=	cd.m_ValueInt[0];
						int label_f	=	cd.m_ValueInt[1];
						// m_ValueInt[2] indexes the script integer variables, and m_ValueInt[3] is
						// the literal compared with it.
						int temp0	=	m_ValueInt[cd.m_ValueInt[2]];
						int temp1	=	cd.m_ValueInt[3];
						switch( cd.m_Command ) {
						// Each test takes the false label on the opposite relation. Example: Less
						// with a variable holding 3 and a literal of 5 gives 3 >= 5 as false, so
						// the true label is used.
						case CMD_IF_VAL_INT_EQUAL:	label	=	(temp0 != temp1) ? label_f : label_t;	break;
						case CMD_IF_VAL_INT_LESS:	label	=	(temp0 >= temp1) ? label_f : label_t;	break;
						case CMD_IF_VAL_INT_GREAGER:label	=	(temp0 <= temp1) ? label_f : label_t;	break;
						default:break;
						}
						if( label != INVALID_LABEL ) {
							m_CmdDataIndex	=	GetCommandDataIndexFromLabel( label );
							m_bResetParam	=	true;
						}else {
							m_bNextCommand	=	true;
						}
					}
					break;
				case CMD_IF_VAL_FLOAT_LESS:
				case CMD_IF_VAL_FLOAT_GREAGER:
					{
						int label	=	INVALID_LABEL;
						int label_t	=	cd.m_ValueInt[0];
						int label_f	=	cd.m_ValueInt[1];
						// The variable index still comes from m_ValueInt[2], while the float
						// literal sits in m_ValueFloat[0].
						float temp0	=	m_ValueFloat[cd.m_ValueInt[2]];
						float temp1	=	cd.m_ValueFloat[0];
						switch( cd.m_Command ) {
						case CMD_IF_VAL_FLOAT_LESS:		label	=	(temp0 >= temp1) ? label_f : label_t;	break;
						case CMD_IF_VAL_FLOAT_GREAGER:	label	=	(temp0 <= temp1) ? label_f : label_t;	break;
						default:break;
						}
						if( label != INVALID_LABEL ) {
							m_CmdDataIndex	=	GetCommandDataIndexFromLabel( label );
							m_bResetParam	=	true;
						}else {
							m_bNextCommand	=	true;
						}
					}
					break;
				case CMD_IF_FLAG_EQUAL:
					{
						int label	=	INVALID_LABEL;
						int label_t	=	cd.m_ValueInt[0];
						int label_f	=	cd.m_ValueInt[1];
						bool temp0	=	m_bFlag[cd.m_ValueInt[2]];
						// addCommand_IfFlagEqual stores the flag to match as 0 or 1; any nonzero
						// value counts as true.
						bool temp1	=	(cd.m_ValueInt[3] != 0);
						label	=	(temp0 != temp1) ? label_f : label_t;
						if( label != INVALID_LABEL ) {
							m_CmdDataIndex	=	GetCommandDataIndexFromLabel( label );
							m_bResetParam	=	true;
						}else {
							m_bNextCommand	=	true;
						}
					}
					break;
				case CMD_IF_TIMER_LESS:
				case CMD_IF_TIMER_GREATER:
					{
						int label	=	INVALID_LABEL;
						int label_t	=	cd.m_ValueInt[0];
						int label_f	=	cd.m_ValueInt[1];
						// A stopped timer reads float.MaxValue, so IfTimerLess takes its false
						// label until a command sets the timer.
						float temp0	=	m_Timer[cd.m_ValueInt[2]];
						float temp1	=	cd.m_ValueFloat[0];
						switch( cd.m_Command ) {
						case CMD_IF_TIMER_LESS:		label	=	(temp0 >= temp1) ? label_f : label_t;	break;
						case CMD_IF_TIMER_GREATER:	label	=	(temp0 <= temp1) ? label_f : label_t;	break;
						default:break;
						}
						if( label != INVALID_LABEL ) {
							m_CmdDataIndex	=	GetCommandDataIndexFromLabel( label );
							m_bResetParam	=	true;
						}else {
							m_bNextCommand	=	true;
						}
					}
					break;
				case CMD_VAL_INT_SET:
					// Set and Add write the variable addressed by m_ValueInt[0] and advance in the
					// same frame.
					m_ValueInt[cd.m_ValueInt[0]]	=	cd.m_ValueInt[1];
					m_bNextCommand	=	true;
					break;
				case CMD_VAL_INT_ADD:
					// Example: variable 0 holding 3 with an Add of -1 becomes 2.
					m_ValueInt[cd.m_ValueInt[0]]	+=	cd.m_ValueInt[1];
					m_bNextCommand	=	true;
					break;
				case CMD_VAL_FLOAT_SET:
					m_ValueFloat[cd.m_ValueInt[0]]	=	cd.m_ValueFloat[0];
					m_bNextCommand	=	true;
					break;
				case CMD_VAL_FLOAT_ADD:
					m_ValueFloat[cd.m_ValueInt[0]]	+=	cd.m_ValueFloat[0];
					m_bNextCommand	=	true;
					break;
				case CMD_FLAG_SET:
					m_bFlag[cd.m_ValueInt[0]]	=	(cd.m_ValueInt[1] != 0);
					m_bNextCommand	=	true;
					break;
				case CMD_TIMER_SET:
					// Writing a value restarts the count from that value at the next OnUpdate;
					// with 0, the timer then reads the elapsed time.
					m_Timer[cd.m_ValueInt[0]]	=	cd.m_ValueFloat[0];
					m_bNextCommand	=	true;
					break;
				case CMD_TIMER_START:
					m_Timer[cd.m_ValueInt[0]]	=	cd.m_ValueFloat[0];
					m_bNextCommand	=	true;
					break;
				case CMD_TIMER_END:
					// Stops the timer, since OnUpdate skips float.MaxValue from then on.
					m_Timer[cd.m_ValueInt[0]]	=	float.MaxValue;
					m_bNextCommand	=	true;
					break;
				case CMD_WAIT_TIME:
					// m_WaitTimer is loaded by InitCommand when this command becomes current,
					// including when it is the first command of the script.
					if( m_WaitTimer <= 0.0f ) {
						m_bNextCommand	=	true;
					}else {
						m_bContinue	=	false;
					}
					break;
				case CMD_WAIT_LOAD:
					// This only checks the countdown set by InitCommand; it does not inspect any
					// loading state.
					if( m_WaitTimer <= 0.0f ) {
						m_bNextCommand	=	true;
					}else {
						m_bContinue	=	false;
					}
					break;
				case CMD_LOAD_BGM:
					m_bNextCommand	=	true;
					break;
				case CMD_UNLOAD_BGM:
					m_bNextCommand	=	true;
					break;
				case CMD_PLAY_BGM:
					// Starts the BGM whose index is in m_ValueInt[0] through CSoundMan and moves
					// on in the same frame.
					CSoundMan.GetInstance().PlayBgm( cd.m_ValueInt[0], 1.0f, true );
					m_bNextCommand	=	true;
					break;
				case CMD_STOP_BGM:
					// Passes the fade time from m_ValueFloat[0] to CSoundMan and advances at once.
					// Follow it with WaitStopBgm to hold the script until playback has stopped.
					CSoundMan.GetInstance().StopBgmAll( cd.m_ValueFloat[0] );
					m_bNextCommand	=	true;
					break;
				case CMD_WAIT_STOP_BGM:
					// Polls CSoundMan every frame and stays on this slot while any BGM is still
					// reported as playing.
					if( !CSoundMan.GetInstance().IsPlayingBgmAll() ) {
						m_bNextCommand	=	true;
					}else {
						m_bContinue		=	false;
					}
					break;
				default:
					// Unlisted numbers, such as those from CMD_USER_TOP upward, go to the derived
					// class. It must set m_bNextCommand, jump with m_bResetParam, or clear
					// m_bContinue; if it does none of these, the same command runs again in this
					// loop.
					UpdateCommandUser( cd );
					break;
				}

				// 次のコマンドへ
				if( m_bNextCommand ) {
					// Advancing also clears m_bInitEach, so the new slot counts as unprepared
					// until InitCommand runs just below.
					m_CmdDataIndex++;
					m_bResetParam	=	true;
					m_bNextCommand	=	false;
					m_bInitEach		=	false;
				}
				// 次のコマンドのパラメータ初期化
				if( m_bResetParam ) {
					// Prepares the new current slot within the same frame, so a wait's countdown
					// is loaded before the next loop pass checks it.
					InitCommand();
					m_bResetParam	=	false;
					m_bInitEach		=	true;
				}
			}
		}


		/*
		========================================
		コマンドの初期化
		========================================
		*/
		public void InitCommand()
		{
			// Runs once each time a slot becomes current and never on later frames spent waiting
			// on it, so per-command setup belongs here rather than in the update switch.
			CommandData cd = m_CmdData[m_CmdDataIndex];
			switch( cd.m_Command ) {
			case CMD_WAIT_TIME:
				// The duration stored by addCommand_WaitTime, in the frame-time unit that OnUpdate
				// subtracts.
				m_WaitTimer	=	cd.m_ValueFloat[0];
				break;
			case CMD_WAIT_LOAD:
				// The load wait lasts a fixed 5.0 units of frame time.
				m_WaitTimer	=	5.0f;
				break;
			default:
				// Every other command, including built-in ones that need no setup, is offered to
				// InitCommandUser, so overrides should check cd.m_Command.
				InitCommandUser( cd );
				break;
			}
		}


		/*
		========================================
		ユーザーコマンドの更新
		========================================
		*/
		public virtual void UpdateCommandUser( CommandData cd )
		{
		}


		/*
		========================================
		ユーザーコマンドの初期化
		========================================
		*/
		public virtual void InitCommandUser( CommandData cd )
		{
		}


		/*
		========================================
		ビジー状態のチェック
		========================================
		*/
		public bool IsBusy()
		{
			// A script counts as busy from construction until an End or empty slot is reached.
			// InitScript clears m_bEnd.
			return( !m_bEnd );
		}


		/*
		========================================
		終了状態のチェック
		========================================
		*/
		public bool IsEnd()
		{
			// True from the update that reaches End or an unused slot until InitScript; IsBusy
			// returns the opposite.
			return( m_bEnd );
		}


		/*
		========================================
		コマンド登録 - 終了
		========================================
		*/
		public void addCommand_End()
		{
			// Each addCommand_* method appends one command at the next free slot. When every slot
			// is taken, it returns without storing anything or reporting it.
			CommandData cd = GetUsableCommandData();
			if( cd == null ) {
				return;
			}
			cd.m_Command	=	CMD_END;
		}


		/*
		========================================
		コマンド登録 - ラベル
		========================================
		*/
		public void addCommand_Label( int label )
		{
			// Label numbers need not be in order; a jump goes to the first slot with a matching
			// number.
			CommandData cd = GetUsableCommandData();
			if( cd == null ) {
				return;
			}
			cd.m_Command		=	CMD_LABEL;
			cd.m_ValueInt[0]	=	label;
		}


		/*
		========================================
		コマンド登録 - ラベルジャンプ
		========================================
		*/
		public void addCommand_JumpLabel( int label )
		{
			// The label is resolved only when the jump runs, so jumping forward to a label added
			// later works.
			CommandData cd = GetUsableCommandData();
			if( cd == null ) {
				return;
			}
			cd.m_Command		=	CMD_JUMP_LABEL;
			cd.m_ValueInt[0]	=	label;
		}


		/*
		========================================
		コマンド登録 - 整数値が指定値と等しいかによるジャンプ
		========================================
		*/
		public void addCommand_IfValIntEqual( int val_no, int val, int label1, int label2 )
		{
			// label1 is taken when the test holds and label2 otherwise; passing INVALID_LABEL for
			// either makes that branch continue with the next command.
			addCommand_IfValInt( CMD_IF_VAL_INT_EQUAL, val_no, val, label1, label2 );
		}


		/*
		========================================
		コマンド登録 - 整数値が指定値より小さいかによるジャンプ
		========================================
		*/
		public void addCommand_IfValIntLess( int val_no, int val, int label1, int label2 )
		{
			addCommand_IfValInt( CMD_IF_VAL_INT_LESS, val_no, val, label1, label2 );
		}


		/*
		========================================
		コマンド登録 - 整数値が指定値より大きいかによるジャンプ
		========================================
		*/
		public void addCommand_IfValIntGreater( int val_no, int val, int label1, int label2 )
		{
			addCommand_IfValInt( CMD_IF_VAL_INT_GREAGER, val_no, val, label1, label2 );
		}


		/*
		========================================
		コマンド登録 - 実数値が指定値より小さいかによるジャンプ
		========================================
		*/
		public void addCommand_IfValFloatLess( int val_no, float val, int label1, int label2 )
		{
			addCommand_IfValFloat( CMD_IF_VAL_FLOAT_LESS, val_no, val, label1, label2 );
		}


		/*
		========================================
		コマンド登録 - 実数値が指定値より大きいかによるジャンプ
		========================================
		*/
		public void addCommand_IfValFloatGreater( int val_no, float val, int label1, int label2 )
		{
			addCommand_IfValFloat( CMD_IF_VAL_FLOAT_GREAGER, val_no, val, label1, label2 );
		}


		/*
		========================================
		コマンド登録 - フラグ値と等しいかによるジャンプ
		========================================
		*/
		public void addCommand_IfFlagEqual( int val_no, bool bFlag, int label1, int label2 )
		{
			CommandData cd = GetUsableCommandData();
			if( cd == null ) {
				return;
			}
			cd.m_Command		=	CMD_IF_FLAG_EQUAL;
			cd.m_ValueInt[0]	=	label1;
			cd.m_ValueInt[1]	=	label2;
			cd.m_ValueInt[2]	=	val_no;
			// Stored as 1 or 0 because CommandData holds only int and float parameters.
			cd.m_ValueInt[3]	=	(!bFlag) ? 0:1;
		}


		/*
		========================================
		コマンド登録 - タイマー値が指定値より小さいかによるジャンプ
		========================================
		*/
		public void addCommand_IfTimerLess( int val_no, float val, int label1, int label2 )
		{
			// Example: IfTimerGreater( 0, 2.0f, a, b ) takes label a once timer 0 has run past 2.0
			// since it was set to 0.
			addCommand_IfTimer( CMD_IF_TIMER_LESS, val_no, val, label1, label2 );
		}


		/*
		========================================
		コマンド登録 - タイマー値が指定値より大きいかによるジャンプ
		========================================
		*/
		public void addCommand_IfTimerGreater( int val_no, float val, int label1, int label2 )
		{
			addCommand_IfTimer( CMD_IF_TIMER_GREATER, val_no, val, label1, label2 );
		}


		/*
		========================================
		コマンド登録 - 値(整数)を代入する
		========================================
		*/
		public void addCommand_ValIntSet( int val_no, int val )
		{
			addCommand_ValInt( CMD_VAL_INT_SET, val_no, val );
		}


		/*
		========================================
		コマンド登録 - 値(整数)を加算する
		========================================
		*/
		public void addCommand_ValIntAdd( int val_no, int val )
		{
			addCommand_ValInt( CMD_VAL_INT_ADD, val_no, val );
		}


		/*
		========================================
		コマンド登録 - 値(実数)を代入する
		========================================
		*/
		public void addCommand_ValFloatSet( int val_no, float val )
		{
			addCommand_ValFloat( CMD_VAL_FLOAT_SET, val_no, val );
		}


		/*
		========================================
		コマンド登録 - 値(実数)を加算する
		========================================
		*/
		public void addCommand_ValFloatAdd( int val_no, float val )
		{
			addCommand_ValFloat( CMD_VAL_FLOAT_ADD, val_no, val );
		}


		/*
		========================================
		コマンド登録 - フラグに値をセットする
		========================================
		*/
		public void addCommand_FlagSet( int val_no, bool bFlag )
		{
			CommandData cd = GetUsableCommandData();
			if( cd == null ) {
				return;
			}
			cd.m_Command		=	CMD_FLAG_SET;
			cd.m_ValueInt[0]	=	val_no;
			cd.m_ValueInt[1]	=	(!bFlag) ? 0:1;
		}


		/*
		========================================
		コマンド登録 - タイマーをセットする
		========================================
		*/
		public void addCommand_TimerSet( int val_no, float val )
		{
			CommandData cd = GetUsableCommandData();
			if( cd == null ) {
				return;
			}
			cd.m_Command		=	CMD_TIMER_SET;
			cd.m_ValueInt[0]	=	val_no;
			cd.m_ValueFloat[0]	=	val;
		}


		/*
		========================================
		コマンド登録 - タイマー開始
		========================================
		*/
		public void addCommand_TimerStart( int val_no, float val )
		{
			CommandData cd = GetUsableCommandData();
			if( cd == null ) {
				return;
			}
			// Uses the same parameter layout as addCommand_TimerSet: timer index in m_ValueInt[0],
			// starting value in m_ValueFloat[0].
			cd.m_Command		=	CMD_TIMER_SET;
			cd.m_ValueInt[0]	=	val_no;
			cd.m_ValueFloat[0]	=	val;
		}


		/*
		========================================
		コマンド登録 - タイマー終了
		========================================
		*/
		public void addCommand_TimerEnd( int val_no )
		{
			CommandData cd = GetUsableCommandData();
			if( cd == null ) {
				return;
			}
			// Needs no value; running it parks the timer at float.MaxValue.
			cd.m_Command		=	CMD_TIMER_END;
			cd.m_ValueInt[0]	=	val_no;
		}


		/*
		========================================
		コマンド登録 - 時間待ち
		========================================
		*/
		public void addCommand_WaitTime( float time )
		{
			CommandData cd = GetUsableCommandData();
			if( cd == null ) {
				return;
			}
			cd.m_Command		=	CMD_WAIT_TIME;
			// The duration is copied into the countdown only when this command becomes current, so
			// the time counts from that frame, not from when the command was added.
			cd.m_ValueFloat[0]	=	time;
		}


		/*
		========================================
		コマンド登録 - データロード待ち
		========================================
		*/
		public void addCommand_WaitLoad()
		{
			CommandData cd = GetUsableCommandData();
			if( cd == null ) {
				return;
			}
			// Takes no parameters; the length of the wait is fixed in InitCommand.
			cd.m_Command		=	CMD_WAIT_LOAD;
		}


		/*
		========================================
		コマンド登録 - ＢＧＭのロードを開始
		========================================
		*/
		public void addCommand_LoadBgm( int idx )
		{
			CommandData cd = GetUsableCommandData();
			if( cd == null ) {
				return;
			}
			cd.m_Command		=	CMD_LOAD_BGM;
			cd.m_ValueInt[0]	=	idx;
		}


		/*
		========================================
		コマンド登録 - ＢＧＭのアンロードを開始
		========================================
		*/
		public void addCommand_UnloadBgm( int idx )
		{
			CommandData cd = GetUsableCommandData();
			if( cd == null ) {
				return;
			}
			cd.m_Command		=	CMD_UNLOAD_BGM;
			cd.m_ValueInt[0]	=	idx;
		}


		/*
		========================================
		コマンド登録 - ＢＧＭを再生
		========================================
		*/
		public void addCommand_PlayBgm( int idx )
		{
			CommandData cd = GetUsableCommandData();
			if( cd == null ) {
				return;
			}
			cd.m_Command		=	CMD_PLAY_BGM;
			// idx is passed unchanged to CSoundMan.PlayBgm when the command runs.
			cd.m_ValueInt[0]	=	idx;
		}


		/*
		========================================
		コマンド登録 - ＢＧＭを停止
		========================================
		*/
		public void addCommand_StopBgm( float fade_time )
		{
			CommandData cd = GetUsableCommandData();
			if( cd == null ) {
				return;
			}
			cd.m_Command		=	CMD_STOP_BGM;
			cd.m_ValueFloat[0]	=	fade_time;
		}


		/*
		========================================
		コマンド登録 - ＢＧＭ停止完了待ち
		========================================
		*/
		public void addCommand_WaitStopBgm()
		{
			CommandData cd = GetUsableCommandData();
			if( cd == null ) {
				return;
			}
			// Place this after StopBgm so the script holds until the fade has finished.
			cd.m_Command		=	CMD_WAIT_STOP_BGM;
		}


		/*
		========================================
		コマンド登録 - ＢＧＭファイル名設定
		========================================
		*/
		public void SetFileName_Bgm( int idx, string cFileNameBgm )
		{
			// Only indices 0 and 1 exist; any other idx raises IndexOutOfRangeException.
			m_FileName_Bgm[idx]	=	cFileNameBgm;
		}


		/*
		========================================
		コマンド登録 - 整数値に関する判断型
		========================================
		*/
		private void addCommand_IfValInt( int cmd, int val_no, int val, int label1, int label2 )
		{
			// Shared by the three integer If commands. The layout written here must match the
			// reads in UpdateCommand: labels in 0 and 1, variable index in 2, literal in 3.
			CommandData cd = GetUsableCommandData();
			if( cd == null ) {
				return;
			}
			cd.m_Command		=	cmd;
			cd.m_ValueInt[0]	=	label1;
			cd.m_ValueInt[1]	=	label2;
			cd.m_ValueInt[2]	=	val_no;
			cd.m_ValueInt[3]	=	val;
		}


		/*
		========================================
		コマンド登録 - 実数値に関する判断型
		========================================
		*/
		private void addCommand_IfValFloat( int cmd, int val_no, float val, int label1, int label2 )
		{
			// Same layout as the integer form, except that the literal goes to m_ValueFloat[0].
			CommandData cd = GetUsableCommandData();
			if( cd == null ) {
				return;
			}
			cd.m_Command		=	cmd;
			cd.m_ValueInt[0]	=	label1;
			cd.m_ValueInt[1]	=	label2;
			cd.m_ValueInt[2]	=	val_no;
			cd.m_ValueFloat[0]	=	val;
		}


		/*
		========================================
		コマンド登録 - タイマーに関する判断型
		========================================
		*/
		private void addCommand_IfTimer( int cmd, int val_no, float val, int label1, int label2 )
		{
			// Timer tests use the float layout, with m_ValueInt[2] selecting the timer.
			CommandData cd = GetUsableCommandData();
			if( cd == null ) {
				return;
			}
			cd.m_Command		=	cmd;
			cd.m_ValueInt[0]	=	label1;
			cd.m_ValueInt[1]	=	label2;
			cd.m_ValueInt[2]	=	val_no;
			cd.m_ValueFloat[0]	=	val;
		}


		/*
		========================================
		コマンド登録 - 値操作(整数)に関するコマンド
		========================================
		*/
		private void addCommand_ValInt( int cmd, int val_no, int val )
		{
			// Set and Add share this layout: variable index in m_ValueInt[0], value in
			// m_ValueInt[1].
			CommandData cd = GetUsableCommandData();
			if( cd == null ) {
				return;
			}
			cd.m_Command		=	cmd;
			cd.m_ValueInt[0]	=	val_no;
			cd.m_ValueInt[1]	=	val;
		}


		/*
		========================================
		コマンド登録 - 値操作(実数)に関するコマンド
		========================================
		*/
		private void addCommand_ValFloat( int cmd, int val_no, float val )
		{
			CommandData cd = GetUsableCommandData();
			if( cd == null ) {
				return;
			}
			cd.m_Command		=	cmd;
			cd.m_ValueInt[0]	=	val_no;
			cd.m_ValueFloat[0]	=	val;
		}


		/*
		========================================
		コマンド登録 - 使用可能なコマンドデータ取得
		========================================
		*/
		protected CommandData GetUsableCommandData()
		{
			// Example: with num_cmd of 3, the first three calls get slots 0, 1 and 2 and the
			// fourth gets null, so its command is dropped.
			if( m_CmdDataNum >= m_CmdData.Length ) {
				return( null );
			}
			// Slot objects are reused; InitScript has already cleared them, so each command sets
			// only the parameters it needs.
			CommandData cd = m_CmdData[m_CmdDataNum];
			m_CmdDataNum++;

			return( cd );
		}


		/*
		========================================
		コマンド登録 - ラベルからの配置インデックス取得
		========================================
		*/
		protected int GetCommandDataIndexFromLabel( int label )
		{
			int index = INVALID_LABEL;

			// Scans all slots, not only the filled ones; unused slots hold CMD_INVALID and are
			// skipped.
			for( int i = 0; i < m_CmdData.Length; i++ ) {
				if( m_CmdData[i].m_Command != CMD_LABEL ) {
					continue;
				}
				if( m_CmdData[i].m_ValueInt[0] != label ) {
					continue;
				}
				// The first match wins, so a jump never reaches a later label with a duplicate
				// number.
				index	=	i;
				break;
			}

			// Returns INVALID_LABEL when no slot has this label number.
			return( index );
		}
	}

}
