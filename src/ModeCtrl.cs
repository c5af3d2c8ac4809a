/*
 * Keeps mode state as statics shared across scenes: the requested next mode, the current one and
 * the previous one, plus six preloaded scenes. 初期化 loads the scenes once, and ﾓｰﾄﾞ移行後処理 shifts the
 * modes along after each transition.
 */
using Godot;

public partial class ModeCtrl : Node
{
	public enum NEXT_MODE
	{
		LOGO=0,

		TITLE,

		OPENING,

		MAIN,

		SAVE,
		LOAD,

		ENDING,

		END,

		NO
	}
	/* ========== ========== ==========
		ﾓｰﾄﾞ制御
	========== ========== ========== */
	static NEXT_MODE _NextMode = NEXT_MODE.LOGO;	// 次のﾓｰﾄﾞ
	public static NEXT_MODE NextMode{	// 次のﾓｰﾄﾞ
		get{return _NextMode;}
		set{_NextMode = value;}}

	/// <summary>
	/// Starts as NO, so PrevMode is NO after the first transition.
	/// </summary>
	static NEXT_MODE _CurMode = NEXT_MODE.NO;	// 現在のﾓｰﾄﾞ
	public static NEXT_MODE CurMode{	// 現在のﾓｰﾄﾞ
		get{return _CurMode;}
		private set {_CurMode = value;}}

	static NEXT_MODE _PrevMode = NEXT_MODE.NO;	// 前回のﾓｰﾄﾞ
	public static NEXT_MODE PrevMode{get{return _PrevMode;}
		private set{ _PrevMode = value; }
	}


	public static bool IsReturnToSaveLoad_NoLoad_B = false;
	public static float ﾃﾞﾊﾞｯｸﾞｽﾋﾟｰﾄﾞF = 1.0f;
	public static NEXT_MODE StartMode = NEXT_MODE.LOGO;

	static bool Isｹﾞｰﾑ起動時初期化済B = false;

	// シーン
	public static PackedScene LogoScene =null;
	public static PackedScene TitleScene=null;	
	public static PackedScene SaveLoadScene=null;
	public static PackedScene OpeningScene=null;
	public static PackedScene Main_SLGScene=null;
	public  static PackedScene EndingScene=null;

	public static void 初期化()
	{
		// A second call returns at once, so the scenes are loaded only once per run.
		if (Isｹﾞｰﾑ起動時初期化済B == true) 
		{
			return;
		}

		LogoScene = GD.Load<PackedScene>("res://Scene/Logo.tscn");
		TitleScene = GD.Load<PackedScene>("res://Scene/Title.tscn");
		OpeningScene = GD.Load<PackedScene>("res://Scene/Opening.tscn");
		SaveLoadScene = GD.Load<PackedScene>("res://Scene/SaveLoad.tscn");
		Main_SLGScene = GD.Load<PackedScene>("res://Scene/Main_SLG.tscn");
		EndingScene = GD.Load<PackedScene>("res://Scene/Ending.tscn");

		Isｹﾞｰﾑ起動時初期化済B = true;
	}

	//ここ以下ゲーム起動時に１回だけ処理したい。
	public static void 初期起動ﾓｰﾄﾞの反映() 
	{
		//ロゴを追加しない時
		_NextMode = StartMode;
	}

	//ﾓｰﾄﾞ移行後処理
	public static void ﾓｰﾄﾞ移行後処理()
	{
		//現在モードを前回モードにし、次回実行モードを現在モードにする
		PrevMode = CurMode;

		// PrevMode must be copied first, since this line overwrites CurMode.
		CurMode = NextMode;

		//次回は指定なしで動作
		NextMode = NEXT_MODE.NO;
	}

	public static void ﾃﾞﾊﾞｯｸﾞ用変数ｺﾝﾄﾛｰﾙ() 
	{
		// Requests MAIN as the next mode regardless of StartMode.
		NextMode = NEXT_MODE.MAIN;

		GG_Data.ﾌﾟﾚｲﾔｰ勢力I = -1;
		GG_Data.Cur勢力I = 0;

		// Loads the scenes here too. If they are already loaded, the guard makes this a no-op.
		初期化();

	}
}
