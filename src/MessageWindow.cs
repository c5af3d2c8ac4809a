/*
 * Shows one of three child sprites chosen by 描画開始, fades the whole control in, waits for
 * DdInput.Isﾏｳｽ左ﾎﾞﾀﾝ_On, fades out, then hides itself and stays in END. Callers poll IsWindowMode
 * while the window is active and IsCanﾓｰﾄﾞ移行 to learn it has finished. _Ready must have run before
 * 描画開始, which uses the sprite fields it fills.
 */
using Godot;

public partial class MessageWindow : Control
{
	public enum TYPE
	{
		GAME_OVER = 0,
		GAME_CLEAR,
		SEIRYOKU_GEKIHA,
		NO
	}

	public enum STATUS
	{
		DISABLE = 0,
		FADE_IN,
		NORMAL,
		FADE_OUT,
		END
	}

	public TYPE ｳｨﾝﾄﾞｳType = TYPE.NO;

	float ﾀｲﾏｰF;
	float ｱﾙﾌｧ値F;
	STATUS CurStatus;

	Sprite2D GameOverWindow;
	Sprite2D GameClearWindow;
	Sprite2D SeiryokuGekihaWindow;

	// Called when the node enters the scene tree for the first time.
	public override void _Ready()
	{
		base._Ready();
		GameOverWindow = GetNode<Sprite2D>("GameOver");
		GameClearWindow = GetNode<Sprite2D>("GameClear");
		SeiryokuGekihaWindow = GetNode<Sprite2D>("SeiryokuGekiha");
	}

	// Called every frame. 'delta' is the elapsed time since the previous frame.
	public override void _Process(double delta)
	{
		switch (CurStatus)
		{
			case STATUS.FADE_IN:
				// Alpha rises by 2 per second, so a fade takes 0.5 s, about 30 frames at 60 fps.
				ｱﾙﾌｧ値F += (float)delta * 2.0f;

				if (1.0f <= ｱﾙﾌｧ値F) 
				{
					ｱﾙﾌｧ値F = 1.0f;
					CurStatus = STATUS.NORMAL;
				}

				break;
			case STATUS.NORMAL:

				if (DdInput.Isﾏｳｽ左ﾎﾞﾀﾝ_On)
				{
					CurStatus = STATUS.FADE_OUT;
				}

				break;
			case STATUS.FADE_OUT:

				ｱﾙﾌｧ値F -= (float)(delta) * 2.0f;

				if (ｱﾙﾌｧ値F <= 0.0f)
				{
					ｱﾙﾌｧ値F = 0.0f;
					CurStatus = STATUS.END;
					this.Visible = false;
				}

				break;
		}

		// Applied in every status. Before the first 描画開始 the status is DISABLE and alpha is 0, so
		// the control stays transparent.
		this.Modulate = new Color(1.0f, 1.0f, 1.0f, ｱﾙﾌｧ値F);
		
		base._Process(delta);
	}

	public void 描画開始(TYPE type)
	{
		ｳｨﾝﾄﾞｳType = type;
		this.Visible = true;
		CurStatus = STATUS.FADE_IN;

		// TYPE.NO matches no case and leaves the sprites' visibility as it was.
		switch (type)
		{
			case TYPE.GAME_OVER:
				GameOverWindow.Visible = true;
				GameClearWindow.Visible = false;
				SeiryokuGekihaWindow.Visible = false;
				break;

			case TYPE.GAME_CLEAR:
				GameOverWindow.Visible = false;
				GameClearWindow.Visible = true;
				SeiryokuGekihaWindow.Visible = false;
				break;
			case TYPE.SEIRYOKU_GEKIHA:
				GameOverWindow.Visible=false;
				GameClearWindow.Visible=false;
				SeiryokuGekihaWindow.Visible=true;
				break;
		}
	}

	public bool IsCanﾓｰﾄﾞ移行()
	{
		if (CurStatus == STATUS.END) 
		{
			return true;
		}
		return false;
	}

	public bool IsWindowMode()
	{
		if (CurStatus==STATUS.DISABLE || CurStatus == STATUS.END)
		{
			return false;
		}
		return true;
	}
}
