using Godot;

public partial class 弓使い攻撃ｴﾌｪｸﾄ : Node3D
{
	public bool Isｱﾆﾒｰｼｮﾝ終了 = false;
	AnimationPlayer	AnimPlayer;
	
	// Called when the node enters the scene tree for the first time.
	public override void _Ready()
	{
	}

	// Called every frame. 'delta' is the elapsed time since the previous frame.
	public override void _Process(double delta)
	{
	}

	/// <summary>
	/// Starts the bow animation; the finished flag is set only through the AnimationFinished event.
	/// </summary>
	public void ｱﾆﾒｰｼｮﾝ再生()
	{
		AnimPlayer = GetNode<AnimationPlayer>( "AnimPlayer" );
		AnimPlayer.AnimationFinished += AnimPlayer_AnimationFinished;
		AnimPlayer.Play( "new_animation" );
	}

	private void AnimPlayer_AnimationFinished(StringName animName)
	{
		// EffectController polls this flag every frame.
		Isｱﾆﾒｰｼｮﾝ終了 = true;
	}
}
