using Godot;

public partial class 歩兵Slash2 : Node3D
{
	//ｱﾆﾒｰｼｮﾝが終わったかどうか
	public bool Isｱﾆﾒｰｼｮﾝ終了 = false;

	//Slash2のｱﾆﾒｰｼｮﾝ再生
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
		// The node is looked up on each call, so a child named "AnimPlayer" must exist whenever
		// playback is requested.
		AnimPlayer = GetNode<AnimationPlayer>("AnimPlayer");
		AnimPlayer.AnimationFinished += AnimPlayer_AnimationFinished;
		AnimPlayer.Play("RESET");
	}
	//Slash2ｴﾌｪｸﾄのｱﾆﾒｼｮﾝ終了通知
	private void AnimPlayer_AnimationFinished(StringName animName)
	{
		// Set for whichever animation finished, since the name is ignored; nothing in this class
		// sets it back to false.
		Isｱﾆﾒｰｼｮﾝ終了 = true;
	}
}
