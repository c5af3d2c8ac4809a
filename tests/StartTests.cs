using System.Linq;
using Xunit;
using static Play;

public class StartTests
{
	[Fact]
	public void Logo_plays_with_title_music_and_opens_title()
	{
		Begin();
		Assert.Equal("Logo", Scene.Name);
		Run("wait 4");
		Assert.Equal("Title", Scene.Name);
		Assert.True(Saw("sound Music_Title"));
		Assert.False(Saw("alert"));
		Assert.Empty(Errors);
	}

	[Theory]
	[InlineData(ModeCtrl.NEXT_MODE.TITLE, "Title")]
	[InlineData(ModeCtrl.NEXT_MODE.OPENING, "Opening")]
	public void Start_mode_opens_its_scene_at_the_end_of_the_first_frame(ModeCtrl.NEXT_MODE mode, string scene)
	{
		Begin(mode);
		Run("wait 0.02");
		Assert.Equal(scene, Scene.Name);
		Assert.Equal(mode, ModeCtrl.CurMode);
		Assert.False(Saw("alert"));
		Assert.Empty(Errors);
	}

	[Fact]
	public void Start_mode_main_with_no_player_faction_is_the_cpu_only_demo()
	{
		Begin(ModeCtrl.NEXT_MODE.MAIN);
		Run("wait 0.02");
		Assert.Equal("Main_SLG", Scene.Name);
		Run("wait 2");
		var main = GG_Data.MainSlg_Ref;
		Assert.Equal(-1, GG_Data.ﾌﾟﾚｲﾔｰ勢力I);
		Assert.False(main.Is勢力選択中B);
		Assert.True(Saw("sound Music_Main"));
		// Nothing runs by itself: the demo waits in a player turn with no player until フェイズ終了.
		int turn = GG_Data.CurﾀｰﾝI;
		Assert.Equal(MainSlg.SLG_STATUS.PLAYER_TURN, main.CurSLG_Status);
		Assert.Equal(-1, GG_Data.Cur勢力I);
		Run("wait 1");
		Assert.Equal(turn, GG_Data.CurﾀｰﾝI);
		// After one press the CPU factions play round after round, and no player turn comes back.
		Run("press Interface/ﾌｪｲｽﾞ終了ﾎﾞﾀﾝ", "wait 3");
		Assert.True(GG_Data.CurﾀｰﾝI >= turn + 2);
		Assert.Equal(MainSlg.SLG_STATUS.ENEMY_TURN, main.CurSLG_Status);
		Assert.Equal(new[] { "ERROR Resource file not found: " }, Errors.Select(e => e.Substring(e.IndexOf("ERROR"))));
		Assert.False(Saw("alert"));
	}
}
