using System;
using System.IO;
using System.Linq;
using Xunit;
using static Play;
using Pt = System.Drawing.Point;

public class BattleRuleTests
{
	/// <summary>A fresh scenario 1 with faction 0 playing. Opening Main takes seconds in the stand-in, so the
	/// rule tests keep one open map and reset its data the way a new game does.</summary>
	static MainSlg Map()
	{
		if (Godot.SceneTree.Instance?.CurrentScene is not MainSlg)
		{
			Begin(ModeCtrl.NEXT_MODE.MAIN);
			Run("wait 0.1");
		}
		GG_Data.初期化(false);
		GG_Data.ｼﾅﾘｵ変更(0);
		GG_Data.ﾌﾟﾚｲﾔｰ勢力I = 0;
		GG_Data.Cur勢力I = 0;
		return GG_Data.MainSlg_Ref;
	}

	/// <summary>A 100 HP unit of faction snum placed on (x, z), which becomes that faction's tile.</summary>
	static UnitData Unit(int snum, string type, float morale, int x, int z, string facing = "UP", int hp = 100)
	{
		var u = new UnitData(100, hp, morale, Enum.Parse<UnitData.UNIT_TYPE>(type), Enum.Parse<UnitSet.DIRECTION>(facing), UnitData.SKILL.NO, GG_Data.勢力L[snum]);
		GG_Data.勢力L[snum].ﾕﾆｯﾄL.Add(u);
		GG_Data.支配勢力情報LLI[x][z] = snum;
		GG_Data.MainSlg_Ref.ﾕﾆｯﾄｾｯﾄ(snum, u, x, z, false);
		return u;
	}

	static void Faction(int snum, string policy, int supplies)
	{
		var s = GG_Data.勢力L[snum];
		s.内政 = Enum.Parse<SeiryokuData.NAISEI>(policy[..2]);
		s.内政ﾚﾍﾞﾙI = policy[2] - '0';
		s.物資I = supplies;
	}

	// Faction 0 attacks from (ax, az) a faction 1 unit on (7, 3); both 100 HP. Damage is
	// HP * 0.33 * max(0.1, 1 - (defender - attacker morale) * 0.1), then the modifiers, truncated.
	[Theory]
	[InlineData("歩兵", 5f, "開発1", 0, "歩兵", 5f, "開発1", 0, 6, 3, "UP", 33, 33, 0, 0)]
	[InlineData("歩兵", 5f, "開発1", 0, "歩兵", 3f, "開発1", 0, 6, 3, "UP", 39, 26, 0, 0)]       // 33 * 1.2, 33 * 0.8
	[InlineData("歩兵", 0f, "開発1", 0, "歩兵", 9.9f, "開発1", 0, 6, 3, "UP", 3, 65, 0, 0)]      // floor 0.1: 3.3; 33 * 1.99
	[InlineData("歩兵", 5f, "攻撃3", 0, "歩兵", 5f, "開発1", 0, 6, 3, "UP", 44, 33, 0, 0)]       // 33 * 1.36
	[InlineData("歩兵", 5f, "開発1", 0, "歩兵", 5f, "防御2", 0, 6, 3, "UP", 26, 33, 0, 0)]       // 33 * 0.8
	[InlineData("歩兵", 5f, "開発1", 0, "歩兵", 5f, "防御7", 0, 6, 3, "UP", 16, 33, 0, 0)]       // 33 * 0.5 at most
	[InlineData("弓使い", 5f, "開発1", 0, "歩兵", 5f, "開発1", 0, 6, 3, "UP", 39, 33, 0, 0)]     // archer 33 * 1.2
	[InlineData("歩兵", 5f, "開発1", 0, "弓使い", 5f, "開発1", 0, 6, 3, "LEFT", 26, 43, 0, 0)]   // facing: 33 * 0.8; archer back 33 * 1.33
	[InlineData("歩兵", 5f, "開発1", 0, "歩兵", 5f, "開発1", 0, 6, 3, "RIGHT", 33, 33, 0, 0)]    // facing away
	[InlineData("歩兵", 5f, "開発1", 0, "歩兵", 5f, "開発1", 0, 8, 3, "RIGHT", 26, 33, 0, 0)]
	[InlineData("歩兵", 5f, "開発1", 0, "歩兵", 5f, "開発1", 0, 7, 2, "UP", 26, 33, 0, 0)]
	[InlineData("歩兵", 5f, "開発1", 0, "歩兵", 5f, "開発1", 0, 7, 4, "DOWN", 26, 33, 0, 0)]
	[InlineData("歩兵", 5f, "開発1", 0, "魔術師", 5f, "開発1", 0, 6, 3, "UP", 29, 33, 0, 0)]     // magician not facing: 33 * 0.9
	[InlineData("歩兵", 5f, "開発1", 0, "魔術師", 5f, "開発1", 0, 6, 3, "LEFT", 26, 33, 0, 0)]   // facing only: 33 * 0.8
	[InlineData("歩兵", 5f, "開発1", 201, "歩兵", 5f, "開発1", 300, 6, 3, "UP", 39, 39, 20, 10)] // above 200: * 1.2
	[InlineData("歩兵", 5f, "開発1", 200, "歩兵", 5f, "開発1", 100, 6, 3, "UP", 39, 36, 10, 5)]  // 1 + 0.001 * supplies
	[InlineData("弓使い", 5f, "開発1", 100, "弓使い", 5f, "開発1", 300, 6, 3, "UP", 47, 46, 10, 10)] // 33*1.2*1.2; 33*1.4
	public void Battle_damage_follows_morale_policy_archer_facing_and_supplies(
		string aType, float aMorale, string aPolicy, int aSupplies, string dType, float dMorale, string dPolicy, int dSupplies,
		int ax, int az, string facing, int toDefender, int toAttacker, int aCost, int dCost)
	{
		var map = Map();
		Faction(0, aPolicy, aSupplies);
		Faction(1, dPolicy, dSupplies);
		Unit(0, aType, aMorale, ax, az);
		Unit(1, dType, dMorale, 7, 3, facing);
		Assert.False(map.戦闘結果の計算(new Pt(ax, az), new Pt(7, 3)));
		var r = GG_Data.戦闘結果;
		Assert.Equal((toDefender, toAttacker, aCost, dCost), (r.ﾀﾞﾒｰｼﾞI_攻撃先, r.ﾀﾞﾒｰｼﾞI_攻撃元, r.物資減少_攻撃元I, r.物資減少_攻撃先I));
		Assert.Equal((100 - toDefender, 100 - toAttacker), (r.HP_攻撃先, r.HP_攻撃元));
		// The attacker loses 1.5 morale as infantry, else 2, and 0.2 more against a magician.
		float down = (aType == "歩兵" ? 1.5f : 2f) + (dType == "魔術師" ? 0.2f : 0f);
		Assert.Equal((Math.Max(0f, aMorale - down), dMorale), (r.戦意_攻撃元F, r.戦意_攻撃先F));
	}

	[Fact]
	public void Battle_result_changes_hp_morale_supplies_and_max_hp_and_the_loser_leaves()
	{
		var map = Map();
		Faction(0, "開発1", 150);
		Faction(1, "開発1", 150);
		var a = Unit(0, "歩兵", 5f, 6, 3);
		var d = Unit(1, "弓使い", 5f, 7, 3, hp: 20);
		d.MaxHP_I = 110;
		var node = d.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ;
		map.戦闘結果の計算(new Pt(6, 3), new Pt(7, 3));
		map.戦闘結果の反映();
		// 100 * 0.33 * 1.15 = 37.95 kills 20 HP; the archer counters 20 * 0.33 * 1.3 = 8.58.
		Assert.Equal((92, 3.5f, false), (a.HP_I, a.戦意F, a.Is未行動B));
		Assert.InRange(a.MaxHP_I, 102, 106);
		Assert.Equal((0, Pt.Empty), (d.HP_I, d.ﾕﾆｯﾄ座標P));
		Assert.InRange(d.MaxHP_I, 107, 109);
		Assert.Null(d.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ);
		Assert.Null(node.Parent);
		Assert.Equal((140, 145, 15, 10), (GG_Data.勢力L[0].物資I, GG_Data.勢力L[1].物資I, GG_Data.勢力L[0].戦意I, GG_Data.勢力L[1].戦意I));

		// A 10 HP attacker falls to the counter (33) of a 100 HP archer, which loses 10 * 0.33 = 3.
		Faction(0, "開発1", 0);
		Faction(1, "開発1", 0);
		var a2 = Unit(0, "歩兵", 5f, 6, 5, hp: 10);
		var d2 = Unit(1, "弓使い", 5f, 7, 5);
		map.戦闘結果の計算(new Pt(6, 5), new Pt(7, 5));
		map.戦闘結果の反映();
		Assert.Equal((0, Pt.Empty, 100), (a2.HP_I, a2.ﾕﾆｯﾄ座標P, a2.MaxHP_I));
		Assert.Equal((97, 5f), (d2.HP_I, d2.戦意F));
		Assert.InRange(d2.MaxHP_I, 102, 106);
		// The defending faction gains 5 morale, and 2 more for an archer.
		Assert.Equal(17, GG_Data.勢力L[1].戦意I);
	}

	[Fact]
	public void Scenario_maps_are_read_transposed_with_independent_47_and_blank_48()
	{
		Map();
		for (int n = 0; n < 3; n++)
		{
			var rows = File.ReadAllLines($"GameData/ｼﾅﾘｵ{n + 1}.csv").Skip(1).Select(l => l.Split(',')).ToList();
			GG_Data.ｼﾅﾘｵ変更(n);
			var m = GG_Data.支配勢力情報LLI;
			Assert.Equal(41, m.Count);
			Assert.All(m, col => Assert.Equal(46, col.Count));
			for (int x = 0; x < 41; x++)
				for (int z = 0; z < 46; z++)
				{
					var cell = rows[z][x + 1];
					Assert.Equal(cell == "独" ? 47 : cell == "-" ? 48 : int.Parse(cell), m[x][z]);
				}
			m[1][1] = 5;
		}
		GG_Data.ｼﾅﾘｵ変更(0);
		Assert.Equal(0, GG_Data.支配勢力情報LLI[1][1]);
		Assert.Equal((9999, 9999), (GG_Data.勢力L[47].資金I, GG_Data.勢力L[47].物資I));
	}

	[Fact]
	public void Selectable_and_attack_target_points()
	{
		var map = Map();
		var me = Unit(0, "歩兵", 5f, 6, 3);
		Unit(0, "歩兵", 5f, 5, 3);
		map.選択中ﾀｲﾙ番号P = new Pt(6, 3);
		map.選択中ﾕﾆｯﾄ番号I = GG_Data.勢力L[0].ﾕﾆｯﾄL.IndexOf(me);
		map.ｶｰｿﾙ中ﾀｲﾙ番号P = new Pt(6, 3);
		GG_Data.支配勢力情報LLI[6][2] = 48;
		GG_Data.支配勢力情報LLI[6][4] = 2;
		bool Can(MainSlg.STATUS s, int x, int z) => map.選択可能ﾎﾟｲﾝﾄ判定(s, 0, x, z, map.敵ﾕﾆｯﾄ隣接判定(0, 6, 3));

		// Placing: own free tiles only.
		Assert.Equal((true, false, false), (Can(MainSlg.STATUS.UNIT_SETTING, 3, 3), Can(MainSlg.STATUS.UNIT_SETTING, 5, 3), Can(MainSlg.STATUS.UNIT_SETTING, 8, 3)));
		// Moving: the tile itself and free or enemy neighbours; not two steps, diagonals, blanks or own occupied tiles.
		Assert.Equal((true, true, true), (Can(MainSlg.STATUS.UNIT_MOVE, 6, 3), Can(MainSlg.STATUS.UNIT_MOVE, 7, 3), Can(MainSlg.STATUS.UNIT_MOVE, 6, 4)));
		Assert.Equal((false, false, false, false), (Can(MainSlg.STATUS.UNIT_MOVE, 8, 3), Can(MainSlg.STATUS.UNIT_MOVE, 7, 4), Can(MainSlg.STATUS.UNIT_MOVE, 6, 2), Can(MainSlg.STATUS.UNIT_MOVE, 5, 3)));
		Assert.Equal(new Pt(-1, -1), map.攻撃対象ﾎﾟｲﾝﾄ判定(0, 7, 3));

		// With an enemy unit next to it, the unit may only step onto enemy units.
		var foe = Unit(1, "歩兵", 5f, 7, 3);
		Assert.True(map.敵ﾕﾆｯﾄ隣接判定(0, 6, 3));
		Assert.Equal((true, false), (Can(MainSlg.STATUS.UNIT_MOVE, 7, 3), Can(MainSlg.STATUS.UNIT_MOVE, 6, 4)));
		Assert.Equal(new Pt(1, GG_Data.勢力L[1].ﾕﾆｯﾄL.IndexOf(foe)), map.攻撃対象ﾎﾟｲﾝﾄ判定(0, 7, 3));
		Assert.Equal(new Pt(-1, -1), map.攻撃対象ﾎﾟｲﾝﾄ判定(0, 5, 3));
		Assert.Equal(new Pt(-1, -1), map.攻撃対象ﾎﾟｲﾝﾄ判定(0, -1, 3));
		Assert.Equal(new Pt(-1, -1), map.攻撃対象ﾎﾟｲﾝﾄ判定(0, 41, 3));

		// A faction under the 友好 policy enters no other faction's tile.
		GG_Data.勢力L[0].内政 = SeiryokuData.NAISEI.友好;
		Assert.Equal((false, true), (Can(MainSlg.STATUS.UNIT_MOVE, 7, 3), Can(MainSlg.STATUS.UNIT_MOVE, 6, 3)));
	}
}
