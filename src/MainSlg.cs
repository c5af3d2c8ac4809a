/*
 * Runs a turn-based strategy map: _Ready builds a 41 × 46 grid of tile nodes and restores state
 * kept in GG_Data, and _Process each frame fades, ray-casts the mouse onto a tile, recolours the
 * grid and lets the player place, move or attack with one held unit. Ownership sits in
 * GG_Data.支配勢力情報LLI and units in GG_Data.勢力L, which moves, captures and fights read and rewrite. A
 * fight is computed into GG_Data.戦闘結果, its effects play over several frames, then 戦闘結果の反映 applies
 * it. While CurStatus is ENEMY_TURN, 敵ﾀｰﾝ処理 steps through the CPU factions, resolving their
 * actions at once except those reaching player land, which ScreenMove plays out across calls.
 */
using System.Collections.Generic;
using Godot;
using System.Drawing;

public partial class MainSlg : Node3D
{
	/// <summary>
	/// Phase read by 敵ﾀｰﾝ処理: the MOVE_SCREEN and AFTER_SCREEN_MOVE values track a ScreenMove across
	/// calls, and the GAME_OVER and GAME_CLEAR window values stop all other enemy-turn work until
	/// the message allows a mode change. NOT_SLG is value 0, so it is the default until the fade-in
	/// ends and sets PLAYER_TURN.
	/// </summary>
	public enum SLG_STATUS
	{
		NOT_SLG,
		PLAYER_TURN,
		ENEMY_TURN,
		ENEMY_TURN_MOVE_SCREEN,
		ENEMY_TURN_UNITOMOVE_AFTER_SCREEN_MOVE,
		ENEMY_TURN_ATTACK_AFTER_SCREEN_MOVE,
		ENEMY_TURN_ATTACK,
		GAME_CLEAR_WINDOW,
		GAME_OVER_WINDOW,
		UNIT_ADD_WINDOW
	}

	/// <summary>
	/// Frame-level state read by _Process, ﾏｯﾌﾟ処理 and ﾕﾆｯﾄｾｯﾄ中の処理. FADE_IN is value 0, so a new
	/// scene starts in it. One player attack runs ATTACK_START, ATTACK_MY_EFFECT, ATTACK_EMEMY,
	/// ATTACK_EMEY_EFFECT in that order before returning to NORMAL.
	/// </summary>
	public enum STATUS
	{
		FADE_IN,
		SELECT_SEIRYOKU,
		NORMAL,
		FADE_OUT,
		ENEMY_TURN,
		UNIT_SETTING,
		UNIT_MOVE,
		ATTACK_START,
		ATTACK_MY_EFFECT,
		ATTACK_EMEMY,
		ATTACK_EMEY_EFFECT


	}

	/// <summary>
	/// Tile under the mouse as (x, z) grid indices; reset to (-1, -1) at the start of every ﾏｯﾌﾟ処理
	/// call and set again only when the ray hits inside the grid bounds.
	/// </summary>
	public Point ｶｰｿﾙ中ﾀｲﾙ番号P = Point.Empty;
	/// <summary>
	/// Tile the held unit came from while moving or attacking; reset to (-1, -1) after a move,
	/// attack or cancel. The UNIT_MOVE range check in 選択可能ﾎﾟｲﾝﾄ判定 measures from here.
	/// </summary>
	public Point 選択中ﾀｲﾙ番号P = Point.Empty;
	/// <summary>
	/// Index into the player faction's ﾕﾆｯﾄL of the unit being moved, or -1; 選択可能ﾎﾟｲﾝﾄ判定 skips this
	/// index so the mover does not block its own tile.
	/// </summary>
	public int 選択中ﾕﾆｯﾄ番号I = -1;
	/// <summary>
	/// Alpha of WhiteTex: falls from 1 to 0 at 1 per second in FADE_IN and rises back to 1 at 2 per
	/// second in FADE_OUT, so the fade-in lasts about 1 s and the fade-out 0.5 s.
	/// </summary>
	private float ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF = 1f;
	/// <summary>
	/// Seconds since the player's attack effect was spawned; the target's counter starts once this
	/// reaches 0.1.
	/// </summary>
	private float 攻撃ﾀｲﾏｰF;
	public bool Is勢力選択中B;
	/// <summary>
	/// Keeps the target's counter animation in ATTACK_MY_EFFECT to a single start; set back to
	/// false when a new player attack begins.
	/// </summary>
	private bool Is敵攻撃中B;
	public STATUS _CurStatus;
	public SLG_STATUS CurSLG_Status;
	/// <summary>
	/// Compared with 2 to decide that both the attack effect and the counter effect are done; set
	/// to 0 before each fight's first effect is spawned.
	/// </summary>
	public int ｴﾌｪｸﾄ終了数I;
	/// <summary>
	/// True when the current CPU faction acted on the last pass, so the next 敵ﾀｰﾝ処理 call plans
	/// again for the same faction instead of moving Cur勢力I on.
	/// </summary>
	private bool Is勢力ﾀｰﾝ継続B;
	/// <summary>
	/// Limits 敵勢力の動員処理 to once per CPU faction turn; cleared whenever Cur勢力I advances.
	/// </summary>
	private bool Is動員処理済B_敵勢力;
	/// <summary>
	/// World point where the mouse ray hit, or Vector3.Zero when it hit nothing or the cursor is
	/// over the interface; the held unit is hidden while it is Zero.
	/// </summary>
	private Vector3 ｶｰｿﾙ判定座標V3 = Vector3.Zero;
	/// <summary>
	/// Created by 敵ﾀｰﾝ処理 for each animated CPU move or attack and driven by the status switch at
	/// the top of that method until the action finishes.
	/// </summary>
	private ScreenMove ｽｸﾘｰﾝ移動Ctrl;

	/// <summary>
	/// Pulses between 0 and 1 at 2 per second each way, so one full up-and-down cycle takes 1 s;
	/// Isﾀｲﾙ色上昇中B flips at each end.
	/// </summary>
	public float ﾀｲﾙ色変化度合F;
	public bool Isﾀｲﾙ色上昇中B;
	/// <summary>
	/// Counts the first 0.7 s of FADE_IN, during which _Process returns early with WhiteTex shown
	/// and nothing else runs.
	/// </summary>
	private float FirstTimer;
	private Camera3D Camera;
	private Node3D ﾏｯﾌﾟObj;
	private Tile ﾀｲﾙﾍﾞｰｽObj;
	/// <summary>
	/// Tile nodes indexed [x][z], the same layout as GG_Data.支配勢力情報LLI, so one index pair addresses
	/// both a tile node and its owner.
	/// </summary>
	private List<List<Tile>> ﾀｲﾙﾘｽﾄLL;
	private PackedScene TileScene_Base;

	private FirstSelectInterface 勢力選択ｲﾝﾀｰﾌｪｲｽ;
	private Area3D 判定ｴﾘｱ;
	private MeshInstance3D ﾀｲﾙ;
	public Interface ﾒｲﾝInterface;
	public OptionWindow ｵﾌﾟｼｮﾝWindow;

	public Node3D ﾕﾆｯﾄ土台_Base;
	public Node3D ﾕﾆｯﾄ土台_Forset;
	public PackedScene UnitScene_Base_歩兵;
	public PackedScene UnitScene_Base_弓使い2;
	public PackedScene UnitScene_Base_弓使い;
	public PackedScene UnitScene_Base_魔術師;
	public PackedScene EffectCtrl_Base;
	public PackedScene 歩兵攻撃ｴﾌｪｸﾄ_Base;
	/// <summary>
	/// The unit node the player is holding: a new node during UNIT_SETTING, or a placed unit's node
	/// during UNIT_MOVE and an attack. While it is non-null _Process drags it to the cursor and
	/// ﾕﾆｯﾄ再選択処理 does nothing.
	/// </summary>
	public UnitSet ﾕﾆｯﾄｾｯﾄ_ForSet;
	/// <summary>
	/// Effect nodes spawned for the fight in progress; cleared once both effects have finished.
	/// </summary>
	public List<EffectController> 攻撃ｴﾌｪｸﾄL;
	public MessageWindow ﾒｯｾｰｼﾞWindow;
	public NaiseiWindow 内政Window;
	private Sprite2D WhiteTex;
	private Sprite2D NowLoadingTex;

	public STATUS CurStatus
	{
		get => _CurStatus;
		set
		{
			if (_CurStatus == STATUS.ENEMY_TURN)
			{
			}

			_CurStatus = value;
		}
	}

	/// <summary>
	/// Setup order matters: GG_Data.初期化 runs before GG_Data is read, ﾒｲﾝInterface.初期化 before its
	/// buttons are touched, and GG_Data.MainSlg_Ref is set before units are restored so code that
	/// reaches this node through GG_Data, as ScreenMove does, finds it.
	/// </summary>
	public override void _Ready()
	{
		ModeCtrl.ﾓｰﾄﾞ移行後処理();

		// Coming back from the load or save screen means GG_Data already holds a game, so the
		// scenario setup below is skipped and the interface and units are rebuilt from the stored
		// state.
		bool is_load = false;
		if (ModeCtrl.PrevMode == ModeCtrl.NEXT_MODE.LOAD || ModeCtrl.PrevMode == ModeCtrl.NEXT_MODE.SAVE)
		{
			is_load = true;
		}

		GG_Data.初期化(is_load);
		勢力選択ｲﾝﾀｰﾌｪｲｽ = GetNode<FirstSelectInterface>("FirstSelectInterface");
		if (ModeCtrl.PrevMode == ModeCtrl.NEXT_MODE.OPENING)
		{
			勢力選択ｲﾝﾀｰﾌｪｲｽ.勢力選択ﾓｰﾄﾞ開始(true);
		}
		else
		{
			勢力選択ｲﾝﾀｰﾌｪｲｽ.勢力選択ﾓｰﾄﾞ開始();
		}

		Camera = GetNode<Camera3D>("Camera");
		ﾏｯﾌﾟObj = GetNode<Node3D>("Map");
		判定ｴﾘｱ = GetNode<Area3D>("Area3D");
		ﾒｲﾝInterface = GetNode<Interface>("Interface");
		ﾒｲﾝInterface.初期化(this);
		if (is_load)
		{
			ﾒｲﾝInterface.内政ﾎﾞﾀﾝの有効化(GG_Data.Is内政ﾎﾞﾀﾝ有効B);
		}
		else
		{
			GG_Data.ｼﾅﾘｵ変更();
		}

		// Fills each faction's 支配拠点PL from the ownership grid before anything reads it.
		支配拠点数の計算();

		ｵﾌﾟｼｮﾝWindow = GetNode<OptionWindow>("OptionWindow");

		ﾀｲﾙﾍﾞｰｽObj = GetNode<Tile>("タイルBase");
		TileScene_Base = GD.Load<PackedScene>("res://Scene/SLG関連/Tile.tscn");
		GD.Load<PackedScene>("");
		ﾀｲﾙ = GetNode<MeshInstance3D>("タイル");
		UnitScene_Base_歩兵 = GD.Load<PackedScene>("res://Scene/SLG関連/Unit_Set_歩兵.tscn");
		UnitScene_Base_弓使い2 = GD.Load<PackedScene>("res://Scene/SLG関連/Unit_Set_弓使い2.tscn");
		UnitScene_Base_弓使い = GD.Load<PackedScene>("res://Scene/SLG関連/Unit_Set_弓使い.tscn");
		UnitScene_Base_魔術師 = GD.Load<PackedScene>("res://Scene/SLG関連/Unit_Set_魔術師.tscn");
		EffectCtrl_Base = GD.Load<PackedScene>("res://Scene/3D Object/EffectController.tscn");
		歩兵攻撃ｴﾌｪｸﾄ_Base = GD.Load<PackedScene>("res://Scene/3D Object/歩兵_Slash2.tscn");
		攻撃ｴﾌｪｸﾄL = new List<EffectController>();
		WhiteTex = GetNode<Sprite2D>("WhiteTex");
		NowLoadingTex = GetNode<Sprite2D>("NowLoadingTex");
		ﾒｯｾｰｼﾞWindow = GetNode<MessageWindow>("MessageWindow");
		内政Window = GetNode<NaiseiWindow>("NaiseiWindow");
		// Hands the interface's phase-end button handler to the 内政 window, so ending the turn from
		// that window runs the same code as the button.
		内政Window.ﾀｰﾝ終了関数のｾｯﾄ(ﾒｲﾝInterface.ﾌｪｲｽﾞ終了ﾎﾞﾀﾝ_Pressed);
		// When the selection interface is not in NOT_SELECT_MODE the player still has to pick a
		// faction, and the main music waits for 勢力選択からﾒｲﾝﾓｰﾄﾞへの移行処理.
		if (勢力選択ｲﾝﾀｰﾌｪｲｽ.CurStatus == FirstSelectInterface.STATUS.NOT_SELECT_MODE)
		{
			Sound.Instance.MusicPlay(Sound.MUSIC_TYPE.MAIN);
			Is勢力選択中B = false;
		}
		else
		{
			Is勢力選択中B = true;
		}

		ﾒｲﾝInterface.ﾓｰﾄﾞｾｯﾄ(Is勢力選択中B);
		ﾒｲﾝInterface.ﾀｰﾝ最初のﾎﾞﾀﾝ有効無効化処理(true);
		ﾀｲﾙﾘｽﾄLL = new List<List<Tile>>();
		// Builds 41 × 46 = 1886 tile nodes. Tile (x, z) is centred at the origin plus 0.782 per
		// index, e.g. tile (2, 0) at X = -16.954 + 1.564 = -15.39, the same X and Z that
		// ﾕﾆｯﾄｾｯﾄ座標取得 gives for units.
		for (var x = 0; x < TILE_CONST.TILE_X_NUM; x++)
		{
			ﾀｲﾙﾘｽﾄLL.Add(new List<Tile>());
			for (var z = 0; z < TILE_CONST.TILE_Z_NUM; z++)
			{
				var t = (Tile)TileScene_Base.Instantiate();

				t.SetPosition(-16.954f + TILE_CONST.TILE_SIZE * x, 0.588f, -17.429f + TILE_CONST.TILE_SIZE * z);
				ﾀｲﾙﾘｽﾄLL[x].Add(t);
				AddChild(t);
			}
		}

		ﾕﾆｯﾄ土台_Base = GetNode<Node3D>("ﾕﾆｯﾄ土台_自勢力");
		GG_Data.MainSlg_Ref = this;

		if (is_load)
		{
			// Units are recreated only after the tile grid exists and MainSlg_Ref is set; the
			// camera then returns to the position stored from _Process.
			ﾛｰﾄﾞ後のﾕﾆｯﾄｾｯﾄ();
			ｶﾒﾗ座標のｾｯﾄ();
		}

		if (ModeCtrl.IsReturnToSaveLoad_NoLoad_B)
		{
			ModeCtrl.IsReturnToSaveLoad_NoLoad_B = false;
		}

		ﾒｲﾝInterface.ﾕﾆｯﾄﾎﾞﾀﾝ初期化();
	}

	public override void _Process(double delta)
	{
		// The camera view is kept in GG_Data so that a save writes it and a load restores it.
		GG_Data.ｶﾒﾗ座標V2 = new Vector2(Camera.Position.X, Camera.Position.Z);
		// For the first 0.7 s only this timer runs; at 0.7 it is clamped, so this block is skipped
		// from then on, and NowLoadingTex is hidden.
		if (CurStatus == STATUS.FADE_IN && FirstTimer < 0.7f)
		{
			FirstTimer += (float)delta;
			if (FirstTimer >= 0.7f)
			{
				FirstTimer = 0.7f;
				NowLoadingTex.Visible = false;
			}

			WhiteTex.Visible = true;

			return;
		}

		if (Isﾀｲﾙ色上昇中B)
		{
			ﾀｲﾙ色変化度合F += (float)delta * 2f;
			if (ﾀｲﾙ色変化度合F >= 1f)
			{
				ﾀｲﾙ色変化度合F = 1f;
				Isﾀｲﾙ色上昇中B = false;
			}
		}
		else
		{
			ﾀｲﾙ色変化度合F -= (float)delta * 2f;
			if (ﾀｲﾙ色変化度合F <= 0f)
			{
				ﾀｲﾙ色変化度合F = 0f;
				Isﾀｲﾙ色上昇中B = true;
			}
		}

		switch (CurStatus)
		{
			// Once alpha drops below 0 the map becomes playable: CurStatus goes to NORMAL and the
			// player turn begins.
			case STATUS.FADE_IN:
				ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF -= (float)delta;
				if (ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF < 0f)
				{
					ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF = 0f;
					WhiteTex.Visible = false;
					CurStatus = STATUS.NORMAL;
					CurSLG_Status = SLG_STATUS.PLAYER_TURN;
				}

				WhiteTex.Visible = true;
				WhiteTex.Modulate = new Godot.Color(1, 1, 1, ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF);

				break;
			// 敵ﾀｰﾝ処理 runs every frame while this status holds and hands control back by setting
			// NORMAL.
			case STATUS.ENEMY_TURN:
				敵ﾀｰﾝ処理((float)delta);

				break;
			// Entered from 敵ﾀｰﾝ処理 after a game-over or game-clear message; CurSLG_Status picks the
			// next scene, and the return skips map and input handling for the frame.
			case STATUS.FADE_OUT:
				ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF += (float)delta * 2f;
				if (ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF >= 1f)
				{
					ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF = 1f;
					if (CurSLG_Status == SLG_STATUS.GAME_OVER_WINDOW)
					{
						// ﾌｪｰﾄﾞｱｳﾄ終了時にｼｰﾝを切り替える
						GetTree().ChangeSceneToPacked(ModeCtrl.TitleScene);
					}
					else if (CurSLG_Status == SLG_STATUS.GAME_CLEAR_WINDOW)
					{
						GetTree().ChangeSceneToPacked(ModeCtrl.EndingScene);
					}

					return;
				}

				WhiteTex.Modulate = new Godot.Color(1, 1, 1, ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF);

				break;
		}


		// ﾏｯﾌﾟ処理 must run before the input handlers below, which read the cursor tile it has just
		// recomputed.
		ﾏｯﾌﾟ処理();
		if (ﾕﾆｯﾄｾｯﾄ_ForSet != null)
		{
			// The held unit follows the exact ray hit point, not a tile centre; the attack states
			// in ﾕﾆｯﾄｾｯﾄ中の処理 run after this and pin it back onto its tile each frame.
			if (ｶｰｿﾙ判定座標V3 == Vector3.Zero)
			{
				ﾕﾆｯﾄｾｯﾄ_ForSet.Visible = false;
			}
			else
			{
				ﾕﾆｯﾄｾｯﾄ_ForSet.Visible = true;
				ﾕﾆｯﾄｾｯﾄ_ForSet.Position = new Vector3(
					ｶｰｿﾙ判定座標V3.X,
					0.6f,
					ｶｰｿﾙ判定座標V3.Z);
			}

			// Key A calls 攻撃ｱｸｼｮﾝ再生 on the held unit aimed at the tile one step in +X from
			// 選択中ﾀｲﾙ番号P; no battle is computed.
			if (DdInput.IsKeyPressed(DdInput.KEY.A))
			{
				var po = 選択中ﾀｲﾙ番号P;
				po.X += 1;
				ﾕﾆｯﾄｾｯﾄ_ForSet.攻撃ｱｸｼｮﾝ再生(
					選択中ﾀｲﾙ番号P.X,
					選択中ﾀｲﾙ番号P.Y,
					po.X,
					po.Y);
			}
		}

		// When a unit was placed, moved or released this frame, reselection is skipped, so the
		// same click is not read again as picking up a unit.
		var is_unit_setted = ﾕﾆｯﾄｾｯﾄ中の処理((float)delta);
		ﾕﾆｯﾄ再選択処理(!is_unit_setted);
		base._Process(delta);
	}

	/// <summary>
	/// Called when faction selection ends; clears the flag that ﾏｯﾌﾟ処理 checks before treating a
	/// click as a faction choice.
	/// </summary>
	public void 勢力選択からﾒｲﾝﾓｰﾄﾞへの移行処理()
	{
		Is勢力選択中B = false;
		CurStatus = STATUS.NORMAL;
		ﾒｲﾝInterface.ﾓｰﾄﾞｾｯﾄ(Is勢力選択中B);
		Sound.Instance.MusicPlay(Sound.MUSIC_TYPE.MAIN);
	}

	/// <summary>
	/// Handles the held unit: first the four attack states, each advancing when its animation or
	/// effect condition is met; otherwise left clicks place or move it and the wheel turns it; then
	/// a right-button cancel. Returns true when this frame placed, moved or cancelled, which
	/// _Process uses to block reselection.
	/// </summary>
	public bool ﾕﾆｯﾄｾｯﾄ中の処理(float time_delta)
	{
		bool is_unit_setted_B = false;

		// Each attack state sets the held unit back onto its tile, undoing the cursor-follow
		// positioning _Process applied earlier in the frame.
		if (CurStatus == STATUS.ATTACK_START)
		{
			ﾕﾆｯﾄｾｯﾄ_ForSet.Position = ﾕﾆｯﾄｾｯﾄ座標取得(
				選択中ﾀｲﾙ番号P.X,
				選択中ﾀｲﾙ番号P.Y);
			// The attacker's effect is spawned once IsCanPlay攻撃ｴﾌｪｸﾄ_OneTime reports true; until
			// then this state repeats each frame.
			var is_enable_play = GG_Data.戦闘結果.Unit_Base.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.Objﾃﾞｰﾀ.IsCanPlay攻撃ｴﾌｪｸﾄ_OneTime();
			if (is_enable_play)
			{
				ﾕﾆｯﾄｾｯﾄ_ForSet.ﾕﾆｯﾄﾃﾞｰﾀ_Ref.行動ﾌﾗｸﾞｾｯﾄ処理(true);
				var eff = (EffectController)EffectCtrl_Base.Instantiate();
				eff.攻撃ｴﾌｪｸﾄｾｯﾄ(
					ﾕﾆｯﾄｾｯﾄ_ForSet.ﾕﾆｯﾄﾀｲﾌﾟ,
					選択中ﾀｲﾙ番号P.X,
					選択中ﾀｲﾙ番号P.Y,
					GG_Data.戦闘結果.ﾕﾆｯﾄ座標_Tar.X,
					GG_Data.戦闘結果.ﾕﾆｯﾄ座標_Tar.Y,
					GG_Data.戦闘結果.ﾀﾞﾒｰｼﾞI_攻撃先,
					this);
				AddChild(eff);
				攻撃ｴﾌｪｸﾄL.Add(eff);
				CurStatus = STATUS.ATTACK_MY_EFFECT;
			}
		}
		else if (CurStatus == STATUS.ATTACK_MY_EFFECT)
		{
			ﾕﾆｯﾄｾｯﾄ_ForSet.Position = ﾕﾆｯﾄｾｯﾄ座標取得(
				選択中ﾀｲﾙ番号P.X,
				選択中ﾀｲﾙ番号P.Y);
			攻撃ﾀｲﾏｰF += time_delta;
			// 0.1 s after the attacker's effect starts, the target turns toward the attacker and
			// plays its own attack.
			if (攻撃ﾀｲﾏｰF >= 0.1f && Is敵攻撃中B == false)
			{
				Is敵攻撃中B = true;
				Point po_base = GG_Data.戦闘結果.ﾕﾆｯﾄ座標_Base;
				Point po_tar = GG_Data.戦闘結果.ﾕﾆｯﾄ座標_Tar;

				// 攻撃先の向き補正
				GG_Data.戦闘結果.Unit_Tar.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.攻撃での向き補正(po_tar, po_base);
				GG_Data.戦闘結果.Unit_Tar.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.Objﾃﾞｰﾀ.攻撃();
				CurStatus = STATUS.ATTACK_EMEMY;
			}
		}
		else if (CurStatus == STATUS.ATTACK_EMEMY)
		{
			ﾕﾆｯﾄｾｯﾄ_ForSet.Position = ﾕﾆｯﾄｾｯﾄ座標取得(
				選択中ﾀｲﾙ番号P.X,
				選択中ﾀｲﾙ番号P.Y);
			// The counter effect carries ﾀﾞﾒｰｼﾞI_攻撃元 and runs from the target tile back to the
			// attacker.
			var is_enable_play = GG_Data.戦闘結果.Unit_Tar.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.Objﾃﾞｰﾀ.IsCanPlay攻撃ｴﾌｪｸﾄ_OneTime();
			if (is_enable_play)
			{
				Point po_base = GG_Data.戦闘結果.ﾕﾆｯﾄ座標_Base;
				Point po_tar = GG_Data.戦闘結果.ﾕﾆｯﾄ座標_Tar;
				var eff = (EffectController)EffectCtrl_Base.Instantiate();
				eff.攻撃ｴﾌｪｸﾄｾｯﾄ(
					GG_Data.戦闘結果.Unit_Tar.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.ﾕﾆｯﾄﾀｲﾌﾟ,
					po_tar.X,
					po_tar.Y,
					po_base.X,
					po_base.Y,
					GG_Data.戦闘結果.ﾀﾞﾒｰｼﾞI_攻撃元,
					this);
				AddChild(eff);
				攻撃ｴﾌｪｸﾄL.Add(eff);
				CurStatus = STATUS.ATTACK_EMEY_EFFECT;
			}
		}
		else if (CurStatus == STATUS.ATTACK_EMEY_EFFECT)
		{
			ﾕﾆｯﾄｾｯﾄ_ForSet.Position = ﾕﾆｯﾄｾｯﾄ座標取得(
				選択中ﾀｲﾙ番号P.X,
				選択中ﾀｲﾙ番号P.Y);

			// 両者の効果ｴﾌｪｸﾄが終了したので終了処理
			if (ｴﾌｪｸﾄ終了数I >= 2)
			{
				戦闘結果の反映();
				攻撃ｴﾌｪｸﾄL.Clear();
				CurStatus = STATUS.NORMAL;
				// Releasing the node and clearing the selection returns the map to NORMAL
				// colouring and lets the next click pick a unit.
				ﾕﾆｯﾄｾｯﾄ_ForSet = null;
				選択中ﾀｲﾙ番号P.X = -1;
				選択中ﾀｲﾙ番号P.Y = -1;
				選択中ﾕﾆｯﾄ番号I = -1;
			}
		}
		else if (ﾕﾆｯﾄｾｯﾄ_ForSet != null)
		{
			// A click counts only when the cursor is on a grid tile; 選択可能ﾎﾟｲﾝﾄ判定 then decides
			// whether that tile is legal for the current mode.
			if (DdInput.Isﾏｳｽ左ﾎﾞﾀﾝ_On && ｶｰｿﾙ中ﾀｲﾙ番号P.X != -1)
			{
				switch (CurStatus)
				{
					case STATUS.UNIT_SETTING:
						if (選択可能ﾎﾟｲﾝﾄ判定(
							    STATUS.UNIT_SETTING,
							    GG_Data.ﾌﾟﾚｲﾔｰ勢力I,
							    ｶｰｿﾙ中ﾀｲﾙ番号P.X,
							    ｶｰｿﾙ中ﾀｲﾙ番号P.Y,
							    false))
						{
							// The 内政 button is disabled when the faction's 戦意I is below 20, the
							// same amount 敵ﾀｰﾝ処理 charges for a 内政 change and 敵勢力の動員処理 for
							// mobilising.
							if (GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].戦意I < 20)
							{
								ﾒｲﾝInterface.内政ﾎﾞﾀﾝの有効化(false);
							}

							Sound.Instance.Play(Sound.SOUND_TYPE.UNIT_SET);

							ﾕﾆｯﾄｾｯﾄ_ForSet.Position =
								ﾕﾆｯﾄｾｯﾄ座標取得(
									ｶｰｿﾙ中ﾀｲﾙ番号P.X,
									ｶｰｿﾙ中ﾀｲﾙ番号P.Y);

							// Binds the waiting unit chosen in the interface to the held node at
							// the clicked tile, copies the node's facing into the data and calls
							// 行動ﾌﾗｸﾞｾｯﾄ処理(true) as after any action.
							GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].ﾕﾆｯﾄL[GG_Data.選択中の待機ﾕﾆｯﾄ_勢力ﾃﾞｰﾀ番号]
								.ﾕﾆｯﾄｾｯﾄ(
									ﾕﾆｯﾄｾｯﾄ_ForSet,
									ｶｰｿﾙ中ﾀｲﾙ番号P.X,
									ｶｰｿﾙ中ﾀｲﾙ番号P.Y);

							// 向きのセットも行う
							GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].ﾕﾆｯﾄL[GG_Data.選択中の待機ﾕﾆｯﾄ_勢力ﾃﾞｰﾀ番号].ﾕﾆｯﾄ向き
								= ﾕﾆｯﾄｾｯﾄ_ForSet.方向;

							GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].ﾕﾆｯﾄL[GG_Data.選択中の待機ﾕﾆｯﾄ_勢力ﾃﾞｰﾀ番号]
								.行動ﾌﾗｸﾞｾｯﾄ処理(true);

							ﾒｲﾝInterface.選択解除処理(true);
							ﾕﾆｯﾄｾｯﾄ_ForSet = null;
							is_unit_setted_B = true;
						}

						break;
					case STATUS.UNIT_MOVE:

						// Whether any enemy unit stands next to the start tile; if so the unit may
						// only step onto its own tiles or onto a tile holding an attackable unit.
						var is_enemy_unit_rinsetu = 敵ﾕﾆｯﾄ隣接判定(
							GG_Data.ﾌﾟﾚｲﾔｰ勢力I,
							選択中ﾀｲﾙ番号P.X,
							選択中ﾀｲﾙ番号P.Y);
						if (選択可能ﾎﾟｲﾝﾄ判定(
							    STATUS.UNIT_MOVE,
							    GG_Data.ﾌﾟﾚｲﾔｰ勢力I,
							    ｶｰｿﾙ中ﾀｲﾙ番号P.X,
							    ｶｰｿﾙ中ﾀｲﾙ番号P.Y,
							    is_enemy_unit_rinsetu
						    ))
						{
							// 攻撃先にﾕﾆｯﾄが見つからない場合は単純に移動
							if (GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].戦意I < 20)
							{
								ﾒｲﾝInterface.内政ﾎﾞﾀﾝの有効化(false);
							}

							// An X of -1 means no enemy unit on the tile, so this is a plain move
							// or capture; otherwise it is an attack and the unit stays on its own
							// tile.
							if (攻撃対象ﾎﾟｲﾝﾄ判定(
								    GG_Data.ﾌﾟﾚｲﾔｰ勢力I,
								    ｶｰｿﾙ中ﾀｲﾙ番号P.X,
								    ｶｰｿﾙ中ﾀｲﾙ番号P.Y
							    ).X == -1)
							{
								Sound.Instance.Play(Sound.SOUND_TYPE.UNIT_SET);

								// 移動先が自勢力の拠点かどうか（どうかで戦意変化が違う）
								var is_my_area = false;
								// is_my_area has to be read before the tile is reassigned below;
								// after that it would always be true.
								if (GG_Data.支配勢力情報LLI[ｶｰｿﾙ中ﾀｲﾙ番号P.X][ｶｰｿﾙ中ﾀｲﾙ番号P.Y] ==
								    GG_Data.ﾌﾟﾚｲﾔｰ勢力I)
								{
									is_my_area = true;
								}

								ﾕﾆｯﾄｾｯﾄ_ForSet.移動での向き補正(
									選択中ﾀｲﾙ番号P,
									ｶｰｿﾙ中ﾀｲﾙ番号P);

								// ﾕﾆｯﾄを移動したので、ｶｰｿﾙがあてられた部分の勢力を変更
								var old_snum =
									GG_Data.支配勢力情報LLI[ｶｰｿﾙ中ﾀｲﾙ番号P.X][ｶｰｿﾙ中ﾀｲﾙ番号P.Y];
								// The capture: the tile becomes the player's before the morale
								// update and before the ending check, which recounts tiles.
								GG_Data.支配勢力情報LLI[ｶｰｿﾙ中ﾀｲﾙ番号P.X][ｶｰｿﾙ中ﾀｲﾙ番号P.Y] =
									GG_Data.ﾌﾟﾚｲﾔｰ勢力I;

								// 敵勢力撃破によるﾕﾆｯﾄ追加 is given the tile's owner from before the
								// capture.
								if (GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].敵勢力撃破によるﾕﾆｯﾄ追加(old_snum))
								{
									ﾒｯｾｰｼﾞWindow.描画開始(MessageWindow.TYPE.SEIRYOKU_GEKIHA);
									CurStatus = STATUS.ENEMY_TURN;
									CurSLG_Status = SLG_STATUS.UNIT_ADD_WINDOW;
								}

								// The start tile itself also passes 選択可能ﾎﾟｲﾝﾄ判定, so clicking it
								// leaves the unit in place but still runs the morale change and
								// 行動ﾌﾗｸﾞｾｯﾄ処理(true).
								GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].ﾕﾆｯﾄL[選択中ﾕﾆｯﾄ番号I]
									.移動での戦意変動(is_my_area);
								GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].ﾕﾆｯﾄL[選択中ﾕﾆｯﾄ番号I]
									.行動ﾌﾗｸﾞｾｯﾄ処理(true);

								ﾕﾆｯﾄｾｯﾄ_ForSet.Position =
									ﾕﾆｯﾄｾｯﾄ座標取得(ｶｰｿﾙ中ﾀｲﾙ番号P.X,
										ｶｰｿﾙ中ﾀｲﾙ番号P.Y);

								GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].ﾕﾆｯﾄL[選択中ﾕﾆｯﾄ番号I].ﾕﾆｯﾄ座標P =
									ｶｰｿﾙ中ﾀｲﾙ番号P;
								ﾕﾆｯﾄｾｯﾄ_ForSet = null;
								選択中ﾕﾆｯﾄ番号I = -1;
								選択中ﾀｲﾙ番号P.X = -1;
								選択中ﾀｲﾙ番号P.Y = -1;
								CurStatus = STATUS.NORMAL;
								is_unit_setted_B = true;

								// 勝利条件の達成判定処理
								if (ｴﾝﾃﾞｨﾝｸﾞ判定())
								{
									CurStatus = STATUS.ENEMY_TURN;
									Sound.Instance.Play(Sound.SOUND_TYPE.GAME_CLEAR);
									CurSLG_Status = SLG_STATUS.GAME_CLEAR_WINDOW;
									ﾒｯｾｰｼﾞWindow.描画開始(MessageWindow.TYPE.GAME_CLEAR);
								}
							}
							else
							{
								// 攻撃可能時は向きを相手にする
								ﾕﾆｯﾄｾｯﾄ_ForSet.Position =
									ﾕﾆｯﾄｾｯﾄ座標取得(選択中ﾀｲﾙ番号P.X, 選択中ﾀｲﾙ番号P.Y);
								ﾕﾆｯﾄｾｯﾄ_ForSet.攻撃での向き補正(選択中ﾀｲﾙ番号P, ｶｰｿﾙ中ﾀｲﾙ番号P);
								ﾕﾆｯﾄｾｯﾄ_ForSet.Objﾃﾞｰﾀ.攻撃();

								// 勢力同士の攻撃戦闘
								戦闘結果の計算(選択中ﾀｲﾙ番号P, ｶｰｿﾙ中ﾀｲﾙ番号P);

								攻撃ﾀｲﾏｰF = 0f;
								Is敵攻撃中B = false;
								ｴﾌｪｸﾄ終了数I = 0;
								CurStatus = STATUS.ATTACK_START;
							}
						}

						break;
				}
			}
			else if (DdInput.IsﾏｳｽWheel_UP)
			{
				ﾕﾆｯﾄｾｯﾄ_ForSet.方向変更(-1);
			}
			else if (DdInput.IsﾏｳｽWheel_DOWN)
			{
				ﾕﾆｯﾄｾｯﾄ_ForSet.方向変更(1);
			}
		}

		// Right button cancels: a new placement node is freed, while a moved unit's node goes back
		// to its start tile with the facing stored in its data.
		if (DdInput.Isﾏｳｽ右ﾎﾞﾀﾝ_Pressing && ﾕﾆｯﾄｾｯﾄ_ForSet != null)
		{
			// ﾕﾆｯﾄｾｯﾄｷｬﾝｾﾙ
			Sound.Instance.Play(Sound.SOUND_TYPE.CANCEL);
			switch (CurStatus)
			{
				case STATUS.UNIT_SETTING:
					ﾕﾆｯﾄｾｯﾄ_ForSet.QueueFree();
					ﾕﾆｯﾄｾｯﾄ_ForSet = null;
					CurStatus = STATUS.NORMAL;

					break;
				case STATUS.UNIT_MOVE:
					ﾕﾆｯﾄｾｯﾄ_ForSet.Position =
						ﾕﾆｯﾄｾｯﾄ座標取得(選択中ﾀｲﾙ番号P.X, 選択中ﾀｲﾙ番号P.Y);
					ﾕﾆｯﾄｾｯﾄ_ForSet.ﾕﾆｯﾄ向き変更(ﾕﾆｯﾄｾｯﾄ_ForSet.ﾕﾆｯﾄﾃﾞｰﾀ_Ref.ﾕﾆｯﾄ向き);
					選択中ﾀｲﾙ番号P.X = -1;
					選択中ﾀｲﾙ番号P.Y = -1;
					選択中ﾕﾆｯﾄ番号I = -1;
					ﾕﾆｯﾄｾｯﾄ_ForSet = null;
					CurStatus = STATUS.NORMAL;

					break;
			}

			is_unit_setted_B = true;
		}

		return is_unit_setted_B;
	}

	/// <summary>
	/// Picks up a player unit for moving, only on a click over a grid tile, during the player's own
	/// turn, in NORMAL, with neither window open and no unit held. The first unit in the player's
	/// ﾕﾆｯﾄL that is placed, has not acted and stands on the cursor tile is taken, and its index
	/// and tile are stored for the move checks.
	/// </summary>
	public void ﾕﾆｯﾄ再選択処理(bool isok)
	{
		if (isok == false)
		{
			return;
		}

		if (ﾕﾆｯﾄｾｯﾄ_ForSet != null)
		{
			return;
		}

		if (!DdInput.Isﾏｳｽ左ﾎﾞﾀﾝ_On)
		{
			return;
		}

		if (ｶｰｿﾙ中ﾀｲﾙ番号P.X == -1)
		{
			return;
		}

		if (GG_Data.ﾌﾟﾚｲﾔｰ勢力I == -1)
		{
			return;
		}

		if (GG_Data.Cur勢力I != GG_Data.ﾌﾟﾚｲﾔｰ勢力I)
		{
			return;
		}

		if (CurStatus != STATUS.NORMAL)
		{
			return;
		}

		if (内政Window.IsEnable())
		{
			return;
		}

		if (ｵﾌﾟｼｮﾝWindow.IsEnable())
		{
			return;
		}

		var my_sl = GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].ﾕﾆｯﾄL;
		for (var unum = 0; unum < my_sl.Count; unum++)
		{
			if (my_sl[unum].ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ != null && my_sl[unum].Is未行動B && my_sl[unum].ﾕﾆｯﾄ座標P.X == ｶｰｿﾙ中ﾀｲﾙ番号P.X &&
			    my_sl[unum].ﾕﾆｯﾄ座標P.Y == ｶｰｿﾙ中ﾀｲﾙ番号P.Y)
			{
				ﾕﾆｯﾄｾｯﾄ_ForSet = my_sl[unum].ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ;
				CurStatus = STATUS.UNIT_MOVE;
				選択中ﾀｲﾙ番号P = ｶｰｿﾙ中ﾀｲﾙ番号P;
				選択中ﾕﾆｯﾄ番号I = unum;

				break;
			}
		}
	}

	/// <summary>
	/// Casts a ray from the camera through the mouse position up to 1000 units, turns the hit into
	/// a tile index, recolours the whole grid for the current CurStatus, then overrides the hovered
	/// tile. The hovered tile has to be coloured after the full pass, or the pass would overwrite
	/// it. In NORMAL during faction selection, a click on a faction's tile also chooses that
	/// faction.
	/// </summary>
	public void ﾏｯﾌﾟ処理()
	{
		var mousePos = GetViewport().GetMousePosition();

		// camera.project_origin() 返って来るのは、ﾚｲが始まる位置
		var rayOrigin = Camera.ProjectRayOrigin(mousePos);

		// camera.project_position() 返って来るのは、ﾚｲがどっち向きに伸びていくか
		// 2つめの引数はﾚｲの長さ
		var rayEnd = Camera.ProjectPosition(mousePos, 1000);


		// カメラからﾚｲをだす
		// Create a Ray query (connects start and end points)
		var rayQuery = new PhysicsRayQueryParameters3D();
		rayQuery.From = rayOrigin;
		rayQuery.To = rayEnd;

		var worldspace = Camera.GetWorld3D().DirectSpaceState;

		// ﾚｲを実行して同期することで、ｶﾒﾗからﾚｲが伸び当たり判定された位置情報が、
		// Dictionaryの形式で返って来る
		var result = worldspace.IntersectRay(rayQuery);
		ｶｰｿﾙ判定座標V3 = Vector3.Zero;

		// ﾏｯﾌﾟ上判定ﾎﾟｲﾝﾄ番号
		ｶｰｿﾙ中ﾀｲﾙ番号P.X = -1;
		ｶｰｿﾙ中ﾀｲﾙ番号P.Y = -1;
		var is_cursor_in_map = false;
		int map_point_x = -1;
		int map_point_y = -1;
		var is_my_point = false;

		// 範囲0～40 ,0～45、それが押された座標
		// dictionaryの中に要素がある
		if (result.Count > 0 && ﾒｲﾝInterface.Isｶｰｿﾙ_ｲﾝﾀｰﾌｪｲｽ内B == false)
		{
			// Dictionaryから取り出す情報はキー名で指定する
			var collider = (Vector3)result["position"];
			ｶｰｿﾙ判定座標V3 = collider;
			// The bounds are the origin and the origin plus tile count × size: -16.954 + 41 ×
			// 0.782 = 15.108 and -17.429 + 46 × 0.782 = 18.543.
			var min_calc_x = -16.954f;
			var max_calc_x = 15.108f;
			var min_calc_z = -17.429f;
			var max_calc_z = 18.543f;

			// ﾀｲﾙ半分ずらして番号を求める
			var add_x = 0.391f;
			var add_z = 0.391f;
			if (collider.X >= min_calc_x &&
			    collider.X <= max_calc_x &&
			    collider.Z >= min_calc_z &&
			    collider.Z <= max_calc_z)
			{
				// Adding half a tile (0.391) before truncating rounds to the nearest tile centre.
				// Example: X = -15.0 gives (1.954 + 0.391) / 0.782 = 2.998, tile 2, centred at
				// -15.39; X = -14.9 gives 3.13, tile 3. A hit on the far edge gives 41.5, index
				// 41, which the next check rejects.
				map_point_x = (int)((collider.X - min_calc_x + add_x) / TILE_CONST.TILE_SIZE);

				map_point_y = (int)((collider.Z - min_calc_z + add_z) / TILE_CONST.TILE_SIZE);
				ｶｰｿﾙ中ﾀｲﾙ番号P.X = map_point_x;
				ｶｰｿﾙ中ﾀｲﾙ番号P.Y = map_point_y;


				// is_cursor_in_map, which gates the hover colours and clicks below, needs an index
				// inside the grid and an owner other than 選択不可; is_my_point marks a hover over the
				// player's own land.
				if (map_point_x < TILE_CONST.TILE_X_NUM && map_point_y < TILE_CONST.TILE_Z_NUM)
				{
					if (GG_Data.支配勢力情報LLI[map_point_x][map_point_y] != (int)GG_Data.SEIRYOKU.選択不可)
					{
						is_cursor_in_map = true;

						if (GG_Data.支配勢力情報LLI[map_point_x][map_point_y] == GG_Data.ﾌﾟﾚｲﾔｰ勢力I)
						{
							is_my_point = true;
						}
					}
				}
			}
		}


		bool is_enemy_unit_rinsetu;
		// The bulk pass runs every frame. In the idle statuses the hovered tile picks out its
		// owner: hovering any player tile draws all player tiles as ON_SURROUND_MY_POINT, and
		// hovering a tile of another faction (not 独立勢力) draws all of that faction's tiles as
		// NOT_SELECT while the rest stay ENEMY_POINT.
		switch (CurStatus)
		{
			case STATUS.FADE_IN:
			case STATUS.NORMAL:
			case STATUS.FADE_OUT:
			case STATUS.ENEMY_TURN:


				// 色を指定する
				if (ｶｰｿﾙ中ﾀｲﾙ番号P.X == -1 ||
				    ｶｰｿﾙ中ﾀｲﾙ番号P.Y == -1 ||
				    ｶｰｿﾙ中ﾀｲﾙ番号P.X >= GG_Data.支配勢力情報LLI.Count ||
				    ｶｰｿﾙ中ﾀｲﾙ番号P.Y >= GG_Data.支配勢力情報LLI[0].Count)
				{
					GG_Data.ｶｰｿﾙ中勢力番号I = -1;
				}
				else
				{
					GG_Data.ｶｰｿﾙ中勢力番号I = GG_Data.支配勢力情報LLI[ｶｰｿﾙ中ﾀｲﾙ番号P.X][ｶｰｿﾙ中ﾀｲﾙ番号P.Y];
				}

				for (int x = 0; x < ﾀｲﾙﾘｽﾄLL.Count; x++)
				{
					var shihai_row = GG_Data.支配勢力情報LLI[x];
					for (int z = 0; z < ﾀｲﾙﾘｽﾄLL[x].Count; z++)
					{
						var seiryoku = (GG_Data.SEIRYOKU)shihai_row[z];
						if (seiryoku == GG_Data.SEIRYOKU.独立勢力)
						{
							ﾀｲﾙﾘｽﾄLL[x][z].色変更(
								Tile.TILE_STATUS.ENEMY_POINT,
								(int)GG_Data.SEIRYOKU.独立勢力
							);
						}
						else if (seiryoku == GG_Data.SEIRYOKU.選択不可)
						{
							ﾀｲﾙﾘｽﾄLL[x][z].色変更(Tile.TILE_STATUS.CANNOT_SELECT);
						}
						else if (shihai_row[z] == GG_Data.ﾌﾟﾚｲﾔｰ勢力I)
						{
							if (!is_my_point)
							{
								ﾀｲﾙﾘｽﾄLL[x][z].色変更(
									Tile.TILE_STATUS.NOT_SELECT,
									GG_Data.支配勢力情報LLI[x][z]
								);
							}
							else
							{
								ﾀｲﾙﾘｽﾄLL[x][z].色変更(
									Tile.TILE_STATUS.ON_SURROUND_MY_POINT,
									GG_Data.支配勢力情報LLI[x][z]
								);
							}
						}
						else if (GG_Data.支配勢力情報LLI[x][z] == GG_Data.ｶｰｿﾙ中勢力番号I)
						{
							ﾀｲﾙﾘｽﾄLL[x][z].色変更(
								Tile.TILE_STATUS.NOT_SELECT,
								GG_Data.支配勢力情報LLI[x][z]
							);
						}
						else
						{
							ﾀｲﾙﾘｽﾄLL[x][z].色変更(
								Tile.TILE_STATUS.ENEMY_POINT,
								GG_Data.支配勢力情報LLI[x][z]
							);
						}
					}
				}

				break;
			// Placement colouring: every tile not owned by the player is CANNOT_SELECT; owned
			// tiles look selectable even when occupied, since occupancy is checked on click.
			case STATUS.UNIT_SETTING:
				for (int x = 0; x < ﾀｲﾙﾘｽﾄLL.Count; x++)
				{
					var shihai_row = GG_Data.支配勢力情報LLI[x];
					for (int z = 0; z < ﾀｲﾙﾘｽﾄLL[x].Count; z++)
					{
						if (shihai_row[z] != GG_Data.ﾌﾟﾚｲﾔｰ勢力I)
						{
							ﾀｲﾙﾘｽﾄLL[x][z].色変更(
								Tile.TILE_STATUS.CANNOT_SELECT,
								GG_Data.支配勢力情報LLI[x][z]
							);
						}
						else
						{
							ﾀｲﾙﾘｽﾄLL[x][z].色変更(Tile.TILE_STATUS.NOT_SELECT);
						}
					}
				}


				break;
			case STATUS.UNIT_MOVE:
				// 敵ﾕﾆｯﾄ隣接判定 depends only on the start tile, so it is computed once before all 1886
				// tiles are tested with 選択可能ﾎﾟｲﾝﾄ判定.
				is_enemy_unit_rinsetu = 敵ﾕﾆｯﾄ隣接判定(GG_Data.ﾌﾟﾚｲﾔｰ勢力I, 選択中ﾀｲﾙ番号P.X, 選択中ﾀｲﾙ番号P.Y);
				for (int x = 0; x < ﾀｲﾙﾘｽﾄLL.Count; x++)
				{
					for (int z = 0; z < ﾀｲﾙﾘｽﾄLL[x].Count; z++)
					{
						ﾀｲﾙﾘｽﾄLL[x][z].色変更(Tile.TILE_STATUS.CANNOT_SELECT);
						if (選択可能ﾎﾟｲﾝﾄ判定(STATUS.UNIT_MOVE, GG_Data.ﾌﾟﾚｲﾔｰ勢力I, x, z, is_enemy_unit_rinsetu))
						{
							ﾀｲﾙﾘｽﾄLL[x][z].色変更(Tile.TILE_STATUS.NOT_SELECT);
						}
					}
				}


				break;
		}


		// Hovered-tile overrides: SELECT while the button is held and ON otherwise, only on tiles
		// the current mode allows.
		if (is_cursor_in_map)
		{
			switch (CurStatus)
			{
				case STATUS.FADE_OUT:
				case STATUS.ENEMY_TURN:
					break;
				case STATUS.NORMAL:
					if (DdInput.Isﾏｳｽ左ﾎﾞﾀﾝ_Pressing)
					{
						ﾀｲﾙﾘｽﾄLL[map_point_x][map_point_y].色変更(Tile.TILE_STATUS.SELECT);
						// Faction choice: 独立勢力 and 選択不可 tiles cannot be chosen; the break leaves
						// the switch, so such a tile keeps the SELECT colour set just above.
						if (Is勢力選択中B && 勢力選択ｲﾝﾀｰﾌｪｲｽ.CurStatus ==
						    FirstSelectInterface.STATUS.WAITING_FOR_SELECT_SEIRYOKU)
						{
							var tile_snum = GG_Data.支配勢力情報LLI[map_point_x][map_point_y];
							if (tile_snum == (int)GG_Data.SEIRYOKU.独立勢力 ||
							    tile_snum == (int)GG_Data.SEIRYOKU.選択不可)
							{
								break;
							}

							GG_Data.ﾌﾟﾚｲﾔｰ勢力I = tile_snum;
							勢力選択ｲﾝﾀｰﾌｪｲｽ.勢力選択ｳｨﾝﾄﾞｳの再表示(tile_snum);
						}
					}
					else
					{
						ﾀｲﾙﾘｽﾄLL[map_point_x][map_point_y].色変更(
							Tile.TILE_STATUS.ON,
							GG_Data.支配勢力情報LLI[map_point_x][map_point_y]
						);
					}

					break;
				case STATUS.UNIT_SETTING:

					if (GG_Data.支配勢力情報LLI[map_point_x][map_point_y] == GG_Data.ﾌﾟﾚｲﾔｰ勢力I)
					{
						if (DdInput.Isﾏｳｽ左ﾎﾞﾀﾝ_Pressing)
						{
							ﾀｲﾙﾘｽﾄLL[map_point_x][map_point_y].色変更(Tile.TILE_STATUS.SELECT);
						}
						else
						{
							ﾀｲﾙﾘｽﾄLL[map_point_x][map_point_y].色変更(Tile.TILE_STATUS.ON);
						}
					}

					break;
				case STATUS.UNIT_MOVE:
					// ﾕﾆｯﾄ移動時
					is_enemy_unit_rinsetu = 敵ﾕﾆｯﾄ隣接判定(GG_Data.ﾌﾟﾚｲﾔｰ勢力I, 選択中ﾀｲﾙ番号P.X,
						選択中ﾀｲﾙ番号P.Y);
					if (選択可能ﾎﾟｲﾝﾄ判定(
						    STATUS.UNIT_MOVE,
						    GG_Data.ﾌﾟﾚｲﾔｰ勢力I,
						    map_point_x,
						    map_point_y,
						    is_enemy_unit_rinsetu
					    ))
					{
						if (DdInput.Isﾏｳｽ左ﾎﾞﾀﾝ_Pressing)
						{
							ﾀｲﾙﾘｽﾄLL[map_point_x][map_point_y].色変更(Tile.TILE_STATUS.SELECT);
						}
						else
						{
							ﾀｲﾙﾘｽﾄLL[map_point_x][map_point_y].色変更(Tile.TILE_STATUS.ON);
						}
					}

					break;
			}
		}
	}

	/// <summary>
	/// Grid index to a unit node's world position at height 0.6, e.g. (0, 0) gives (-16.954, 0.6,
	/// -17.429).
	/// </summary>
	public Vector3 ﾕﾆｯﾄｾｯﾄ座標取得(int x_num, int z_num)
	{
		var x = TILE_CONST.TILE_SIZE * x_num - 16.954f;
		var z = TILE_CONST.TILE_SIZE * z_num - 17.429f;

		return new Vector3(x, 0.6f, z);
	}

	/// <summary>
	/// Projects a world position onto the viewport through Camera.UnprojectPosition, giving pixel
	/// coordinates.
	/// </summary>
	public Vector2 ｽｸﾘｰﾝ座標取得_From3D座標(Vector3 vec)
	{
		return Camera.UnprojectPosition(vec);
	}


	/// <summary>
	/// Creates the node the player will place, chosen by tar_unit's type, and adds it under this
	/// node; from then on _Process drags it with the cursor.
	/// </summary>
	public void ﾕﾆｯﾄ選択(bool is_wait_unit, UnitData tar_unit, bool is_select)
	{
		switch (tar_unit.ﾕﾆｯﾄType)
		{
			case UnitData.UNIT_TYPE.歩兵:
				ﾕﾆｯﾄｾｯﾄ_ForSet = (UnitSet)UnitScene_Base_歩兵.Instantiate();

				break;
			case UnitData.UNIT_TYPE.弓使い:
				ﾕﾆｯﾄｾｯﾄ_ForSet = (UnitSet)UnitScene_Base_弓使い.Instantiate();

				break;
			case UnitData.UNIT_TYPE.魔術師:
				ﾕﾆｯﾄｾｯﾄ_ForSet = (UnitSet)UnitScene_Base_魔術師.Instantiate();

				break;
		}

		AddChild(ﾕﾆｯﾄｾｯﾄ_ForSet);
	}

	/// <summary>
	/// True when at least one of the four orthogonal neighbours of (po_x, po_y) holds a unit of a
	/// faction other than snum; the non-short-circuit | evaluates all four checks.
	/// </summary>
	public bool 敵ﾕﾆｯﾄ隣接判定(int snum, int po_x, int po_y)
	{
		var ret_bool = false;
		ret_bool = ret_bool |
		           敵隣接判定_ﾎﾟｲﾝﾄ毎(snum, po_x, po_y, po_x - 1, po_y);
		ret_bool = ret_bool |
		           敵隣接判定_ﾎﾟｲﾝﾄ毎(snum, po_x, po_y, po_x + 1, po_y);
		ret_bool = ret_bool |
		           敵隣接判定_ﾎﾟｲﾝﾄ毎(snum, po_x, po_y, po_x, po_y - 1);
		ret_bool = ret_bool |
		           敵隣接判定_ﾎﾟｲﾝﾄ毎(snum, po_x, po_y, po_x, po_y + 1);


		return ret_bool;
	}

	/// <summary>
	/// A neighbour counts only inside the grid, owned by a faction other than base_snum and not
	/// 選択不可, and only when a unit of that tile's owner stands on it.
	/// </summary>
	bool 敵隣接判定_ﾎﾟｲﾝﾄ毎(int base_snum, int base_x, int base_y, int tar_x, int tar_y)
	{
		if (tar_x < 0 || tar_y < 0 || tar_x >= GG_Data.支配勢力情報LLI.Count ||
		    tar_y >= GG_Data.支配勢力情報LLI[0].Count)
		{
			return false;
		}

		var tar_snum = GG_Data.支配勢力情報LLI[tar_x][tar_y];
		if (base_snum == tar_snum || tar_snum == (int)GG_Data.SEIRYOKU.選択不可)
		{
			return false;
		}

		var tar_s = GG_Data.勢力L[tar_snum];
		foreach (var u in tar_s.ﾕﾆｯﾄL)
		{
			if (u.ﾕﾆｯﾄ座標P.X == tar_x && u.ﾕﾆｯﾄ座標P.Y == tar_y)
			{
				return true;
			}
		}

		return false;
	}


	/// <summary>
	/// Decides whether tile (po_x, po_y) is a legal target for faction snum. Placement needs an own
	/// tile with no own unit. A move needs one of the four neighbours of 選択中ﾀｲﾙ番号P or that tile
	/// itself; own tiles must be free of other own units, and other tiles need snum not to be in 友好
	/// and, with an enemy unit adjacent, a unit to attack. Any other status returns false.
	/// </summary>
	public bool 選択可能ﾎﾟｲﾝﾄ判定(
		STATUS status,
		int snum,
		int po_x,
		int po_y,
		bool is_enemy_unit_rinsetu)
	{
		// The first two checks look at the cursor tile, not at po. With the cursor off the map
		// (including the index 41 or 46 past the far edge) or on a tile whose owner value is 48,
		// every point is rejected, including in the UNIT_MOVE colour pass.
		if (ｶｰｿﾙ中ﾀｲﾙ番号P.X == -1 || ｶｰｿﾙ中ﾀｲﾙ番号P.Y == -1 ||
		    ｶｰｿﾙ中ﾀｲﾙ番号P.X >= GG_Data.支配勢力情報LLI.Count ||
		    ｶｰｿﾙ中ﾀｲﾙ番号P.Y >= GG_Data.支配勢力情報LLI[0].Count)
		{
			return false;
		}

		if (GG_Data.支配勢力情報LLI[ｶｰｿﾙ中ﾀｲﾙ番号P.X][ｶｰｿﾙ中ﾀｲﾙ番号P.Y] == (int)GG_Data.SEIRYOKU.選択不可)
		{
			return false;
		}

		if (status == STATUS.UNIT_SETTING)
		{
			if (GG_Data.支配勢力情報LLI[po_x][po_y] == snum)
			{
				var s = GG_Data.勢力L[snum];
				foreach (var u in s.ﾕﾆｯﾄL)
				{
					if (u.ﾕﾆｯﾄ座標P.X == po_x && u.ﾕﾆｯﾄ座標P.Y == po_y)
					{
						return false;
					}
				}

				return true;
			}
		}
		else if (status == STATUS.UNIT_MOVE)
		{
			// Example with 選択中ﾀｲﾙ番号P = (5, 5): (7, 5) lies outside the 3 × 3 box, (6, 6) is inside
			// it but fails the same-row-or-column test, and (5, 6) and (5, 5) pass.
			if (選択中ﾀｲﾙ番号P.X - 1 > po_x || 選択中ﾀｲﾙ番号P.X + 1 < po_x || 選択中ﾀｲﾙ番号P.Y - 1 > po_y ||
			    選択中ﾀｲﾙ番号P.Y + 1 < po_y)
			{
				return false;
			}

			if (選択中ﾀｲﾙ番号P.X != po_x && 選択中ﾀｲﾙ番号P.Y != po_y)
			{
				return false;
			}

			if (選択中ﾀｲﾙ番号P.Y != po_y && 選択中ﾀｲﾙ番号P.X != po_x)
			{
				return false;
			}

			if (GG_Data.支配勢力情報LLI[po_x][po_y] == (int)GG_Data.SEIRYOKU.選択不可)
			{
				return false;
			}

			// On an own tile any other own unit blocks; the mover's index is skipped, so its start
			// tile stays legal.
			if (GG_Data.支配勢力情報LLI[po_x][po_y] == GG_Data.ﾌﾟﾚｲﾔｰ勢力I)
			{
				// 自勢力ﾕﾆｯﾄｶﾞ配属されているか否か
				for (int unum = 0; unum < GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].ﾕﾆｯﾄL.Count; unum++)
				{
					if (unum != 選択中ﾕﾆｯﾄ番号I)
					{
						if (GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].ﾕﾆｯﾄL[unum].ﾕﾆｯﾄ座標P.X == po_x &&
						    GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].ﾕﾆｯﾄL[unum].ﾕﾆｯﾄ座標P.Y == po_y)
						{
							return false;
						}
					}
				}
			}
			else
			{
				// 選択された拠点が自勢力出ない(ﾕﾆｯﾄ攻撃の確認)
				if (GG_Data.勢力L[snum].内政 == SeiryokuData.NAISEI.友好)
				{
					return false;
				}

				// With an enemy unit adjacent, empty foreign tiles are ruled out and only tiles
				// holding an attackable unit remain.
				if (is_enemy_unit_rinsetu)
				{
					if (攻撃対象ﾎﾟｲﾝﾄ判定(snum, po_x, po_y).X == -1)
					{
						return false;
					}
				}
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns (-1, -1) when the tile is outside the grid, belongs to snum, is 選択不可 or holds no
	/// unit of its owner; callers test only X for -1.
	/// </summary>
	public Point 攻撃対象ﾎﾟｲﾝﾄ判定(int snum, int po_x, int po_y)
	{
		Point res_po = new Point(-1, -1);
		if (po_x < 0 || po_x >= GG_Data.支配勢力情報LLI.Count || po_y < 0 ||
		    po_y >= GG_Data.支配勢力情報LLI[0].Count)
		{
			return res_po;
		}

		var tar_snum = GG_Data.支配勢力情報LLI[po_x][po_y];
		if (tar_snum != snum && tar_snum != (int)GG_Data.SEIRYOKU.選択不可)
		{
			var tar_sl = GG_Data.勢力L[tar_snum].ﾕﾆｯﾄL;
			for (int unum = 0; unum < tar_sl.Count; unum++)
			{
				if (tar_sl[unum].ﾕﾆｯﾄ座標P.X == po_x && tar_sl[unum].ﾕﾆｯﾄ座標P.Y == po_y)
				{
					res_po.X = tar_snum; // 攻撃対象した勢力番号
					res_po.Y = unum; // 攻撃対象したﾕﾆｯﾄリスト上の番号

					return res_po;
				}
			}
		}

		return res_po;
	}

	/// <summary>
	/// True only for an in-grid tile owned by another faction, not 選択不可, on which no unit of that
	/// owner stands: a tile that can be taken without a fight.
	/// </summary>
	public bool 侵略可能ﾎﾟｲﾝﾄ判定(int snum, int po_x, int po_y)
	{
		if (po_x < 0 || po_x >= GG_Data.支配勢力情報LLI.Count || po_y < 0 ||
		    po_y >= GG_Data.支配勢力情報LLI[0].Count)
		{
			return false;
		}

		var tar_snum = GG_Data.支配勢力情報LLI[po_x][po_y];
		if (tar_snum != snum && tar_snum != (int)GG_Data.SEIRYOKU.選択不可)
		{
			var tar_sl = GG_Data.勢力L[tar_snum].ﾕﾆｯﾄL;
			for (int unum = 0; unum < tar_sl.Count; unum++)
			{
				if (tar_sl[unum].ﾕﾆｯﾄ座標P.X == po_x && tar_sl[unum].ﾕﾆｯﾄ座標P.Y == po_y)
				{
					// 攻撃対象のﾕﾆｯﾄがいるので、侵略不可
					return false;
				}
			}
		}
		else
		{
			// 自分の領土か選択不可の拠点なので侵略不可
			return false;
		}

		return true;
	}

	/// <summary>
	/// Restores the camera's X and Z from GG_Data.ｶﾒﾗ座標V2 and keeps its height.
	/// </summary>
	public void ｶﾒﾗ座標のｾｯﾄ()
	{
		Camera.Position = new Vector3(GG_Data.ｶﾒﾗ座標V2.X, Camera.Position.Y, GG_Data.ｶﾒﾗ座標V2.Y);
	}

	/// <summary>
	/// Called each frame while CurStatus is ENEMY_TURN. Game-over and game-clear windows and
	/// ScreenMove phases are served first and return. Otherwise, unless the same faction is
	/// continuing, Cur勢力I advances, wrapping after 独立勢力 into a new turn, and reaching the player's
	/// index hands control back. For a CPU faction the loop places units, then tries attacks and
	/// moves; an instant action loops again with fresh planning, an action into player land hands
	/// over to ScreenMove, and a pass with no action ends the faction's turn apart from one
	/// possible mobilisation.
	/// </summary>
	public void 敵ﾀｰﾝ処理(float delta_time)
	{
		CurStatus = STATUS.ENEMY_TURN;

		// ﾒｯｾｰｼﾞｳｲﾝﾄﾞｳ指定時は一定間隔でのﾒｯｾｰｼﾞ表示か否かの判定
		// 指定のﾒｯｾｰｼﾞだった場合（敗北/勝利）は一定間隔で他の処理を停止
		switch (CurSLG_Status)
		{
			case SLG_STATUS.GAME_OVER_WINDOW:
				if (ﾒｯｾｰｼﾞWindow.IsCanﾓｰﾄﾞ移行())
				{
					// 戻る先の遷移はﾌｪｰﾄﾞｱｳﾄ終了時に切り替わる
					ModeCtrl.NextMode = ModeCtrl.NEXT_MODE.TITLE;
					Sound.Instance.Musicﾌｪｰﾄﾞｱｳﾄ();
					CurStatus = STATUS.FADE_OUT;
				}

				return;
			case SLG_STATUS.GAME_CLEAR_WINDOW:
				if (ﾒｯｾｰｼﾞWindow.IsCanﾓｰﾄﾞ移行())
				{
					ModeCtrl.NextMode = ModeCtrl.NEXT_MODE.ENDING;
					Sound.Instance.Musicﾌｪｰﾄﾞｱｳﾄ();
					CurStatus = STATUS.FADE_OUT;
				}

				return;
			// Unlike the two cases above, this one breaks instead of returning, so the turn logic
			// below runs in the same call.
			case SLG_STATUS.UNIT_ADD_WINDOW:
				if (ﾒｯｾｰｼﾞWindow.IsCanﾓｰﾄﾞ移行())
				{
					// ﾕﾆｯﾄ加入で他の処理を停止した場合、ﾒｲﾝに戻る
					ModeCtrl.NextMode = ModeCtrl.NEXT_MODE.MAIN;
				}

				break;

			case SLG_STATUS.ENEMY_TURN_MOVE_SCREEN:

				// Pan first; when the camera has reached the target, Isﾕﾆｯﾄ移動B chooses between the
				// walk and the fight.
				if (ｽｸﾘｰﾝ移動Ctrl.ｽｸﾘｰﾝ移動処理(Camera))
				{
					if (ｽｸﾘｰﾝ移動Ctrl.Isﾕﾆｯﾄ移動B)
					{
						CurSLG_Status = SLG_STATUS.ENEMY_TURN_UNITOMOVE_AFTER_SCREEN_MOVE;
					}
					else
					{
						CurSLG_Status = SLG_STATUS.ENEMY_TURN_ATTACK_AFTER_SCREEN_MOVE;
					}
				}

				return;

			case SLG_STATUS.ENEMY_TURN_UNITOMOVE_AFTER_SCREEN_MOVE:
				if (ｽｸﾘｰﾝ移動Ctrl.ﾕﾆｯﾄ移動処理())
				{
					// Ownership is read before 移動処理と支配勢力変更処理 hands the tile to the mover;
					// afterwards every target would look like own land.
					bool is_my_area = false;
					if (GG_Data.支配勢力情報LLI[ｽｸﾘｰﾝ移動Ctrl.移動先ﾎﾟｲﾝﾄ位置P.X][ｽｸﾘｰﾝ移動Ctrl.移動先ﾎﾟｲﾝﾄ位置P.Y] ==
					    GG_Data.Cur勢力I)
					{
						is_my_area = true;
					}

					移動処理と支配勢力変更処理(
						GG_Data.Cur勢力I,
						ｽｸﾘｰﾝ移動Ctrl.Baseﾕﾆｯﾄ,
						ｽｸﾘｰﾝ移動Ctrl.移動先ﾎﾟｲﾝﾄ位置P);
					ｽｸﾘｰﾝ移動Ctrl.Baseﾕﾆｯﾄ.移動での戦意変動(is_my_area);
					ｽｸﾘｰﾝ移動Ctrl.Baseﾕﾆｯﾄ.行動ﾌﾗｸﾞｾｯﾄ処理(true);
					CurSLG_Status = SLG_STATUS.ENEMY_TURN;
					// Is勢力ﾀｰﾝ継続B = true makes the next call plan again for the same faction
					// instead of advancing.
					Is勢力ﾀｰﾝ継続B = true;
				}

				return;

			case SLG_STATUS.ENEMY_TURN_ATTACK_AFTER_SCREEN_MOVE:

				if (ｽｸﾘｰﾝ移動Ctrl.攻撃処理(delta_time))
				{
					GG_Data.戦闘結果.Unit_Base.行動ﾌﾗｸﾞｾｯﾄ処理(true);
					戦闘結果の反映();
					CurSLG_Status = SLG_STATUS.ENEMY_TURN;
					Is勢力ﾀｰﾝ継続B = true;
				}

				return;
		}

		var is_naisei = false;

		if (Is勢力ﾀｰﾝ継続B == false)
		{
			GG_Data.Cur勢力I++;
			Is動員処理済B_敵勢力 = false;


			bool is_skip_turn;
			// Factions take turns in index order from 0 up to the value of 独立勢力, including the
			// player's index. Passing the last one starts a new turn: CurﾀｰﾝI rises and every unit
			// of every faction runs ﾀｰﾝ最初の処理.
			if (GG_Data.Cur勢力I > (int)GG_Data.SEIRYOKU.独立勢力)
			{
				GG_Data.Cur勢力I = 0;
				GG_Data.CurﾀｰﾝI++;
				foreach (var sdata in GG_Data.勢力L)
				{
					foreach (var u in sdata.ﾕﾆｯﾄL)
					{
						u.ﾀｰﾝ最初の処理();
					}
				}
			}

			// is_skip_turn stays true only when no placed unit of this faction has Is未行動B false.
			is_skip_turn = true;
			foreach (var u in GG_Data.勢力L[GG_Data.Cur勢力I].ﾕﾆｯﾄL)
			{
				if (u.ﾕﾆｯﾄ座標P != Point.Empty)
				{
					if (u.Is未行動B == false)
					{
						is_skip_turn = false;

						break;
					}
				}
			}

			GG_Data.勢力L[GG_Data.Cur勢力I].ﾀｰﾝ最初の処理(is_skip_turn);

			if (GG_Data.Cur勢力I != GG_Data.ﾌﾟﾚｲﾔｰ勢力I)
			{
				is_naisei = 内政処理(GG_Data.Cur勢力I);
			}

			// A CPU faction that changed its 内政 pays 20 戦意I when it has them and then acts
			// normally; with less, is_naisei stays true and the loop below breaks at once, so the
			// change uses up the whole turn. Example: 25 drops to 5 and the faction acts; 15 means
			// no action.
			if (is_naisei && GG_Data.勢力L[GG_Data.Cur勢力I].戦意I >= 20)
			{
				GG_Data.勢力L[GG_Data.Cur勢力I].戦意I -= 20;
				is_naisei = false;
			}

			if (GG_Data.Cur勢力I == GG_Data.ﾌﾟﾚｲﾔｰ勢力I)
			{
				ﾒｲﾝInterface.内政ﾚﾍﾞﾙTex.Frame = GG_Data.勢力L[GG_Data.Cur勢力I].内政ﾚﾍﾞﾙI;
			}

			// 行動ﾌﾗｸﾞｾｯﾄ処理(false) is called on every placed unit at the start of its faction's
			// turn, the counterpart of the true calls made after each action.
			foreach (var u in GG_Data.勢力L[GG_Data.Cur勢力I].ﾕﾆｯﾄL)
			{
				if (u.ﾕﾆｯﾄ座標P != Point.Empty)
				{
					u.行動ﾌﾗｸﾞｾｯﾄ処理(false);
				}
			}

			// The player's turn begins here: with no tile left the game-over message is shown and
			// this method keeps returning until it can fade out; otherwise PLAYER_TURN and NORMAL
			// stop _Process from calling it.
			if (GG_Data.Cur勢力I == GG_Data.ﾌﾟﾚｲﾔｰ勢力I)
			{
				ﾒｲﾝInterface.内政ﾎﾞﾀﾝの有効化(true);

				// 自分が1つも拠点を持っていないﾀｲﾐﾝｸﾞで敗北ﾒｯｾｰｼﾞを出す
				if (ｹﾞｰﾑｵｰﾊﾞｰ判定())
				{
					CurSLG_Status = SLG_STATUS.GAME_OVER_WINDOW;
					Sound.Instance.Play(Sound.SOUND_TYPE.GAME_OVER);
					ﾒｯｾｰｼﾞWindow.描画開始(MessageWindow.TYPE.GAME_OVER);
					ModeCtrl.NextMode = ModeCtrl.NEXT_MODE.TITLE;

					return;
				}

				Sound.Instance.Play(Sound.SOUND_TYPE.SELECT);
				CurSLG_Status = SLG_STATUS.PLAYER_TURN;
				CurStatus = STATUS.NORMAL;

				// 開始時に行動可能ﾕﾆｯﾄがない場合はﾀｰﾝ終了を促す
				ﾒｲﾝInterface.ﾀｰﾝ最初のﾎﾞﾀﾝ有効無効化処理(false);

				return;
			}
		}

		var is_loop = true;
		while (is_loop)
		{
			if (is_naisei)
			{
				break;
			}

			is_loop = false;

			// Planning data is rebuilt on each pass, so every decision sees the map as changed by
			// the previous action.
			勢力情報の計算(GG_Data.Cur勢力I, Is勢力ﾀｰﾝ継続B);

			if (Is勢力ﾀｰﾝ継続B == false)
			{
				ｾｯﾄ対象ﾕﾆｯﾄの検討(GG_Data.Cur勢力I);
			}

			SeiryokuData_ForCPU cur_sl = GG_Data.勢力L_ForCPU[GG_Data.Cur勢力I];


			if (Is勢力ﾀｰﾝ継続B == false)
			{
				// Places units while both candidate lists are non-empty, stopping when 資金I is
				// below the first candidate unit's HP_I or no free candidate tile has positive
				// urgency. The most urgent free tile wins; on a tie the earlier one stays, since
				// only a larger value replaces it.
				while (cur_sl.ｾｯﾄ対象候補ﾎﾟｲﾝﾄﾘｽﾄ番号LI.Count > 0 &&
				       cur_sl.ｾｯﾄ対象候補ﾕﾆｯﾄのﾘｽﾄ番号LI.Count > 0)
				{
					var select_num = -1;
					var max_urgency = 0f;
					if (cur_sl.Sdata_Ref.資金I < cur_sl.Sdata_Ref.ﾕﾆｯﾄL[cur_sl.ｾｯﾄ対象候補ﾕﾆｯﾄのﾘｽﾄ番号LI[0]].HP_I
					   )
					{
						break;
					}

					// ﾕﾆｯﾄを設置する拠点を検討
					for (int npo_num = 0;
					     npo_num < cur_sl.ﾕﾆｯﾄｾｯﾄの緊急度LF.Count;
					     npo_num++)
					{
						// ﾕﾆｯﾄｾｯﾄの緊急度LF and ｾｯﾄ対象候補ﾎﾟｲﾝﾄﾘｽﾄ番号LI are parallel lists; both lose the
						// same index below, which keeps them aligned.
						var zensen_kyoten =
							cur_sl.前線拠点L[cur_sl.ｾｯﾄ対象候補ﾎﾟｲﾝﾄﾘｽﾄ番号LI[npo_num]];
						if (ﾕﾆｯﾄｾｯﾄの可否確認(GG_Data.Cur勢力I, zensen_kyoten.拠点P))
						{
							if (cur_sl.ﾕﾆｯﾄｾｯﾄの緊急度LF[npo_num] > max_urgency)
							{
								select_num = npo_num;
								max_urgency = cur_sl.ﾕﾆｯﾄｾｯﾄの緊急度LF[npo_num];
							}
						}
					}

					if (select_num == -1)
					{
						break;
					}
					else
					{
						UnitData u =
							GG_Data.勢力L[GG_Data.Cur勢力I].ﾕﾆｯﾄL[cur_sl.ｾｯﾄ対象候補ﾕﾆｯﾄのﾘｽﾄ番号LI[0]];
						ZensenKyoten kyoten =
							cur_sl.前線拠点L[cur_sl.ｾｯﾄ対象候補ﾎﾟｲﾝﾄﾘｽﾄ番号LI[select_num]];
						ﾕﾆｯﾄｾｯﾄ(
							GG_Data.Cur勢力I,
							u,
							kyoten.拠点P.X,
							kyoten.拠点P.Y,
							false);

						// Units are taken from the front of the candidate list in order.
						cur_sl.ｾｯﾄ対象候補ﾕﾆｯﾄのﾘｽﾄ番号LI.RemoveAt(0);
						cur_sl.ｾｯﾄ対象候補ﾎﾟｲﾝﾄﾘｽﾄ番号LI.RemoveAt(select_num);
						cur_sl.ﾕﾆｯﾄｾｯﾄの緊急度LF.RemoveAt(select_num);
					}
				}
			}

			var is_turn_end = false;
			// 攻撃元拠点LP and 攻撃対象拠点LP are parallel: entry i pairs a source tile with its target. Only
			// sources whose unit has not acted are tried, and the first action taken ends the
			// scan.
			for (int plotnum = 0; plotnum < cur_sl.攻撃対象拠点LP.Count; plotnum++)
			{
				var base_u =
					GG_Data.勢力L[GG_Data.Cur勢力I].ﾕﾆｯﾄﾃﾞｰﾀ取得(cur_sl.攻撃元拠点LP[plotnum]);
				if (base_u.Is未行動B)
				{
					var tar_snum =
						GG_Data.支配勢力情報LLI[cur_sl.攻撃対象拠点LP[plotnum].X][cur_sl.攻撃対象拠点LP[plotnum].Y];
					for (int uid = 0; uid < GG_Data.勢力L[tar_snum].ﾕﾆｯﾄL.Count; uid++)
					{
						if (GG_Data.勢力L[tar_snum].ﾕﾆｯﾄL[uid].ﾕﾆｯﾄ座標P ==
						    cur_sl.攻撃対象拠点LP[plotnum])
						{
							// A fight with another CPU faction is computed and applied at once; a
							// fight with a player unit is set up for ScreenMove, and the return
							// lets the status switch at the top play it over the following frames.
							if (GG_Data.支配勢力情報LLI[cur_sl.攻撃対象拠点LP[plotnum].X][
								    cur_sl.攻撃対象拠点LP[plotnum].Y] !=
							    GG_Data.ﾌﾟﾚｲﾔｰ勢力I)
							{
								戦闘結果の計算(
									cur_sl.攻撃元拠点LP[plotnum],
									cur_sl.攻撃対象拠点LP[plotnum]);
								戦闘結果の反映();
								is_turn_end = true;
								is_loop = true;

								break;
							}
							else
							{
								CurSLG_Status = SLG_STATUS.ENEMY_TURN_MOVE_SCREEN;
								戦闘結果の計算(
									cur_sl.攻撃元拠点LP[plotnum],
									cur_sl.攻撃対象拠点LP[plotnum]);

								// ここで画面移動用のﾕﾆｯﾄﾃﾞｰﾀを作っておく
								var tar_base_s = GG_Data.勢力L[tar_snum];
								var tar_base_u = tar_base_s.ﾕﾆｯﾄﾃﾞｰﾀ取得(cur_sl.攻撃対象拠点LP[plotnum]);
								// The attacker turns and starts its attack animation now, before
								// the camera pans.
								base_u.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.攻撃での向き補正(
									cur_sl.攻撃元拠点LP[plotnum],
									cur_sl.攻撃対象拠点LP[plotnum]);

								// 自分の攻撃ｱﾆﾒｰｼｮﾝを再生させておく
								base_u.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.Objﾃﾞｰﾀ.攻撃();
								ｽｸﾘｰﾝ移動Ctrl = new ScreenMove(
									cur_sl.攻撃元拠点LP[plotnum],
									cur_sl.攻撃対象拠点LP[plotnum],
									false,
									base_u,
									tar_base_u
								);


								return;
							}
						}
					}

					// No unit on the target tile, so the source unit tries to move there; an
					// adjacent enemy unit forbids this unless the target is already the faction's
					// own tile.
					if (!is_turn_end)
					{
						var is_enemy_unit_rinsetu = 敵ﾕﾆｯﾄ隣接判定(
							GG_Data.Cur勢力I,
							cur_sl.攻撃元拠点LP[plotnum].X,
							cur_sl.攻撃元拠点LP[plotnum].Y);

						// 移動先が自勢力の拠点の場合、周りに敵ﾕﾆｯﾄがいても無視
						if (GG_Data.支配勢力情報LLI[cur_sl.攻撃対象拠点LP[plotnum].X][
							    cur_sl.攻撃対象拠点LP[plotnum].Y] == GG_Data.Cur勢力I)
						{
							is_enemy_unit_rinsetu = false;
						}

						if (is_enemy_unit_rinsetu == false)
						{
							var source = -1;
							for (int uid = 0; uid < GG_Data.勢力L[GG_Data.Cur勢力I].ﾕﾆｯﾄL.Count; uid++)
							{
								if (GG_Data.勢力L[GG_Data.Cur勢力I].ﾕﾆｯﾄL[uid].ﾕﾆｯﾄ座標P ==
								    cur_sl.攻撃元拠点LP[plotnum])
								{
									source = uid;

									break;
								}
							}

							// A plan whose source tile holds no unit of this faction shows an
							// alert and ends this call.
							if (source == -1)
							{
								OS.Alert(
									"攻撃元拠点にﾕﾆｯﾄがいません: " + cur_sl.攻撃元拠点LP[plotnum].ToString(),
									"Alert!");

								return;
							}

							// Moves into player land are shown with a pan and a walk. This branch
							// does not return: is_turn_end stays false and the scan goes on, and
							// the status switch at the top picks up the pan on a later call.
							if (GG_Data.支配勢力情報LLI[cur_sl.攻撃対象拠点LP[plotnum].X][
								    cur_sl.攻撃対象拠点LP[plotnum].Y] == GG_Data.ﾌﾟﾚｲﾔｰ勢力I)
							{
								// ﾌﾟﾚｲﾔｰの領土侵略時は画面を移動してからﾕﾆｯﾄを動かす
								CurSLG_Status = SLG_STATUS.ENEMY_TURN_MOVE_SCREEN;
								ｽｸﾘｰﾝ移動Ctrl = new ScreenMove(
									cur_sl.攻撃元拠点LP[plotnum],
									cur_sl.攻撃対象拠点LP[plotnum],
									true,
									base_u,
									null
								);
							}
							else
							{
								// Any other move is applied at once: the tile changes owner and
								// 敵勢力撃破によるﾕﾆｯﾄ追加 runs with 攻撃対象勢力I.
								var unit_moved = GG_Data.勢力L[GG_Data.Cur勢力I].ﾕﾆｯﾄL[source];
								移動処理と支配勢力変更処理(
									GG_Data.Cur勢力I,
									unit_moved,
									cur_sl.攻撃対象拠点LP[plotnum]);


								cur_sl.Sdata_Ref.敵勢力撃破によるﾕﾆｯﾄ追加(cur_sl.攻撃対象勢力I);
								unit_moved.移動での戦意変動(false);
								unit_moved.行動ﾌﾗｸﾞｾｯﾄ処理(true);
								is_turn_end = true;
								is_loop = true;
							}
						}
					}

					if (is_turn_end)
					{
						break;
					}
				}
			}

			// When a pass took no action and every placed unit has acted, the faction may mobilise
			// once per turn through 敵勢力の動員処理, which costs 20 戦意I and readies its units for another
			// pass.
			if (is_loop == false)
			{
				if (Is動員処理済B_敵勢力 == false)
				{
					var is_all_unit_moved = true;
					foreach (var u in GG_Data.勢力L[GG_Data.Cur勢力I].ﾕﾆｯﾄL)
					{
						if (u.ﾕﾆｯﾄ座標P != Point.Empty)
						{
							if (u.Is未行動B)
							{
								is_all_unit_moved = false;

								break;
							}
						}
					}

					if (is_all_unit_moved)
					{
						if (敵勢力の動員処理(GG_Data.Cur勢力I))
						{
							Is動員処理済B_敵勢力 = true;
							is_loop = true;
						}
					}
				}
			}

			// After an instant action this is true and the next pass skips placement; when the
			// loop ends with it false, the next call advances to the next faction.
			Is勢力ﾀｰﾝ継続B = is_turn_end;
		}
	}

	/// <summary>
	/// False when any unit of the faction at GG_Data.Cur勢力I stands on tar_po; the lookup goes by
	/// Cur勢力I.
	/// </summary>
	public bool ﾕﾆｯﾄｾｯﾄの可否確認(int snum, Point tar_po)
	{
		int num = GG_Data.勢力L[GG_Data.Cur勢力I].ﾕﾆｯﾄL.Count;
		for (int unum = 0; unum < num; unum++)
		{
			if (GG_Data.勢力L[GG_Data.Cur勢力I].ﾕﾆｯﾄL[unum].ﾕﾆｯﾄ座標P == tar_po)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Up to two random rolls per CPU turn, both scaled by difficulty. Reinforcement needs enough
	/// 資金I and the placed units' total HP below 70% of their total max HP; with no placed unit the
	/// ratio is 0/0, NaN, and the comparison is false. A 内政 change needs 内政ﾚﾍﾞﾙI at 0 and at least
	/// one policy passing 内政実施判定. Returns true only when the policy changed.
	/// </summary>
	public bool 内政処理(int snum)
	{
		var es = GG_Data.勢力L[snum];
		var rand = new System.Random();
		var now_hp = 0f;
		var max_hp = 0f;
		foreach (var u in es.ﾕﾆｯﾄL)
		{
			if (u.ﾕﾆｯﾄ座標P != Point.Empty)
			{
				now_hp += u.HP_I;
				max_hp += u.MaxHP_I;
			}
		}

		if (es.資金I >= es.増兵ｺｽﾄの計算() && now_hp / max_hp < 0.7f)
		{
			var rand_source = 5;
			switch (GG_Data.ｹﾞｰﾑ難易度)
			{
				case GG_Data.GAME_LEVEL.げきむず:
					rand_source = 1;

					break;
				case GG_Data.GAME_LEVEL.難しい:
					rand_source = 2;

					break;
				case GG_Data.GAME_LEVEL.普通:
					rand_source = 3;

					break;
				case GG_Data.GAME_LEVEL.やさしめ:
					rand_source = 4;

					break;
				case GG_Data.GAME_LEVEL.簡単:
					rand_source = 5;

					break;
			}

			// rand.Next(0, n) returns 0 to n − 1, so the roll succeeds with chance 1/n: every time
			// on げきむず, 1 in 5 on 簡単.
			if (rand.Next(0, rand_source) == 0)
			{
				増兵処理(snum);
			}
		}

		if (es.内政ﾚﾍﾞﾙI == 0)
		{
			List<int> naisei_list = new List<int>();
			for (int naisei_id = 0; naisei_id < es.内政待機ﾚﾍﾞﾙLI.Count; naisei_id++)
			{
				if (内政実施判定(es, (SeiryokuData.NAISEI)naisei_id))
				{
					naisei_list.Add(naisei_id);
				}
			}

			var rand_source = 5;
			switch (GG_Data.ｹﾞｰﾑ難易度)
			{
				case GG_Data.GAME_LEVEL.げきむず:
					rand_source = 2;

					break;
				case GG_Data.GAME_LEVEL.難しい:
					rand_source = 4;

					break;
				case GG_Data.GAME_LEVEL.普通:
					rand_source = 5;

					break;
				case GG_Data.GAME_LEVEL.やさしめ:
					rand_source = 8;

					break;
				case GG_Data.GAME_LEVEL.簡単:
					rand_source = 12;

					break;
			}

			// The chance of a 内政 change is 1/2, 1/4, 1/5, 1/8 or 1/12 from げきむず to 簡単.
			if (rand.Next(0, rand_source) == 0)
			{
				if (naisei_list.Count >= 1)
				{
					// The old policy is read before 内政 is overwritten, because its waiting level
					// is then re-rolled to 0–2 and its waiting turns reset.
					var cur_naisei = (int)es.内政;
					var rand_naisei = rand.Next(0, naisei_list.Count);
					es.内政 = (SeiryokuData.NAISEI)naisei_list[rand_naisei];
					es.内政ﾚﾍﾞﾙI = es.内政待機ﾚﾍﾞﾙLI[naisei_list[rand_naisei]];
					es.内政実行ﾀｰﾝI = -1;
					es.内政待機ﾚﾍﾞﾙLI[cur_naisei] = rand.Next(0, 3);
					es.内政待機ﾀｰﾝLI[cur_naisei] = 0;

					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Guarded entry to 動員処理 used by 敵ﾀｰﾝ処理: below 20 戦意I nothing happens and false is returned.
	/// </summary>
	public bool 敵勢力の動員処理(int snum)
	{
		if (GG_Data.勢力L[snum].戦意I < 20)
		{
			return false;
		}

		動員処理(snum);

		return true;
	}

	/// <summary>
	/// A policy qualifies when it is not the current one, is not 友好 and its entry in 内政待機ﾚﾍﾞﾙLI has
	/// reached 6.
	/// </summary>
	public bool 内政実施判定(SeiryokuData sdata, SeiryokuData.NAISEI naisei)
	{
		if (sdata.内政 == naisei)
		{
			return false;
		}

		if (SeiryokuData.NAISEI.友好 == naisei)
		{
			return false;
		}

		if (sdata.内政待機ﾚﾍﾞﾙLI[(int)naisei] >= 6)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Refreshes tile counts, then neighbour data for every faction, then every faction's power,
	/// and only then plans for cur_snum. Unit movement and placement-tile choice are skipped on a
	/// continuing turn; target choice and the adjacent-attack check run on every pass.
	/// </summary>
	public void 勢力情報の計算(int cur_snum, bool is_keizoku_turn)
	{
		支配拠点数の計算();

		foreach (var data_forcpu in GG_Data.勢力L_ForCPU)
		{
			data_forcpu.隣接勢力の確認();
		}

		foreach (var data_forcpu in GG_Data.勢力L_ForCPU)
		{
			data_forcpu.勢力ﾊﾟﾜｰの計算();
		}

		// 継続ﾀｰﾝの場合、移動判定とｾｯﾄ対象拠点の選出は不要
		if (is_keizoku_turn == false)
		{
			GG_Data.勢力L_ForCPU[cur_snum].ﾕﾆｯﾄ移動判定();
			GG_Data.勢力L_ForCPU[cur_snum].ﾕﾆｯﾄｾｯﾄ対象拠点の選出();
		}

		GG_Data.勢力L_ForCPU[cur_snum].攻撃対象勢力の選定();
		GG_Data.勢力L_ForCPU[cur_snum].攻撃対象ﾎﾟｲﾝﾄの選定();
		GG_Data.勢力L_ForCPU[cur_snum].隣接ﾕﾆｯﾄの攻撃判定();
	}

	/// <summary>
	/// Placement candidates are units IsCanSet allows whose HP is above 95% of max, e.g. 96/100
	/// qualifies and 95/100 does not; the float cast makes this a fractional ratio.
	/// </summary>
	public void ｾｯﾄ対象ﾕﾆｯﾄの検討(int cur_snum)
	{
		GG_Data.勢力L_ForCPU[cur_snum].ｾｯﾄ対象候補ﾕﾆｯﾄのﾘｽﾄ番号LI.Clear();
		for (int unum = 0;
		     unum < GG_Data.勢力L[cur_snum].ﾕﾆｯﾄL.Count;
		     unum++)
		{
			UnitData u = GG_Data.勢力L[cur_snum].ﾕﾆｯﾄL[unum];
			if (u.IsCanSet() && ((float)u.HP_I / u.MaxHP_I) > 0.95f)
			{
				GG_Data.勢力L_ForCPU[cur_snum].ｾｯﾄ対象候補ﾕﾆｯﾄのﾘｽﾄ番号LI.Add(unum);
			}
		}
	}

	/// <summary>
	/// Same X and Z as ﾕﾆｯﾄｾｯﾄ座標取得 at height 0.594822; ScreenMove uses only X and Z, so its targets
	/// match where unit nodes sit.
	/// </summary>
	public Vector3 座標取得_ﾎﾟｲﾝﾄ中央(Point po)
	{
		var x = -16.954f + TILE_CONST.TILE_SIZE * po.X;
		var z = -17.429f + TILE_CONST.TILE_SIZE * po.Y;

		return new Vector3(x, 0.594822f, z);
	}

	/// <summary>
	/// Builds a BattleResult for the unit at base_po attacking tar_po and stores it in GG_Data.戦闘結果
	/// without changing any unit. With no unit on tar_po it only marks the result as a move and
	/// returns true; otherwise it computes damage both ways, morale and supply costs from pre-fight
	/// values and returns false. The attacker is looked up among Cur勢力I's units, so the caller must
	/// act for the current faction.
	/// </summary>
	public bool 戦闘結果の計算(Point base_po, Point tar_po)
	{
		var battle_result = new BattleResult(
			GG_Data.Cur勢力I,
			GG_Data.支配勢力情報LLI[tar_po.X][tar_po.Y],
			base_po,
			tar_po);

		var base_snum = GG_Data.支配勢力情報LLI[base_po.X][base_po.Y];
		var base_s = GG_Data.勢力L[base_snum];
		var base_u = GG_Data.勢力L[GG_Data.Cur勢力I].ﾕﾆｯﾄﾃﾞｰﾀ取得(base_po);
		battle_result.Unit_Base = base_u;

		var tar_snum = GG_Data.支配勢力情報LLI[tar_po.X][tar_po.Y];
		var tar_s = GG_Data.勢力L[tar_snum];
		var tar_u = GG_Data.勢力L[tar_snum].ﾕﾆｯﾄﾃﾞｰﾀ取得(tar_po);

		// 攻撃先にﾕﾆｯﾄがいない場合は移動のみ
		if (tar_u == null)
		{
			battle_result.Isﾕﾆｯﾄ移動可B = true;
			GG_Data.戦闘結果 = battle_result;

			return true;
		}

		battle_result.Unit_Tar = tar_u;
		var is_not_front = 方向補正値の計算(base_po, tar_po, tar_u);

		// 攻撃先へのﾀﾞﾒｰｼﾞ
		float sen_i_rate = tar_u.戦意F - base_u.戦意F;
		// Each point the target's 戦意F exceeds the attacker's removes 10%, each point below adds
		// 10%, with a floor of 0.1. Example: attacker 5, target 3 gives 1.2, and 100 HP × 0.33 ×
		// 1.2 = 39.6 damage before the other factors.
		sen_i_rate = 1f - sen_i_rate * 0.1f;
		if (sen_i_rate < 0.1f)
		{
			sen_i_rate = 0.1f;
		}

		float damage_tar = base_u.HP_I * 0.33f * sen_i_rate;
		if (base_s.内政 == SeiryokuData.NAISEI.攻撃)
		{
			// The 攻撃 policy adds 12% per 内政ﾚﾍﾞﾙI, e.g. level 3 gives ×1.36; the 防御 policy removes
			// 10% per level down to ×0.5, reached at level 5.
			float naisei_rate = 1f + 0.12f * base_s.内政ﾚﾍﾞﾙI;
			damage_tar *= naisei_rate;
		}

		if (tar_s.内政 == SeiryokuData.NAISEI.防御)
		{
			float bougyo_rate = 1f - 0.1f * tar_s.内政ﾚﾍﾞﾙI;
			if (bougyo_rate < 0.5f)
			{
				bougyo_rate = 0.5f;
			}

			damage_tar *= bougyo_rate;
		}

		if (base_u.ﾕﾆｯﾄType == UnitData.UNIT_TYPE.弓使い)
		{
			damage_tar *= 1.2f;
		}

		// is_not_front false means the target faces the attacker, cutting damage to 80%; a 魔術師
		// attacked from another side takes 90%.
		if (!is_not_front)
		{
			damage_tar *= 0.8f;
		}
		else if (tar_u.ﾕﾆｯﾄType == UnitData.UNIT_TYPE.魔術師)
		{
			damage_tar *= 0.9f;
		}

		// Supplies above 200 give ×1.2, or ×1.4 for 弓使い, and cost the attacker 20; from 1 to 200
		// the factor scales linearly, e.g. 150 gives ×1.15 or ×1.3, and costs 10. The counter
		// below uses the same factors with costs 10 and 5.
		var busshi_base = 0;
		if (base_s.物資I > 200)
		{
			if (base_u.ﾕﾆｯﾄType == UnitData.UNIT_TYPE.弓使い)
			{
				damage_tar *= 1.4f;
			}
			else
			{
				damage_tar *= 1.2f;
			}

			busshi_base = 20;
		}
		else if (base_s.物資I >= 1)
		{
			if (base_u.ﾕﾆｯﾄType == UnitData.UNIT_TYPE.弓使い)
			{
				damage_tar *= 1f + base_s.物資I * 0.002f;
			}
			else
			{
				damage_tar *= 1f + base_s.物資I * 0.001f;
			}

			busshi_base = 10;
		}

		// Damage is truncated to int; HP at or below 0 is clamped to 0 and marks the unit for
		// removal.
		battle_result.ﾀﾞﾒｰｼﾞI_攻撃先 = (int)damage_tar;
		battle_result.HP_攻撃先 = tar_u.HP_I - (int)damage_tar;
		if (battle_result.HP_攻撃先 <= 0)
		{
			battle_result.HP_攻撃先 = 0;
			battle_result.Isﾕﾆｯﾄ削除_攻撃先 = true;
		}

		// 攻撃元への反撃ﾀﾞﾒｰｼﾞ
		float sen_i_rate_tar = base_u.戦意F - tar_u.戦意F;
		sen_i_rate_tar = 1f - sen_i_rate_tar * 0.1f;
		if (sen_i_rate_tar < 0.1f)
		{
			sen_i_rate_tar = 0.1f;
		}

		float damage_base = tar_u.HP_I * 0.33f * sen_i_rate_tar;
		// A 弓使い that faces the attacker hits back 33% harder.
		if (!is_not_front && tar_u.ﾕﾆｯﾄType == UnitData.UNIT_TYPE.弓使い)
		{
			damage_base *= 1.33f;
		}

		var busshi_tar = 0;
		if (tar_s.物資I > 200)
		{
			if (tar_u.ﾕﾆｯﾄType == UnitData.UNIT_TYPE.弓使い)
			{
				damage_base *= 1.4f;
			}
			else
			{
				damage_base *= 1.2f;
			}

			busshi_tar = 10;
		}
		else if (tar_s.物資I >= 1)
		{
			if (tar_u.ﾕﾆｯﾄType == UnitData.UNIT_TYPE.弓使い)
			{
				damage_base *= 1f + tar_s.物資I * 0.002f;
			}
			else
			{
				damage_base *= 1f + tar_s.物資I * 0.001f;
			}

			busshi_tar = 5;
		}

		battle_result.ﾀﾞﾒｰｼﾞI_攻撃元 = (int)damage_base;
		battle_result.HP_攻撃元 = base_u.HP_I - (int)damage_base;
		if (battle_result.HP_攻撃元 <= 0)
		{
			battle_result.HP_攻撃元 = 0;
			battle_result.Isﾕﾆｯﾄ削除_攻撃元 = true;
		}

		// 攻撃による戦意の変化
		var sen_i_down = 2f;
		if (base_u.ﾕﾆｯﾄType == UnitData.UNIT_TYPE.歩兵)
		{
			sen_i_down = 1.5f;
		}

		if (tar_u.ﾕﾆｯﾄType == UnitData.UNIT_TYPE.魔術師)
		{
			sen_i_down += 0.2f;
		}

		battle_result.戦意_攻撃元F = base_u.戦意F - sen_i_down;
		if (battle_result.戦意_攻撃元F < 0f)
		{
			battle_result.戦意_攻撃元F = 0f;
		}

		if (battle_result.Isﾕﾆｯﾄ削除_攻撃元)
		{
			battle_result.戦意_攻撃元F = 5f;
		}

		// The defender loses no morale.
		battle_result.戦意_攻撃先F = tar_u.戦意F;
		if (battle_result.Isﾕﾆｯﾄ削除_攻撃先)
		{
			battle_result.戦意_攻撃先F = 5f;
		}

		// 戦闘結果の反映 subtracts these supply costs from the two factions.
		battle_result.物資減少_攻撃元I = busshi_base;
		battle_result.物資減少_攻撃先I = busshi_tar;
		GG_Data.戦闘結果 = battle_result;

		return false;
	}

	public void 支配拠点数の計算()
	{
		foreach (var sdata in GG_Data.勢力L)
		{
			if (sdata.支配拠点PL == null)
			{
				sdata.支配拠点PL = new List<Point>();
			}
			else
			{
				sdata.支配拠点PL.Clear();
			}
		}

		foreach (var data_forcpu in GG_Data.勢力L_ForCPU)
		{
			data_forcpu.支配拠点数 = 0f;
		}

		for (int x = 0; x < GG_Data.支配勢力情報LLI.Count; x++)
		{
			for (int z = 0; z < GG_Data.支配勢力情報LLI[x].Count; z++)
			{
				var snum = GG_Data.支配勢力情報LLI[x][z];
				if (snum >= 0 && snum != (int)GG_Data.SEIRYOKU.選択不可)
				{
					GG_Data.勢力L_ForCPU[snum].支配拠点数++;
					GG_Data.勢力L[snum].支配拠点PL.Add(new Point(x, z));
				}
			}
		}
	}

	/// <summary>
	/// Returns false only when the target faces the attacker; e.g. with the target one tile left of
	/// the attacker (diff.X = -1) it is false when the target faces RIGHT, and LEFT, DOWN and UP
	/// pair likewise with diff.X = 1, diff.Y = -1 and diff.Y = 1. X is tested before Y.
	/// </summary>
	public bool 方向補正値の計算(Point base_po, Point tar_po, UnitData tar_unit)
	{
		var diff = new Point(tar_po.X - base_po.X, tar_po.Y - base_po.Y);

		// 攻撃先が攻撃元の方を向いている場合はfalse
		var is_not_front = true;
		if (diff.X == -1)
		{
			if (tar_unit.ﾕﾆｯﾄ向き == UnitSet.DIRECTION.RIGHT)
			{
				is_not_front = false;
			}
		}
		else if (diff.X == 1)
		{
			if (tar_unit.ﾕﾆｯﾄ向き == UnitSet.DIRECTION.LEFT)
			{
				is_not_front = false;
			}
		}
		else if (diff.Y == -1)
		{
			if (tar_unit.ﾕﾆｯﾄ向き == UnitSet.DIRECTION.DOWN)
			{
				is_not_front = false;
			}
		}
		else if (diff.Y == 1)
		{
			if (tar_unit.ﾕﾆｯﾄ向き == UnitSet.DIRECTION.UP)
			{
				is_not_front = false;
			}
		}

		return is_not_front;
	}

	/// <summary>
	/// Applies GG_Data.戦闘結果 and calls 行動ﾌﾗｸﾞｾｯﾄ処理(true) on the attacker. A move-only result moves
	/// the unit and claims the tile. Otherwise it writes morale, deducts supplies and HP and
	/// handles each destroyed side; both branches can run, so both units may be removed in one
	/// fight.
	/// </summary>
	public void 戦闘結果の反映()
	{
		var result = GG_Data.戦闘結果;
		result.Unit_Base.行動ﾌﾗｸﾞｾｯﾄ処理(true);
		if (result.Isﾕﾆｯﾄ移動可B)
		{
			移動処理と支配勢力変更処理(GG_Data.Cur勢力I, result.Unit_Base, result.移動先座標P);

			return;
		}

		result.Unit_Base.戦意F = result.戦意_攻撃元F;
		result.Unit_Tar.戦意F = result.戦意_攻撃先F;
		GG_Data.勢力L[result.Snum_攻撃元].物資I -= result.物資減少_攻撃元I;
		GG_Data.勢力L[result.Snum_攻撃先].物資I -= result.物資減少_攻撃先I;

		// A destroyed side gives the winner 2 to 6 max HP, capped at 999, and takes 1 to 3 from
		// the loser, never below MaxHP_初期I; Next's upper bound is exclusive. The winning faction
		// gains 5 戦意I, plus 2 for a defending 弓使い here or 1 for an attacking 弓使い below.
		if (result.Isﾕﾆｯﾄ削除_攻撃元)
		{
			result.Unit_Base.HP_I = 0;
			var rand = new System.Random();
			var add_max_hp = rand.Next(2, 7);
			var sub_max_hp = rand.Next(1, 4);

			// 勝った側は最大HPが増え、負けた側は減る
			result.Unit_Tar.MaxHP_I += add_max_hp;
			if (result.Unit_Tar.MaxHP_I > 999)
			{
				result.Unit_Tar.MaxHP_I = 999;
			}

			result.Unit_Base.MaxHP_I -= sub_max_hp;
			if (result.Unit_Base.MaxHP_I < result.Unit_Base.MaxHP_初期I)
			{
				result.Unit_Base.MaxHP_I = result.Unit_Base.MaxHP_初期I;
			}

			// The attacker is removed from the faction at Cur勢力I, so this must run during the
			// attacking faction's turn.
			ﾕﾆｯﾄ削除(GG_Data.Cur勢力I, result.Unit_Base.ﾕﾆｯﾄ座標P);
			GG_Data.勢力L[result.Snum_攻撃先].戦意I += 5;
			if (result.Unit_Tar.ﾕﾆｯﾄType == UnitData.UNIT_TYPE.弓使い)
			{
				GG_Data.勢力L[result.Snum_攻撃先].戦意I += 2;
			}
		}
		else
		{
			result.Unit_Base.HP_I = result.HP_攻撃元;
		}

		if (result.Isﾕﾆｯﾄ削除_攻撃先)
		{
			result.Unit_Tar.HP_I = 0;
			var rand = new System.Random();
			var add_max_hp = rand.Next(2, 7);
			var sub_max_hp = rand.Next(1, 4);
			result.Unit_Base.MaxHP_I += add_max_hp;
			if (result.Unit_Base.MaxHP_I > 999)
			{
				result.Unit_Base.MaxHP_I = 999;
			}

			result.Unit_Tar.MaxHP_I -= sub_max_hp;
			if (result.Unit_Tar.MaxHP_I < result.Unit_Tar.MaxHP_初期I)
			{
				result.Unit_Tar.MaxHP_I = result.Unit_Tar.MaxHP_初期I;
			}

			ﾕﾆｯﾄ削除(result.Snum_攻撃先, result.Unit_Tar.ﾕﾆｯﾄ座標P);
			GG_Data.勢力L[result.Snum_攻撃元].戦意I += 5;
			if (result.Unit_Base.ﾕﾆｯﾄType == UnitData.UNIT_TYPE.弓使い)
			{
				GG_Data.勢力L[result.Snum_攻撃元].戦意I += 1;
			}
		}
		else
		{
			result.Unit_Tar.HP_I = result.HP_攻撃先;
		}
	}

	/// <summary>
	/// Heals every placed unit of snum by a fifth of MaxHP_I for 歩兵 or a tenth otherwise, raised by
	/// 5% per 内政ﾚﾍﾞﾙI under the 回復 policy, then charges 増兵ｺｽﾄの計算() from 資金I. Example: a 歩兵 with 100
	/// max HP and 回復 level 2 gains (int)(20 × 1.1) = 22.
	/// </summary>
	public void 増兵処理(int snum)
	{
		foreach (var u in GG_Data.勢力L[snum].ﾕﾆｯﾄL)
		{
			if (u.ﾕﾆｯﾄ座標P != Point.Empty)
			{
				var kaifuku_rate = 1f;
				if (GG_Data.勢力L[snum].内政 == SeiryokuData.NAISEI.回復)
				{
					kaifuku_rate = 1f + 0.05f * GG_Data.勢力L[snum].内政ﾚﾍﾞﾙI;
				}

				if (u.ﾕﾆｯﾄType == UnitData.UNIT_TYPE.歩兵)
				{
					u.HP_I += (int)(u.MaxHP_I / 5 * kaifuku_rate);
				}
				else
				{
					u.HP_I += (int)(u.MaxHP_I / 10 * kaifuku_rate);
				}
			}
		}

		GG_Data.勢力L[snum].資金I -= GG_Data.勢力L[snum].増兵ｺｽﾄの計算();
	}

	/// <summary>
	/// Units off the map heal 10% of MaxHP_I, placed units gain 1 戦意F, and unit_won gains a further
	/// 1.5 and is made ready to act again.
	/// </summary>
	private void 敵撃破時のﾎﾞｰﾅｽ処理(int snum, UnitData unit_won)
	{
		foreach (var u in GG_Data.勢力L[snum].ﾕﾆｯﾄL)
		{
			if (u.ﾕﾆｯﾄ座標P == Point.Empty)
			{
				u.HP_I += (int)(u.MaxHP_I * 0.1f);
			}
			else
			{
				u.戦意F += 1f;
			}
		}

		unit_won.戦意F += 1.5f;
		unit_won.Is未行動B = true;
		unit_won.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.行動済ﾕﾆｯﾄの変更処理(false);
	}

	/// <summary>
	/// Readies every placed unit of snum, updates its node's acted look, gives 歩兵 1.5 戦意F and
	/// charges the faction 20 戦意I without checking the balance itself.
	/// </summary>
	public void 動員処理(int snum)
	{
		foreach (var u in GG_Data.勢力L[snum].ﾕﾆｯﾄL)
		{
			if (u.ﾕﾆｯﾄ座標P != Point.Empty)
			{
				u.Is未行動B = true;
				u.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.行動済ﾕﾆｯﾄの変更処理(false);
				if (u.ﾕﾆｯﾄType == UnitData.UNIT_TYPE.歩兵)
				{
					u.戦意F += 1.5f;
				}
			}
		}

		GG_Data.勢力L[snum].戦意I -= 20;
	}

	/// <summary>
	/// Recreates a node for every placed unit of every faction after a load, passing true so facing
	/// and acted state come from the saved data; sdata.NumDataI serves as the faction index.
	/// </summary>
	public void ﾛｰﾄﾞ後のﾕﾆｯﾄｾｯﾄ()
	{
		foreach (var sdata in GG_Data.勢力L)
		{
			foreach (var u in sdata.ﾕﾆｯﾄL)
			{
				if (u.ﾕﾆｯﾄ座標P != Point.Empty)
				{
					ﾕﾆｯﾄｾｯﾄ(sdata.NumDataI, u, u.ﾕﾆｯﾄ座標P.X, u.ﾕﾆｯﾄ座標P.Y, true);
				}
			}
		}
	}

	/// <summary>
	/// Instantiates the scene for the unit's type, adds it here, colours it by whether snum is the
	/// player's faction, binds it to unit at (x_po, y_po) and puts it on that tile. Called with
	/// false for CPU placements and with true when restoring a load.
	/// </summary>
	public void ﾕﾆｯﾄｾｯﾄ(int snum, UnitData unit, int x_po, int y_po, bool is_already_param_setted)
	{
		var is_player = false;
		if (snum == GG_Data.ﾌﾟﾚｲﾔｰ勢力I)
		{
			is_player = true;
		}

		UnitSet unit_set = null;
		switch (unit.ﾕﾆｯﾄType)
		{
			case UnitData.UNIT_TYPE.歩兵:
				unit_set = (UnitSet)UnitScene_Base_歩兵.Instantiate();

				break;
			case UnitData.UNIT_TYPE.弓使い:
				unit_set = (UnitSet)UnitScene_Base_弓使い.Instantiate();

				break;
			case UnitData.UNIT_TYPE.魔術師:
				unit_set = (UnitSet)UnitScene_Base_魔術師.Instantiate();

				break;
			default:
				OS.Alert("未実装のﾕﾆｯﾄｾｯﾄです: " + unit.ﾕﾆｯﾄType.ToString(), "Alert!");

				break;
		}

		AddChild(unit_set);
		unit_set.勢力色変更(is_player);
		unit.ﾕﾆｯﾄｾｯﾄ(unit_set, x_po, y_po);
		unit.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.Position = ﾕﾆｯﾄｾｯﾄ座標取得(x_po, y_po);

		// ﾛｰﾄﾞ時は向きと行動済状態も復元する
		if (is_already_param_setted)
		{
			unit_set.ﾕﾆｯﾄ向き変更(unit.ﾕﾆｯﾄ向き);
			unit_set.行動済ﾕﾆｯﾄの変更処理(!unit.Is未行動B);
		}
	}

	public void 移動処理と支配勢力変更処理(int snum, UnitData unit, Point po)
	{
		// The facing is turned from the old position before ﾕﾆｯﾄ座標P is overwritten; then the node
		// snaps to the tile and the tile goes to snum whatever its previous owner.
		unit.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.移動での向き補正(unit.ﾕﾆｯﾄ座標P, po);
		unit.ﾕﾆｯﾄ座標P = po;
		unit.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.Position = ﾕﾆｯﾄｾｯﾄ座標取得(po.X, po.Y);
		GG_Data.支配勢力情報LLI[po.X][po.Y] = snum;
	}

	/// <summary>
	/// A unit of snum must stand at po: with none the index stays -1 and ﾕﾆｯﾄL[-1] throws
	/// ArgumentOutOfRangeException. RemoveChild takes the node out of the tree at once while
	/// QueueFree frees it at the end of the frame; the data stays with ﾕﾆｯﾄ座標P = Point.Empty, the
	/// value other methods treat as not placed.
	/// </summary>
	public void ﾕﾆｯﾄ削除(int snum, Point po)
	{
		var unum_found = -1;
		for (int unum = 0; unum < GG_Data.勢力L[snum].ﾕﾆｯﾄL.Count; unum++)
		{
			if (GG_Data.勢力L[snum].ﾕﾆｯﾄL[unum].ﾕﾆｯﾄ座標P == po)
			{
				unum_found = unum;

				break;
			}
		}

		var u = GG_Data.勢力L[snum].ﾕﾆｯﾄL[unum_found];
		u.HP_I = 0;
		u.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.終了処理();
		u.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.QueueFree();
		RemoveChild(u.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ);
		u.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ = null;
		u.ﾕﾆｯﾄ座標P = Point.Empty;
	}

	/// <summary>
	/// True when the player's faction owns no tile; the grid is counted directly rather than
	/// through cached counts.
	/// </summary>
	public bool ｹﾞｰﾑｵｰﾊﾞｰ判定()
	{
		if (勢力の拠点数確認(GG_Data.ﾌﾟﾚｲﾔｰ勢力I) > 0)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Recounts tiles, then tests the player against GG_Data.ｸﾘｱ条件, writing the remaining distance
	/// to GG_Data.ｸﾘｱ条件達成状況S when not met. A condition outside the listed cases counts as met.
	/// </summary>
	public bool ｴﾝﾃﾞｨﾝｸﾞ判定()
	{
		支配拠点数の計算();

		// The number of selectable tiles is counted once a game (GG_Data.初期化 resets it to 0), and
		// reused afterwards.
		if (GG_Data.最大拠点数I == 0)
		{
			for (int x = 0; x < GG_Data.支配勢力情報LLI.Count; x++)
			{
				for (int z = 0; z < GG_Data.支配勢力情報LLI[x].Count; z++)
				{
					if (GG_Data.支配勢力情報LLI[x][z] != (int)GG_Data.SEIRYOKU.選択不可)
					{
						GG_Data.最大拠点数I++;
					}
				}
			}
		}

		// 最大勢力と2番目の勢力の拠点数
		var max_snum = -1;
		var max_num = 0;
		var second_num = 0;
		for (int snum = 0; snum < GG_Data.勢力L_ForCPU.Count; snum++)
		{
			if (GG_Data.勢力L_ForCPU[snum].支配拠点数 > max_num)
			{
				second_num = max_num;
				max_num = (int)GG_Data.勢力L_ForCPU[snum].支配拠点数;
				max_snum = snum;
			}
			else if (GG_Data.勢力L_ForCPU[snum].支配拠点数 > second_num)
			{
				second_num = (int)GG_Data.勢力L_ForCPU[snum].支配拠点数;
			}
		}

		var my_num = GG_Data.勢力L_ForCPU[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].支配拠点数;
		switch (GG_Data.ｸﾘｱ条件)
		{
			case GG_Data.CLEAR_CONDITION.拠点数150:
				if (my_num >= 150f)
				{
					return true;
				}

				GG_Data.ｸﾘｱ条件達成状況S = "条件達成まであと" + (150f - my_num).ToString() + "拠点";

				return false;
			case GG_Data.CLEAR_CONDITION.拠点数300:
				if (my_num >= 300f)
				{
					return true;
				}

				GG_Data.ｸﾘｱ条件達成状況S = "条件達成まであと" + (300f - my_num).ToString() + "拠点";

				return false;
			case GG_Data.CLEAR_CONDITION.全拠点:
				// All tiles means an exact match with GG_Data.最大拠点数I, the count of tiles that are
				// not 選択不可.
				if (my_num == GG_Data.最大拠点数I)
				{
					return true;
				}

				GG_Data.ｸﾘｱ条件達成状況S = "条件達成まであと" + (GG_Data.最大拠点数I - my_num).ToString() + "拠点";

				return false;
			case GG_Data.CLEAR_CONDITION.半拠点:
				if (my_num >= GG_Data.最大拠点数I / 2)
				{
					return true;
				}

				GG_Data.ｸﾘｱ条件達成状況S = "条件達成まであと" + (GG_Data.最大拠点数I / 2 - my_num).ToString() + "拠点";

				return false;
			case GG_Data.CLEAR_CONDITION.最大化:
				if (max_snum == GG_Data.ﾌﾟﾚｲﾔｰ勢力I)
				{
					if (max_num - second_num >= 20)
					{
						return true;
					}

					GG_Data.ｸﾘｱ条件達成状況S = "条件達成まであと" + (20 - (max_num - second_num)).ToString() + "拠点";

					return false;
				}

				GG_Data.ｸﾘｱ条件達成状況S = "最大勢力との差は" +
				                          (GG_Data.勢力L_ForCPU[max_snum].支配拠点数 - my_num).ToString() + "拠点";

				return false;
			default:
				return true;
		}
	}

	/// <summary>
	/// Counts the grid tiles whose owner equals snum.
	/// </summary>
	public int 勢力の拠点数確認(int snum)
	{
		var count = 0;
		for (int x = 0; x < GG_Data.支配勢力情報LLI.Count; x++)
		{
			for (int z = 0; z < GG_Data.支配勢力情報LLI[x].Count; z++)
			{
				if (GG_Data.支配勢力情報LLI[x][z] == snum)
				{
					count++;
				}
			}
		}

		return count;
	}


	/// <summary>
	/// One fight's outcome, filled by 戦闘結果の計算 and applied by 戦闘結果の反映: the two faction indexes and
	/// tiles, the units, damage each way, HP and morale after the fight, removal flags and supply
	/// costs. Isﾕﾆｯﾄ移動可B marks a result with no defender.
	/// </summary>
	public class BattleResult
	{
		public int Snum_攻撃元 = -1;
		public int Snum_攻撃先 = -1;
		public Point ﾕﾆｯﾄ座標_Base;
		public Point ﾕﾆｯﾄ座標_Tar;
		public Point 移動先座標P = Point.Empty;
		public UnitData Unit_Base;
		public UnitData Unit_Tar;
		public int ﾀﾞﾒｰｼﾞI_攻撃元;
		public int ﾀﾞﾒｰｼﾞI_攻撃先;
		public int HP_攻撃元;
		public int HP_攻撃先;
		public bool Isﾕﾆｯﾄ削除_攻撃元;
		public bool Isﾕﾆｯﾄ削除_攻撃先;
		public bool Isﾕﾆｯﾄ移動可B;
		public float 戦意_攻撃元F;
		public float 戦意_攻撃先F;
		public int 物資減少_攻撃元I;
		public int 物資減少_攻撃先I;

		public BattleResult(int base_snum, int tar_snum, Point base_po, Point tar_po)
		{
			Snum_攻撃元 = base_snum;
			Snum_攻撃先 = tar_snum;
			ﾕﾆｯﾄ座標_Base = base_po;
			ﾕﾆｯﾄ座標_Tar = tar_po;
		}
	}

	/// <summary>
	/// One animated CPU action against the player, stepped once per frame by 敵ﾀｰﾝ処理: ｽｸﾘｰﾝ移動処理
	/// until the camera centres on the target, then ﾕﾆｯﾄ移動処理 or 攻撃処理 until it returns true. It
	/// reaches the scene through GG_Data.MainSlg_Ref.
	/// </summary>
	public class ScreenMove
	{
		/// <summary>
		/// Phases of 攻撃処理 in order: START waits 0.8 s, ATTACK_ENEMY spawns the attacker's effect,
		/// ATTACK_ENEMY_EFFECT starts the target's counter after 1.5 s, ATTACK_MY spawns the
		/// counter effect, ATTACK_MY_EFFECT waits for both effects, WAIT holds 0.5 s more.
		/// </summary>
		public enum STATUS
		{
			START,
			ATTACK_ENEMY,
			ATTACK_ENEMY_EFFECT,
			ATTACK_MY,
			ATTACK_MY_EFFECT,
			WAIT
		}

		private Vector2 移動元ﾎﾟｲﾝﾄ座標V2;
		private Vector2 移動先ﾎﾟｲﾝﾄ座標V2;
		public UnitData Baseﾕﾆｯﾄ;
		public UnitData Tarﾕﾆｯﾄ;
		public bool Isﾕﾆｯﾄ移動B;
		public bool Isｽｸﾘｰﾝ移動後B;
		private Point 移動元ﾎﾟｲﾝﾄ位置P = Point.Empty;
		public Point 移動先ﾎﾟｲﾝﾄ位置P = Point.Empty;
		private float 攻撃ﾀｲﾏｰF;
		private STATUS CurStatus_ForBattle;
		private bool Is自勢力攻撃中B;

		/// <summary>
		/// 移動先ﾎﾟｲﾝﾄ座標V2 ends up as the centre of tar_po in every case, so the camera and a walking
		/// unit aim at the same point; Tarﾕﾆｯﾄ is kept only for attacks.
		/// </summary>
		public ScreenMove(
			Point base_po,
			Point tar_po,
			bool is_unitmove,
			UnitData base_unit,
			UnitData tar_unit)
		{
			Baseﾕﾆｯﾄ = base_unit;
			Isﾕﾆｯﾄ移動B = is_unitmove;
			移動元ﾎﾟｲﾝﾄ位置P = base_po;
			移動先ﾎﾟｲﾝﾄ位置P = tar_po;
			if (is_unitmove)
			{
				Vector3 base_po_v3 = GG_Data.MainSlg_Ref.座標取得_ﾎﾟｲﾝﾄ中央(base_po);
				移動元ﾎﾟｲﾝﾄ座標V2 = new Vector2(base_po_v3.X, base_po_v3.Z);
				Vector3 po_v3 = GG_Data.MainSlg_Ref.座標取得_ﾎﾟｲﾝﾄ中央(tar_po);
				移動先ﾎﾟｲﾝﾄ座標V2 = new Vector2(po_v3.X, po_v3.Z);
			}
			else
			{
				Tarﾕﾆｯﾄ = tar_unit;
			}

			Vector3 po = GG_Data.MainSlg_Ref.座標取得_ﾎﾟｲﾝﾄ中央(tar_po);
			移動先ﾎﾟｲﾝﾄ座標V2 = new Vector2(po.X, po.Z);
		}

		/// <summary>
		/// Casts a ray through the window centre and moves the camera 0.15 units per call across X
		/// and Z toward the target until the hit lies within 0.151 of it. The step is per call, not
		/// per second, so pan speed follows the frame rate. The centre ray must hit something,
		/// since the result is read by its position key.
		/// </summary>
		public bool ｽｸﾘｰﾝ移動処理(Camera3D camera)
		{
			Vector2I screen_size = DisplayServer.WindowGetSize();
			Vector2 centerPos = new Vector2(screen_size.X / 2, screen_size.Y / 2);

			// camera.project_origin() 返って来るのは、ﾚｲが始まる位置
			Vector3 rayOrigin = camera.ProjectRayOrigin(centerPos);

			// camera.project_position() 返って来るのは、ﾚｲがどっち向きに伸びていくか
			Vector3 rayEnd = camera.ProjectPosition(centerPos, 1000);


			// カメラからﾚｲをだす
			// Create a Ray query (connects start and end points)
			PhysicsRayQueryParameters3D rayQuery = new PhysicsRayQueryParameters3D();
			rayQuery.From = rayOrigin;
			rayQuery.To = rayEnd;

			var worldspace = camera.GetWorld3D().DirectSpaceState;

			// ﾚｲを実行して同期することで、ｶﾒﾗからﾚｲが伸び当たり判定された位置情報が、
			// Dictionaryの形式で返って来る
			Godot.Collections.Dictionary result = worldspace.IntersectRay(rayQuery);
			Vector3 collider = (Vector3)result["position"];

			Vector2 dis_vec = 移動先ﾎﾟｲﾝﾄ座標V2 - new Vector2(collider.X, collider.Z);
			if (dis_vec.Length() < 0.151f)
			{
				// ｶﾒﾗが目的ﾎﾟｲﾝﾄに留まった
				Isｽｸﾘｰﾝ移動後B = true;

				return true;
			}

			dis_vec = dis_vec.Normalized() * 0.15f;
			camera.Position += new Vector3(dis_vec.X, 0.0f, dis_vec.Y);

			return false;
		}

		/// <summary>
		/// Walks the unit's node 0.15 units per call toward the target centre and reports arrival
		/// within 0.15; the caller then snaps it onto the exact tile through 移動処理と支配勢力変更処理.
		/// </summary>
		public bool ﾕﾆｯﾄ移動処理()
		{
			var current_pos = new Vector2(
				Baseﾕﾆｯﾄ.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.Position.X,
				Baseﾕﾆｯﾄ.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.Position.Z);
			var dis_vec = 移動先ﾎﾟｲﾝﾄ座標V2 - current_pos;
			if (dis_vec.Length() < 0.15f)
			{
				// ﾕﾆｯﾄが目的ﾎﾟｲﾝﾄに到達した
				return true;
			}

			dis_vec = dis_vec.Normalized() * 0.15f;
			Baseﾕﾆｯﾄ.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.Position += new Vector3(dis_vec.X, 0.0f, dis_vec.Y);

			return false;
		}

		/// <summary>
		/// Advances one phase step per call and returns true only after WAIT has run for 0.5 s.
		/// </summary>
		public bool 攻撃処理(float delta_time)
		{
			switch (CurStatus_ForBattle)
			{
				case STATUS.START:
					攻撃ﾀｲﾏｰF += delta_time;
					if (攻撃ﾀｲﾏｰF >= 0.8f)
					{
						CurStatus_ForBattle = STATUS.ATTACK_ENEMY;
						攻撃ﾀｲﾏｰF = 0f;
					}

					break;
				case STATUS.ATTACK_ENEMY:
					Baseﾕﾆｯﾄ.行動ﾌﾗｸﾞｾｯﾄ処理(true);
					// The effect counter is reset before the first effect, so a count of 2 refers
					// to this fight's two effects.
					GG_Data.MainSlg_Ref.ｴﾌｪｸﾄ終了数I = 0;
					EffectController eff = (EffectController)GG_Data.MainSlg_Ref.EffectCtrl_Base.Instantiate();
					eff.攻撃ｴﾌｪｸﾄｾｯﾄ(
						Baseﾕﾆｯﾄ.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.ﾕﾆｯﾄﾀｲﾌﾟ,
						移動元ﾎﾟｲﾝﾄ位置P.X,
						移動元ﾎﾟｲﾝﾄ位置P.Y,
						GG_Data.戦闘結果.ﾕﾆｯﾄ座標_Tar.X,
						GG_Data.戦闘結果.ﾕﾆｯﾄ座標_Tar.Y,
						GG_Data.戦闘結果.ﾀﾞﾒｰｼﾞI_攻撃先,
						GG_Data.MainSlg_Ref);
					GG_Data.MainSlg_Ref.AddChild(eff);
					GG_Data.MainSlg_Ref.攻撃ｴﾌｪｸﾄL.Add(eff);
					CurStatus_ForBattle = STATUS.ATTACK_ENEMY_EFFECT;

					break;
				case STATUS.ATTACK_ENEMY_EFFECT:
					Baseﾕﾆｯﾄ.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.Position =
						GG_Data.MainSlg_Ref.ﾕﾆｯﾄｾｯﾄ座標取得(移動元ﾎﾟｲﾝﾄ位置P.X, 移動元ﾎﾟｲﾝﾄ位置P.Y);
					攻撃ﾀｲﾏｰF += delta_time;
					if (攻撃ﾀｲﾏｰF >= 1.5f && Is自勢力攻撃中B == false)
					{
						Is自勢力攻撃中B = true;
						Point po_base = GG_Data.戦闘結果.ﾕﾆｯﾄ座標_Base;
						Point po_tar = GG_Data.戦闘結果.ﾕﾆｯﾄ座標_Tar;

						// 攻撃先の向き補正
						GG_Data.戦闘結果.Unit_Tar.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.攻撃での向き補正(po_tar, po_base);
						GG_Data.戦闘結果.Unit_Tar.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.Objﾃﾞｰﾀ.攻撃();
						CurStatus_ForBattle = STATUS.ATTACK_MY;
					}

					break;
				case STATUS.ATTACK_MY:
					Baseﾕﾆｯﾄ.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.Position =
						GG_Data.MainSlg_Ref.ﾕﾆｯﾄｾｯﾄ座標取得(移動元ﾎﾟｲﾝﾄ位置P.X, 移動元ﾎﾟｲﾝﾄ位置P.Y);
					var is_enable_play = GG_Data.戦闘結果.Unit_Tar.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.Objﾃﾞｰﾀ
						.IsCanPlay攻撃ｴﾌｪｸﾄ_OneTime();
					if (is_enable_play)
					{
						Point po_base = GG_Data.戦闘結果.ﾕﾆｯﾄ座標_Base;
						Point po_tar = GG_Data.戦闘結果.ﾕﾆｯﾄ座標_Tar;
						EffectController tar_eff =
							(EffectController)GG_Data.MainSlg_Ref.EffectCtrl_Base.Instantiate();
						tar_eff.攻撃ｴﾌｪｸﾄｾｯﾄ(
							GG_Data.戦闘結果.Unit_Tar.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.ﾕﾆｯﾄﾀｲﾌﾟ,
							po_tar.X,
							po_tar.Y,
							po_base.X,
							po_base.Y,
							GG_Data.戦闘結果.ﾀﾞﾒｰｼﾞI_攻撃元,
							GG_Data.MainSlg_Ref);
						GG_Data.MainSlg_Ref.AddChild(tar_eff);
						GG_Data.MainSlg_Ref.攻撃ｴﾌｪｸﾄL.Add(tar_eff);
						CurStatus_ForBattle = STATUS.ATTACK_MY_EFFECT;
					}

					break;
				case STATUS.ATTACK_MY_EFFECT:
					Baseﾕﾆｯﾄ.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.Position =
						GG_Data.MainSlg_Ref.ﾕﾆｯﾄｾｯﾄ座標取得(移動元ﾎﾟｲﾝﾄ位置P.X, 移動元ﾎﾟｲﾝﾄ位置P.Y);

					// 両者の効果ｴﾌｪｸﾄが終了したので終了処理
					if (GG_Data.MainSlg_Ref.ｴﾌｪｸﾄ終了数I >= 2)
					{
						GG_Data.MainSlg_Ref.攻撃ｴﾌｪｸﾄL.Clear();
						CurStatus_ForBattle = STATUS.WAIT;
						攻撃ﾀｲﾏｰF = 0f;
					}

					break;
					case STATUS.WAIT:
						攻撃ﾀｲﾏｰF += delta_time;
						if(攻撃ﾀｲﾏｰF >=0.5f){
							return true;
						}
					break;
			}


			return false;
		}
	}

	/// <summary>
	/// The grid is 41 × 46 tiles of 0.782 units. The origin (-16.954, -17.429) appears as literals
	/// in tile creation, picking and both coordinate helpers, so change them all together.
	/// </summary>
	public static class TILE_CONST
	{
		public const int TILE_X_NUM = 41;
		public const int TILE_Z_NUM = 46;
		/// <summary>
		/// TILE_SIZE also fixes the half-tile offset 0.391 that ﾏｯﾌﾟ処理 adds when picking a tile.
		/// </summary>
		public const float TILE_SIZE = 0.782f;
	}
}
