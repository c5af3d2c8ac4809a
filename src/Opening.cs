/*
 * Runs the opening scene. It fades in from a white overlay, then shows pages of text read from a
 * file. Each page fades in, waits for a left click, then fades out. When the lines run out it
 * fades back to white, shows a loading sprite and switches to the main scene. A map scrolls along
 * a path the whole time.
 */
using Godot;
using System.Collections.Generic;

public partial class Opening : Node2D
{
	public enum STATUS
	{
		FADE_IN,        //フェードイン
		NORMAL,         //通常
		TEXT_FADEIN,    //テキストフェードイン
		TEXT_FADEOUT,   //テキストフェードアウト
		FADE_OUT        //フェードアウト
	}

	private STATUS CurStatus;
	/// <summary>
	/// A value of 1 means the white overlay is opaque. FADE_IN lowers it to 0, and FADE_OUT raises
	/// it back to 1.
	/// </summary>
	private float ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF = 1.0f;
	

	private float ﾃｷｽﾄｱﾙﾌｧ値F;
	private int ﾃｷｽﾄﾌｪｰﾄﾞｱｳﾄ状態I = -2;
	/// <summary>
	/// Starting at -1 lets the first increment in ﾃｷｽﾄｾｯﾄ read index 0.
	/// </summary>
	private int 表示中ﾃｷｽﾄﾘｽﾄ番号I = -1;
	private List<string> ﾃｷｽﾄLS;

	private Sprite2D MapTex, WhiteTex;
	private PathFollow2D MapFollowRoot;
	private RichTextLabel TextNode;
	private Sprite2D NowLoadingTex;

	public override void _Ready()
	{
		ModeCtrl.初期化();
		ModeCtrl.ﾓｰﾄﾞ移行後処理();
		MapTex = GetNode<Sprite2D>("Path2D/PathFollow2D/MapTex");
		WhiteTex = GetNode<Sprite2D>("WhiteTex");
		MapFollowRoot = GetNode<PathFollow2D>("Path2D/PathFollow2D");
		TextNode = GetNode<RichTextLabel>("Text");
		NowLoadingTex = GetNode<Sprite2D>("NowLoadingTex");

		DdFunc.DdSR sr = new DdFunc.DdSR("Text/オープニングテキスト.txt");
		ﾃｷｽﾄLS = sr.GetStringList();

		// The first page is set while the text alpha is still 0, so it only appears once FADE_IN
		// hands over to TEXT_FADEIN.
		ﾃｷｽﾄｾｯﾄ();
		base._Ready();
	}

	public override void _Process(double delta)
	{
		base._Process(delta);

		switch(CurStatus)
		{
			case STATUS.FADE_IN:
				// At a speed factor of 1 each fade takes one second.
				ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF -= (float)delta * ModeCtrl.ﾃﾞﾊﾞｯｸﾞｽﾋﾟｰﾄﾞF;
				if (ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF < 0)
				{
					ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF = 0;
					CurStatus = STATUS.TEXT_FADEIN;
				}
				WhiteTex.Modulate = new Color(1, 1, 1, ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF);
				break;
			case STATUS.FADE_OUT:
				ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF += (float)delta * ModeCtrl.ﾃﾞﾊﾞｯｸﾞｽﾋﾟｰﾄﾞF;
				if (ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF >= 1.0f)
				{
					ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF = 1.0f;
					ModeCtrl.NextMode = ModeCtrl.NEXT_MODE.MAIN;
					// The first frame at full white only shows the loading sprite. The scene
					// change waits for a later frame, so the sprite is shown before the switch.
					if (NowLoadingTex.Visible == false)
					{
						NowLoadingTex.Visible = true;
					}
					else
					{
						GetTree().ChangeSceneToPacked(ModeCtrl.Main_SLGScene);
					}
				}
				WhiteTex.Modulate=new Color(1, 1, 1, ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF);
				break;
			case STATUS.TEXT_FADEIN:
				ﾃｷｽﾄｱﾙﾌｧ値F += (float)delta * ModeCtrl.ﾃﾞﾊﾞｯｸﾞｽﾋﾟｰﾄﾞF;
				if (ﾃｷｽﾄｱﾙﾌｧ値F >= 1.0f)
				{
					ﾃｷｽﾄｱﾙﾌｧ値F = 1;
					CurStatus = STATUS.NORMAL;
				}
				// The alpha is applied through a theme colour override, keeping the label's RGB.
				var tempColor = TextNode.GetThemeColor("default_color");
				tempColor.A = ﾃｷｽﾄｱﾙﾌｧ値F;
				TextNode.AddThemeColorOverride("default_color", tempColor);
				break;
			case STATUS.TEXT_FADEOUT:
				ﾃｷｽﾄｱﾙﾌｧ値F -= (float)delta * ModeCtrl.ﾃﾞﾊﾞｯｸﾞｽﾋﾟｰﾄﾞF;
				if (ﾃｷｽﾄｱﾙﾌｧ値F <= 0)
				{
					ﾃｷｽﾄｱﾙﾌｧ値F = 0;
					// A true result means the lines are used up, so the scene fades to white
					// instead of showing another page.
					if (ﾃｷｽﾄｾｯﾄ() == true)
					{
						CurStatus = STATUS.FADE_OUT;
					}
					else
					{
						CurStatus = STATUS.TEXT_FADEIN;
					}
				}
				var tempColor2 = TextNode.GetThemeColor("default_color");
				tempColor2.A = ﾃｷｽﾄｱﾙﾌｧ値F;
				TextNode.AddThemeColorOverride("default_color", tempColor2);
				break;
		}

		// The map moves at 1/32 of the path per second, whatever the state and the speed factor.
		MapFollowRoot.ProgressRatio += (float)(delta / 32.0f);

		// A click counts only when the overlay is clear and the text is fully opaque. Clicks
		// during fades are ignored.
		if (ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF != 0)
		{
			return;
		}

		if (ﾃｷｽﾄｱﾙﾌｧ値F != 1.0f)
		{
			return;
		}

		if (DdInput.Isﾏｳｽ左ﾎﾞﾀﾝ_On == false)
		{
			return;
		}

		CurStatus = STATUS.TEXT_FADEOUT;
	}

	/// <summary>
	/// Builds one page from the next lines. An empty line adds three newlines, and "@" ends the
	/// page: "A", "", "B", "@" gives "A\n\n\nB". It returns true at the end of the list, and a page
	/// cut short there is never shown.
	/// </summary>
	public bool ﾃｷｽﾄｾｯﾄ()
	{
		string temp表示文字 = "";
		while (true)
		{
			表示中ﾃｷｽﾄﾘｽﾄ番号I++;
			if (表示中ﾃｷｽﾄﾘｽﾄ番号I >= ﾃｷｽﾄLS.Count)
			{
				return true;
			}
			string temp1行文字 = ﾃｷｽﾄLS[表示中ﾃｷｽﾄﾘｽﾄ番号I];
			if (temp1行文字 == "")
			{
				temp表示文字 += "\n\n\n";
			}
			else if (temp1行文字 == "@")
			{
				break;
			}
			else
			{
				temp表示文字 += temp1行文字;
			}
		}
		TextNode.Text = temp表示文字;
		return false;
	}
}
