/*
 * Drives a save/load screen over twelve slot buttons, sharing game state through the static
 * ModeCtrl and GG_Data. _Ready links the buttons, shows the save or load backdrop for
 * ModeCtrl.CurMode, and fills each slot whose file save/N.data exists. _Process fades a white
 * overlay out, waits for a right-click or a slot click, then fades back to white and changes
 * scene. Save writes GG_Data in a fixed order through DdSW, and Load reads the same order back
 * through DdSR, so the two must always change together.
 */
using Godot;
using System;
using System.Collections.Generic;
using System.IO;

public partial class SaveLoad : Control
{
	//変数
	private float ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF = 1f;


	//列挙型
	public enum STATUS
	{
		FADE_IN,
		NORMAL,
		FADE_OUT
	}
	/// <summary>
	/// Starts in FADE_IN with the overlay alpha at 1, so the screen opens fully white and clears.
	/// </summary>
	private STATUS CurStatus = STATUS.FADE_IN;


	//Texture
	private Sprite2D BackTex_Save;
	private Sprite2D BackTex_Load;
	private Sprite2D BackTex_表示中;
	private Sprite2D WhiteTex;

	//ボタン
	private List<SaveLoadButton> ﾃﾞｰﾀﾎﾞﾀﾝL;


	private SaveLoadButton TestButton;
	private Sprite2D NowLoadingTex;

	//＊＊＊ｶﾝｽﾀﾏｲｽﾞ＊＊＊

	public override void _Ready()
	{
		ModeCtrl.ﾓｰﾄﾞ移行後処理();
		WhiteTex = GetNode<Sprite2D>("WhiteTex");
		BackTex_Save = GetNode<Sprite2D>("BackTex_Save");
		BackTex_Load = GetNode<Sprite2D>("BackTex_Load");
		NowLoadingTex = GetNode<Sprite2D>("NowLoadingTex");

		//ﾎﾞﾀﾝの初期化
		ﾃﾞｰﾀﾎﾞﾀﾝL = new List<SaveLoadButton>();
		// Children must be named SaveLoadButton_0 to SaveLoadButton_11; a button's list index is
		// its slot number, the datanum used in save/N.data.
		for (int iL = 0; iL < 12; iL++)
		{
			SaveLoadButton button = GetNode<SaveLoadButton>("SaveLoadButton_" + iL);
			button.初期化(this);
			ﾃﾞｰﾀﾎﾞﾀﾝL.Add(button);
		}

		//モード依存初期化
		switch (ModeCtrl.CurMode)
		{
			// Only the backdrop for the current mode stays visible; any other mode leaves both
			// shown.
			case ModeCtrl.NEXT_MODE.SAVE:
				BackTex_Load.Visible = false;
				BackTex_表示中 = BackTex_Save;
				break;
			case ModeCtrl.NEXT_MODE.LOAD:
				BackTex_Save.Visible = false;
				BackTex_表示中 = BackTex_Load;
				break;
			default:
				break;
		}

		//ｾｰﾌﾞﾃﾞｰﾀの読み込み
		for (int iL = 0; iL < ﾃﾞｰﾀﾎﾞﾀﾝL.Count; iL++)
		{
			// A relative path, for example slot 3 gives "save/3.data"; slots with no file keep the
			// button's default visibility.
			string stfilepath = "save/" + iL + ".data";
			if (File.Exists(stfilepath))
			{
				ﾃﾞｰﾀﾎﾞﾀﾝL[iL].Visible = true;
				ﾃﾞｰﾀﾎﾞﾀﾝL[iL].ﾃﾞｰﾀ反映(stfilepath);
			}
		}

		base._Ready();
	}

	public override void _Process(double delta)
	{
		switch (CurStatus)
		{
			case STATUS.FADE_IN:
				// Alpha falls by delta times speed times 1.5 each frame; at speed 1 the fade takes
				// about 0.67 seconds before clamping to 0.
				ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF -= (float)delta * ModeCtrl.ﾃﾞﾊﾞｯｸﾞｽﾋﾟｰﾄﾞF * 1.5f;
				if (ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF < 0f)
				{
					ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF = 0;
					CurStatus = STATUS.NORMAL;
				}
				WhiteTex.Modulate = new Color(1, 1, 1, ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF);
				break;
			case STATUS.NORMAL:
				// Polled only in NORMAL, so a right-click during either fade is ignored.
				if (DdInput.Isﾏｳｽ右ﾎﾞﾀﾝ_Pressing)
				{
					//メイン画面から来ていたら
					if (ModeCtrl.PrevMode == ModeCtrl.NEXT_MODE.MAIN)
					{
						Sound.Instance.Play(Sound.SOUND_TYPE.CANCEL);
						CurStatus = STATUS.FADE_OUT;
						// PrevMode is MAIN here, so the fade-out goes back to the main scene
						// through the loading image.
						ModeCtrl.NextMode = ModeCtrl.PrevMode;
						ModeCtrl.IsReturnToSaveLoad_NoLoad_B = true;
					}
					//それ以外ならタイトルへ
					else
					{
						Sound.Instance.Play(Sound.SOUND_TYPE.CANCEL);
						CurStatus = STATUS.FADE_OUT;
						ModeCtrl.NextMode = ModeCtrl.NEXT_MODE.TITLE;
					}
				}
				break;
			case STATUS.FADE_OUT:
				ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF += (float)delta * ModeCtrl.ﾃﾞﾊﾞｯｸﾞｽﾋﾟｰﾄﾞF * 1.5f;
				if (ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF > 1f)
				{
					// At speed 1 alpha resets to 1 and exceeds 1 again next frame, so this block
					// runs on each frame until the scene changes; only TITLE and MAIN change scene
					// here.
					ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF = 1f * ModeCtrl.ﾃﾞﾊﾞｯｸﾞｽﾋﾟｰﾄﾞF;
					switch (ModeCtrl.NextMode)
					{
						case ModeCtrl.NEXT_MODE.TITLE:
							GetTree().ChangeSceneToPacked(ModeCtrl.TitleScene);
							break;
						case ModeCtrl.NEXT_MODE.MAIN:
							// The first pass only shows NowLoadingTex and the next pass changes
							// scene, so the loading image is drawn for at least one frame.
							if (!NowLoadingTex.Visible)
							{
								NowLoadingTex.Visible = true;
							}
							else
							{
								GetTree().ChangeSceneToPacked(ModeCtrl.Main_SLGScene);
							}
							break;
					}
				}
				WhiteTex.Modulate = new Color(1, 1, 1, ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF);
				break;
			default:
				break;
		}

		base._Process(delta);
	}

	/// <summary>
	/// In SAVE mode the file is written and the slot refreshed at once; in LOAD mode a missing file
	/// returns without fading.
	/// </summary>
	public void ﾃﾞｰﾀﾎﾞﾀﾝｸﾘｯｸ処理_Signal(int datanum)
	{
		Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);
		if (ModeCtrl.CurMode == ModeCtrl.NEXT_MODE.SAVE)
		{
			string stfilename = this.Save(datanum);
			ﾃﾞｰﾀﾎﾞﾀﾝL[datanum].ﾃﾞｰﾀ反映(stfilename);
		}
		else if (ModeCtrl.CurMode == ModeCtrl.NEXT_MODE.LOAD)
		{
			if (!this.Load(datanum))
			{
				return;
			}
			CurStatus = STATUS.FADE_OUT;
			ModeCtrl.NextMode = ModeCtrl.NEXT_MODE.MAIN;

			// Disabling every slot keeps a second click from starting another load during the
			// fade-out.
			ﾎﾞﾀﾝ有効化(false);
		}
	}

	public void ﾎﾞﾀﾝ有効化(bool is_enable)
	{
		foreach (SaveLoadButton button in ﾃﾞｰﾀﾎﾞﾀﾝL)
		{
			button.ﾎﾞﾀﾝ有効化(is_enable);
		}
	}

	public string Save(int datanum)
	{
		//ｾｰﾌﾞ
		string stfilename = "save/" + datanum + ".data";

		// The Write calls below are the file format: Load must read the same fields, types and
		// order.
		DdFunc.DdSW sw = new DdFunc.DdSW(stfilename);

		//日時
		DateTime now = System.DateTime.Now;
		// The hour is not zero-padded; the minute is, so 9:05 is written as "9:05".
		string stsavetime = now.ToString("yyyy/MM/dd ") + now.Hour + ":" + now.Minute.ToString("00");
		sw.Write(stsavetime);

		//先行情報
		sw.Write(GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].名前S);
		sw.Write(GG_Data.ｼﾅﾘｵ番号I);
		sw.Write((int)GG_Data.ｸﾘｱ条件);
		sw.Write((int)GG_Data.ｹﾞｰﾑ難易度);
		sw.Write(GG_Data.ﾌﾟﾚｲﾔｰ勢力I);
		sw.Write(GG_Data.Is内政ﾎﾞﾀﾝ有効B);
		sw.Write(GG_Data.IsﾎﾞﾀﾝEnable_動員);
		sw.Write(GG_Data.IsﾎﾞﾀﾝEnable_増兵);
		sw.Write(GG_Data.ｶﾒﾗ座標V2.X);
		sw.Write(GG_Data.ｶﾒﾗ座標V2.Y);

		//支配勢力情報L
		sw.Write("Point");
		sw.Write(GG_Data.支配勢力情報LLI.Count);
		// Only the first row's length is written, and Load reads rows times that count; 3 rows of
		// 4 write 3, 4, then 12 values row by row.
		sw.Write(GG_Data.支配勢力情報LLI[0].Count);
		for (int iL = 0; iL < GG_Data.支配勢力情報LLI.Count; iL++)
		{
			for (int iD = 0; iD < GG_Data.支配勢力情報LLI[iL].Count; iD++)
			{
				sw.Write(GG_Data.支配勢力情報LLI[iL][iD]);
			}
		}


		//勢力情報L
		sw.Write("Seiryoku");
		sw.Write(GG_Data.勢力L.Count);
		for (int iL = 0; iL < GG_Data.勢力L.Count; iL++)
		{
			SeiryokuData cur勢力 = GG_Data.勢力L[iL];
			// Each faction writes its own index first, and Load uses it to address 勢力L.
			sw.Write(iL);
			sw.Write((int)cur勢力.内政);
			sw.Write(cur勢力.内政実行ﾀｰﾝI);
			sw.Write(cur勢力.内政ﾚﾍﾞﾙI);
			sw.Write(cur勢力.資金I);
			sw.Write(cur勢力.物資I);
			sw.Write(cur勢力.戦意I);
			sw.Write(cur勢力.撃破勢力数I);
			// One count serves both queues: the level list follows with no count of its own, so
			// both lists must be the same length.
			sw.Write(cur勢力.内政待機ﾀｰﾝLI.Count);
			for (int iD = 0; iD < cur勢力.内政待機ﾀｰﾝLI.Count; iD++)
			{
				sw.Write(cur勢力.内政待機ﾀｰﾝLI[iD]);
			}
			for (int iD = 0; iD < cur勢力.内政待機ﾚﾍﾞﾙLI.Count; iD++)
			{
				sw.Write(cur勢力.内政待機ﾚﾍﾞﾙLI[iD]);
			}
			sw.Write(cur勢力.ﾕﾆｯﾄL.Count);
			for (int iD = 0; iD < cur勢力.ﾕﾆｯﾄL.Count; iD++)
			{
				SaveUnit(sw, cur勢力.ﾕﾆｯﾄL[iD], iD);
			}
		}

		sw.End();


		return stfilename;
	}
	/// <summary>
	/// Writes a "unit"+num tag then eight fields; LoadUnit skips the tag without checking it, so
	/// only the field order matters.
	/// </summary>
	public void SaveUnit(DdFunc.DdSW sw, UnitData unit, int num)
	{
		//UnitDataの書き込み
		sw.Write("unit" + num);

		sw.Write(unit.MaxHP_I);
		sw.Write(unit.HP_I);
		sw.Write(unit.戦意F);
		sw.Write((int)unit.ﾕﾆｯﾄType);
		sw.Write((int)unit.ﾕﾆｯﾄ向き);
		sw.Write((int)unit.ﾕﾆｯﾄｽｷﾙ);
		sw.Write(unit.ﾕﾆｯﾄ座標P);
		sw.Write(unit.Is未行動B);


	}

	/// <summary>
	/// Returns false only for a missing file; a wrong section tag raises an OS.Alert and reading
	/// goes on.
	/// </summary>
	public bool Load(int datanum)
	{
		//ｾｰﾌﾞﾌｧｲﾙの読み込む
		string stfilepath = "save/" + datanum + ".data";
		if (!File.Exists(stfilepath))
		{
			return false;
		}
		DdFunc.DdSR sr = new DdFunc.DdSR(stfilepath);

		sr.ReadString();//日時
		sr.ReadString();//主の名前
		GG_Data.ｼﾅﾘｵ番号I = sr.ReadInt();
		GG_Data.ｸﾘｱ条件 = (GG_Data.CLEAR_CONDITION)sr.ReadInt();
		GG_Data.ｹﾞｰﾑ難易度 = (GG_Data.GAME_LEVEL)sr.ReadInt();
		GG_Data.ﾌﾟﾚｲﾔｰ勢力I = sr.ReadInt();
		// The acting faction restarts at the player's faction.
		GG_Data.Cur勢力I = GG_Data.ﾌﾟﾚｲﾔｰ勢力I;
		GG_Data.Is内政ﾎﾞﾀﾝ有効B = sr.ReadBool();
		GG_Data.IsﾎﾞﾀﾝEnable_動員 = sr.ReadBool();
		GG_Data.IsﾎﾞﾀﾝEnable_増兵 = sr.ReadBool();
		GG_Data.ｶﾒﾗ座標V2.X = sr.ReadFloat();
		GG_Data.ｶﾒﾗ座標V2.Y = sr.ReadFloat();

		//支配勢力情報LL.
		if (sr.ReadString() != "Point")
		{
			OS.Alert("Point宣言がありません。", "Alert!");
		}
		int 行数I = sr.ReadInt();
		int 列数I = sr.ReadInt();
		// The grid is built only when null; an existing grid keeps its size and must hold at least
		// 行数I rows of 列数I columns.
		if (GG_Data.支配勢力情報LLI == null)
		{
			GG_Data.支配勢力情報LLI = new List<List<int>>();
			for (int iD = 0; iD < 行数I; iD++)
			{
				GG_Data.支配勢力情報LLI.Add(new List<int>());
				for (int iL = 0; iL < 列数I; iL++)
				{
					GG_Data.支配勢力情報LLI[iD].Add(0);
				}
			}
		}
		for (int iD = 0; iD < 行数I; iD++)
		{
			for (int iL = 0; iL < 列数I; iL++)
			{
				GG_Data.支配勢力情報LLI[iD][iL] = sr.ReadInt();
			}
		}

		//勢力情報L
		if (sr.ReadString() != "Seiryoku")
		{
			OS.Alert("Seiryoku宣言がありません。", "Alert!");
		}
		int 勢力数I = sr.ReadInt();

		// Faction data and start units are reset first, so factions not named in the file keep
		// their start state.
		GG_Data.勢力情報の初期化();
		GG_Data.初期ﾕﾆｯﾄﾃﾞｰﾀのｾｯﾄ();

		for (int iL = 0; iL < 勢力数I; iL++)
		{
			int 勢力番号I = sr.ReadInt();
			GG_Data.勢力L[勢力番号I].内政 = (SeiryokuData.NAISEI)sr.ReadInt();
			GG_Data.勢力L[勢力番号I].内政実行ﾀｰﾝI = sr.ReadInt();
			GG_Data.勢力L[勢力番号I].内政ﾚﾍﾞﾙI = sr.ReadInt();
			GG_Data.勢力L[勢力番号I].資金I = sr.ReadInt();
			GG_Data.勢力L[勢力番号I].物資I = sr.ReadInt();
			GG_Data.勢力L[勢力番号I].戦意I = sr.ReadInt();
			GG_Data.勢力L[勢力番号I].撃破勢力数I = sr.ReadInt();
			int 内政待機数I = sr.ReadInt();
			// Cleared before filling, so the queues hold only the saved values.
			GG_Data.勢力L[勢力番号I].内政待機ﾀｰﾝLI.Clear();
			for (int iD = 0; iD < 内政待機数I; iD++)
			{
				GG_Data.勢力L[勢力番号I].内政待機ﾀｰﾝLI.Add(sr.ReadInt());
			}
			GG_Data.勢力L[勢力番号I].内政待機ﾚﾍﾞﾙLI.Clear();
			for (int iD = 0; iD < 内政待機数I; iD++)
			{
				GG_Data.勢力L[勢力番号I].内政待機ﾚﾍﾞﾙLI.Add(sr.ReadInt());
			}
			int ﾕﾆｯﾄ数I = sr.ReadInt();
			int 不足数I;
			// A positive shortfall adds units, from the start templates in the order play added them;
			// if the list is longer, the start units past the saved count are removed, so the list
			// holds exactly the saved units.
			if ((不足数I = ﾕﾆｯﾄ数I - GG_Data.勢力L[勢力番号I].ﾕﾆｯﾄL.Count) != 0)
			{
				// For example, 5 saved against 3 present gives 2 and two ﾕﾆｯﾄ追加 calls; 2 against 4
				// gives -2, this loop is skipped and RemoveRange(2, 2) runs.
				for (int iD = 0; iD < 不足数I; iD++)
				{
					GG_Data.勢力L[勢力番号I].ﾕﾆｯﾄ追加();
				}
				if (不足数I < 0)
				{
					GG_Data.勢力L[勢力番号I].ﾕﾆｯﾄL.RemoveRange(ﾕﾆｯﾄ数I, -不足数I);
				}
			}
			for (int iD = 0; iD < ﾕﾆｯﾄ数I; iD++)
			{
				// Saved values are written onto the existing UnitData objects rather than
				// replacing them in the list.
				LoadUnit(sr, GG_Data.勢力L[勢力番号I].ﾕﾆｯﾄL[iD]);
			}

		}

		sr.End();

		return true;
	}
	public void LoadUnit(DdFunc.DdSR sr, UnitData unit)
	{
		//UnitDataの読み込み
		sr.ReadString();
		unit.MaxHP_I = sr.ReadInt();
		unit.HP_I = sr.ReadInt();
		unit.戦意F = sr.ReadFloat();
		unit.ﾕﾆｯﾄType = (UnitData.UNIT_TYPE)sr.ReadInt();
		unit.ﾕﾆｯﾄ向き = (UnitSet.DIRECTION)sr.ReadInt();
		unit.ﾕﾆｯﾄｽｷﾙ = (UnitData.SKILL)sr.ReadInt();
		unit.ﾕﾆｯﾄ座標P = sr.ReadPoint();
		unit.Is未行動B = sr.ReadBool();
	}
}
