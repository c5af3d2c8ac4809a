using Godot;

public partial class 魔術師攻撃ｴﾌｪｸﾄ : Node3D
{
	//ｱﾆﾒｰｼｮﾝが終わったかどうか
	public bool Isｱﾆﾒｰｼｮﾝ終了 = false;

	//Staffのｱﾆﾒｰｼｮﾝ再生
	private AnimationPlayer AnimPlayer;

	// Called when the node enters the scene tree for the first time.
	public override void _Ready()
	{
	}

	// Called every frame. 'delta' is the elapsed time since the previous frame.
	public override void _Process(double delta)
	{
	}

	//攻撃ｴﾌｪｸﾄの再生
	public void ｱﾆﾒｰｼｮﾝ再生()
	{
		AnimPlayer = GetNode<AnimationPlayer>("AnimPlayer");
		// The handler ignores the animation name, so any animation finishing on this player raises
		// the flag.
		AnimPlayer.AnimationFinished += AnimPlayer_AnimationFinished;
		AnimPlayer.Play("new_animation");
	}
	//Staffｴﾌｪｸﾄのｱﾆﾒｼｮﾝ終了通知
	private void AnimPlayer_AnimationFinished(StringName animName)
	{
		// Stays true after the first finish; this class never clears it.
		Isｱﾆﾒｰｼｮﾝ終了 = true;
	}
}
