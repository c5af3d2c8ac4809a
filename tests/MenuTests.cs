/*
 * Tests the title menu, the options window, save and load slots, and the route from clearing the
 * game through the ending back to the title, all by scripted input. The local NewGame goes through
 * the opening, picks a clear condition and normal difficulty, and chooses faction 0 from the map
 * at tile 3 3. The save and load tests write save/10.data and delete it in a finally block, so
 * later runs start without it. Pan calls the camera's scroll routine directly to reach a known
 * view that loading must restore.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Godot;
using Xunit;
using static Play;

public class MenuTests
{
	const string Win = "FirstSelectInterface/MainWindow/";
	/// <summary>
	/// Node-path prefix for the options window's labels and buttons.
	/// </summary>
	const string Opt = "OptionWindow/Window/BackTex/";

	/// <summary>A new game in scenario 1 with the given clear condition, playing faction 0 (tile 3 3).</summary>
	static void NewGame(string condition = "条件_300拠点ﾎﾞﾀﾝ")
	{
		// Starting at OPENING means the three clicks step the opening pages before the faction
		// window appears.
		Begin(ModeCtrl.NEXT_MODE.OPENING);
		Run("wait 3", "click", "wait 2", "click", "wait 2", "click", "wait 6",
			"press " + Win + condition, "press " + Win + "難易度_普通ﾎﾞﾀﾝ", "press " + Win + "ﾏｯﾌﾟから選択ﾎﾞﾀﾝ", "wait 2",
			"tile 3 3", "click", "wait 2", "press " + Win + "ゲーム開始Button", "wait 2");
		// Fails early if the map pick at 3 3 did not select faction 0.
		Assert.Equal(0, GG_Data.ﾌﾟﾚｲﾔｰ勢力I);
	}

	/// <summary>
	/// Fails if any output line mentions an exception.
	/// </summary>
	static void NoException() => Assert.DoesNotContain(Out, l => l.Contains("Exception"));

	[Theory]
	[InlineData("初めから", "Opening")]
	[InlineData("続きから", "SaveLoad")]
	[InlineData("終了", null)]
	public void Title_menu_blinks_fades_and_goes_on(string label, string scene)
	{
		Begin(ModeCtrl.NEXT_MODE.TITLE);
		// The press at 0.05 s falls inside the title fade-in, so it neither changes scene nor
		// plays a click or cancel sound.
		Run("wait 0.05", "press Button_" + label, "wait 3");
		Assert.Equal("Title", Scene.Name); // a press during the fade-in does nothing
		Assert.False(Saw("sound Click") || Saw("sound Cancel"));

		Run("press Button_" + label, "wait 0.1");
		// A moment after a press the label's sprite is hidden, which is the blink.
		Assert.False(Node<Sprite2D>("Tex_" + label).Visible); // the label blinks
		Assert.Equal("Title", Scene.Name);
		Run("wait 2.5");
		if (scene == null)
		{
			// 終了 quits with exit code 0 and changes no scene.
			Assert.Equal(0, SceneTree.Instance.ExitCode);
			return;
		}
		Assert.Equal(scene, Scene.Name);
		if (scene == "SaveLoad")
		{
			Assert.Equal(ModeCtrl.NEXT_MODE.LOAD, ModeCtrl.CurMode);
			Assert.True(Node<Sprite2D>("BackTex_Load").Visible);
			Assert.False(Node<Sprite2D>("BackTex_Save").Visible);
		}
	}

	[Fact]
	public void Options_window_shows_the_goal_returns_and_goes_to_title()
	{
		NewGame();
		Run("press Interface/Optionﾎﾞﾀﾝ", "wait 1");
		Assert.Equal("300拠点の占拠", Node<Label>(Opt + "ｸﾘｱ条件Text").Text);
		Assert.Equal("条件達成まであと258拠点", Node<Label>(Opt + "達成状況Text").Text); // 300 - 42 tiles
		Run("press " + Opt + "Button_Return", "wait 1");
		Assert.False(Node<OptionWindow>("OptionWindow").Visible);

		// Load from the options window opens SaveLoad in LOAD mode. The right click below returns
		// to the game, and Title is reached from there.
		Run("press Interface/Optionﾎﾞﾀﾝ", "wait 1", "press " + Opt + "Button_Load", "wait 2");
		Assert.Equal("SaveLoad", Scene.Name);
		Assert.Equal(ModeCtrl.NEXT_MODE.LOAD, ModeCtrl.CurMode);
		Run("rclick", "wait 3", "press Interface/Optionﾎﾞﾀﾝ", "wait 1", "press " + Opt + "Button_Title", "wait 1");
		Assert.Equal("Title", Scene.Name);
		NoException();
	}

	[Fact]
	public void Save_writes_the_slot_and_right_click_returns_to_the_game()
	{
		try
		{
			NewGame();
			// Places the first waiting unit on 3 3. The wheel up gives the LEFT facing that the
			// restore checks later.
			Run("click 74 649", "wait 0.5", "tile 3 3", "wheel up", "click", "wait 1");
			Run("press Interface/Optionﾎﾞﾀﾝ", "wait 1", "press " + Opt + "Button_Save", "wait 2");
			Assert.Equal(ModeCtrl.NEXT_MODE.SAVE, ModeCtrl.CurMode);
			Run("press SaveLoadButton_10/TextureButton", "wait 0.5");
			Assert.True(File.Exists("save/10.data"));
			// Only the first 18 characters are compared, the label and date, so the time of day
			// does not matter.
			Assert.Equal("セーブ日時: " + DateTime.Now.ToString("yyyy/MM/dd "), Node<Label>("SaveLoadButton_10/Label_ｾｰﾌﾞ日時").Text[..18]);
			Assert.Equal("自勢力: ﾌﾞﾗｰﾒﾝ", Node<Label>("SaveLoadButton_10/Label_自勢力名").Text);
			Assert.Equal("クリア条件: 300拠点の支配", Node<Label>("SaveLoadButton_10/Label_ｸﾘｱ条件").Text);
			Assert.Equal("難易度: ふつう", Node<Label>("SaveLoadButton_10/Label_難易度").Text);

			// A right click on the save screen returns to Main with the unit back in the scene at
			// 3 3, still facing LEFT and already moved.
			Run("rclick", "wait 3");
			Assert.Equal("Main_SLG", Scene.Name);
			var unit = GG_Data.勢力L[0].ﾕﾆｯﾄL[0];
			Assert.Equal(Scene, unit.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.Parent);
			Assert.Equal(new Point(3, 3), unit.ﾕﾆｯﾄ座標P);
			Assert.Equal(UnitSet.DIRECTION.LEFT, unit.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.方向);
			Assert.Equal(MainSlg.STATUS.NORMAL, GG_Data.MainSlg_Ref.CurStatus);
			Assert.True(Node<TextureButton>("Interface/内政ﾎﾞﾀﾝ").Disabled);
			NoException();
		}
		finally
		{
			// Removes the slot file even if an assertion failed.
			File.Delete("save/10.data");
		}
	}

	static Vector2 Pan(int x, int z)
	{
		var cam = Node<Camera3D>("Camera");
		var move = new MainSlg.ScreenMove(new Point(3, 3), new Point(x, z), false, null, null);
		// Steps the scroll from (3, 3) toward (x, z) until ｽｸﾘｰﾝ移動処理 reports done, capped at 2000
		// steps. The camera's X and Z are returned as the view.
		for (int i = 0; i < 2000 && !move.ｽｸﾘｰﾝ移動処理(cam); i++) { }
		Run("wait 0.1");
		return new Vector2(cam.Position.X, cam.Position.Z);
	}

	[Fact]
	public void Load_restores_units_camera_and_buttons_and_ignores_an_empty_slot()
	{
		try
		{
			NewGame();
			// Slot 11 is deleted so it is surely empty for the check below.
			File.Delete("save/11.data");
			Run("click 74 649", "wait 0.5", "tile 3 3", "wheel up", "click", "wait 1");
			var view = Pan(20, 30);
			Run("press Interface/Optionﾎﾞﾀﾝ", "wait 1", "press " + Opt + "Button_Save", "wait 2",
				"press SaveLoadButton_10/TextureButton", "wait 0.5", "rclick", "wait 3");
			// Panning elsewhere after saving makes the later camera check prove that loading
			// restored the saved view.
			Assert.NotEqual(view, Pan(5, 5));
			Run("press Interface/Optionﾎﾞﾀﾝ", "wait 1", "press " + Opt + "Button_Title", "wait 1");

			// A right click on the load screen opened from the title returns to Title.
			Run("press Button_続きから", "wait 3", "rclick", "wait 2");
			Assert.Equal("Title", Scene.Name);
			Run("press Button_続きから", "wait 3", "press SaveLoadButton_11/TextureButton", "wait 2");
			Assert.Equal("SaveLoad", Scene.Name); // an empty slot does nothing
			Assert.Equal("自勢力: ﾌﾞﾗｰﾒﾝ", Node<Label>("SaveLoadButton_10/Label_自勢力名").Text);

			Run("press SaveLoadButton_10/TextureButton", "wait 3");
			Assert.Equal("Main_SLG", Scene.Name);
			var cam = Node<Camera3D>("Camera");
			Assert.Equal(view, new Vector2(cam.Position.X, cam.Position.Z));
			var set = GG_Data.勢力L[0].ﾕﾆｯﾄL[0].ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ;
			Assert.Equal(GG_Data.MainSlg_Ref.ﾕﾆｯﾄｾｯﾄ座標取得(3, 3), set.Position);
			Assert.Equal(UnitSet.DIRECTION.LEFT, set.方向);
			Assert.False(GG_Data.勢力L[0].ﾕﾆｯﾄL[0].Is未行動B);
			Assert.True(Node<TextureButton>("Interface/内政ﾎﾞﾀﾝ").Disabled);
			// Loading leaves exactly one unit model in the scene.
			Assert.Single(Scene.Children.OfType<UnitSet>());
			NoException();
		}
		finally
		{
			File.Delete("save/10.data");
		}
	}

	[Fact]
	public void Taking_the_150th_tile_clears_the_game_and_the_ending_returns_to_title()
	{
		NewGame("条件_150拠点ﾎﾞﾀﾝ");
		var map = GG_Data.支配勢力情報LLI;
		// From column 15 on, non-blank tiles of other factions go to faction 0 until it holds 149,
		// starting from its 42. Tile 3 8 lies in an earlier column and is not faction 0's.
		for (int x = 15, held = 42; x < map.Count && held < 149; x++)
		{
			for (int z = 0; z < map[x].Count && held < 149; z++)
			{
				if (map[x][z] != 48 && map[x][z] != 0)
				{
					map[x][z] = 0;
					held++;
				}
			}
		}
		GG_Data.MainSlg_Ref.ﾕﾆｯﾄｾｯﾄ(0, GG_Data.勢力L[0].ﾕﾆｯﾄL[0], 3, 7, false);
		// Moving from 3 7 onto 3 8 takes the 150th tile, which meets the clear condition.
		Run("tile 3 7", "click", "wait 0.2", "tile 3 8", "click", "wait 1");
		Assert.True(Saw("sound GameClear"));
		Assert.True(Node<Sprite2D>("MessageWindow/GameClear").Visible);
		Run("click", "wait 2");
		Assert.Equal("Ending", Scene.Name);

		var text = Node<RichTextLabel>("Text1");
		Run("wait 2.5");
		Assert.StartsWith("★効果音提供", text.Text);
		Run("wait 2");
		// Without a click the ending stays on its first page.
		Assert.StartsWith("★効果音提供", text.Text); // no click, no next page
		foreach (var next in new[] { "★音楽提供", "★ゲーム企画・製作", "Thank you for playing!!!" })
		{
			Run("click", "wait 2.5");
			Assert.StartsWith(next, text.Text);
		}
		// A click after the last page returns to Title.
		Run("click", "wait 3");
		Assert.Equal("Title", Scene.Name);
		NoException();
	}
}
