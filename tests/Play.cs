using System.Collections.Generic;
using System.IO;
using System.Linq;
using Godot;
using GodotHost;
using Xunit;

// The game keeps its state in statics and its entry point runs once a process: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game through the start, as a player types commands, and keeps the output.</summary>
public static class Play
{
	public static readonly List<string> Out = new();

	/// <summary>A fresh start from the repository root: entry point, autoloads, Logo.</summary>
	public static void Begin(ModeCtrl.NEXT_MODE startMode = ModeCtrl.NEXT_MODE.LOGO)
	{
		var dir = new DirectoryInfo(System.AppContext.BaseDirectory);
		while (!Directory.Exists(Path.Combine(dir.FullName, "GameData")))
		{
			dir = dir.Parent;
		}
		Directory.SetCurrentDirectory(dir.FullName);
		Out.Clear();
		StandIn.Output = Out.Add;
		Assert.True(Start.Boot());
		ModeCtrl.StartMode = startMode;
		ModeCtrl.NextMode = ModeCtrl.NEXT_MODE.LOGO;
		// As in a new process: no waiting unit held.
		GG_Data.選択中の待機ﾕﾆｯﾄ_勢力ﾃﾞｰﾀ番号 = -1;
		GG_Data.選択中の待機ﾕﾆｯﾄ_WaitUnit番号 = -1;
		Start.Open();
	}

	/// <summary>A new game in scenario 1 on faction 0 (tile 3 3), from a fresh start or from Title.</summary>
	public static void NewGame(bool begin = true)
	{
		if (begin)
		{
			Begin();
		}
		Run("wait 3", "press Button_初めから", "wait 5", "click", "wait 2", "click", "wait 2", "click", "wait 4",
			"press FirstSelectInterface/MainWindow/ﾏｯﾌﾟから選択ﾎﾞﾀﾝ", "wait 2", "tile 3 3", "click", "wait 2",
			"press FirstSelectInterface/MainWindow/ゲーム開始Button", "wait 2");
		Assert.Equal(0, GG_Data.ﾌﾟﾚｲﾔｰ勢力I);
	}

	public static void Run(params string[] commands)
	{
		foreach (var command in commands)
		{
			Start.Run(command);
		}
	}

	public static Node Scene => SceneTree.Instance.CurrentScene;
	public static T Node<T>(string path) where T : class => (T)(object)Scene.GetNode(path);
	public static bool Saw(string text) => Out.Any(l => l.Contains(text));
	public static IEnumerable<string> Errors => Out.Where(l => l.Contains("ERROR"));
}
