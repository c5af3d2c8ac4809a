// Stand-in for the Godot engine: the start. It calls the game's entry point, adds the autoloads,
// opens Logo and runs the frames, driven by typed commands (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Godot;
using Godot.NativeInterop;

namespace GodotHost
{
	public static class Start
	{
		const double Delta = 1.0 / 60.0;
		static bool? _booted;

		/// <summary>Calls GodotPlugins.Game.Main through its function pointer, once per process.</summary>
		public static unsafe bool Boot()
		{
			if (_booted == null)
			{
				var main = typeof(Logo).Assembly.GetType("GodotPlugins.Game.Main")
					.GetMethod("InitializeFromGameProject", BindingFlags.NonPublic | BindingFlags.Static);
				// All three handles and the callback size are zero here, where the engine passes
				// its own library handle and callback tables.
				var init = (delegate* unmanaged<IntPtr, IntPtr, IntPtr, int, godot_bool>)main.MethodHandle.GetFunctionPointer();
				_booted = init(IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, 0) == godot_bool.True;
				Scenes.Register();
			}
			return _booted.Value;
		}

		/// <summary>A fresh tree with the autoloads GlobalNode and Sound, then the Logo scene.</summary>
		public static void Open()
		{
			StandIn.Time = 0;
			StandIn.MousePosition = Vector2.Zero;
			Sound.Instance?.Stop();
			var sound = Sound.Instance ?? new Sound { Name = "Sound" };
			sound.Parent?.RemoveChild(sound);
			SceneTree.Create(new GlobalNode { Name = "GlobalNode" }, sound);
			SceneTree.Instance.OpenScene(GD.Load<PackedScene>("res://Scene/Logo.tscn"));
		}

		static Node Scene => SceneTree.Instance.CurrentScene;
		static bool Quit => SceneTree.Instance.ExitCode != null;

		/// <summary>
		/// Each frame advances a fixed 1/60 s, where the engine's delta follows real elapsed time.
		/// The just-pressed and just-released sets are emptied after every frame, so an input
		/// counts for one frame only.
		/// </summary>
		public static void Frames(int count)
		{
			for (int i = 0; i < count && !Quit; i++)
			{
				SceneTree.Instance.Frame(Delta);
				StandIn.JustPressed.Clear();
				StandIn.JustReleased.Clear();
			}
		}

		/// <summary>One frame with these actions just pressed.</summary>
		static void Tap(params string[] actions)
		{
			StandIn.JustPressed.UnionWith(actions);
			Frames(1);
		}

		static void Click(string action, MouseButton button, string[] args)
		{
			if (args.Length >= 3)
			{
				StandIn.MousePosition = new Vector2(float.Parse(args[1], CultureInfo.InvariantCulture), float.Parse(args[2], CultureInfo.InvariantCulture));
				Frames(1);
			}
			StandIn.HeldButtons.Add(button);
			Tap(action);
			StandIn.HeldButtons.Remove(button);
			StandIn.JustReleased.Add(action);
			Frames(1);
		}

		static Node Find(string path)
		{
			Node cur = Scene;
			foreach (var step in path.Split('/'))
			{
				cur = cur?.Child(step);
			}
			return cur;
		}

		static string PathOf(Node node) => node == Scene ? "." : node.Parent == Scene ? node.Name : PathOf(node.Parent) + "/" + node.Name;

		/// <summary>
		/// A click on the button: a frame with the pointer on it, a frame with the button down, and
		/// Pressed on the release (a button's default action mode), then that frame.
		/// </summary>
		static void Press(string path)
		{
			Frames(2);
			if (Find(path) is not BaseButton button)
			{
				StandIn.Output("press: no button " + path);
			}
			else if (!button.IsVisibleInTree() || button.Disabled)
			{
				StandIn.Output($"press: {path} is {(button.Disabled ? "disabled" : "hidden")}");
			}
			else
			{
				// Pressed is raised on the found button directly, with no hit test. A control
				// lying over the button does not stop the press here, as it would under a real
				// pointer in Godot.
				button.EmitPressed();
				Frames(1);
			}
		}

		static void Tile(int x, int z)
		{
			var map = GG_Data.MainSlg_Ref;
			if (map == null || map != Scene)
			{
				StandIn.Output("tile: no map");
				return;
			}
			StandIn.MousePosition = map.ｽｸﾘｰﾝ座標取得_From3D座標(map.ﾕﾆｯﾄｾｯﾄ座標取得(x, z));
			Frames(1);
		}

		/// <summary>The current scene's visible texts, sprite frames and buttons.</summary>
		static void Show()
		{
			var visible = Scene.Subtree().Where(n => n is not CanvasItem c || c.IsVisibleInTree()).ToList();
			foreach (var node in visible)
			{
				string text = node switch { Label l => l.Text, RichTextLabel r => r.Text, _ => "" };
				if (text != "")
				{
					StandIn.Output($"  text {PathOf(node)}: {text.Replace("\n", " / ")}");
				}
				if (node is BaseButton b)
				{
					StandIn.Output($"  button {PathOf(node)}{(b.Disabled ? " (disabled)" : "")}");
				}
			}
			foreach (var group in visible.OfType<Sprite2D>().GroupBy(s => s.Parent))
			{
				var frames = group.OrderBy(s => s.Position.X).ThenByDescending(s => group.Key.Children.ToList().IndexOf(s));
				StandIn.Output($"  frames {PathOf(group.Key)}: {string.Join(" ", frames.Select(s => s.Frame))}");
			}
		}

		/// <summary>Runs one typed command.</summary>
		public static void Run(string line)
		{
			try
			{
				Command(line);
			}
			catch (Exception e) when (e is FormatException or IndexOutOfRangeException or OverflowException)
			{
				StandIn.Output("bad command: " + line);
			}
		}

		static void Command(string line)
		{
			var args = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (args.Length == 0 || args[0].StartsWith('#')) return;
			switch (args[0])
			{
				case "wait":
					Frames((int)Math.Round(double.Parse(args[1], CultureInfo.InvariantCulture) / Delta));
					break;
				case "mouse":
					StandIn.MousePosition = new Vector2(float.Parse(args[1], CultureInfo.InvariantCulture), float.Parse(args[2], CultureInfo.InvariantCulture));
					break;
				case "click":
					Click("mouse_left", MouseButton.Left, args);
					break;
				case "rclick":
					Click("mouse_right", MouseButton.Right, args);
					break;
				case "wheel":
					Tap(args[1] == "up" ? "MOUSE_WHEEL_UP" : "MOUSE_WHEEL_DOWN");
					break;
				case "key":
					Tap(args[1]);
					break;
				case "press":
					Press(line.Substring(line.IndexOf("press") + 5).Trim());
					break;
				case "tile":
					Tile(int.Parse(args[1]), int.Parse(args[2]));
					break;
				case "show":
					StandIn.Output($"[{StandIn.Time,8:F2}s] show {Scene.Name}");
					Show();
					break;
				default:
					StandIn.Output("unknown command: " + line);
					break;
			}
		}

		public static int Main(string[] args)
		{
			int a = 0;
			if (args.Length >= 2 && args[0] == "--start")
			{
				// ModeCtrl.StartMode, the game's setting for the scene it opens first.
				ModeCtrl.StartMode = Enum.Parse<ModeCtrl.NEXT_MODE>(args[1]);
				a = 2;
			}
			TextReader input = args.Length > a ? File.OpenText(args[a]) : Console.In;
			if (!Boot())
			{
				StandIn.Error("the game's entry point returned false");
				return 1;
			}
			Open();
			string line;
			while (!Quit && (line = input.ReadLine()) != null)
			{
				Run(line);
			}
			return SceneTree.Instance.ExitCode ?? 0;
		}
	}
}
