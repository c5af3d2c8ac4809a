// Stand-in for the Godot engine: the scene table. Scene files (.tscn) are not written; each path the
// game loads gets its root script class and only what the code reads and GetNode cannot make:
// [Export] values, the nodes fetched untyped, and the layout and start values the code reads.
using System;
using Godot;

namespace GodotHost
{
	public static class Scenes
	{
		static T Make<T>(T node, string name, params Node[] children) where T : Node
		{
			node.Name = name;
			foreach (var child in children)
			{
				node.AddChild(child);
			}
			return node;
		}

		static UnitSet UnitScene(string name, string kind, string model)
		{
			return Make(new UnitSet { ﾕﾆｯﾄ種類S = kind }, name, Make(new 歩兵 { ﾕﾆｯﾄﾀｲﾌﾟS = model }, kind));
		}

		static Node SaveLoadScene()
		{
			var root = Make(new SaveLoad(), "SaveLoad", new Sprite2D { Name = "NowLoadingTex", Visible = false });
			for (int i = 0; i < 12; i++)
			{
				root.AddChild(Make(new SaveLoadButton { ﾃﾞｰﾀ番号I = i }, "SaveLoadButton_" + i,
					new TextureButton { Name = "TextureButton" },
					new Label { Name = "Label_ｾｰﾌﾞ日時" },
					new Label { Name = "Label_自勢力名" },
					new Label { Name = "Label_難易度" },
					new Label { Name = "Label_ｸﾘｱ条件" }));
			}
			return root;
		}

		static Node MainScene()
		{
			var hud = new Interface { Name = "Interface" };
			for (int i = 0; i < 10; i++)
			{
				// 88 px squares in the HUD band (y 584 to 715).
				hud.AddChild(new WaitUnit { Name = "WaitUnit" + i, Position = new Vector2(30 + 92 * i, 605) });
			}
			// Every map tile shows above the HUD band: 15 px a world unit, the map from y 20 to 566.
			return Make(new MainSlg(), "Main_SLG",
				new Camera3D { Name = "Camera", Position = new Vector3(-1.12f, 20f, 4.85f), Size = 48f },
				Make(new FirstSelectInterface(), "FirstSelectInterface",
					Make(new Control(), "MainWindow", new Sprite2D { Name = "勢力名Tex", Frame = 47 })),
				hud,
				Make(new OptionWindow { Visible = false }, "OptionWindow", Make(new Control(), "Window", new Sprite2D { Name = "BackTex" })),
				new MessageWindow { Name = "MessageWindow", Visible = false });
		}

		public static void Register()
		{
			PackedScene.Register("res://Scene/Logo.tscn", () => new Logo { Name = "Logo" });
			PackedScene.Register("res://Scene/Title.tscn", () => new Title { Name = "Title" });
			PackedScene.Register("res://Scene/Opening.tscn", () => Make(new Opening(), "Opening",
				Make(new Node2D(), "Path2D", new PathFollow2D { Name = "PathFollow2D" }),
				new Sprite2D { Name = "NowLoadingTex", Visible = false }));
			PackedScene.Register("res://Scene/SaveLoad.tscn", SaveLoadScene);
			PackedScene.Register("res://Scene/Main_SLG.tscn", MainScene);
			PackedScene.Register("res://Scene/Ending.tscn", () => new Ending { Name = "Ending" });
			PackedScene.Register("res://Scene/SLG関連/Tile.tscn", () => new Tile { Name = "Tile" });
			PackedScene.Register("res://Scene/SLG関連/Unit_Set_歩兵.tscn", () => UnitScene("Unit_Set_歩兵", "歩兵", "歩兵"));
			PackedScene.Register("res://Scene/SLG関連/Unit_Set_弓使い2.tscn", () => UnitScene("Unit_Set_弓使い2", "弓使い", "弓使い2"));
			PackedScene.Register("res://Scene/SLG関連/Unit_Set_弓使い.tscn", () => UnitScene("Unit_Set_弓使い", "弓使い", "弓使い"));
			PackedScene.Register("res://Scene/SLG関連/Unit_Set_魔術師.tscn", () => UnitScene("Unit_Set_魔術師", "魔術師", "魔術師"));
			PackedScene.Register("res://Scene/3D Object/EffectController.tscn", () => new EffectController { Name = "EffectController" });
			PackedScene.Register("res://Scene/3D Object/歩兵_Slash2.tscn", () => new 歩兵Slash2 { Name = "歩兵_Slash2" });
		}
	}
}
