using System.Collections.Generic;
using System.Linq;
using Xunit;
using static Play;
using NAISEI = SeiryokuData.NAISEI;
using Point = System.Drawing.Point;
using SKILL = UnitData.SKILL;
using UNIT_TYPE = UnitData.UNIT_TYPE;

public class TurnRuleTests
{
	/// <summary>Scenario 1 loaded by the game's own data code, with no scene: faction 0 holds 42 tiles.</summary>
	static void Scenario(int player)
	{
		Begin();
		GG_Data.初期化(false);
		GG_Data.ｼﾅﾘｵ変更(0);
		GG_Data.ﾌﾟﾚｲﾔｰ勢力I = player;
		GG_Data.ｹﾞｰﾑ難易度 = GG_Data.GAME_LEVEL.普通;
	}

	// Base income for 42 tiles: 10 + (int)(42 * 1.5) = 73.
	[Theory]
	[InlineData(0, NAISEI.開発, 1, GG_Data.GAME_LEVEL.普通, true, 83, 50, 0)]     // 73 * 1.15
	[InlineData(0, NAISEI.友好, 2, GG_Data.GAME_LEVEL.普通, false, 109, 40, 0)]   // 73 * 1.5; 30 + 5 * 2
	[InlineData(0, NAISEI.鼓舞, 3, GG_Data.GAME_LEVEL.普通, false, 73, 0, 3)]     // 2 + (int)1.5
	[InlineData(-1, NAISEI.防御, 4, GG_Data.GAME_LEVEL.普通, false, 87, 0, 2)]    // CPU 73 * 1.2; 1 + 4 / 4
	[InlineData(0, NAISEI.開発, 1, GG_Data.GAME_LEVEL.げきむず, true, 116, 70, 0)] // 83 * 1.4; 50 * 1.4
	[InlineData(0, NAISEI.開発, 1, GG_Data.GAME_LEVEL.簡単, false, 70, 0, 0)]     // 83 * 0.85
	public void Start_of_turn_income_follows_bases_policy_side_and_difficulty(int player, NAISEI policy, int level,
		GG_Data.GAME_LEVEL difficulty, bool idle, int funds, int supplies, int morale)
	{
		Scenario(player);
		GG_Data.ｹﾞｰﾑ難易度 = difficulty;
		var s = GG_Data.勢力L[0];
		s.内政 = policy;
		s.内政ﾚﾍﾞﾙI = level;
		int f = s.資金I, m = s.物資I, w = s.戦意I;
		s.ﾀｰﾝ最初の処理(idle);
		GG_Data.ｹﾞｰﾑ難易度 = GG_Data.GAME_LEVEL.普通;
		Assert.Equal((funds, supplies, morale), (s.資金I - f, s.物資I - m, s.戦意I - w));
	}

	[Theory]
	// Placed: +1 morale, +0.1 per 鼓舞 level + 0.3, then the mage's +0.25 while under 3.5.
	[InlineData(UNIT_TYPE.魔術師, SKILL.NO, true, 0, NAISEI.鼓舞, 1, 100, 100, 2f, 100, 3.65f)]
	// A mage under 6.6% HP heals 3% of max HP.
	[InlineData(UNIT_TYPE.魔術師, SKILL.NO, true, 0, NAISEI.開発, 1, 100, 5, 2f, 8, 3.25f)]
	// CPU HP回復Lv1 with 回復 level 2: (int)(200 * (0.02 + 0.07) * 1.2) = 21.
	[InlineData(UNIT_TYPE.歩兵, SKILL.HP回復Lv1, true, -1, NAISEI.回復, 2, 200, 100, 0f, 121, 1f)]
	[InlineData(UNIT_TYPE.歩兵, SKILL.戦意UP_Lv3, true, 0, NAISEI.開発, 1, 100, 100, 9.5f, 100, 9.9f)]
	// Waiting units regain 10% (player) or 12.5% (CPU) of max HP, more with skill and 回復.
	[InlineData(UNIT_TYPE.弓使い, SKILL.NO, false, 0, NAISEI.開発, 1, 170, 0, 5f, 17, 5f)]
	[InlineData(UNIT_TYPE.弓使い, SKILL.NO, false, -1, NAISEI.開発, 1, 170, 0, 5f, 21, 5f)]
	[InlineData(UNIT_TYPE.弓使い, SKILL.HP回復Lv3, false, 0, NAISEI.回復, 2, 170, 150, 5f, 170, 5f)]
	public void Start_of_turn_unit_recovery_follows_placement_type_skill_and_policy(UNIT_TYPE type, SKILL skill,
		bool placed, int player, NAISEI policy, int level, int max_hp, int hp, float morale, int new_hp, float new_morale)
	{
		Scenario(player);
		var s = GG_Data.勢力L[0];
		s.内政 = policy;
		s.内政ﾚﾍﾞﾙI = level;
		var u = new UnitData(max_hp, hp, morale, type, UnitSet.DIRECTION.UP, skill, s) { Is未行動B = false };
		if (placed)
		{
			u.ﾕﾆｯﾄ座標P = new Point(3, 3);
		}
		u.ﾀｰﾝ最初の処理();
		// A placed unit keeps its flag for its own faction's turn start.
		Assert.Equal(!placed, u.Is未行動B);
		Assert.Equal(new_hp, u.HP_I);
		Assert.Equal(new_morale, u.戦意F, 3);
	}

	[Fact]
	public void Policy_level_decays_waiting_levels_grow_and_a_change_resets_and_halves_them()
	{
		Scenario(0);
		var s = GG_Data.勢力L[0];
		s.内政ﾚﾍﾞﾙI = 12;
		var levels = new List<int>();
		for (int t = 0; t < 32; t++)
		{
			s.ﾀｰﾝ最初の処理(false);
			levels.Add(s.内政ﾚﾍﾞﾙI);
		}
		// One step a turn from 11 up, every 2 turns from 7, every 3 from 4, every 4 from 1.
		Assert.Equal("11 10 10 9 9 8 8 7 7 6 6 6 5 5 5 4 4 4 3 3 3 3 2 2 2 2 1 1 1 1 0 0", string.Join(" ", levels));
		// Policies other than the current 開発 gain a waiting level every 5 turns: 1 + 32 / 5.
		Assert.Equal(new[] { 7, 7, 1, 7, 7, 7 }, s.内政待機ﾚﾍﾞﾙLI);
		Assert.Equal(new[] { 2, 2, 0, 2, 2, 2 }, s.内政待機ﾀｰﾝLI);
		for (int t = 32; t < 80; t++)
		{
			s.ﾀｰﾝ最初の処理(false);
		}
		Assert.Equal(new[] { 15, 15, 1, 15, 15, 15 }, s.内政待機ﾚﾍﾞﾙLI);

		// In the policy window, the chosen policy takes its waiting level; the one left drops to 0
		// and the others halve.
		NewGame();
		var me = Turn.Me;
		me.戦意I = 20;
		me.内政待機ﾚﾍﾞﾙLI.Clear();
		me.内政待機ﾚﾍﾞﾙLI.AddRange(new[] { 9, 6, 5, 3, 1, 15 });
		me.内政待機ﾀｰﾝLI[2] = 4;
		Run("press Interface/内政ﾎﾞﾀﾝ", "wait 1", "press NaiseiWindow/回復Button", "wait 1");
		Assert.Equal(NAISEI.回復, me.内政);
		Assert.Equal(3, me.内政ﾚﾍﾞﾙI);
		Assert.Equal(new[] { 4, 3, 0, 1, 0, 7 }, me.内政待機ﾚﾍﾞﾙLI);
		Assert.Equal(0, me.内政待機ﾀｰﾝLI[2]);
	}

	// Faction 1 borders 0, 2, 7 and the independents 47; faction 9 borders 3 (35 tiles), 8 (36),
	// 10 (35) and 16 (30).
	[Theory]
	[InlineData(1, 0, 0)]    // the player first
	[InlineData(1, -1, 47)]  // then the independents
	[InlineData(9, -1, 8)]   // else the rival with most tiles
	[InlineData(9, 16, 16)]
	[InlineData(9, 1, 8)]    // the player's difficulty scales no other rival's count
	public void CPU_attacks_the_player_then_independents_then_the_largest_rival(int snum, int player, int target)
	{
		Scenario(player);
		GG_Data.ｹﾞｰﾑ難易度 = GG_Data.GAME_LEVEL.難しい;
		new MainSlg().支配拠点数の計算();
		var cpu = GG_Data.勢力L_ForCPU[snum];
		cpu.隣接勢力の確認();
		cpu.攻撃対象勢力の選定();
		Assert.Equal(target, cpu.攻撃対象勢力I);
	}

	[Fact]
	public void CPU_reinforces_damaged_units_when_it_can_pay()
	{
		Scenario(0);
		GG_Data.ｹﾞｰﾑ難易度 = GG_Data.GAME_LEVEL.げきむず;  // the 1-in-1 chance
		var s = GG_Data.勢力L[1];
		s.ﾕﾆｯﾄL.Clear();
		Put(1, 7, 4, 100, 0);
		s.ﾕﾆｯﾄL[0].HP_I = 50;                  // below 70 %
		s.資金I = 500;
		Assert.False(new MainSlg().内政処理(1));
		Assert.Equal(70, s.ﾕﾆｯﾄL[0].HP_I);    // infantry regain max HP / 5
		Assert.Equal(490, s.資金I);            // the cost is max HP / 10
		s.資金I = 5;
		new MainSlg().内政処理(1);
		Assert.Equal(70, s.ﾕﾆｯﾄL[0].HP_I);
	}

	static void Put(int snum, int x, int z, int hp, float morale, SKILL skill = SKILL.NO)
	{
		var s = GG_Data.勢力L[snum];
		s.ﾕﾆｯﾄL.Add(new UnitData(hp, hp, morale, UNIT_TYPE.歩兵, UnitSet.DIRECTION.UP, skill, s) { ﾕﾆｯﾄ座標P = new Point(x, z) });
	}

	[Fact]
	public void CPU_front_bases_needing_a_unit_get_urgency_from_strength_ratio()
	{
		Scenario(-1);
		// Faction 1's column x = 7 faces faction 0's column x = 6.
		Put(0, 6, 3, 100, 0);
		Put(0, 6, 4, 100, 1);
		Put(0, 5, 4, 100, 0);                 // behind (6, 4): it counts 1.25 times, 137.5
		Put(0, 6, 5, 100, 1);                 // 110
		Put(1, 7, 4, 50, 0, SKILL.攻撃Lv2);   // 60 / 137.5 < 0.5
		Put(1, 7, 5, 60, 0);                  // 60 / 110 >= 0.5: no need
		Put(1, 7, 6, 60, 0);                  // facing an empty base: no need
		var cpu = GG_Data.勢力L_ForCPU[1];
		cpu.隣接勢力の確認();
		cpu.ﾕﾆｯﾄｾｯﾄ対象拠点の選出();
		var need = cpu.ｾｯﾄ対象候補ﾎﾟｲﾝﾄﾘｽﾄ番号LI.Select((k, i) => (po: cpu.前線拠点L[k].拠点P, urgency: cpu.ﾕﾆｯﾄｾｯﾄの緊急度LF[i]))
			.Where(e => e.po.X == 7).ToList();
		Assert.Equal(new[] { 1, 2, 3, 4, 7 }, need.Select(e => e.po.Y));
		Assert.Equal(new[] { 1f, 1f, 10f, 137.5f / 60f, 1f }, need.Select(e => e.urgency), new FloatEq());
	}

	class FloatEq : IEqualityComparer<float>
	{
		public bool Equals(float a, float b) => System.Math.Abs(a - b) < 1e-3;
		public int GetHashCode(float f) => 0;
	}

	[Fact]
	public void CPU_turn_on_a_new_game_routes_a_rear_unit_and_places_units_by_urgency()
	{
		NewGame();
		var cpu = GG_Data.勢力L[1];
		// The player's mage on (6, 4) makes faction 1's base (7, 4) the most urgent; faction 1's
		// first unit stands inside its land on (9, 4), two tiles from its front at x = 11.
		Turn.Slg.ﾕﾆｯﾄｾｯﾄ(0, Turn.Me.ﾕﾆｯﾄL[3], 6, 4, false);
		Turn.Slg.ﾕﾆｯﾄｾｯﾄ(1, cpu.ﾕﾆｯﾄL[0], 9, 4, false);
		Turn.EndPhase();
		Turn.NoFault();
		var route = Assert.Single(GG_Data.勢力L_ForCPU[1].ﾕﾆｯﾄ移動先ﾃﾞｰﾀL);
		Assert.Equal((new Point(9, 4), 0, 2), (route.移動元P, route.ﾕﾆｯﾄ番号I, route.距離I));
		// Then ties go to the first front base in tile order.
		Assert.Equal(new[] { new Point(9, 4), new Point(7, 4), new Point(7, 1), new Point(7, 2), new Point(7, 3) },
			cpu.ﾕﾆｯﾄL.Select(u => u.ﾕﾆｯﾄ座標P));
	}

	[Fact]
	public void CPU_route_search_from_a_map_edge_tile_stays_on_the_grid()
	{
		Scenario(-1);
		GG_Data.支配勢力情報LLI[0][3] = 0;      // faction 0 also holds the edge tile left of (1, 3)
		new MainSlg().支配拠点数の計算();
		Put(0, 0, 3, 100, 0);
		var cpu = GG_Data.勢力L_ForCPU[0];
		cpu.隣接勢力の確認();
		cpu.ﾕﾆｯﾄ移動判定();
		Assert.Equal(new Point(0, 3), Assert.Single(cpu.ﾕﾆｯﾄ移動先ﾃﾞｰﾀL).移動元P);
	}

	[Fact]
	public void CPU_factions_mobilise_and_only_a_turn_with_no_action_earns_supplies()
	{
		NewGame();
		Run("click 74 649", "tile 1 1", "click");     // placing is the player's action this turn
		int supplies = Turn.Me.物資I;
		var cpus = GG_Data.勢力L.Skip(1).Take(46).ToList();
		cpus.ForEach(s => s.戦意I = 300);
		Turn.EndPhase();
		Assert.Equal(supplies, Turn.Me.物資I);
		Turn.EndPhase();                               // the unit stood still
		Assert.Equal(supplies + 50, Turn.Me.物資I);
		// Battles and the start of turn only add morale, and no policy can change yet: only
		// mobilising, once every placed unit has acted, costs morale.
		Assert.Contains(cpus, s => s.戦意I < 300);
		Turn.NoFault();
	}

	[Fact]
	public void CPU_staged_attack_applies_the_result_after_both_effects()
	{
		NewGame();
		var mage = Turn.Me.ﾕﾆｯﾄL[3];
		Turn.Slg.ﾕﾆｯﾄｾｯﾄ(0, mage, 6, 3, false);
		Turn.Slg.ﾕﾆｯﾄｾｯﾄ(1, GG_Data.勢力L[1].ﾕﾆｯﾄL[0], 7, 3, false);
		Turn.Slg.ｴﾌｪｸﾄ終了数I = 2;                     // as an earlier attack leaves it
		int hp = mage.HP_I;
		Run("press Interface/ﾌｪｲｽﾞ終了ﾎﾞﾀﾝ");
		for (int i = 0; i < 1800 && mage.HP_I == hp; i++)
		{
			Run("wait 0.02");
		}
		Assert.NotEqual(hp, mage.HP_I);
		Assert.Empty(Scene.Children.OfType<EffectController>());
		Assert.Equal(2, Turn.Slg.ｴﾌｪｸﾄ終了数I);
	}
}
