/*
 * Runs the ending credits as a state machine driven by _Process. _Ready covers the screen with an
 * opaque white sprite, hides both text labels, starts the ending music and builds the list of
 * credit pages. The white cover then fades out, each page fades in on both labels, waits for a
 * left click, fades out and is replaced by the next. After the last page the cover fades back in
 * and the scene changes to the title scene.
 */
using Godot;
using System;
using System.Collections.Generic; //List型データ宣言に必要

public partial class Ending : Node2D
{
	public enum STATUS {
		FADE_IN = 0,
		NORMAL,
		FADE_OUT,
		NO,
	}

	/// <summary>
	/// Never assigned in _Ready, so it starts at its default FADE_IN (value 0).
	/// </summary>
	STATUS CurStatus;

	/// <summary>
	/// NO matches no case of the inner switch, so the text stays idle until the cover has cleared.
	/// </summary>
	STATUS TextStatus = STATUS.NO;

	float ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF = 1;
	float ﾃｷｽﾄｱﾙﾌｧ値F;

	List<string> ﾃｷｽﾄLS;
	int 表示中ﾃｷｽﾄ番号I;

	Sprite2D WhiteTex;
	RichTextLabel Textﾉｰﾄﾞ1;
	RichTextLabel Textﾉｰﾄﾞ2;

	public override void _Ready()
	{
		ModeCtrl.ﾓｰﾄﾞ移行後処理();

		WhiteTex = GetNode<Sprite2D>("WhiteTex");
		Textﾉｰﾄﾞ1 = GetNode<RichTextLabel>("Text1");
		Textﾉｰﾄﾞ2 = GetNode<RichTextLabel>("Text2");

		WhiteTex.Visible = true;
		WhiteTex.Modulate = new Color(1,1,1,1);

		Textﾉｰﾄﾞ1.Modulate = new Color(1, 1, 1, 0);
		Textﾉｰﾄﾞ2.Modulate = new Color(1, 1, 1, 0);

		Sound.Instance.MusicPlay(Sound.MUSIC_TYPE.ENDING);

		//表示テキスト
		ﾃｷｽﾄLS = new List<string>();
		ﾃｷｽﾄLS.Add("★効果音提供\n\n魔王魂　様\n\nhttps://maou.audio/" +
			"\n\n効果音ラボ　様\n\nhttps://soundeffect-lab.info/");

		ﾃｷｽﾄLS.Add("★音楽提供\n\nサンプル作曲者(from Sample Sound Works)　様" +
			"\n\nhttp://music.example/");

		ﾃｷｽﾄLS.Add("★ゲーム企画・製作\n\nSample Author\n\nhttp://studio.example/");

		ﾃｷｽﾄLS.Add("Thank you for playing!!!\n\nExample Studio 2025");
	}



	public override void _Process(double delta)
	{
		switch (CurStatus) {
			case STATUS.FADE_IN:
				// Alpha drops by delta each frame, so the cover clears in about one second.
				ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF = ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF - (float)delta;
				if (ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF < 0) {
					ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF = 0;

					CurStatus = STATUS.NORMAL;
					TextStatus = STATUS.FADE_IN;
					Textﾉｰﾄﾞ1.Text = ﾃｷｽﾄLS[0];
					Textﾉｰﾄﾞ2.Text = ﾃｷｽﾄLS[0];
				}

				WhiteTex.Modulate = new Color(1, 1, 1, ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF);
				break;

			case STATUS.NORMAL:
				switch (TextStatus) {
					case STATUS.FADE_IN:
						ﾃｷｽﾄｱﾙﾌｧ値F = ﾃｷｽﾄｱﾙﾌｧ値F + (float)delta;
						if (ﾃｷｽﾄｱﾙﾌｧ値F >= 1) {
							ﾃｷｽﾄｱﾙﾌｧ値F = 1;
							TextStatus = STATUS.NORMAL;
						}

						Textﾉｰﾄﾞ1.Modulate = new Color(1, 1, 1, ﾃｷｽﾄｱﾙﾌｧ値F);
						Textﾉｰﾄﾞ2.Modulate = new Color(1, 1, 1, ﾃｷｽﾄｱﾙﾌｧ値F);

						break;

					case STATUS.NORMAL:
						// Stays on the current page until DdInput reports the left button on.
						if (DdInput.Isﾏｳｽ左ﾎﾞﾀﾝ_On) {
							TextStatus = STATUS.FADE_OUT;
						}

						break;

					case STATUS.FADE_OUT:
						ﾃｷｽﾄｱﾙﾌｧ値F = ﾃｷｽﾄｱﾙﾌｧ値F - (float)delta;
						if (ﾃｷｽﾄｱﾙﾌｧ値F <= 0) {
							ﾃｷｽﾄｱﾙﾌｧ値F = 0;
							表示中ﾃｷｽﾄ番号I = 表示中ﾃｷｽﾄ番号I + 1;

							// With four pages, fading out page 3 raises the index to 4, equal to
							// the count, so the cover fades back in instead.
							if (表示中ﾃｷｽﾄ番号I < ﾃｷｽﾄLS.Count) {
								Textﾉｰﾄﾞ1.Text = ﾃｷｽﾄLS[表示中ﾃｷｽﾄ番号I];
								Textﾉｰﾄﾞ2.Text = ﾃｷｽﾄLS[表示中ﾃｷｽﾄ番号I];
								TextStatus = STATUS.FADE_IN;
							} else {
								CurStatus = STATUS.FADE_OUT;
							}

						}

						Textﾉｰﾄﾞ1.Modulate = new Color(1, 1, 1, ﾃｷｽﾄｱﾙﾌｧ値F);
						Textﾉｰﾄﾞ2.Modulate = new Color(1, 1, 1, ﾃｷｽﾄｱﾙﾌｧ値F);

						break;
				}
				break;

			case STATUS.FADE_OUT:
				ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF = ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF + (float)delta;
				if (ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF > 1) {
					// The next mode is set to LOGO before the title scene is loaded.
					ModeCtrl.NextMode = ModeCtrl.NEXT_MODE.LOGO;
					GetTree().ChangeSceneToPacked(ModeCtrl.TitleScene);
				}

				WhiteTex.Modulate = new Color(1, 1, 1, ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF);
				break;
		}

	}
}
