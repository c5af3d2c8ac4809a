/*
 * Plays one attack effect for an infantry, archer or mage unit and then shows a damage number over
 * the target, all timed by the Time field. 攻撃ｴﾌｪｸﾄｾｯﾄ must run first, because _Process uses
 * ﾅﾝﾊﾞｰNode once Time passes 0.8 s. The number fades in while rising until 1.1 s, holds until 1.6
 * s, and fades out while rising further until 1.9 s. After that the controller bumps
 * Slg_Ref.ｴﾌｪｸﾄ終了数I, frees its child nodes and queues itself for deletion.
 */
using Godot;

public partial class EffectController : Node3D
{
	/// <summary>
	/// Raised either when the active child animation reports it has finished or when the number's
	/// fade-out completes.
	/// </summary>
	public bool Isｱﾆﾒｰｼｮﾝ終了 = false;

	enum	STATUS
	{
		EFFECT,
		NUMBER_FADEIN,
		NUMBER,
		NUMBER_FADE_OUT,
	}

	STATUS	CurStatus = STATUS.EFFECT;
	/// <summary>
	/// Seconds accumulated since the first _Process call, and the only clock for every phase
	/// change.
	/// </summary>
	float	Time = 0f;
	
	int	ﾀﾞﾒｰｼﾞI;
	Vector3	ﾀﾞﾒｰｼﾞ表示座標V3;

	MainSlg	Slg_Ref = null;

	歩兵Slash2	歩兵攻撃Node = null;
	弓使い攻撃ｴﾌｪｸﾄ	弓使い攻撃Node = null;
	魔術師攻撃ｴﾌｪｸﾄ	魔術師攻撃Node = null;
	Number		ﾅﾝﾊﾞｰNode = null;

	// Called when the node enters the scene tree for the first time.
	public override void _Ready()
	{
		弓使い攻撃Node = GetNode<弓使い攻撃ｴﾌｪｸﾄ>( "弓使い" );
		魔術師攻撃Node = GetNode<魔術師攻撃ｴﾌｪｸﾄ>( "魔術師" );
	}

	// Called every frame. 'delta' is the elapsed time since the previous frame.
	public override void _Process(double delta)
	{
		float offset_y = 30f;
		float alpha = 0;

		Time += (float)delta;
		switch( CurStatus )
		{
		case     STATUS.EFFECT:
			if( Time > 0.8f )
			{
				CurStatus = STATUS.NUMBER_FADEIN;
				ﾅﾝﾊﾞｰNode.SetValue( ﾀﾞﾒｰｼﾞI );
			}
			break;
		case    STATUS.NUMBER_FADEIN:
			if( 歩兵攻撃Node != null )
			{
				歩兵攻撃Node.Free();
				歩兵攻撃Node = null;
			}
			// alpha runs from 0 to 255 and offset_y is the number's vertical pixel offset. At Time 0.95
			// this gives alpha = 127.5 and offset_y = 15, so the number rises into place as it appears.
			alpha = 255f*(Time - 0.8f)/0.3f;
			offset_y = 30f*(1.1f - Time)/0.3f;
			if( Time > 1.1f )
			{
				CurStatus = STATUS.NUMBER;

				offset_y = 0f;
				alpha = 255f;
			}
			break;
		case    STATUS.NUMBER:
			offset_y = 0f;
			alpha = 255f;
			if( Time > 1.6f )
			{
				CurStatus = STATUS.NUMBER_FADE_OUT;
			}
			break;
		case    STATUS.NUMBER_FADE_OUT:
			// At Time 1.75 this gives offset_y = -15 and alpha = 127.5, so the number keeps moving
			// up past its resting point as it fades.
			offset_y = -30f*(Time - 1.6f)/0.3f;
			alpha = 255f*(1.9f - Time)/0.3f;
			if( Time > 1.9f )
			{
				offset_y = -30f;
				alpha = 0;
				// Lets MainSlg count one more finished effect.
				Slg_Ref.ｴﾌｪｸﾄ終了数I++;
				Isｱﾆﾒｰｼｮﾝ終了 = true;

				ﾅﾝﾊﾞｰNode.Visible = false;
				ﾅﾝﾊﾞｰNode.Free();
				ﾅﾝﾊﾞｰNode = null;
				if( 弓使い攻撃Node != null )
				{
					弓使い攻撃Node.Free();
				}
				else
				if( 魔術師攻撃Node != null )
				{
					魔術師攻撃Node.Free();
				}
				QueueFree();
			}
			break;
		}

		// Children are checked in the order infantry, archer, mage, and only the first non-null
		// one is consulted. The infantry node is freed when the fade-in begins, so its flag only
		// matters during the EFFECT phase.
		if( 歩兵攻撃Node != null )
		{
			if( 歩兵攻撃Node.Isｱﾆﾒｰｼｮﾝ終了 )
			{
				Isｱﾆﾒｰｼｮﾝ終了 = true;
			}
		}
		else
		if( 弓使い攻撃Node != null && 弓使い攻撃Node.Isｱﾆﾒｰｼｮﾝ終了 )
		{
			Isｱﾆﾒｰｼｮﾝ終了 = true;
		}
		else
		if( 魔術師攻撃Node != null && 魔術師攻撃Node.Isｱﾆﾒｰｼｮﾝ終了 )
		{
			Isｱﾆﾒｰｼｮﾝ終了 = true;
		}

		if( CurStatus != STATUS.EFFECT && ﾅﾝﾊﾞｰNode != null )
		{
			// The fixed 3D anchor is projected to the screen again on every frame, so the number
			// follows any camera movement.
			Vector2 sc = GG_Data.MainSlg_Ref.ｽｸﾘｰﾝ座標取得_From3D座標( ﾀﾞﾒｰｼﾞ表示座標V3 );
			ﾅﾝﾊﾞｰNode.SetPosi( (int)sc.X, (int)sc.Y+(int)offset_y, true );
			ﾅﾝﾊﾞｰNode.SetAlpha( (int)alpha );
			ﾅﾝﾊﾞｰNode.Visible = true;
		}
		else
		if( ﾅﾝﾊﾞｰNode != null )
		{
			ﾅﾝﾊﾞｰNode.Visible = false;
		}
	}

	public void 攻撃ｴﾌｪｸﾄｾｯﾄ( UnitData.UNIT_TYPE type, int base_x, int base_y, int tar_x, int tar_y, int damage, MainSlg slg_ref )
	{
		Slg_Ref = slg_ref;
		Position = GG_Data.MainSlg_Ref.ﾕﾆｯﾄｾｯﾄ座標取得( tar_x, tar_y );
		// The effect sits on the target cell at a fixed height, and the number is anchored lower,
		// at 0.6.
		Position = new Vector3( Position.X, 2.1f, Position.Z );
			ﾅﾝﾊﾞｰNode = GetNode<Number>( "Number" );
			ﾅﾝﾊﾞｰNode._Ready();
			ﾅﾝﾊﾞｰNode.Visible = false;
			ﾀﾞﾒｰｼﾞI = damage;
			ﾀﾞﾒｰｼﾞ表示座標V3 = new Vector3( Position.X, 0.6f, Position.Z );
		switch( type )
		{
		  case  UnitData.UNIT_TYPE.歩兵:
			GG_Data.MainSlg_Ref.ﾒｲﾝInterface.歩兵攻撃ｴﾌｪｸﾄ数I++;
			Sound.Instance.Play( Sound.SOUND_TYPE.ATTACK_歩兵 );
			歩兵攻撃Node = GetNode<歩兵Slash2>( "歩兵" );

			// r and p stay zero when the attacker is not orthogonally adjacent. For an attacker at
			// (3,5) and a target at (3,4), base_y == tar_y + 1, which selects a rotation of about
			// -90° and moves the slash toward -Z.
			Vector3 r = Vector3.Zero;
			Vector3 p = Vector3.Zero;
//☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆
//必ず↓のﾕﾆｯﾄからみた向きを第一判定にすること
// 攻撃されるﾕﾆｯﾄから見た向きで 移動ﾏｽの位置から、向きを判断しないと、向き指定する前に移動しているﾕﾆｯﾄに対応できないため
//☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆
			if( base_y == tar_y + 1 )
			{
				r = new Vector3( 0, -1.5707f, 0 );
				p = new Vector3( 0, -1.509f, -1.229f-0.028f );
			}
			else
			if( base_y == tar_y - 1 )
			{
				r = new Vector3( 0, -4.712292f, 0 );	//-270°
				p = new Vector3( 0, -1.509f, 0.5f );
			}
			else
			if( base_x == tar_x -1 )
			{
				r = new Vector3( 0, -3.1414962f, 0 );
				p = new Vector3( 0.7f, -1.509f, 0 );
			}
			else
			if( base_x == tar_x +1 )
			{
				r = new Vector3( 0, -6.283089f, 0 );
				p = new Vector3( -0.7f, -1.509f, 0f );
			}
			歩兵攻撃Node.Rotation = r;
			歩兵攻撃Node.Position = p;
//☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆
//必ず↑のﾕﾆｯﾄからみた向きを第一判定にすること
// 攻撃されるﾕﾆｯﾄから見た向きで 移動ﾏｽの位置から、向きを判断しないと、向き指定する前に移動しているﾕﾆｯﾄに対応できないため
//☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆

			歩兵攻撃Node.ｱﾆﾒｰｼｮﾝ再生();
		  break;
		  case  UnitData.UNIT_TYPE.弓使い:
			Sound.Instance.Play( Sound.SOUND_TYPE.ATTACK_弓使い );
			弓使い攻撃Node = GetNode<弓使い攻撃ｴﾌｪｸﾄ>( "弓使い" );
			弓使い攻撃Node.ｱﾆﾒｰｼｮﾝ再生();
		  break;
		  case  UnitData.UNIT_TYPE.魔術師:
			Sound.Instance.Play( Sound.SOUND_TYPE.ATTACK_魔術師 );
			魔術師攻撃Node = GetNode<魔術師攻撃ｴﾌｪｸﾄ>( "魔術師" );
			魔術師攻撃Node.ｱﾆﾒｰｼｮﾝ再生();
		  break;
		}
	}
}
