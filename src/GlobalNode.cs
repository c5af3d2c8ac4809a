/*
 * Copies Godot's per-frame mouse and key input into static DdInput fields, so that other code
 * reads input from there. _Ready initialises DdInput once. _Process then refreshes the mouse
 * position and movement, button edges, key statuses and wheel flags every frame.
 */
using Godot;

public partial class GlobalNode : Node
{
    public override void _Ready()
    {
        DdInput.Init();
        base._Ready();
    }

    public override void _Process(double delta)
    {
        base._Process(delta);

		//マウス座標=======================================================
		Vector2 viewport_mouse = GetViewport().GetMousePosition();
		// Movement is taken before the stored position is overwritten; for example, a previous
		// (100, 50) and a current (110, 45) give (10, -5).
		DdInput.ﾏｳｽ移動量V2 = viewport_mouse - DdInput.ﾏｳｽ座標V2;
		DdInput.ﾏｳｽ座標V2 = viewport_mouse;

		//マウスボタン関連=================================================
		if ( Input.IsActionJustPressed("mouse_left"))		{
			DdInput.Isﾏｳｽ左ﾎﾞﾀﾝ_On			= true;
			DdInput.Isﾏｳｽ左ﾎﾞﾀﾝ_Pressing	= true;
			DdInput.Isﾏｳｽ左ﾎﾞﾀﾝ_Release	= false;
		}else if( Input.IsActionJustReleased("mouse_left") )	{
			DdInput.Isﾏｳｽ左ﾎﾞﾀﾝ_On			= false;
			DdInput.Isﾏｳｽ左ﾎﾞﾀﾝ_Pressing	= false;
			DdInput.Isﾏｳｽ左ﾎﾞﾀﾝ_Release	= true;
		}else	{
			// Outside the press and release frames only the one-frame flags are cleared. Pressing
			// therefore stays true from the press frame until the release frame, and Release is
			// true for exactly one frame.
			DdInput.Isﾏｳｽ左ﾎﾞﾀﾝ_On			= false;
			DdInput.Isﾏｳｽ左ﾎﾞﾀﾝ_Release		= false;
		}


		if ( Input.IsActionJustPressed("mouse_right"))		{
			DdInput.Isﾏｳｽ右ﾎﾞﾀﾝ_On			= true;
			DdInput.Isﾏｳｽ右ﾎﾞﾀﾝ_Pressing	= true;
			DdInput.Isﾏｳｽ右ﾎﾞﾀﾝ_Release	= false;
		}else if( Input.IsActionJustReleased("mouse_right") )	{
			DdInput.Isﾏｳｽ右ﾎﾞﾀﾝ_On			= false;
			DdInput.Isﾏｳｽ右ﾎﾞﾀﾝ_Pressing	= false;
			DdInput.Isﾏｳｽ右ﾎﾞﾀﾝ_Release	= true;
		}else	{
			// The right button follows the same pattern as the left one.
			DdInput.Isﾏｳｽ右ﾎﾞﾀﾝ_On			= false;
			DdInput.Isﾏｳｽ右ﾎﾞﾀﾝ_Release		= false;
		}


        //キーボード関連=====================================================

        DdInput.変数ﾘｾｯﾄ();

        // KEY.D is never set.
        if ( Input.IsActionJustPressed("KEY_A") )
        {
			// Key statuses are only set to ON, and only on the frame an action is first pressed.
			// DdInput.変数ﾘｾｯﾄ runs before these checks, so whatever it resets is reset before this
			// frame's presses are recorded.
			DdInput.ｷｰStatus[(int)DdInput.KEY.A] = DdInput.KEY_STATUS.ON;
        }

		if ( Input.IsActionJustPressed("KEY_B") )
		{
            DdInput.ｷｰStatus[(int)DdInput.KEY.B] = DdInput.KEY_STATUS.ON;
        }

		if ( Input.IsActionJustPressed("KEY_C") )
		{
            DdInput.ｷｰStatus[(int)DdInput.KEY.C] = DdInput.KEY_STATUS.ON;
        }

		if ( Input.IsActionJustPressed("KEY_V") )
		{
            DdInput.ｷｰStatus[(int)DdInput.KEY.V] = DdInput.KEY_STATUS.ON;
        }

		if ( Input.IsActionJustPressed("KEY_X") )
		{
            DdInput.ｷｰStatus[(int)DdInput.KEY.X] = DdInput.KEY_STATUS.ON;
        }

		if ( Input.IsActionJustPressed("KEY_Z") )
		{
            DdInput.ｷｰStatus[(int)DdInput.KEY.Z] = DdInput.KEY_STATUS.ON;
        }



		if( Input.IsActionJustPressed("ui_up") )		{
            DdInput.ｷｰStatus[(int)DdInput.KEY.UP] = DdInput.KEY_STATUS.ON;
        }

		if( Input.IsActionJustPressed("ui_down") )		{
            DdInput.ｷｰStatus[(int)DdInput.KEY.DOWN] = DdInput.KEY_STATUS.ON;
        }

		if( Input.IsActionJustPressed("ui_right") )		{
            DdInput.ｷｰStatus[(int)DdInput.KEY.RIGHT] = DdInput.KEY_STATUS.ON;
        }

		if( Input.IsActionJustPressed("ui_left") )		
		{
            DdInput.ｷｰStatus[(int)DdInput.KEY.LEFT] = DdInput.KEY_STATUS.ON;
        }

		if( Input.IsActionJustPressed("ui_cancel") )
        {
            DdInput.ｷｰStatus[(int)DdInput.KEY.ESC] = DdInput.KEY_STATUS.ON;
        }


		if( Input.IsActionJustPressed("MOUSE_WHEEL_UP") )
		{
            // The wheel flags are set here but not cleared anywhere in this method.
            DdInput.IsﾏｳｽWheel_UP = true;
		}

		if( Input.IsActionJustPressed("MOUSE_WHEEL_DOWN") )
		{
            DdInput.IsﾏｳｽWheel_DOWN = true;
        }
	}
}
