using Godot;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public partial class DdFunc : Node
{
	/// <summary>
	/// 基準ノードのY軸まわりで、対象ノードへ向くための角度を返す。
	/// </summary>
	public float GetRotateAngleY(Node3D base_node, Node3D tar_node)
	{
		// Projects the offset to the target onto the plane perpendicular to the base node's local
		// Y, so height difference does not affect the angle.
		var proj = GetProjected(tar_node.GlobalPosition - base_node.GlobalPosition, base_node.GlobalBasis.Y);
		proj += base_node.GlobalPosition;
		// Angle is measured from the base node's local +Z axis, giving an unsigned value in
		// radians from 0 to pi.
		float angle = GetAngleToTarget(base_node.GlobalPosition, proj, base_node.GlobalBasis.Z);
		// The sign comes from the target's local X: positive to the right, negative to the left.
		// Exactly ahead gives 0, exactly behind pi, and no horizontal offset at all 0.
		var local = base_node.ToLocal(tar_node.GlobalPosition);
		return local.X == 0 ? (local.Z < 0 ? (float)Math.PI : 0) : Math.Sign(local.X) * angle;
	}

	private Vector3 GetProjected(Vector3 pos_v, Vector3 normal_v)
	{
		normal_v = normal_v.Normalized();
		// After normalizing, normal_v.Dot(normal_v) is 1, so this is the component of pos_v along
		// the normal. A zero normal gives NaN here.
		var along = pos_v.Dot(normal_v) / normal_v.Dot(normal_v) * normal_v;
		return pos_v - along;
	}

	private float GetAngleToTarget(Vector3 base_pos, Vector3 tar_pos, Vector3 facing_dir)
	{
		var dir = base_pos.DirectionTo(tar_pos);
		facing_dir = facing_dir.Normalized();
		dir = dir.Normalized();
		// Clamping keeps float rounding from pushing the dot product just past 1 or -1, where Acos
		// would return NaN.
		return (float)Math.Acos(Math.Clamp(facing_dir.Dot(dir), -1.0, 1.0));
	}

	public partial class DdSR : IDisposable
	{
		//ファイル読み込み
		private string ﾊﾟｽS = "";
		public List<string> 読み込み区切りﾃﾞｰﾀLS; //区切ったリスト
		private string ﾃﾞｰﾀS = "";//使用しないと思われるが一応残しておいた。
		private List<string> 読み込みﾃﾞｰﾀLS = new List<string>();
		/// <summary>
		/// Starts at -1 so the first read with move 1 returns element 0.
		/// </summary>
		private int ﾃﾞｰﾀ位置I = -1;

		public DdSR(string file_name)
		{
			ﾊﾟｽS = Directory.GetCurrentDirectory() + "/" + file_name;
			// FileShare.ReadWrite lets the file be read while another handle still has it open for
			// writing. A missing file throws here.
			using var stream = new FileStream(ﾊﾟｽS, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			var sr = new StreamReader(stream);
			while (!sr.EndOfStream)
			{
				読み込みﾃﾞｰﾀLS.Add(sr.ReadLine());
			}

			// The split list is only built when the file has exactly one line. With zero or
			// several lines it stays null, and every Read call then throws.
			if (読み込みﾃﾞｰﾀLS.Count == 1)
			{
				var split_list = 読み込みﾃﾞｰﾀLS[0].Split(',').ToList();

				// DdSW ends every value with a comma, so a line like "3,abc," splits into a
				// trailing empty entry that is dropped here.
				if (split_list[^1] == "")
				{
					split_list.RemoveAt(split_list.Count - 1);
				}
				読み込み区切りﾃﾞｰﾀLS = split_list;
			}

		}
		public List<string> GetStringList()
		{
			return 読み込みﾃﾞｰﾀLS;
		}

		public List<List<string>> GetStringListFromCSV()
		{
			var str_ls = new List<List<string>>();
			for (int i = 0; i < 読み込みﾃﾞｰﾀLS.Count; i++)
			{
				// Rows keep their trailing empty entry, unlike the single-line list.
				var strp = 読み込みﾃﾞｰﾀLS[i].Split(',').ToList();
				str_ls.Add(strp);
			}

			return str_ls;
		}


		/// <summary>
		/// Moveは、配列の個数。Moveを0にしておけば同じ場所の情報で返す。
		/// Readﾎﾟｲﾝﾀが次の場所へ動く。
		/// </summary>
		/// <param name="move"></param>
		/// <returns></returns>
		public string ReadString(int move = 1)
		{
			// The position moves before the read, so move 0 re-reads the last value. Going past
			// either end throws.
			ﾃﾞｰﾀ位置I += move;
			return 読み込み区切りﾃﾞｰﾀLS[ﾃﾞｰﾀ位置I];
		}
		public int ReadInt(int move = 1)
		{
			ﾃﾞｰﾀ位置I += move;
			return int.Parse(読み込み区切りﾃﾞｰﾀLS[ﾃﾞｰﾀ位置I]);
		}
		public float ReadFloat(int move = 1)
		{
			ﾃﾞｰﾀ位置I += move;
			return float.Parse(読み込み区切りﾃﾞｰﾀLS[ﾃﾞｰﾀ位置I], System.Globalization.CultureInfo.InvariantCulture);
		}
		public bool ReadBool(int move = 1)
		{
			ﾃﾞｰﾀ位置I += move;
			// Only the exact text "1" is true; any other value reads as false.
			return (読み込み区切りﾃﾞｰﾀLS[ﾃﾞｰﾀ位置I] == "1");
		}
		public System.Drawing.Point ReadPoint(int move = 1)
		{
			ﾃﾞｰﾀ位置I += move;
			// The two values are split at the first '-' after the first character, so a negative
			// coordinate keeps its sign: "-3--5" reads as (-3, -5).
			var s = 読み込み区切りﾃﾞｰﾀLS[ﾃﾞｰﾀ位置I];
			var i = s.IndexOf('-', 1);
			return new System.Drawing.Point(int.Parse(s.Substring(0, i)), int.Parse(s.Substring(i + 1)));
		}

		public void End()
		{
			Dispose();
		}
		public void Dispose()
		{
		}


	}

	//void on off のセーブデータは、1と0

	/// <summary>
	/// ファイル書き込みを扱うクラスDirectory.GetCurrentDirectory()
	/// </summary>
	public partial class DdSW : IDisposable
	{
		//ファイル書き込み
		private System.IO.StreamWriter SW;
		private string ﾊﾟｽS = "";
		private string ﾃﾞｰﾀS = "";

		public DdSW(string file_name)
		{
			ﾊﾟｽS = Directory.GetCurrentDirectory() + "/" + file_name;
			SW = new System.IO.StreamWriter(ﾊﾟｽS);
		}


		/// <summary>
		/// 書き込みを行う。
		/// </summary>
		/// <param name="text"></param>
		public void Write(string text) {
			// Values are only held in memory; nothing reaches the file until End.
			ﾃﾞｰﾀS = ﾃﾞｰﾀS + text + ",";
		}
		public void Write(int data) {
			ﾃﾞｰﾀS = ﾃﾞｰﾀS + data.ToString() + ",";
		}
		public void Write(float data) {
			// The invariant culture always writes a point as the decimal separator, so a float stays
			// one comma-separated value under any culture.
			ﾃﾞｰﾀS = ﾃﾞｰﾀS + data.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
		}
		/// <summary>
		/// Trueならば1Falseならば0を書き込む。
		/// </summary>
		/// <param name="data"></param>
		public void Write(bool data) {
			ﾃﾞｰﾀS = ﾃﾞｰﾀS + (data ? "1" : "0") + ",";
		}
		/// <summary>
		/// Point型はInt型を二個使用し, 区切る文字"-"を間にいれ書き込む。
		/// </summary>
		/// <param name="po"></param>
		public void Write(System.Drawing.Point po) {
			ﾃﾞｰﾀS = ﾃﾞｰﾀS + po.X.ToString() +"-"+ po.Y.ToString() + ",";
		}

		public void End() {
			// Writes everything as a single line, which is the only shape DdSR splits.
			SW.WriteLine(ﾃﾞｰﾀS);
			SW.Close();

			Dispose();
		}

		public void Dispose() {
		}


	}
}


/// <summary>
/// 入力関連をを扱うクラス
/// </summary>
static public partial class DdInput //: NodeはStatic使用の場合は不要。
{

	// **** 定数宣言 ****

	// ========== 列挙型メンバ ==========

	/// <summary>
	/// キーの状態
	/// </summary>
	public enum KEY_STATUS {
		NORMAL = 0,
		ON,
	}

	/// <summary>
	/// キー種別
	/// </summary>
	public enum KEY {
		// **** システム系 ****
		ESC = 0,
		// **** エディタ系 ****
		A,
		B,
		C,
		D,
		V,
		X,
		Z,
		// **** 方向キー **** 
		RIGHT,
		LEFT,
		UP,
		DOWN,
	}

	public enum MOUSE_BUTTON {
		RIGHT = 0,
		LEFT = 1,
	}

	// 変数に格納するのは、その瞬間だけしかonにしない

	public static bool Isﾏｳｽ右ﾎﾞﾀﾝ_Pressing = false;
	public static bool Isﾏｳｽ左ﾎﾞﾀﾝ_Pressing = false;

	public static bool Isﾏｳｽ右ﾎﾞﾀﾝ_On = false;
	public static bool Isﾏｳｽ左ﾎﾞﾀﾝ_On = false;

	public static bool Isﾏｳｽ右ﾎﾞﾀﾝ_Release = false;
	public static bool Isﾏｳｽ左ﾎﾞﾀﾝ_Release = false;

	public static bool IsﾏｳｽWheel_UP = false;
	public static bool IsﾏｳｽWheel_DOWN = false;

	public static Vector2 ﾏｳｽ座標V2 = Vector2.Zero;
	public static Vector2 ﾏｳｽ移動量V2 = Vector2.Zero;



	// ========== 変数宣言 ==========

	public static List<KEY_STATUS> ｷｰStatus = new List<KEY_STATUS>();


	public static void Init()
	{
		//EnumのKey数に合わせて初期化
		int max = Enum.GetValues(typeof(KEY)).Length;

		//status
		ｷｰStatus = new List<KEY_STATUS>();

		// One status per KEY value, so IsKeyPressed can index by the enum's integer value.
		for (int i = 0; i < max; i++) {
			ｷｰStatus.Add(KEY_STATUS.NORMAL);
		}

		// Must run after the list is rebuilt, otherwise it clears the old list.
		変数ﾘｾｯﾄ();
		Isﾏｳｽ右ﾎﾞﾀﾝ_Pressing = false;
		Isﾏｳｽ左ﾎﾞﾀﾝ_Pressing = false;

		Isﾏｳｽ右ﾎﾞﾀﾝ_On = false;
		Isﾏｳｽ左ﾎﾞﾀﾝ_On = false;

		Isﾏｳｽ右ﾎﾞﾀﾝ_Release = false;
		Isﾏｳｽ左ﾎﾞﾀﾝ_Release = false;

		IsﾏｳｽWheel_UP = false;
		IsﾏｳｽWheel_DOWN = false;

	}

	public static void 変数ﾘｾｯﾄ() {
		for (int i = 0; i < ｷｰStatus.Count; i++) {
			ｷｰStatus[i] = KEY_STATUS.NORMAL;
		}

		IsﾏｳｽWheel_UP = false;
		IsﾏｳｽWheel_DOWN = false;
	}

	/// <summary>
	/// ボタンが押されているか(マウス)
	/// </summary>
	public static bool IsPressMouseButton(MOUSE_BUTTON button) {

		if (button == MOUSE_BUTTON.RIGHT) {
			if (Input.IsMouseButtonPressed(MouseButton.Right)) {
				return true;
			}
		} else if (button == MOUSE_BUTTON.LEFT) {
			if (Input.IsMouseButtonPressed(MouseButton.Left)) {
				return true;
			}
		}
		return false;
	}


	/// <summary>
	/// ボタンが押されているか
	/// </summary>
	/// <param name="key"> リスニングするキー列挙型</param>
	/// <returns> 押されてるか押されていないか </returns>
	public static bool IsKeyPressed(KEY key) {

		// Throws if Init has not been called, since the list starts empty.
		if (ｷｰStatus[(int)key] == KEY_STATUS.ON) {
			return true;
		}

		return false;

	}




}
