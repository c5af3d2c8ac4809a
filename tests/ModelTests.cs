using System;
using System.Linq;
using Godot;
using Xunit;
using static Play;

public class ModelTests
{
	static Variant Blend(UnitSet unit) =>
		unit.Objﾃﾞｰﾀ.GetNode<AnimationTree>("AnimationTree").Get("parameters/Blend2/blend_amount");

	[Fact]
	public void Debug_keys_attack_toggle_IsTest2_rewind_and_turn_a_held_unit_toward_plus_x()
	{
		NewGame();
		Run("click 74 649", "tile 3 3", "click", "wait 0.5");
		var placed = GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].ﾕﾆｯﾄL[0].ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ;
		Assert.Null(GG_Data.MainSlg_Ref.ﾕﾆｯﾄｾｯﾄ_ForSet);
		Assert.Equal(Variant.Type.Nil, Blend(placed).VariantType);

		// On a unit model: A attacks (the attack blends in), B toggles IsTest2, C rewinds the animation.
		Run("key KEY_A", "wait 0.5");
		Assert.Equal(1f, Blend(placed).As<float>());
		Assert.Equal(0f, placed.Rotation.Y);
		// The effect moment (0.7 s for infantry) is reported once an attack.
		Run("wait 0.5");
		Assert.True(placed.Objﾃﾞｰﾀ.IsCanPlay攻撃ｴﾌｪｸﾄ_OneTime());
		Run("wait 0.1");
		Assert.False(placed.Objﾃﾞｰﾀ.IsCanPlay攻撃ｴﾌｪｸﾄ_OneTime());
		Run("key KEY_B");
		Assert.True(placed.Objﾃﾞｰﾀ.IsTest2);
		Run("key KEY_B");
		Assert.False(placed.Objﾃﾞｰﾀ.IsTest2);
		var anim = placed.Objﾃﾞｰﾀ.GetNode<AnimationPlayer>("AnimationPlayer");
		anim.Play("通常");
		Run("wait 0.7", "key KEY_C", "wait 0.7");
		Assert.True(anim.IsPlaying());
		Run("wait 0.5");
		Assert.False(anim.IsPlaying());

		// A while a unit is held: it turns toward +X (RIGHT) and attacks.
		Run("click 166 649", "tile 5 5");
		var held = GG_Data.MainSlg_Ref.ﾕﾆｯﾄｾｯﾄ_ForSet;
		Assert.Equal(0f, held.Rotation.Y);
		Run("key KEY_A", "wait 0.5");
		Assert.Same(held, GG_Data.MainSlg_Ref.ﾕﾆｯﾄｾｯﾄ_ForSet);
		Assert.Equal(-MathF.PI / 2, held.Rotation.Y, 5);
		Assert.Equal(1f, Blend(held).As<float>());
		Assert.DoesNotContain(Out, l => l.Contains("Exception") || l.Contains("alert"));

		// The second archer model, which _Ready accepts with its one alert, raises no more.
		Scene.AddChild(GG_Data.MainSlg_Ref.UnitScene_Base_弓使い2.Instantiate());
		Run("wait 0.5");
		Assert.Single(Out, l => l.Contains("alert"));
	}

	[Theory]
	[InlineData("KEY_A", DdInput.KEY.A)]
	[InlineData("KEY_B", DdInput.KEY.B)]
	[InlineData("KEY_C", DdInput.KEY.C)]
	[InlineData("KEY_V", DdInput.KEY.V)]
	[InlineData("KEY_X", DdInput.KEY.X)]
	[InlineData("KEY_Z", DdInput.KEY.Z)]
	[InlineData("ui_up", DdInput.KEY.UP)]
	[InlineData("ui_down", DdInput.KEY.DOWN)]
	[InlineData("ui_left", DdInput.KEY.LEFT)]
	[InlineData("ui_right", DdInput.KEY.RIGHT)]
	[InlineData("ui_cancel", DdInput.KEY.ESC)]
	public void Each_key_action_presses_its_own_key_only_for_that_frame(string action, DdInput.KEY key)
	{
		Begin();
		Run("key " + action);
		foreach (var k in Enum.GetValues<DdInput.KEY>())
		{
			Assert.Equal(k == key, DdInput.IsKeyPressed(k));
		}
		Run("wait 0.02");
		Assert.False(DdInput.IsKeyPressed(key));
	}

	static Node3D At(float x, float y, float z, Node3D parent = null, float rotX = 0, float rotY = 0)
	{
		var node = new Node3D { Position = new Vector3(x, y, z), Rotation = new Vector3(rotX, rotY, 0) };
		parent?.AddChild(node);
		return node;
	}

	[Theory]
	// base unturned at the origin, facing +Z: straight ahead, right (+X), left, height ignored
	[InlineData(0, 0, 0, 0, 5, 0)]
	[InlineData(0, 0, 1, 0, 1, 45)]
	[InlineData(0, 0, -1, 0, 1, -45)]
	[InlineData(0, 0, 3, 4, 0, 90)]
	// straight behind, and straight above with no horizontal offset
	[InlineData(0, 0, 0, 0, -5, 180)]
	[InlineData(0, 0, 0, 5, 0, 0)]
	// base turned 90° about Y (facing +X): ahead, and -Z is to its right
	[InlineData(90, 0, 5, 0, 0, 0)]
	[InlineData(90, 0, 0, 0, -5, 90)]
	// base pitched 90° about X (its Y is world +Z, its front world -Y): a world-Z offset is along its Y
	[InlineData(0, 90, 0, -5, 3, 0)]
	public void GetRotateAngleY_is_the_signed_angle_about_the_base_Y_axis(float rotY, float rotX, float tx, float ty, float tz, float degrees)
	{
		var angle = new DdFunc().GetRotateAngleY(At(0, 0, 0, null, rotX * MathF.PI / 180, rotY * MathF.PI / 180), At(tx, ty, tz));
		Assert.Equal(degrees * MathF.PI / 180, angle, 4);
	}

	[Fact]
	public void GetRotateAngleY_goes_through_the_parent_transform()
	{
		// Parent at (10, 0, 0) turned 180°: the base at local (0, 0, 2) is at (10, 0, -2) facing -Z, its right is -X.
		var parent = At(10, 0, 0, null, 0, MathF.PI);
		var base_node = At(0, 0, 2, parent);
		var ddfunc = new DdFunc();
		Assert.Equal(0f, ddfunc.GetRotateAngleY(base_node, At(10, 0, -7)), 4);
		Assert.Equal(MathF.PI / 4, ddfunc.GetRotateAngleY(base_node, At(9, 0, -3)), 4);
		Assert.Equal(-MathF.PI / 2, ddfunc.GetRotateAngleY(base_node, At(0, 5, 2, At(-5, 0, 0, parent))), 4);
	}

	[Fact]
	public void A_cancelled_move_turns_the_model_back_and_a_unit_that_stays_keeps_its_facing()
	{
		NewGame();
		var u = GG_Data.勢力L[0].ﾕﾆｯﾄL[0];
		GG_Data.MainSlg_Ref.ﾕﾆｯﾄｾｯﾄ(0, u, 3, 4, false);
		var model = u.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ;
		model.ﾕﾆｯﾄ向き変更(UnitSet.DIRECTION.UP);
		Run("tile 3 4", "click", "wheel up", "rclick", "wait 0.1");
		Assert.Equal((UnitSet.DIRECTION.UP, UnitSet.DIRECTION.UP, 0f), (model.方向, u.ﾕﾆｯﾄ向き, model.Rotation.Y));
		Run("tile 3 4", "click", "wheel up", "click", "wait 0.1");
		Assert.Equal((new System.Drawing.Point(3, 4), false), (u.ﾕﾆｯﾄ座標P, u.Is未行動B));
		Assert.Equal((UnitSet.DIRECTION.LEFT, UnitSet.DIRECTION.LEFT, -4.712389f), (model.方向, u.ﾕﾆｯﾄ向き, model.Rotation.Y));
	}
}
