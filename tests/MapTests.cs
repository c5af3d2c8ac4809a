/*
 * Drives whole scenes through the Play helpers and checks the results in GG_Data, the MainSlg map
 * and named nodes. Begin and Run send scripted input such as "wait", "click", "tile x z" and
 * "press path". The flows covered are the opening text, new-game setup, faction colours and HUD on
 * hover, placing a waiting unit, moving onto an adjacent tile and attacking. The waits inside Run
 * let fades and animations finish before each assertion, so shortening them can make an assertion
 * see an in-between state. TileAt and ColourAt depend on the order of the scene's Tile children.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Godot;
using Xunit;
using static Play;
using Pt = System.Drawing.Point;

public class MapTests
{
	/// <summary>
	/// Node-path prefix for the new-game window's buttons; trimmed of its slash, it names the
	/// window node itself.
	/// </summary>
	const string Win = "FirstSelectInterface/MainWindow/";

	/// <summary>From the start through the opening to Main with the faction window shown.</summary>
	static void ToFactionWindow()
	{
		Begin();
		// The three clicks step through the opening pages, and the final wait lets Main and its
		// faction window fade in.
		Run("wait 3", "press Button_初めから", "wait 5", "click", "wait 2", "click", "wait 2", "click", "wait 6");
	}

	/// <summary>A new game in scenario 1 playing faction 0 (ﾌﾞﾗｰﾒﾝ, tile 3 3).</summary>
	static MainSlg NewGameMap()
	{
		NewGame();
		return GG_Data.MainSlg_Ref;
	}

	/// <summary>
	/// Picks tiles by position among the scene's Tile children, skipping the template named
	/// タイルBase. Each column of 46 z-tiles is contiguous, so (7, 3) is child 7 * 46 + 3 = 325.
	/// </summary>
	static Tile TileAt(int x, int z) => Scene.Children.OfType<Tile>().Where(t => t.Name != "タイルBase").ElementAt(x * 46 + z);
	/// <summary>
	/// Reads the albedo of the material override on the tile's タイル mesh; the cast throws if that
	/// override is not a StandardMaterial3D.
	/// </summary>
	static Color ColourAt(int x, int z) => ((StandardMaterial3D)TileAt(x, z).GetNode<MeshInstance3D>("タイル").MaterialOverride).AlbedoColor;
	static int Hud(string number) => Node<Number>("Interface/" + number).表示数I;
	/// <summary>
	/// Places a unit that already sits in the faction's list instead of creating one, so list
	/// counts stay as the scenario set them.
	/// </summary>
	static UnitData Put(int snum, int unum, int x, int z)
	{
		var u = GG_Data.勢力L[snum].ﾕﾆｯﾄL[unum];
		GG_Data.MainSlg_Ref.ﾕﾆｯﾄｾｯﾄ(snum, u, x, z, false);
		return u;
	}

	[Fact]
	public void Opening_pages_fade_in_and_a_click_advances_only_a_shown_page()
	{
		Begin();
		var lines = File.ReadAllLines("Text/オープニングテキスト.txt");
		// A line "@" ends a page, an empty line gives three line breaks.
		var pages = new List<string> { "" };
		foreach (var l in lines)
		{
			if (l == "@") pages.Add("");
			else pages[^1] += l == "" ? "\n\n\n" : l;
		}
		pages.RemoveAll(p => p == "");
		// At 3.3 s the first page is in place but still fading in, which the alpha below 1
		// confirms.
		Run("wait 3", "press Button_初めから", "wait 3.3");
		var text = Node<RichTextLabel>("Text");
		Assert.Equal(pages[0], text.Text);
		Assert.True(text.GetThemeColor("default_color").A < 1);
		// A click during the fade keeps page 0, and after the wait the text is fully opaque.
		Run("click", "wait 1.5");
		Assert.Equal(pages[0], text.Text);
		Assert.Equal(1, text.GetThemeColor("default_color").A);
		for (int i = 1; i < pages.Count; i++)
		{
			Run("click", "wait 2.2");
			Assert.Equal(pages[i], text.Text);
		}
		// A click on the last page leaves the opening for Main_SLG.
		Run("click", "wait 3");
		Assert.Equal("Main_SLG", Scene.Name);
		Run("wait 1.5");
		Assert.Equal(FirstSelectInterface.STATUS.NORMAL, Node<FirstSelectInterface>("FirstSelectInterface").CurStatus);
		Assert.Equal(1, Node<Control>(Win.TrimEnd('/')).Modulate.A);
	}

	[Fact]
	public void New_game_setup_scenario_level_condition_and_faction_then_start()
	{
		ToFactionWindow();
		var s0 = GG_Data.勢力L[0];
		Run("press " + Win + "ｼﾅﾘｵ2ﾎﾞﾀﾝ");
		// Scenario 2: faction 0 holds 133 bases, so 300 + 1330 funds and 150 + 665 supplies.
		Assert.Equal((1, 1630, 815, 133), (GG_Data.ｼﾅﾘｵ番号I, s0.資金I, s0.物資I, s0.支配拠点PL.Count));
		// Funds are set to 5 so the next assertion shows that switching scenario recomputes them:
		// 42 bases give 300 + 420 = 720 and 150 + 210 = 360.
		s0.資金I = 5;
		Run("press " + Win + "ｼﾅﾘｵ1ﾎﾞﾀﾝ", "press " + Win + "難易度_難しいﾎﾞﾀﾝ", "press " + Win + "条件_全拠点ﾎﾞﾀﾝ");
		Assert.Equal((0, 720, 360, 42), (GG_Data.ｼﾅﾘｵ番号I, s0.資金I, s0.物資I, s0.支配拠点PL.Count));
		Assert.Equal((GG_Data.GAME_LEVEL.難しい, GG_Data.CLEAR_CONDITION.全拠点), (GG_Data.ｹﾞｰﾑ難易度, GG_Data.ｸﾘｱ条件));
		// Start with no faction picked does not start play.
		Run("press " + Win + "ゲーム開始Button", "wait 2");
		Assert.True(GG_Data.MainSlg_Ref.Is勢力選択中B);
		// The refused start plays the Cancel sound.
		Assert.True(Saw("sound Cancel"));
		Run("press " + Win + "ﾏｯﾌﾟから選択ﾎﾞﾀﾝ", "wait 2");
		// Independent (12 1) and blank (0 0) tiles are not picked; faction 1's tile (8 3) is.
		Run("tile 12 1", "click", "tile 0 0", "click", "wait 1");
		Assert.Equal((-1, FirstSelectInterface.STATUS.WAITING_FOR_SELECT_SEIRYOKU), (GG_Data.ﾌﾟﾚｲﾔｰ勢力I, Node<FirstSelectInterface>("FirstSelectInterface").CurStatus));
		Run("tile 8 3", "click", "wait 2");
		Assert.Equal(1, GG_Data.ﾌﾟﾚｲﾔｰ勢力I);
		// The faction-name sprite frame equals the chosen faction number.
		Assert.Equal(1, Node<Sprite2D>(Win + "勢力名Tex").Frame);
		Run("press " + Win + "ゲーム開始Button", "wait 2");
		Assert.False(GG_Data.MainSlg_Ref.Is勢力選択中B);
		Assert.Equal((1, GG_Data.GAME_LEVEL.難しい, GG_Data.CLEAR_CONDITION.全拠点), (GG_Data.Cur勢力I, GG_Data.ｹﾞｰﾑ難易度, GG_Data.ｸﾘｱ条件));
		Assert.True(Saw("sound Music_Main"));
		// Missing resource files are the only errors tolerated during setup.
		Assert.DoesNotContain(Errors, e => !e.Contains("Resource file not found"));
	}

	[Fact]
	public void Hover_highlights_a_faction_and_the_HUD_shows_it_and_each_faction_has_its_own_colour()
	{
		ToFactionWindow();
		Run("press " + Win + "ﾏｯﾌﾟから選択ﾎﾞﾀﾝ", "wait 2", "mouse 640 650", "wait 0.1");
		var colours = new Dictionary<int, HashSet<Color>>();
		for (int x = 0; x < 41; x++)
			for (int z = 0; z < 46; z++)
			{
				int s = GG_Data.支配勢力情報LLI[x][z];
				// Values 47 and above are left out, so only the 47 real factions are collected,
				// one colour set each.
				if (s < 47)
				{
					(colours.TryGetValue(s, out var set) ? set : colours[s] = new HashSet<Color>()).Add(ColourAt(x, z));
				}
			}
		Assert.Equal(47, colours.Count);
		// Each faction paints all its tiles in a single visible colour, and no two factions share
		// a colour.
		Assert.All(colours.Values, set => Assert.Single(set));
		var one = colours.Values.Select(set => set.Single()).ToList();
		Assert.All(one, c => Assert.True(c.A > 0));
		Assert.Equal(47, one.Distinct().Count());

		// Faction 0 is chosen at 3 3, play starts, and the cursor rests on faction 1's tile 8 3.
		Run("tile 3 3", "click", "wait 2", "press " + Win + "ゲーム開始Button", "wait 2", "tile 8 3", "wait 0.1");
		// Faction 1: 34 tiles, 34 listed bases give 300 + 340 funds and 150 + 170 supplies, morale 10, turn 0.
		Assert.Equal(1, Node<Sprite2D>("Interface/勢力名Tex").Frame);
		Assert.Equal((34, 640, 320, 10, 0), (Hud("拠点数suuji"), Hud("資金suuji"), Hud("物資suuji"), Hud("戦意suuji"), Hud("ﾀｰﾝ数suuji")));
		// Tiles of the hovered faction turn translucent white, while tile 13 3 of faction 2 keeps
		// its own colour as an enemy point.
		Assert.Equal(Tile.TILE_STATUS.NOT_SELECT, TileAt(7, 3).CurStatus);
		Assert.Equal(new Color(1, 1, 1, 0.4f), ColourAt(7, 3));
		Assert.Equal(Tile.TILE_STATUS.ENEMY_POINT, TileAt(13, 3).CurStatus);
		Assert.Equal(colours[2].Single(), ColourAt(13, 3));
	}

	[Fact]
	public void Place_a_waiting_unit_on_an_own_free_tile()
	{
		var map = NewGameMap();
		var u = GG_Data.勢力L[0].ﾕﾆｯﾄL[0];
		// The click hits the first waiting-unit slot and enters UNIT_SETTING.
		Run("click 74 649", "wait 0.1");
		Assert.Equal(MainSlg.STATUS.UNIT_SETTING, map.CurStatus);
		// An own tile is offered for placing, but faction 1's tile 8 3 is not.
		Assert.Equal(Tile.TILE_STATUS.NOT_SELECT, TileAt(2, 2).CurStatus);
		Assert.Equal(Tile.TILE_STATUS.CANNOT_SELECT, TileAt(8, 3).CurStatus);
		// The click on the refused tile leaves the unit unplaced. The wheel turn sets the facing
		// that later reads RIGHT.
		Run("wheel down", "tile 8 3", "click", "wait 0.1");
		Assert.Equal(Pt.Empty, u.ﾕﾆｯﾄ座標P);
		Run("tile 6 3", "click", "wait 0.1");
		Assert.Equal((new Pt(6, 3), UnitSet.DIRECTION.RIGHT), (u.ﾕﾆｯﾄ座標P, u.ﾕﾆｯﾄ向き));
		// A placed unit's slot is greyed.
		Assert.True(Node<WaitUnit>("Interface/WaitUnit0").ｶﾗｰRect_CannotSelect.Visible);
		Assert.True(Saw("sound UnitSet"));
		// The second slot is taken into hand, and the right click drops it, returns to NORMAL and
		// leaves that unit unplaced.
		Run("click 166 649", "wait 0.1");
		Assert.NotNull(map.ﾕﾆｯﾄｾｯﾄ_ForSet);
		Run("rclick", "wait 0.1");
		Assert.Null(map.ﾕﾆｯﾄｾｯﾄ_ForSet);
		Assert.Equal((MainSlg.STATUS.NORMAL, Pt.Empty), (map.CurStatus, GG_Data.勢力L[0].ﾕﾆｯﾄL[1].ﾕﾆｯﾄ座標P));
		// A slot's own button takes its unit too, but not a greyed slot's.
		Run("press Interface/WaitUnit0/Button");
		// The greyed slot 0 gives nothing in hand.
		Assert.Null(map.ﾕﾆｯﾄｾｯﾄ_ForSet);
		Run("press Interface/WaitUnit2/Button");
		// Slot 2 is chosen, and the faction list index and WaitUnit index both record 2.
		Assert.Equal((MainSlg.STATUS.UNIT_SETTING, 2, 2), (map.CurStatus, GG_Data.選択中の待機ﾕﾆｯﾄ_勢力ﾃﾞｰﾀ番号, GG_Data.選択中の待機ﾕﾆｯﾄ_WaitUnit番号));
		Turn.NoFault();
	}

	[Fact]
	public void Move_onto_an_adjacent_tile_takes_it_and_the_last_tile_brings_units()
	{
		var map = NewGameMap();
		var u = Put(0, 0, 6, 3);
		// Faction 1 is left with one tile, 7 3.
		for (int x = 0; x < 41; x++)
			for (int z = 0; z < 46; z++)
				if (GG_Data.支配勢力情報LLI[x][z] == 1 && (x, z) != (7, 3)) GG_Data.支配勢力情報LLI[x][z] = 2;
		// Tile 8 3 is two steps away, so the click leaves the unit where it was.
		Run("tile 6 3", "click", "tile 8 3", "click", "wait 0.1");
		Assert.Equal(new Pt(6, 3), u.ﾕﾆｯﾄ座標P);
		// Past the far edge of the map the cursor index is 41: nothing lights up and nothing throws.
		var edge = map.ｽｸﾘｰﾝ座標取得_From3D座標(map.ﾕﾆｯﾄｾｯﾄ座標取得(40, 3));
		Run($"mouse {edge.X + 8} {edge.Y}", "wait 0.1");
		// With the cursor index at 41, tile 7 3 also drops back to CANNOT_SELECT.
		Assert.Equal((41, Tile.TILE_STATUS.CANNOT_SELECT), (map.ｶｰｿﾙ中ﾀｲﾙ番号P.X, TileAt(7, 3).CurStatus));
		Turn.NoFault();
		Run("tile 7 3", "click", "wait 0.1");
		// Moving onto 7 3 gives the tile to faction 0 and uses up the unit's action.
		Assert.Equal((new Pt(7, 3), 0, false), (u.ﾕﾆｯﾄ座標P, GG_Data.支配勢力情報LLI[7][3], u.Is未行動B));
		// Infantry entering another faction's tile lose 0.75 morale: 5 - 0.75.
		Assert.Equal(4.25f, u.戦意F);
		// Faction 1 had defeated none, so (0 + 1) * 2 units join.
		Assert.Equal(6, GG_Data.勢力L[0].ﾕﾆｯﾄL.Count);
		// Faction 1 losing its last tile opens the message window in window mode.
		Assert.True(map.ﾒｯｾｰｼﾞWindow.Visible && map.ﾒｯｾｰｼﾞWindow.IsWindowMode());
	}

	[Fact]
	public void Attack_an_adjacent_enemy_unit_applies_the_battle()
	{
		var map = NewGameMap();
		var me = Put(0, 0, 6, 3);
		var foe = Put(1, 2, 7, 3);
		foe.HP_I = 50;
		// Clicking the own unit, then the adjacent enemy, starts an attack. The loop polls every
		// 0.1 s for up to 6 s until status returns to NORMAL and gathers each number shown by the
		// effect controllers, which are the damage popups.
		Run("tile 6 3", "click", "tile 7 3", "click");
		var shown = new HashSet<int>();
		for (int i = 0; i < 60 && map.CurStatus != MainSlg.STATUS.NORMAL; i++)
		{
			Run("wait 0.1");
			foreach (var n in Scene.Children.OfType<EffectController>().SelectMany(e => e.Children.OfType<Number>()).Where(n => n.Visible))
				shown.Add(n.表示数I);
		}
		// 170 HP * 0.33 * 1.2 (supplies 360) = 67.32; counter 50 * 0.33 * 1.2 (supplies 320) = 19.8.
		Assert.Equal(new[] { 19, 67 }, shown.OrderBy(v => v));
		// HP 170 - 19 = 151, unit morale 5 - 1.5 = 3.5, supplies 360 - 20 and 320 - 10, and
		// faction morale 10 + 5.
		Assert.Equal((151, 3.5f, 340, 310, 15), (me.HP_I, me.戦意F, GG_Data.勢力L[0].物資I, GG_Data.勢力L[1].物資I, GG_Data.勢力L[0].戦意I));
		Assert.InRange(me.MaxHP_I, 172, 176);
		// The defeated unit's max HP stays 100, and it leaves the board.
		Assert.Equal((0, 100, Pt.Empty), (foe.HP_I, foe.MaxHP_I, foe.ﾕﾆｯﾄ座標P));
		Assert.Null(foe.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ);
		Assert.Equal(new Pt(6, 3), me.ﾕﾆｯﾄ座標P);
		Assert.True(Saw("sound Attack_歩兵"));
	}
}
