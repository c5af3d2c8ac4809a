/*
 * Plays a new game as faction 0 and checks what ending a phase, the policy window, the reinforce
 * and mobilise buttons, the unit list pages and a game over do. Turn holds the shared pieces: Me
 * and Slg read the live GG_Data statics, and EndPhase presses the phase button and then polls
 * frames until the player's turn comes back. NoFault checks the collected output for unexpected
 * errors and alerts, and Last finds the newest output line holding some text. Each test begins
 * with NewGame, so the state it touches is rebuilt first.
 */
using System.Linq;
using Godot;
using Xunit;
using static Play;
using Point = System.Drawing.Point;

/// <summary>A new game in scenario 1 as ﾌﾞﾗｰﾒﾝ (faction 0, tiles x 1-6, z 1-7), and the end of its phase.</summary>
public static class Turn
{
	public static SeiryokuData Me => GG_Data.勢力L[0];
	public static MainSlg Slg => GG_Data.MainSlg_Ref;

	/// <summary>Presses フェイズ終了 and runs frames until the player's next turn (at most 60 s).</summary>
	public static void EndPhase()
	{
		Run("press Interface/ﾌｪｲｽﾞ終了ﾎﾞﾀﾝ");
		// Polls at most 600 times at 0.1 s (60 s of game time) and stops as soon as the status is
		// PLAYER_TURN again.
		for (int i = 0; i < 600 && Slg.CurSLG_Status != MainSlg.SLG_STATUS.PLAYER_TURN; i++)
		{
			Run("wait 0.1");
		}
		Assert.Equal(MainSlg.SLG_STATUS.PLAYER_TURN, Slg.CurSLG_Status);
	}

	public static void NoFault()
	{
		// The only expected error line is the game's own GD.Load("") in MainSlg._Ready.
		Assert.DoesNotContain(Errors, e => !e.Contains("Resource file not found: "));
		Assert.False(Saw("alert"));
	}

	/// <summary>
	/// Enumerable.Last with a predicate throws when no line matches.
	/// </summary>
	public static string Last(string text) => Out.Last(l => l.Contains(text));
}

public class TurnTests
{
	[Fact]
	public void End_phase_runs_CPU_rounds_with_a_staged_attack_and_the_HUD_counts_turns()
	{
		NewGame();
		// The click at x 350 on the unit bar picks ﾕﾆｯﾄL[3], just as x 74 picks ﾕﾆｯﾄL[0] in the
		// reinforce test.
		Run("click 350 649", "tile 6 3", "click");
		var mage = Turn.Me.ﾕﾆｯﾄL[3];
		Assert.Equal(new Point(6, 3), mage.ﾕﾆｯﾄ座標P);
		// A faction-1 infantry faces the mage, so faction 1 attacks the player in round 1.
		Turn.Slg.ﾕﾆｯﾄｾｯﾄ(1, GG_Data.勢力L[1].ﾕﾆｯﾄL[0], 7, 3, false);
		// The camera position is taken before round 1 so the test can see it move to the attack.
		var camera = Node<Camera3D>("Camera").Position;

		for (int turn = 1; turn <= 3; turn++)
		{
			int funds = Turn.Me.資金I;
			Turn.EndPhase();
			Run("show");
			// "show" prints each node's frame, and the turn counter's frame must equal the turn
			// just reached.
			Assert.Equal($"  frames Interface/ﾀｰﾝ数suuji: {turn}", Turn.Last("ﾀｰﾝ数suuji"));
			Assert.Equal(turn, GG_Data.CurﾀｰﾝI);
			Assert.True(Turn.Me.資金I > funds);
			// At turn start, every placed unit gets its not-yet-acted flag back.
			Assert.All(Turn.Me.ﾕﾆｯﾄL.Where(u => u.ﾕﾆｯﾄ座標P != Point.Empty), u => Assert.True(u.Is未行動B));
			if (turn == 1)
			{
				Assert.True(Saw("sound Attack_歩兵"));
				Assert.NotEqual(camera, Node<Camera3D>("Camera").Position);
				Assert.True(mage.HP_I < mage.MaxHP_I);
			}
		}
		Assert.True(GG_Data.勢力L.Skip(1).Sum(s => s.ﾕﾆｯﾄL.Count(u => u.ﾕﾆｯﾄ座標P != Point.Empty)) > 47);
		Turn.NoFault();
	}

	[Fact]
	public void Policy_window_sets_policy_costs_morale_or_ends_turn_and_right_click_changes_nothing()
	{
		NewGame();
		var me = Turn.Me;
		me.戦意I = 30;
		// A right-click closes the window and leaves the policy and morale unchanged.
		Run("press Interface/内政ﾎﾞﾀﾝ", "wait 1", "rclick", "wait 1");
		Assert.False(Turn.Slg.内政Window.IsEnable());
		Assert.Equal(SeiryokuData.NAISEI.開発, me.内政);
		Assert.Equal(30, me.戦意I);

		// Choosing 防御 takes this waiting level of 4 as its policy level, and the choice costs 20
		// morale (30 to 10).
		me.内政待機ﾚﾍﾞﾙLI[1] = 4;
		Run("press Interface/内政ﾎﾞﾀﾝ", "wait 1", "press NaiseiWindow/防御Button", "wait 1");
		Assert.False(Turn.Slg.内政Window.IsEnable());
		Assert.Equal(SeiryokuData.NAISEI.防御, me.内政);
		Assert.Equal(4, me.内政ﾚﾍﾞﾙI);
		Assert.Equal(1, Node<Sprite2D>("Interface/内政文字Tex").Frame);
		Assert.Equal(10, me.戦意I);
		Assert.Equal(MainSlg.SLG_STATUS.PLAYER_TURN, Turn.Slg.CurSLG_Status);

		// Below 20 morale a choice still applies but ends the turn.
		Run("press Interface/内政ﾎﾞﾀﾝ", "wait 1", "press NaiseiWindow/攻撃Button", "wait 0.6");
		Assert.Equal(SeiryokuData.NAISEI.攻撃, me.内政);
		Assert.Equal(10, me.戦意I);
		Assert.Equal(MainSlg.STATUS.ENEMY_TURN, Turn.Slg.CurStatus);
		Turn.NoFault();
	}

	[Fact]
	public void Reinforce_heals_for_funds_and_mobilise_frees_units_for_morale_once_a_turn()
	{
		NewGame();
		var me = Turn.Me;
		Run("press Interface/増兵ﾎﾞﾀﾝ", "press Interface/動員ﾎﾞﾀﾝ");
		Assert.True(Saw("press: Interface/増兵ﾎﾞﾀﾝ is disabled"));
		Assert.True(Saw("press: Interface/動員ﾎﾞﾀﾝ is disabled"));

		Run("click 74 649", "tile 3 4", "click");
		var u = me.ﾕﾆｯﾄL[0];
		Assert.Equal(new Point(3, 4), u.ﾕﾆｯﾄ座標P);
		u.HP_I = 100;
		me.戦意I = 45;
		Turn.EndPhase();
		// For this unit's max HP of 170, reinforce adds 170 / 5 = 34 HP and costs 170 / 10 = 17
		// funds.
		int hp = u.HP_I, funds = me.資金I, morale = me.戦意I;
		Run("press Interface/増兵ﾎﾞﾀﾝ");
		Assert.Equal(hp + 170 / 5, u.HP_I);
		Assert.Equal(funds - 170 / 10, me.資金I);

		// Moving the unit from (3, 4) to (3, 5) uses its action, so mobilise has a unit to free.
		Run("tile 3 4", "click", "tile 3 5", "click");
		Assert.False(u.Is未行動B);
		float unit_morale = u.戦意F;
		Run("press Interface/動員ﾎﾞﾀﾝ");
		Assert.True(u.Is未行動B);
		Assert.Equal(morale - 20, me.戦意I);
		Assert.Equal(unit_morale + 1.5f, u.戦意F, 3);

		// A second press in the same turn is refused, which makes two "disabled" lines for each
		// button.
		Run("press Interface/増兵ﾎﾞﾀﾝ", "press Interface/動員ﾎﾞﾀﾝ");
		Assert.Equal(2, Out.Count(l => l == "press: Interface/増兵ﾎﾞﾀﾝ is disabled"));
		Assert.Equal(2, Out.Count(l => l == "press: Interface/動員ﾎﾞﾀﾝ is disabled"));
		Turn.NoFault();
	}

	/// <summary>
	/// Lists the faction unit index shown in each visible slot of the ten slot nodes.
	/// </summary>
	static int[] Slots() => Enumerable.Range(0, 10).Select(i => Node<WaitUnit>($"Interface/WaitUnit{i}"))
		.Where(w => w.Visible).Select(w => w.勢力のﾕﾆｯﾄﾘｽﾄ番号I).ToArray();

	[Fact]
	public void Unit_list_pages_wrap_with_more_than_ten_units_and_are_disabled_otherwise()
	{
		NewGame();
		Run("press Interface/ﾕﾆｯﾄﾘｽﾄ_NextButton", "press Interface/ﾕﾆｯﾄﾘｽﾄ_PrevButton");
		Assert.True(Saw("press: Interface/ﾕﾆｯﾄﾘｽﾄ_NextButton is disabled"));
		Assert.True(Saw("press: Interface/ﾕﾆｯﾄﾘｽﾄ_PrevButton is disabled"));
		Assert.Equal(new[] { 0, 1, 2, 3 }, Slots());

		// 4 + 8 = 12 units: page 1 shows 0 to 9 and page 2 shows 10 and 11, and paging in either
		// direction wraps.
		for (int i = 0; i < 8; i++)
		{
			Turn.Me.ﾕﾆｯﾄ追加();
		}
		Run("wait 0.1");
		Assert.Equal(Enumerable.Range(0, 10), Slots());
		Run("press Interface/ﾕﾆｯﾄﾘｽﾄ_NextButton");
		Assert.Equal(new[] { 10, 11 }, Slots());
		Run("press Interface/ﾕﾆｯﾄﾘｽﾄ_NextButton");
		Assert.Equal(Enumerable.Range(0, 10), Slots());
		Run("press Interface/ﾕﾆｯﾄﾘｽﾄ_PrevButton");
		Assert.Equal(new[] { 10, 11 }, Slots());
		Run("press Interface/ﾕﾆｯﾄﾘｽﾄ_PrevButton");
		Assert.Equal(Enumerable.Range(0, 10), Slots());
		// On the second page, a unit count below its start index hides every slot.
		Run("press Interface/ﾕﾆｯﾄﾘｽﾄ_NextButton");
		// Leaves 4 units while page 2 starts at index 10.
		Turn.Me.ﾕﾆｯﾄL.RemoveRange(4, 8);
		Run("wait 0.1");
		Assert.Empty(Slots());
		Turn.NoFault();
	}

	[Fact]
	public void Player_without_bases_at_turn_start_gets_game_over_then_title()
	{
		NewGame();
		var foe = GG_Data.勢力L[1].ﾕﾆｯﾄL[0];
		Turn.Slg.ﾕﾆｯﾄｾｯﾄ(1, foe, 7, 1, false);
		// Iterates over a copy of the base list, since each call hands a base to faction 1.
		foreach (var po in Turn.Me.支配拠点PL.ToList())
		{
			Turn.Slg.移動処理と支配勢力変更処理(1, foe, po);
		}
		Run("press Interface/ﾌｪｲｽﾞ終了ﾎﾞﾀﾝ", "wait 3", "show");
		Assert.True(Saw("sound GameOver"));
		Assert.Equal(MainSlg.SLG_STATUS.GAME_OVER_WINDOW, Turn.Slg.CurSLG_Status);
		// The message window shows frame 0 once the game is over.
		Assert.Equal("  frames MessageWindow: 0", Turn.Last("frames MessageWindow"));
		Assert.Equal("Main_SLG", Scene.Name);

		// Clicking the game-over window returns to Title.
		Run("click 640 300", "wait 2");
		Assert.Equal("Title", Scene.Name);
		Assert.True(Saw("sound Music_Title"));
		// A new game from there starts again at turn 0.
		NewGame(false);
		Run("show");
		Assert.Equal("  frames Interface/ﾀｰﾝ数suuji: 0", Turn.Last("ﾀｰﾝ数suuji"));
		Turn.NoFault();
	}
}
