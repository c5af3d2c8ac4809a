/*
 * Holds one unit's combat state (HP, morale, type, facing, skill and board position) and applies
 * the turn-start, movement and action rules to it. HP and morale are clamped inside their property
 * setters, so every update elsewhere passes through those bounds. ﾕﾆｯﾄｾｯﾄ links this data and a
 * UnitSet both ways and records the position. The turn-start routine branches on that position,
 * and 行動ﾌﾗｸﾞｾｯﾄ処理 reports actions back through the link.
 */
using Godot;
using System.Drawing;

public class UnitData
{
	private SeiryokuData						SeiryokuData_Ref;
	#region	定数
	public enum SKILL
	{
		戦意UP_Lv1								= 0,
		戦意UP_Lv2								= 1,
		戦意UP_Lv3								= 2,
		HP回復Lv1								= 3,
		HP回復Lv2								= 4,
		HP回復Lv3								= 5,
		防御Lv1									= 6,
		防御Lv2									= 7,
		防御Lv3									= 8,
		攻撃Lv1									= 9,
		攻撃Lv2									= 10,
		攻撃Lv3									= 11,
		NO										= 12
	}
	#endregion

	#region	ﾒﾝﾊﾞ
	private float						_戦意F;
	private	int							_HP_I;

	public	int							MaxHP_I;
	public	int							MaxHP_初期I;
	public	UNIT_TYPE					ﾕﾆｯﾄType;
	public	UnitSet.DIRECTION			ﾕﾆｯﾄ向き;
	public	SKILL						ﾕﾆｯﾄｽｷﾙ;
	public	Point						ﾕﾆｯﾄ座標P								= Point.Empty;
	public	UnitSet						ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ;
	#endregion

	#region	プロパティ
	/// <summary>
	/// Every assignment is clamped to 0..MaxHP_I using the MaxHP_I value at that moment; lowering
	/// MaxHP_I later does not re-clamp the stored HP.
	/// </summary>
	public int HP_I
	{
		get => _HP_I;
		set
		{
			_HP_I = value;
			if(_HP_I > MaxHP_I)
			{
				_HP_I = MaxHP_I;
			}
			else
			{
				if(_HP_I < 0)
				{
					_HP_I = 0;
				}
			}
		}
	}

	/// <summary>
	/// Clamped to [0, 9.9]: any value of 10 or more becomes 9.9, and negatives become 0.
	/// </summary>
	public float 戦意F
	{
		get => _戦意F;
		set
		{
			_戦意F = value;
			if(_戦意F >= 10)
			{
				_戦意F = 9.9f;
			}
			else
			{
				if(_戦意F < 0)
				{
					_戦意F = 0;
				}
			}
		}
	}
	#endregion
	public bool							Is未行動B								= true;

	#region	ｺﾝｽﾄﾗｸﾀ
	public UnitData(int max_hp, int hp, float seni, UNIT_TYPE type, UnitSet.DIRECTION direction, SKILL skill, SeiryokuData sdata)
	{
		SeiryokuData_Ref						= sdata;
		MaxHP_I									= max_hp;
		// Must follow the MaxHP_I assignment: while MaxHP_I is still 0, the setter would clamp hp
		// to 0.
		HP_I									= hp;
		MaxHP_初期I							= max_hp;
		戦意F									= seni;
		ﾕﾆｯﾄType								= type;
		ﾕﾆｯﾄ向き								= direction;
		ﾕﾆｯﾄｽｷﾙ									= skill;
	}
	#endregion

	//ｺﾋﾟｰﾃﾞｰﾀの取得
	public UnitData ｺﾋﾟｰﾃﾞｰﾀ取得()
	{
		// The copy carries current stats only: position is Point.Empty, there is no UnitSet link,
		// Is未行動B is true, and MaxHP_初期I takes the current MaxHP_I.
		return new UnitData(MaxHP_I, HP_I, 戦意F, ﾕﾆｯﾄType, ﾕﾆｯﾄ向き, ﾕﾆｯﾄｽｷﾙ, SeiryokuData_Ref);
	}

	#region	関数
	//ﾕﾆｯﾄｾｯﾄ関連処理
	public void ﾕﾆｯﾄｾｯﾄ(UnitSet unit, int x_posi, int z_posi)
	{
		ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ							= unit;
		// 行動ﾌﾗｸﾞｾｯﾄ処理 later depends on the forward link set on the previous line.
		ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.ﾕﾆｯﾄﾃﾞｰﾀ_Ref			= this;

		ﾕﾆｯﾄ座標P.X								= x_posi;
		ﾕﾆｯﾄ座標P.Y								= z_posi;
	}

	//ﾀｰﾝ最初の処理
	public void ﾀｰﾝ最初の処理()
	{
		// Point.Empty is (0,0) and means "not placed", so a unit actually set at (0,0) is treated
		// as unplaced. A placed unit keeps its acted flag until its own faction's turn start, which
		// first reads it for the supplies bonus; only an unplaced unit is reset here.
		if(ﾕﾆｯﾄ座標P != Point.Empty)
		{//ﾕﾆｯﾄｾｯﾄ中なら戦意とHPを回復する
			// Morale bonuses stack in order and each addition is clamped at 9.9; e.g. morale 5
			// with 鼓舞 level 2 gives 5+1=6, then 6+0.5=6.5.
			戦意F								+= 1;

			if(SeiryokuData_Ref.内政 == SeiryokuData.NAISEI.鼓舞)
			{
				戦意F							+= 0.3f + SeiryokuData_Ref.内政ﾚﾍﾞﾙI * 0.1f;
			}

			// Checked after the earlier bonuses, so a mage already lifted to 3.5 or more gets
			// nothing.
			if(ﾕﾆｯﾄType == UNIT_TYPE.魔術師 && 戦意F < 3.5)
			{//戦意3.5まで加算する魔術師のﾊﾟｯｼﾌﾞｽｷﾙ
				戦意F								+= 0.25f;
			}

			switch (ﾕﾆｯﾄｽｷﾙ)
			{
				case SKILL.戦意UP_Lv1:
					戦意F						+= 0.2f;
					break;
				case SKILL.戦意UP_Lv2:
					戦意F						+= 0.333f;
					break;
				case SKILL.戦意UP_Lv3:
					戦意F						+= 0.5f;
					break;
				default:
					break;
			}

			//PCには加算なし
			float	kaifuku_bonus				= 0;
			// Non-player factions heal 20% more from skills; the mage passive below ignores this
			// factor.
			float	cpu_bonus					= 1;

			if(SeiryokuData_Ref.NumDataI != GG_Data.ﾌﾟﾚｲﾔｰ勢力I)
			{
				cpu_bonus						= 1.2f;
			}

			if(SeiryokuData_Ref.内政 == SeiryokuData.NAISEI.回復)
			{
				kaifuku_bonus					= 0.05f + SeiryokuData_Ref.内政ﾚﾍﾞﾙI * 0.01f;
			}

			if(ﾕﾆｯﾄType == UNIT_TYPE.魔術師 && ((float)HP_I / MaxHP_I) < 0.066f)
			{//ﾊﾟｯｼﾌﾞ回復技	HPが少ないとHPがちょっとづつ回復する
				HP_I							+= (int)(MaxHP_I * (0.03f + kaifuku_bonus));
			}

			switch (ﾕﾆｯﾄｽｷﾙ)
			{
				case SKILL.HP回復Lv1:
					// The int cast truncates: MaxHP 100, Lv1, CPU, no 回復 policy gives
					// 100*0.02*1.2=2.4, so 2 HP.
					HP_I						+= (int)(MaxHP_I * (0.02f + kaifuku_bonus) * cpu_bonus);
					break;
				case SKILL.HP回復Lv2:
					HP_I						+= (int)(MaxHP_I * (0.03f + kaifuku_bonus) * cpu_bonus);
					break;
				case SKILL.HP回復Lv3:
					HP_I						+= (int)(MaxHP_I * (0.04f + kaifuku_bonus) * cpu_bonus);
					break;
				default:
					break;
			}

			if(HP_I > MaxHP_I)
			{
				HP_I							= MaxHP_I;
			}
		}
		else
		{//残HP10%回復　拠点にいなくても「残弾補給」的な意味で回復で
			Is未行動B							= true;

			float cpu_bonus						= 1;
			if(SeiryokuData_Ref.NumDataI != GG_Data.ﾌﾟﾚｲﾔｰ勢力I)
			{
				cpu_bonus						= 1.25f;
			}

			float kaifuku_bonus					= 0;

			if(SeiryokuData_Ref.内政 == SeiryokuData.NAISEI.回復)
			{
				kaifuku_bonus					= 0.1f + SeiryokuData_Ref.内政ﾚﾍﾞﾙI * 0.05f;
			}

			switch (ﾕﾆｯﾄｽｷﾙ)
			{
				case SKILL.HP回復Lv1:
					HP_I						+= (int)(MaxHP_I * (0.15f + kaifuku_bonus) * cpu_bonus);
					break;
				case SKILL.HP回復Lv2:
					HP_I						+= (int)(MaxHP_I * (0.20f + kaifuku_bonus) * cpu_bonus);
					break;
				case SKILL.HP回復Lv3:
					HP_I						+= (int)(MaxHP_I * (0.25f + kaifuku_bonus) * cpu_bonus);
					break;
				default:
					// Units without an HP skill still recover 10% plus any policy bonus; e.g.
					// MaxHP 200 for the player with no 回復 policy gains 20.
					HP_I						+= (int)(MaxHP_I * (0.1f + kaifuku_bonus) * cpu_bonus);
					break;
			}
			if(HP_I > MaxHP_I)
			{
				HP_I							= MaxHP_I;
			}
		}
	}

	//ｾｯﾄﾎﾟｲﾝﾄなどの操作対象側から呼ばれるﾌﾗｸﾞｾｯﾄ
	public void 行動ﾌﾗｸﾞｾｯﾄ処理(bool is_action)
	{
		if(is_action)
		{//行動を行ったなら
			#region	魔術師行動後取消ｽｷﾙ持ち特殊処理
			// Returns before the flag changes and before the UnitSet is notified, so such a mage
			// stays able to act.
			if(戦意F >= 8 && ﾕﾆｯﾄType == UNIT_TYPE.魔術師)
			{//戦意８以上の魔術師の取消ｽｷﾙ発動を阻害して行動済みにしない
				return;
			}
			#endregion

			Is未行動B							= false;
		}
		else
		{//行動が行えなかったら
			Is未行動B							= true;
		}

		// Requires ﾕﾆｯﾄｾｯﾄ to have run, because ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ is dereferenced without a null check.
		ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ.行動済ﾕﾆｯﾄの変更処理(is_action);
	}

	//地形における戦意低下処理		自勢力の領地と敵勢力の領地で低下値が異なる
	public void 移動での戦意変動(bool is_my_area)
	{
		// In own territory, infantry loses 0.1 and other types lose 0.5; elsewhere the losses are
		// 0.75 and 1.
		if(is_my_area)
		{
			switch (ﾕﾆｯﾄType)
			{
				case UNIT_TYPE.歩兵:
					戦意F						-= 0.1f;
					break;
				default:
					戦意F						-= 0.5f;
					break;
			}
		}
		else
		{
			switch (ﾕﾆｯﾄType)
			{
				case UNIT_TYPE.歩兵:
					戦意F						-= 0.75f;
					break;
				default:
					戦意F						-= 1;
					break;
			}
		}

		if(戦意F < 0)
		{
			戦意F								= 0;
		}
	}

	//ｾｯﾄ可能か判定
	public bool IsCanSet()
	{
		if(ﾕﾆｯﾄ座標P != Point.Empty)
		{
			return false;
		}
		if(HP_I < 1)
		{
			return false;
		}
		return true;
	}


	public enum UNIT_TYPE
	{
		歩兵									= 0,
		弓使い									= 1,
		魔術師									= 2,
		NO										= 3
	}
	#endregion
}
