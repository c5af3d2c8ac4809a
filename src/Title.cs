/*
 * Runs the title screen as a small state machine. A white overlay fades out while the logo fades
 * in; then the screen waits for one of three buttons. The chosen label blinks, the overlay fades
 * back to opaque, and the scene changes or the game quits according to ModeCtrl.NextMode. The
 * button handlers act only in NORMAL, and they set the blink target and next mode that _Process
 * later reads.
 */
using Godot;

public partial class Title : Node2D
{
	public enum STATUS {
		FADE_IN,
		NORMAL,
		BUTTON_BLINK,
		FADE_OUT,
	}

	[Export] public PackedScene SaveLoad { get; set; }

	/// <summary>
	/// Left at its default, which is FADE_IN as the enum's first value, so the intro fade starts
	/// with no explicit setup.
	/// </summary>
	STATUS CurStatus;
	float ﾀｲﾄﾙﾛｺﾞｱﾙﾌｧF;
	/// <summary>
	/// Starts at 1 so the overlay begins fully opaque; FADE_OUT raises this same field back toward
	/// 1.
	/// </summary>
	float ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF = 1.0f;
	int ﾎﾞﾀﾝ点滅回数I; // 2の倍数で非表示表示
	float ﾎﾞﾀﾝ点滅ﾀｲﾏｰF;

	Sprite2D BackTex; 
	Sprite2D WhiteTex;
	Sprite2D ﾀｲﾄﾙﾛｺﾞTex;
	Sprite2D 初めから文字Tex;
	Sprite2D 続きから文字Tex;
	Sprite2D 終了文字Tex;
	TextureButton 初めからButton;
	TextureButton 続きからButton;
	TextureButton 終了Button;
	Sprite2D 点滅対象Tex;

	public override void _Ready() {
		ModeCtrl.ﾓｰﾄﾞ移行後処理();
		BackTex = GetNode<Sprite2D>("BackTex");
		WhiteTex = GetNode<Sprite2D>("WhiteTex");
		ﾀｲﾄﾙﾛｺﾞTex = GetNode<Sprite2D>("ﾀｲﾄﾙﾛｺﾞTex");
		初めから文字Tex = GetNode<Sprite2D>("Tex_初めから");
		続きから文字Tex = GetNode<Sprite2D>("Tex_続きから");
		終了文字Tex = GetNode<Sprite2D>("Tex_終了");
		初めからButton = GetNode<TextureButton>("Button_初めから");
		続きからButton = GetNode<TextureButton>("Button_続きから");
		終了Button = GetNode<TextureButton>("Button_終了");
		初めからButton.Pressed += ButtonFunc_初めから;
		続きからButton.Pressed += ButtonFunc_続きから;
		終了Button.Pressed += ButtonFunc_終了;
		Sound.Instance.MusicPlay(Sound.MUSIC_TYPE.TITLE);
		base._Ready();
	}

	int count;
	public override void _Process(double delta) {
		switch(CurStatus) {
			case STATUS.FADE_IN:
				// At a speed factor of 1 the overlay drops 3 per second and clears in about a
				// third of a second, while the logo alpha rises from 0 at the same rate.
				ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF -= (float)delta * 3 * ModeCtrl.ﾃﾞﾊﾞｯｸﾞｽﾋﾟｰﾄﾞF;
				ﾀｲﾄﾙﾛｺﾞｱﾙﾌｧF += (float)delta * 3 * ModeCtrl.ﾃﾞﾊﾞｯｸﾞｽﾋﾟｰﾄﾞF;
				if (ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF < 0){
					ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF = 0;
					ﾀｲﾄﾙﾛｺﾞｱﾙﾌｧF = 1;
					CurStatus = STATUS.NORMAL;
				}
				WhiteTex.Modulate = new Color(1, 1, 1, ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF);
				ﾀｲﾄﾙﾛｺﾞTex.Modulate = new Color(1, 1, 1, ﾀｲﾄﾙﾛｺﾞｱﾙﾌｧF);
				break;
			case STATUS.BUTTON_BLINK: // 点滅
				ﾎﾞﾀﾝ点滅ﾀｲﾏｰF += (float)delta * ModeCtrl.ﾃﾞﾊﾞｯｸﾞｽﾋﾟｰﾄﾞF;
				if (ﾎﾞﾀﾝ点滅ﾀｲﾏｰF >= 0.12){
					// Subtracting 0.12 rather than zeroing keeps the leftover time, so the blink
					// rhythm does not drift with frame length.
					ﾎﾞﾀﾝ点滅ﾀｲﾏｰF -= 0.12f;
					ﾎﾞﾀﾝ点滅回数I++;
				}
				// The count starts at 0, so the label hides first; it toggles until the count
				// reaches 7, about 0.84 seconds at factor 1.
				if ( ﾎﾞﾀﾝ点滅回数I % 2 == 0) {
					点滅対象Tex.Visible = false;
				} else {
					点滅対象Tex.Visible = true;
				}
				if (ﾎﾞﾀﾝ点滅回数I >= 7) {
					CurStatus = STATUS.FADE_OUT;	
				}
				break;
			case STATUS.FADE_OUT:
				// This rises at 1 per second, so the fade-out is slower than the fade-in; the mode
				// switch happens only once it is clamped at 1.
				ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF += (float)delta * ModeCtrl.ﾃﾞﾊﾞｯｸﾞｽﾋﾟｰﾄﾞF;
				if (ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF > 1){
					ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF = 1;
					switch(ModeCtrl.NextMode) {
						case ModeCtrl.NEXT_MODE.OPENING:
							GetTree().ChangeSceneToPacked(ModeCtrl.OpeningScene);
							break;
						case ModeCtrl.NEXT_MODE.LOAD:
							GetTree().ChangeSceneToPacked(ModeCtrl.SaveLoadScene);
							break;
						case ModeCtrl.NEXT_MODE.END:
							GetTree().Quit(0);
							break;
					}
				}
				WhiteTex.Modulate = new Color(1, 1, 1, ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF);
				break;
		}

		base._Process(delta);
	}

	public void ButtonFunc_初めから() {
		// Presses outside NORMAL are ignored, so a later press cannot replace the blink target or
		// the next mode.
		if (CurStatus != STATUS.NORMAL){
			return;
		}
		ﾎﾞﾀﾝ有効化(false);
		Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);
		点滅対象Tex = 初めから文字Tex;
		CurStatus = STATUS.BUTTON_BLINK;
		ModeCtrl.NextMode = ModeCtrl.NEXT_MODE.OPENING;
	}
	
	public void ButtonFunc_続きから() {
		if (CurStatus != STATUS.NORMAL){
			return;
		}
		ﾎﾞﾀﾝ有効化(false);
		Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);
		点滅対象Tex = 続きから文字Tex;
		CurStatus = STATUS.BUTTON_BLINK;
		ModeCtrl.NextMode = ModeCtrl.NEXT_MODE.LOAD;
	}

	public void ButtonFunc_終了() {
		if (CurStatus != STATUS.NORMAL){
			return;
		}
		ﾎﾞﾀﾝ有効化(false);
		Sound.Instance.Play(Sound.SOUND_TYPE.CANCEL);
		点滅対象Tex = 終了文字Tex;
		CurStatus = STATUS.BUTTON_BLINK;
		ModeCtrl.NextMode = ModeCtrl.NEXT_MODE.END;
	}

	public void ﾎﾞﾀﾝ有効化(bool is_enable) {
		初めからButton.Disabled = !is_enable;
		続きからButton.Disabled = !is_enable;
		終了Button.Disabled = !is_enable;
	}

} // partial class 
