// Stand-in for the Godot engine: the scene tree and its frame loop, scenes, input, and the engine's
// global functions, as the game calls them. Written from the game's calls; see README.md.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Godot
{
	public class MainLoop : GodotObject { }

	public class SceneTree : MainLoop
	{
		public static SceneTree Instance { get; private set; }
		public Viewport Root { get; } = new Viewport { Name = "root", IsInTree = true, IsReady = true };
		public Node CurrentScene { get; private set; }
		internal int? ExitCode { get; private set; }

		private readonly List<Node> _freeQueue = new();
		private PackedScene _nextScene;

		/// <summary>A fresh tree: the autoloads in order, then nothing until a scene is opened.</summary>
		internal static SceneTree Create(params Node[] autoloads)
		{
			Instance = new SceneTree();
			foreach (var node in autoloads)
			{
				Instance.Root.AddChild(node);
			}
			return Instance;
		}

		public Error ChangeSceneToPacked(PackedScene packedScene)
		{
			if (packedScene == null)
			{
				StandIn.Error("ChangeSceneToPacked: the scene is null");
				return Error.InvalidParameter;
			}
			_nextScene = packedScene;
			return Error.Ok;
		}

		public void Quit(int exitCode = 0)
		{
			ExitCode ??= exitCode;
		}

		internal void QueueFree(Node node)
		{
			if (!_freeQueue.Contains(node)) _freeQueue.Add(node);
		}

		/// <summary>Opens a scene at once, in place of the current one.</summary>
		internal void OpenScene(PackedScene scene)
		{
			if (CurrentScene != null)
			{
				CurrentScene.Free();
			}
			CurrentScene = scene.Instantiate();
			StandIn.Event("scene " + CurrentScene.Name);
			Root.AddChild(CurrentScene);
		}

		/// <summary>One frame: every node processes in tree order, then frees and the scene change.</summary>
		internal void Frame(double delta)
		{
			StandIn.Time += delta;
			foreach (var node in Root.Subtree())
			{
				if (!node.IsInTree || node.IsFreed) continue;
				StandIn.Guard(node.GetType().Name + "._Process", () =>
				{
					node.EngineProcess(delta);
					node._Process(delta);
				});
			}
			foreach (var node in _freeQueue.ToList())
			{
				if (!node.IsFreed) node.Free();
			}
			_freeQueue.Clear();
			if (_nextScene != null)
			{
				var scene = _nextScene;
				_nextScene = null;
				OpenScene(scene);
			}
			if (ExitCode != null)
			{
				StandIn.Event("quit " + ExitCode);
			}
		}
	}

	public class PackedScene : Resource
	{
		private static readonly Dictionary<string, PackedScene> Registry = new();
		private readonly Func<Node> _build;
		internal string Path { get; }

		internal PackedScene(string path, Func<Node> build)
		{
			Path = path;
			_build = build;
		}

		/// <summary>Makes a scene loadable under its res:// path, as the project's scene files are.</summary>
		internal static void Register(string path, Func<Node> build) => Registry[path] = new PackedScene(path, build);

		internal static PackedScene Find(string path) => Registry.TryGetValue(path, out var s) ? s : null;

		public Node Instantiate(GenEditState editState = GenEditState.Disabled) => _build();

		public enum GenEditState { Disabled = 0 }
	}

	public static class GD
	{
		public static T Load<T>(string path) where T : class
		{
			var scene = PackedScene.Find(path);
			if (scene == null)
			{
				StandIn.Error($"Resource file not found: {path}");
				return null;
			}
			return scene as T;
		}

		public static void PrintErr(string what) => StandIn.Error(what);
	}

	public static class OS
	{
		public static void Alert(string text, string title = "Alert!") => StandIn.Event($"alert {title}: {text}");
	}

	public static class DisplayServer
	{
		public static Vector2I WindowGetSize(int windowId = 0) => new Vector2I(1280, 720);
	}

	public static class Input
	{
		public static bool IsActionJustPressed(StringName action, bool exactMatch = false) => StandIn.JustPressed.Contains(action.ToString());
		public static bool IsActionJustReleased(StringName action, bool exactMatch = false) => StandIn.JustReleased.Contains(action.ToString());
		public static bool IsMouseButtonPressed(MouseButton button) => StandIn.HeldButtons.Contains(button);
	}

	/// <summary>
	/// What the start sets and reads around the engine: this frame's input, the game time, and the
	/// event lines (scene changes, sounds, alerts, errors, quit) with the game time.
	/// </summary>
	internal static class StandIn
	{
		public static double Time;
		public static Vector2 MousePosition;
		public static readonly HashSet<string> JustPressed = new();
		public static readonly HashSet<string> JustReleased = new();
		public static readonly HashSet<MouseButton> HeldButtons = new();
		public static Action<string> Output = Console.WriteLine;

		public static void Event(string text) => Output($"[{Time,8:F2}s] {text}");
		public static void Error(string text) => Event("ERROR " + text);

		/// <summary>An exception out of game code is printed and the game goes on, as in the engine.</summary>
		public static void Guard(string where, Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				if (e is System.Reflection.TargetInvocationException { InnerException: not null } t) e = t.InnerException;
				Error($"{where}: {e.GetType().Name}: {e.Message}{Environment.NewLine}{e.StackTrace}");
			}
		}
	}
}
