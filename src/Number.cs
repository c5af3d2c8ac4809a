/*
 * Draws a whole number with up to four digit sprites, each showing one digit through its Frame.
 * SetValue splits the value into digits and hides leading places. SetPosi lines the sprites up
 * from right to left and reads the value stored by SetValue, so call SetValue first. SetAlpha
 * fades all the digits together. _Ready must run before any of these calls because it fetches the
 * sprite nodes.
 */
using Godot;

public partial class Number : Control
{
	[Export]
	public bool Is千桁必要B = true;
	public bool IsCenterB;
	public int 表示数I;
	private Sprite2D 数字1Tex, 数字10Tex, 数字100Tex, 数字1000Tex;

	public override void _Ready()
	{
		base._Ready();
		数字1Tex = GetNode<Sprite2D>("数字1_Tex");
		数字10Tex = GetNode<Sprite2D>("数字10_Tex");
		数字100Tex = GetNode<Sprite2D>("数字100_Tex");
		// Without the thousands place the fourth sprite is never fetched, and every later use of
		// it sits behind this same flag.
		if (Is千桁必要B)
		{
			数字1000Tex = GetNode<Sprite2D>("数字1000_Tex");
		}
		SetValue(0);
	}

	public void SetValue(int num)
	{
		表示数I = num;
		int temp千桁数, temp百桁数, temp十桁数, temp一桁数;
		temp千桁数 = num / 1000;
		// Digits come from repeated subtraction; for 305 this gives 0, 3, 0 and 5.
		temp百桁数 = (num - temp千桁数 * 1000) / 100;
		temp十桁数 = (num - temp千桁数 * 1000 - temp百桁数 * 100) / 10;
		temp一桁数 = (num - temp千桁数 * 1000 - temp百桁数 * 100 - temp十桁数 * 10);

		if (Is千桁必要B)
		{
			if (temp千桁数 == 0)
			{
				数字1000Tex.Visible = false;
			}
			else
			{
				数字1000Tex.Visible = true;
				数字1000Tex.Frame = temp千桁数;
			}
		}
		// Visibility is tested on the whole number, not on the digit, so inner zeros stay shown:
		// 305 still shows its tens sprite at frame 0.
		if (num < 100)
		{
			数字100Tex.Visible = false;
		}
		else
		{
			数字100Tex.Visible = true;
			数字100Tex.Frame = temp百桁数;
		}
		if (num < 10)
		{
			数字10Tex.Visible = false;
		}
		else
		{
			数字10Tex.Visible = true;
			数字10Tex.Frame = temp十桁数;
		}
		数字1Tex.Frame = temp一桁数;
	}

	public void SetPosi(int x, int y, bool is_center)
	{
		IsCenterB = is_center;
		// For a centred layout the group shifts right 6 pixels per extra digit; for 250 the ones
		// sprite lands at x+12, the tens at x+2 and the hundreds at x-8.
		int temp数テクスチャ位置x = 0;
		if (is_center)
		{
			if (表示数I >= 1000)
			{
				temp数テクスチャ位置x = 18;
			}
			else if (表示数I >= 100)
			{
				temp数テクスチャ位置x = 12;
			}
			else if (表示数I >= 10)
			{
				temp数テクスチャ位置x = 6;
			}
			else
			{
				temp数テクスチャ位置x = 0;
			}
		}
		数字1Tex.Position = new Vector2(x + temp数テクスチャ位置x, y);
		数字10Tex.Position = new Vector2(x - 10 + temp数テクスチャ位置x, y);
		数字100Tex.Position = new Vector2(x - 20 + temp数テクスチャ位置x, y);
		if (Is千桁必要B)
		{
			数字1000Tex.Position = new Vector2(x - 30 + temp数テクスチャ位置x, y);
		}
	}

	public void SetAlpha(int alpha)
	{
		// Maps 0–255 to 0–1 and keeps each sprite's own RGB.
		float tempAlpha = (alpha / 255.0f);
		数字1Tex.Modulate = new Color(数字1Tex.Modulate.R, 数字1Tex.Modulate.G, 数字1Tex.Modulate.B, tempAlpha);
		数字10Tex.Modulate = new Color(数字10Tex.Modulate.R, 数字10Tex.Modulate.G, 数字10Tex.Modulate.B, tempAlpha);
		数字100Tex.Modulate = new Color(数字100Tex.Modulate.R, 数字100Tex.Modulate.G, 数字100Tex.Modulate.B, tempAlpha);
		if (Is千桁必要B)
		{
			数字1000Tex.Modulate = new Color(数字1000Tex.Modulate.R, 数字1000Tex.Modulate.G, 数字1000Tex.Modulate.B, tempAlpha);
		}
	}
}
