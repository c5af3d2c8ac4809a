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
		// The delta must be taken before the stored position is overwritten, or it would always be
		// zero.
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
			DdInput.Isﾏｳｽ右ﾎﾞﾀﾝ_On			= false;
			DdInput.Isﾏｳｽ右ﾎﾞﾀﾝ_Release		= false;
		}


        //キーボード関連=====================================================

        DdInput.変数ﾘｾｯﾄ();

        // Index 4 is never set, and the arrow keys map to 8 to 11 in the order right, left, up,
        // down.
        if ( Input.IsActionJustPressed("KEY_A") )
        {
			DdInput.ｷｰStatus[1] = DdInput.KEY_STATUS.ON;
        }

		if ( Input.IsActionJustPressed("KEY_B") )
		{
            DdInput.ｷｰStatus[2] = DdInput.KEY_STATUS.ON;
        }

		if ( Input.IsActionJustPressed("KEY_C") )
		{
            DdInput.ｷｰStatus[3] = DdInput.KEY_STATUS.ON;
        }

		if ( Input.IsActionJustPressed("KEY_V") )
		{
            DdInput.ｷｰStatus[5] = DdInput.KEY_STATUS.ON;
        }

		if ( Input.IsActionJustPressed("KEY_X") )
		{
            DdInput.ｷｰStatus[6] = DdInput.KEY_STATUS.ON;
        }

		if ( Input.IsActionJustPressed("KEY_Z") )
		{
            DdInput.ｷｰStatus[7] = DdInput.KEY_STATUS.ON;
        }



		if( Input.IsActionJustPressed("ui_up") )		{
            DdInput.ｷｰStatus[10] = DdInput.KEY_STATUS.ON;
        }

		if( Input.IsActionJustPressed("ui_down") )		{
            DdInput.ｷｰStatus[11] = DdInput.KEY_STATUS.ON;
        }

		if( Input.IsActionJustPressed("ui_right") )		{
            DdInput.ｷｰStatus[8] = DdInput.KEY_STATUS.ON;
        }

		if( Input.IsActionJustPressed("ui_left") )		
		{
            DdInput.ｷｰStatus[9] = DdInput.KEY_STATUS.ON;
        }

		if( Input.IsActionJustPressed("ui_cancel") )
        {
            DdInput.ｷｰStatus[0] = DdInput.KEY_STATUS.ON;
        }


		if( Input.IsActionJustPressed("MOUSE_WHEEL_UP") )
		{
            DdInput.IsﾏｳｽWheel_UP = true;
		}

		if( Input.IsActionJustPressed("MOUSE_WHEEL_DOWN") )
		{
            DdInput.IsﾏｳｽWheel_DOWN = true;
        }
	}
}
