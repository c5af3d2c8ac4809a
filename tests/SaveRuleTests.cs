/*
 * Checks save and load, the load screen's slot labels, the comma-separated writer and reader, the
 * clear-condition judge and the save time stamp, all against the static GG_Data state. Game()
 * boots a fresh start and loads scenario number 1 straight into GG_Data, and then a test changes
 * fields. Every save here goes to slot 11, the file save/11.data, and the tests that write it
 * delete it in finally. They also restore the clear condition and difficulty, because statics
 * outlive a test. Judge() builds a made-up map and returns MainSlg's ending check with its
 * progress text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using Godot;
using Xunit;
using static Play;
using C = GG_Data.CLEAR_CONDITION;

public class SaveRuleTests
{
	/// <summary>A scenario 2 game state as a new game leaves it, playing faction `player`.</summary>
	static void Game(int player, ModeCtrl.NEXT_MODE start = ModeCtrl.NEXT_MODE.LOGO)
	{
		// Begin restarts from the repository root with an empty output log; 初期化(false) then
		// ｼﾅﾘｵ変更(1) set up the game data without playing through the menus.
		Begin(start);
		GG_Data.初期化(false);
		GG_Data.ｼﾅﾘｵ変更(1);
		GG_Data.ﾌﾟﾚｲﾔｰ勢力I = player;
	}

	[Fact]
	public void Save_then_load_brings_back_every_field()
	{
		try
		{
			// Faction 5 is played and given values unlike a new game's, so each assert after the
			// load passes only if that field was written and read back.
			Game(5);
			GG_Data.ｸﾘｱ条件 = C.半拠点;
			GG_Data.ｹﾞｰﾑ難易度 = GG_Data.GAME_LEVEL.げきむず;
			(GG_Data.Is内政ﾎﾞﾀﾝ有効B, GG_Data.IsﾎﾞﾀﾝEnable_動員, GG_Data.IsﾎﾞﾀﾝEnable_増兵) = (false, true, false);
			GG_Data.ｶﾒﾗ座標V2 = new Vector2(-3.25f, 7.5f);
			GG_Data.支配勢力情報LLI[2][3] = 5;
			GG_Data.支配勢力情報LLI[40][45] = 47;
			// A deep copy of the map taken before saving; the live map is set to null before
			// loading, so an equal map afterwards must come from the file.
			var map = GG_Data.支配勢力情報LLI.Select(r => r.ToList()).ToList();
			var s = GG_Data.勢力L[5];
			(s.内政, s.内政実行ﾀｰﾝI, s.内政ﾚﾍﾞﾙI, s.資金I, s.物資I, s.戦意I, s.撃破勢力数I) = (SeiryokuData.NAISEI.鼓舞, -1, 7, 1234, 567, 89, 3);
			(s.内政待機ﾀｰﾝLI[2], s.内政待機ﾚﾍﾞﾙLI[2]) = (4, 15);
			var u = s.ﾕﾆｯﾄL[0];
			(u.MaxHP_I, u.HP_I, u.戦意F, u.ﾕﾆｯﾄType, u.ﾕﾆｯﾄ向き, u.ﾕﾆｯﾄｽｷﾙ, u.ﾕﾆｯﾄ座標P, u.Is未行動B) =
				(200, 150, 7.5f, UnitData.UNIT_TYPE.弓使い, UnitSet.DIRECTION.RIGHT, UnitData.SKILL.HP回復Lv2, new Point(4, 6), false);
			int count = s.ﾕﾆｯﾄL.Count + 1; // one unit more than a new game has, as after a defeat reward
			s.ﾕﾆｯﾄL.Add(new UnitData(90, 45, 2.5f, UnitData.UNIT_TYPE.魔術師, UnitSet.DIRECTION.DOWN, UnitData.SKILL.防御Lv1, s) { ﾕﾆｯﾄ座標P = new Point(10, 12) });
			GG_Data.勢力L[7].ﾕﾆｯﾄL.RemoveAt(0); // fewer units than its start set
			new SaveLoad().Save(11);

			// A fresh start: no map yet, other settings.
			Game(0);
			// A null map and opposite settings make sure Load overwrites them instead of leaving
			// the second game's values in place.
			GG_Data.支配勢力情報LLI = null;
			(GG_Data.ｸﾘｱ条件, GG_Data.ｹﾞｰﾑ難易度, GG_Data.ｶﾒﾗ座標V2) = (C.拠点数300, GG_Data.GAME_LEVEL.普通, Vector2.Zero);
			(GG_Data.Is内政ﾎﾞﾀﾝ有効B, GG_Data.IsﾎﾞﾀﾝEnable_動員, GG_Data.IsﾎﾞﾀﾝEnable_増兵) = (true, false, true);
			Assert.True(new SaveLoad().Load(11));

			// Cur勢力I is expected to equal the saved player faction 5, though the test never sets
			// it.
			Assert.Equal((1, C.半拠点, GG_Data.GAME_LEVEL.げきむず, 5, 5), (GG_Data.ｼﾅﾘｵ番号I, GG_Data.ｸﾘｱ条件, GG_Data.ｹﾞｰﾑ難易度, GG_Data.ﾌﾟﾚｲﾔｰ勢力I, GG_Data.Cur勢力I));
			Assert.Equal((false, true, false), (GG_Data.Is内政ﾎﾞﾀﾝ有効B, GG_Data.IsﾎﾞﾀﾝEnable_動員, GG_Data.IsﾎﾞﾀﾝEnable_増兵));
			Assert.Equal(new Vector2(-3.25f, 7.5f), GG_Data.ｶﾒﾗ座標V2);
			Assert.Equal(map, GG_Data.支配勢力情報LLI);
			s = GG_Data.勢力L[5];
			Assert.Equal((SeiryokuData.NAISEI.鼓舞, -1, 7, 1234, 567, 89, 3), (s.内政, s.内政実行ﾀｰﾝI, s.内政ﾚﾍﾞﾙI, s.資金I, s.物資I, s.戦意I, s.撃破勢力数I));
			// Only index 2 was changed; the other entries are the new-game defaults of 0 waiting
			// turns and waiting level 1.
			Assert.Equal(new[] { 0, 0, 4, 0, 0, 0 }, s.内政待機ﾀｰﾝLI);
			Assert.Equal(new[] { 1, 1, 15, 1, 1, 1 }, s.内政待機ﾚﾍﾞﾙLI);
			Assert.Equal(count, s.ﾕﾆｯﾄL.Count);
			u = s.ﾕﾆｯﾄL[0];
			Assert.Equal((200, 150, 7.5f, UnitData.UNIT_TYPE.弓使い, UnitSet.DIRECTION.RIGHT, UnitData.SKILL.HP回復Lv2, new Point(4, 6), false),
				(u.MaxHP_I, u.HP_I, u.戦意F, u.ﾕﾆｯﾄType, u.ﾕﾆｯﾄ向き, u.ﾕﾆｯﾄｽｷﾙ, u.ﾕﾆｯﾄ座標P, u.Is未行動B));
			// The unit added before saving comes back last, with the Is未行動B of true it was created
			// with.
			u = s.ﾕﾆｯﾄL[^1];
			Assert.Equal((90, 45, 2.5f, UnitData.UNIT_TYPE.魔術師, UnitSet.DIRECTION.DOWN, UnitData.SKILL.防御Lv1, new Point(10, 12), true),
				(u.MaxHP_I, u.HP_I, u.戦意F, u.ﾕﾆｯﾄType, u.ﾕﾆｯﾄ向き, u.ﾕﾆｯﾄｽｷﾙ, u.ﾕﾆｯﾄ座標P, u.Is未行動B));
			// The unit beyond the start roster comes from the first start template, as in play.
			Assert.Equal(s.ﾕﾆｯﾄL_初期[0].MaxHP_I, u.MaxHP_初期I);
			Assert.Equal(GG_Data.勢力L[6].初期資金LI[1], GG_Data.勢力L[6].資金I); // untouched faction
			// Faction 7 lost one unit before saving, so the loaded roster must stay one shorter
			// than its start set and not be refilled.
			Assert.Equal(GG_Data.勢力L[7].ﾕﾆｯﾄL_初期.Count - 1, GG_Data.勢力L[7].ﾕﾆｯﾄL.Count);
		}
		finally
		{
			// Runs even when an assert fails, so the slot file is gone and the two settings hold
			// the values other tests assume.
			File.Delete("save/11.data");
			(GG_Data.ｸﾘｱ条件, GG_Data.ｹﾞｰﾑ難易度) = (C.拠点数300, GG_Data.GAME_LEVEL.普通);
		}
	}

	[Theory]
	[InlineData(C.最大化, GG_Data.GAME_LEVEL.簡単, "クリア条件: 最大化", "難易度: かんたん")]
	[InlineData(C.拠点数150, GG_Data.GAME_LEVEL.やさしめ, "クリア条件: 150拠点の支配", "難易度: やさしめ")]
	[InlineData(C.拠点数300, GG_Data.GAME_LEVEL.普通, "クリア条件: 300拠点の支配", "難易度: ふつう")]
	[InlineData(C.半拠点, GG_Data.GAME_LEVEL.難しい, "クリア条件: 半数拠点支配", "難易度: むずかしい")]
	[InlineData(C.全拠点, GG_Data.GAME_LEVEL.げきむず, "クリア条件: 全拠点支配", "難易度: げきむず")]
	public void Load_screen_slot_shows_the_saved_settings(C condition, GG_Data.GAME_LEVEL level, string conditionText, string levelText)
	{
		try
		{
			// Starting at TITLE lets 続きから open the load screen, whose slot 11 shows the file just
			// saved.
			Game(3, ModeCtrl.NEXT_MODE.TITLE);
			(GG_Data.ｸﾘｱ条件, GG_Data.ｹﾞｰﾑ難易度) = (condition, level);
			new SaveLoad().Save(11);
			Run("wait 1", "press Button_続きから", "wait 3");
			Assert.Equal("自勢力: " + GG_Data.勢力L[3].名前S, Node<Label>("SaveLoadButton_11/Label_自勢力名").Text);
			Assert.Equal(conditionText, Node<Label>("SaveLoadButton_11/Label_ｸﾘｱ条件").Text);
			Assert.Equal(levelText, Node<Label>("SaveLoadButton_11/Label_難易度").Text);
		}
		finally
		{
			File.Delete("save/11.data");
			(GG_Data.ｸﾘｱ条件, GG_Data.ｹﾞｰﾑ難易度) = (C.拠点数300, GG_Data.GAME_LEVEL.普通);
		}
	}

	[Fact]
	public void DdSR_reads_what_DdSW_wrote()
	{
		Begin();
		// The current culture is kept so that finally can restore it for later tests.
		var culture = CultureInfo.CurrentCulture;
		try
		{
			// A culture with a decimal comma.
			CultureInfo.CurrentCulture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
			// With ',' as the decimal separator, a culture-dependent float would print 2,5 and
			// clash with the field separator; the expected text holds 2.5.
			CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator = ",";
			var sw = new DdFunc.DdSW("save/11.data");
			sw.Write("abc");
			sw.Write(12);
			sw.Write(true);
			sw.Write(false);
			sw.Write(new Point(3, 45));
			sw.Write(2.5f);
			sw.End();
			// A comma follows each value, bools are written as 1 and 0, and a Point as X-Y;
			// TrimEnd drops any trailing line end.
			Assert.Equal("abc,12,1,0,3-45,2.5,", File.ReadAllText("save/11.data").TrimEnd());

			var sr = new DdFunc.DdSR("save/11.data");
			Assert.Equal(6, sr.読み込み区切りﾃﾞｰﾀLS.Count); // the trailing comma adds no value
			Assert.Equal("abc", sr.ReadString());
			Assert.Equal(12, sr.ReadInt());
			Assert.Equal(12, sr.ReadInt(0)); // move 0 reads the same value again
			Assert.True(sr.ReadBool());
			Assert.False(sr.ReadBool());
			Assert.Equal(new Point(3, 45), sr.ReadPoint());
			Assert.Equal(2.5f, sr.ReadFloat());
			Assert.Throws<ArgumentOutOfRangeException>(() => sr.ReadString());
			// As these asserts trace, each read first moves the position by its argument (1 by
			// default). The failed read still moved it to index 6, so -6 lands on index 0 and +4
			// then reads index 4.
			Assert.Equal("abc", sr.ReadString(-6)); // moves back to the first value
			Assert.Equal("3-45", sr.ReadString(4));
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
			File.Delete("save/11.data");
		}
	}

	/// <summary>A 10 x 41 map: `mine` tiles of faction 0, `other` of faction 1, `indep` of 47, the rest blank (48).</summary>
	static (bool, string) Judge(C condition, int mine, int other, int indep = 0)
	{
		// Cells fill row by row, 41 to a row: mine = 150 fills rows 0 to 2 (123 tiles) and 27 of
		// row 3, and 48 pads the map to 410 cells.
		var cells = Enumerable.Repeat(0, mine).Concat(Enumerable.Repeat(1, other)).Concat(Enumerable.Repeat(47, indep))
			.Concat(Enumerable.Repeat(48, 410 - mine - other - indep)).ToList();
		GG_Data.支配勢力情報LLI = Enumerable.Range(0, 10).Select(x => cells.Skip(41 * x).Take(41).ToList()).ToList();
		GG_Data.ｸﾘｱ条件 = condition;
		// Cleared first, so a met condition returns an empty string.
		GG_Data.ｸﾘｱ条件達成状況S = "";
		return (new MainSlg().ｴﾝﾃﾞｨﾝｸﾞ判定(), GG_Data.ｸﾘｱ条件達成状況S);
	}

	/// <summary>
	/// For 最大化 the cases expect a lead of 20 tiles over the largest rival: 121 against 101 meets
	/// it, 120 is 1 short, and a tie is 20 short.
	/// </summary>
	[Theory]
	[InlineData(C.拠点数150, 149, 0, false, "条件達成まであと1拠点")]
	[InlineData(C.拠点数150, 150, 0, true, "")]
	[InlineData(C.拠点数300, 299, 0, false, "条件達成まであと1拠点")]
	[InlineData(C.拠点数300, 300, 0, true, "")]
	[InlineData(C.最大化, 120, 101, false, "条件達成まであと1拠点")]
	[InlineData(C.最大化, 121, 101, true, "")]
	[InlineData(C.最大化, 100, 100, false, "条件達成まであと20拠点")] // a tie: the lead is 0
	[InlineData(C.最大化, 100, 130, false, "最大勢力との差は30拠点")]
	public void Clear_condition_threshold_and_progress_text(C condition, int mine, int other, bool met, string text)
	{
		Game(0);
		Assert.Equal((met, text), Judge(condition, mine, other));
	}

	[Fact]
	public void Half_and_all_bases_count_the_map_once()
	{
		Game(0);
		// With 0 here, the first judge counts the map: 200 + 201 = 401 tiles, with blanks (48)
		// left out.
		GG_Data.最大拠点数I = 0;
		try
		{
			Assert.Equal((true, ""), Judge(C.半拠点, 200, 0, 201)); // 401 bases, half is 200
			Assert.Equal(401, GG_Data.最大拠点数I);
			Assert.Equal((false, "条件達成まであと1拠点"), Judge(C.半拠点, 199, 0, 202));
			Assert.Equal((false, "条件達成まであと1拠点"), Judge(C.全拠点, 400, 0, 1));
			Assert.Equal((true, ""), Judge(C.全拠点, 401, 0, 0));
			// Only 300 bases left on this map, but the count of 401 is kept.
			Assert.Equal((false, "条件達成まであと101拠点"), Judge(C.全拠点, 300, 0, 0));
			// The count stays 401, so 全拠点 still needs 401 - 300 = 101 more.
			Assert.Equal(401, GG_Data.最大拠点数I);
		}
		finally
		{
			// Reset so that later tests count their own map again.
			GG_Data.最大拠点数I = 0;
			GG_Data.ｸﾘｱ条件 = C.拠点数300;
		}
	}

	[Fact]
	public void Save_time_pads_the_minute()
	{
		// A time zone file with one offset that puts the local minute at 5.
		var zone = new byte[54];
		"TZif"u8.CopyTo(zone);
		(zone[39], zone[43]) = (1, 4);                      // one type, four name bytes
		// The offset in seconds that brings the local minute to 5. At UTC minute 20 it is (65 -
		// 20) % 60 * 60 = 2700 s, which is 45 minutes, and 20 + 45 = 65, which shows as minute 05.
		System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(zone.AsSpan(44), (65 - DateTime.UtcNow.Minute) % 60 * 60);
		"XYZ"u8.CopyTo(zone.AsSpan(50));
		var path = Path.GetTempFileName();
		File.WriteAllBytes(path, zone);
		var tz = Environment.GetEnvironmentVariable("TZ");
		try
		{
			Game(0);
			// TZ points .NET at the file, and ClearCachedData makes TimeZoneInfo reread the local
			// zone.
			Environment.SetEnvironmentVariable("TZ", path);
			TimeZoneInfo.ClearCachedData();
			new SaveLoad().Save(11);
			// The time stamp is the first value saved; minute 06 is also accepted because the UTC
			// minute can roll over between computing the offset and saving.
			Assert.Matches(@"^\d{4}/\d\d/\d\d \d{1,2}:0[56]$", new DdFunc.DdSR("save/11.data").ReadString());
		}
		finally
		{
			// Restoring TZ and clearing the cache again gives later tests the real local zone.
			Environment.SetEnvironmentVariable("TZ", tz);
			TimeZoneInfo.ClearCachedData();
			File.Delete(path);
			File.Delete("save/11.data");
		}
	}
}
