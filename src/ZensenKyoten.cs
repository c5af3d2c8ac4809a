/*
 * Builds the CPU's view of one board point and its enemy-held neighbours, scoring unit strength to
 * decide where units are needed and which neighbour to attack. The three-argument constructor
 * serves a point of the evaluated faction. It creates a child node for each orthogonal neighbour
 * held by another selectable faction, then computes its own strength and a ratio against each
 * child. The four-argument constructor builds those children and only scores them. Ratios are
 * appended in 隣接敵拠点L order, and 攻撃対象拠点の抽出 relies on that index alignment.
 */
using Godot;
using System.Drawing;
using System.Collections.Generic;

public class ZensenKyoten
{
	SeiryokuData_ForCPU Sdata_CPU_ref;

	#region	プロパティメンバ
	/// <summary>
	/// Allocated only by the three-argument constructor; stays null on child nodes.
	/// </summary>
	public List<ZensenKyoten>	隣接敵拠点L;
	public UnitData				ﾕﾆｯﾄﾃﾞｰﾀ;
	public float				戦力F;
	/// <summary>
	/// Index i holds the ratio against 隣接敵拠点L[i]: -1 when this point has no unit, and 100 when the
	/// neighbour has none.
	/// </summary>
	public List<float>			対象拠点との戦力比FL;
	public bool					Is隣接自勢力拠点のﾕﾆｯﾄ有無B;
	/// <summary>
	/// Distinct faction numbers among the neighbours, in discovery order.
	/// </summary>
	public List<int>			隣接勢力LI;

	public float				攻撃対象の隣敵拠点の戦力比F;

	public float				ﾕﾆｯﾄｾｯﾄの緊急度F;
	public bool					Isﾕﾆｯﾄｾｯﾄ要B;
	public bool					IsﾕﾆｯﾄON_B;
	public bool					Is隣接敵ﾎﾟｲﾝﾄﾕﾆｯﾄON_B;

	private int						勢力番号I = -1;
	public Point					拠点P = Point.Empty;
	public int						攻撃対象の隣接敵拠点のﾘｽﾄ番号I = -1;
	#endregion

	#region	ｺﾝｽﾄﾗｸﾀ
	public ZensenKyoten(Point po, int snum, SeiryokuData sdata, SeiryokuData_ForCPU sdata_cpu)
	{
		Sdata_CPU_ref								= sdata_cpu;

		勢力番号I									= snum;
		拠点P										= po;

		for(int LI = 0; LI < sdata.ﾕﾆｯﾄL.Count; LI++)
		{//ﾕﾆｯﾄﾃﾞｰﾀの取得処理
			if(sdata.ﾕﾆｯﾄL[LI].ﾕﾆｯﾄ座標P == po)
			{
				ﾕﾆｯﾄﾃﾞｰﾀ							= sdata.ﾕﾆｯﾄL[LI];
				break;
			}
		}

		Is隣接自勢力拠点のﾕﾆｯﾄ有無B				= false;

		// Only the left neighbour (-1,0) is checked for a same-faction unit, and only when that
		// tile belongs to faction snum.
		if(sdata_cpu.隣接勢力番号の取得(po, -1, 0) == snum)
		{
			Point	fri_po							= new Point(po.X - 1, po.Y);

			for(int LI = 0; LI < sdata.ﾕﾆｯﾄL.Count; LI++)
			{
				if(sdata.ﾕﾆｯﾄL[LI].ﾕﾆｯﾄ座標P == fri_po)
				{
					Is隣接自勢力拠点のﾕﾆｯﾄ有無B	= true;
					break;
				}
			}
		}

		// Children get only a strength score; their ratio and list fields are not filled.
		拠点戦力の計算();
	}
	//ｾｯﾄﾎﾟｲﾝﾄとして使用するｺﾝｽﾄﾗｸﾀ
	public ZensenKyoten(Point po, SeiryokuData sdata, SeiryokuData_ForCPU sdata_cpu)
	{	//各拠点のﾃﾞｰﾀを扱う大本なので、各ﾃﾞｰﾀは０が初期値
		Sdata_CPU_ref								= sdata_cpu;

		勢力番号I									= sdata.NumDataI;
		拠点P										= po;

		隣接敵拠点L									= new List<ZensenKyoten>();
		対象拠点との戦力比FL						= new List<float>();
		隣接勢力LI									= new List<int>();

		for(int LI = 0; LI < sdata.ﾕﾆｯﾄL.Count; LI++)
		{//ﾕﾆｯﾄﾃﾞｰﾀの取得処理
			if(sdata.ﾕﾆｯﾄL[LI].ﾕﾆｯﾄ座標P == po)
			{
				ﾕﾆｯﾄﾃﾞｰﾀ							= sdata.ﾕﾆｯﾄL[LI];
				break;
			}
		}

		int							num_data			= sdata_cpu.隣接勢力番号の取得(拠点P, -1, 0);
		// Skips own tiles, negative results and the 選択不可 value; the same test repeats for the
		// other three directions.
		if(num_data != sdata.NumDataI && num_data >= 0 && num_data != (int)GG_Data.SEIRYOKU.選択不可)
		{
			Point						tar_po			= sdata_cpu.隣接拠点の取得(po, -1, 0);
			隣接敵拠点L.Add(new ZensenKyoten(tar_po, num_data, GG_Data.勢力L[num_data], GG_Data.勢力L_ForCPU[num_data]));
			隣接勢力LI.Add(num_data);
		}

		num_data									= sdata_cpu.隣接勢力番号の取得(拠点P, 1, 0);
		if(num_data != sdata.NumDataI && num_data >= 0 && num_data != (int)GG_Data.SEIRYOKU.選択不可)
		{
			Point						tar_po			= sdata_cpu.隣接拠点の取得(po, 1, 0);
			隣接敵拠点L.Add(new ZensenKyoten(tar_po, num_data, GG_Data.勢力L[num_data], GG_Data.勢力L_ForCPU[num_data]));

			bool						IsAdd			= true;
			for(int LI = 0; LI < 隣接勢力LI.Count; LI++)
			{
				if(隣接勢力LI[LI] == num_data)
				{
					IsAdd							= false;
				}
			}
			if(IsAdd)
			{
				隣接勢力LI.Add(num_data);
			}
		}

		num_data									= sdata_cpu.隣接勢力番号の取得(拠点P, 0, -1);
		if(num_data != sdata.NumDataI && num_data >= 0 && num_data != (int)GG_Data.SEIRYOKU.選択不可)
		{
			Point						tar_po			= sdata_cpu.隣接拠点の取得(po, 0, -1);
			隣接敵拠点L.Add(new ZensenKyoten(tar_po, num_data, GG_Data.勢力L[num_data], GG_Data.勢力L_ForCPU[num_data]));

			bool						IsAdd			= true;
			for(int LI = 0; LI < 隣接勢力LI.Count; LI++)
			{
				if(隣接勢力LI[LI] == num_data)
				{
					IsAdd							= false;
				}
			}
			if(IsAdd)
			{
				隣接勢力LI.Add(num_data);
			}
		}

		num_data									= sdata_cpu.隣接勢力番号の取得(拠点P, 0, 1);
		if(num_data != sdata.NumDataI && num_data >= 0 && num_data != (int)GG_Data.SEIRYOKU.選択不可)
		{
			Point						tar_po			= sdata_cpu.隣接拠点の取得(po, 0, 1);
			隣接敵拠点L.Add(new ZensenKyoten(tar_po, num_data, GG_Data.勢力L[num_data], GG_Data.勢力L_ForCPU[num_data]));

			bool						IsAdd			= true;
			for(int LI = 0; LI < 隣接勢力LI.Count; LI++)
			{
				if(隣接勢力LI[LI] == num_data)
				{
					IsAdd							= false;
				}
			}
			if(IsAdd)
			{
				隣接勢力LI.Add(num_data);
			}
		}

		// Strength must exist before the ratios, which test it for -1 and divide by it.
		拠点戦力の計算();

		for(int LI = 0; LI < 隣接敵拠点L.Count; LI++)
		{
			拠点戦力比の計算(隣接敵拠点L[LI]);
		}
	}
	#endregion

	#region	関数
	//拠点の戦力計算
	public	void	拠点戦力の計算()
	{
		IsﾕﾆｯﾄON_B									= false;
		if(ﾕﾆｯﾄﾃﾞｰﾀ == null)
		{
			// -1 marks an empty point, and the ratio code tests for that exact value.
			戦力F									= -1;
			return;
		}

		IsﾕﾆｯﾄON_B									= true;
		switch(ﾕﾆｯﾄﾃﾞｰﾀ.ﾕﾆｯﾄｽｷﾙ)
		{
			case UnitData.SKILL.防御Lv1:
			case UnitData.SKILL.攻撃Lv1:
				// Adds onto 戦力F, which starts at 0 in a newly built object.
				戦力F								+= ﾕﾆｯﾄﾃﾞｰﾀ.HP_I * 1.1f;
				break;
			case UnitData.SKILL.防御Lv2:
			case UnitData.SKILL.攻撃Lv2:
				戦力F								+= ﾕﾆｯﾄﾃﾞｰﾀ.HP_I * 1.2f;
				break;
			case UnitData.SKILL.防御Lv3:
			case UnitData.SKILL.攻撃Lv3:
				戦力F								+= ﾕﾆｯﾄﾃﾞｰﾀ.HP_I * 1.3f;
				break;
			default:
				戦力F								+= ﾕﾆｯﾄﾃﾞｰﾀ.HP_I;
				break;
		}

		// Example: HP 50 with 攻撃Lv2 and morale 5 gives 50*1.2=60, then 60*1.5=90.
		戦力F										*= 1f + ﾕﾆｯﾄﾃﾞｰﾀ.戦意F * 0.1f;
	}

	//拠点戦力比の計算
	public	void 拠点戦力比の計算(ZensenKyoten tar_po_data)
	{			//対象拠点との戦力比を出す…対象のﾕﾆｯﾄ無しは無視
		//戦力が-1なら移動力補完の緊急度計算	さらにﾀｰｹﾞｯﾄにﾕﾆｯﾄがいなければ緊急度は最小に
		//ﾄﾞｯﾄがある場所（縁線拠点）には最低１体のﾕﾆｯﾄを置いておきたい
		if(戦力F == -1)
		{
			// Keeps 対象拠点との戦力比FL aligned with 隣接敵拠点L even when no ratio can be computed.
			対象拠点との戦力比FL.Add(-1);
			Isﾕﾆｯﾄｾｯﾄ要B							= true;
			if(tar_po_data.戦力F == -1)
			{
				ﾕﾆｯﾄｾｯﾄの緊急度F					= 1f;
			}
			else
			{
				ﾕﾆｯﾄｾｯﾄの緊急度F					= 10f;
			}
			return;
		}
		else
		{
			if(tar_po_data.戦力F == -1)	//自身は戦力が有り、対象は戦力が無い場合	
			{
				対象拠点との戦力比FL.Add(100); return;
			}
		}

		//戦力比の取得
		float						temp_sen_F		= tar_po_data.戦力F;
		if(tar_po_data.Is隣接自勢力拠点のﾕﾆｯﾄ有無B)
		{//自勢力のﾕﾆｯﾄがあるならその拠点は"蓋"になるので、相手の戦力に数値を足す
			// A neighbour backed by its own faction's unit to its left counts 25% stronger, which
			// lowers the ratio.
			temp_sen_F								*= 1.25f;
		}

		float						res_F			= 戦力F / temp_sen_F;
		対象拠点との戦力比FL.Add(res_F);

		//検索
		float						hikaku_F		= 0f;
		int							ret_I			= -1;
		// Finds the lowest ratio, provided one is below 0.5; entries before the first such one are
		// all at least 0.5, so this is the overall minimum. E.g. ratios 0.8, 0.4, 0.25 give 0.25
		// and urgency 1/0.25=4.
		for(int LI = 0; LI < 対象拠点との戦力比FL.Count; LI++)
		{
			if(ret_I == -1)//初回
			{
				if(対象拠点との戦力比FL[LI] < 0.5f)
				{
					hikaku_F						= 対象拠点との戦力比FL[LI];
					ret_I							= LI;
				}
			}
			else
			{
				if(対象拠点との戦力比FL[LI] < hikaku_F)
				{
					hikaku_F						= 対象拠点との戦力比FL[LI];
					ret_I							= LI;
				}
			}
		}

		if(ret_I != -1)
		{
			Isﾕﾆｯﾄｾｯﾄ要B							= true;
			// A minimum of 0 leaves the previous urgency in place.
			if(hikaku_F > 0)
			{
				ﾕﾆｯﾄｾｯﾄの緊急度F					= 1f / hikaku_F;
			}
		}
		else
		{
			Isﾕﾆｯﾄｾｯﾄ要B							= false;
			ﾕﾆｯﾄｾｯﾄの緊急度F						= 0;
		}
	}

	//敵拠点にﾕﾆｯﾄを配置するときの攻撃対象拠点の絞り込み
	public void	攻撃対象拠点の抽出()
	{
		// Looks the unit up again from the faction rather than using the ﾕﾆｯﾄﾃﾞｰﾀ captured at
		// construction.
		UnitData					data			= GG_Data.勢力L[勢力番号I].ﾕﾆｯﾄﾃﾞｰﾀ取得(拠点P);

		if(data == null)//進攻をやめてﾕﾆｯﾄｻｰﾁ開始
		{
			攻撃対象の隣接敵拠点のﾘｽﾄ番号I				= -1;
			攻撃対象の隣敵拠点の戦力比F				= 0;
			return;
		}

		//戦力比全部見て最大のものを記録する
		float max_F = 0;
		int ret_I = -1;
		for(int LI = 0; LI < 隣接敵拠点L.Count; LI++)
		{
			if(Sdata_CPU_ref.攻撃対象勢力I == 隣接敵拠点L[LI].勢力番号I)
			{//攻撃対象の選定
				// Strict > with a maximum starting at 0 means only positive ratios qualify and
				// ties keep the earliest neighbour; if none qualifies, the results are -1 and 0.
				if(対象拠点との戦力比FL[LI] > max_F)
				{
					ret_I							= LI;
					max_F								= 対象拠点との戦力比FL[LI];
				}
			}
		}
		攻撃対象の隣接敵拠点のﾘｽﾄ番号I						= ret_I;
		攻撃対象の隣敵拠点の戦力比F				= max_F;
	}


	//自勢力拠点へのﾕﾆｯﾄｾｯﾄを確認
	public void	ﾕﾆｯﾄｾｯﾄの必要性の確認()
	{
		// Clears urgency without touching Isﾕﾆｯﾄｾｯﾄ要B.
		ﾕﾆｯﾄｾｯﾄの緊急度F							= 0;
		return;
	}

	//指定した拠点へのﾕﾆｯﾄの方向が適正か計算
	public float ﾕﾆｯﾄ方向による補正計算(ZensenKyoten tar_kyoten)
	{
		// dif is this point minus the target. Each adjacent case returns 1.5 when the target faces
		// along the step from this point to the target (UP meaning decreasing Y), else 0.8. The
		// target's unit is read without a null check.
		Point						dif				= new Point(拠点P.X - tar_kyoten.拠点P.X, 拠点P.Y - tar_kyoten.拠点P.Y);

		if(dif.X == -1 && dif.Y == 0)
		{//X=-1、Y=0はｾｯﾄ点が対象拠点の左にある
			if(tar_kyoten.ﾕﾆｯﾄﾃﾞｰﾀ.ﾕﾆｯﾄ向き == UnitSet.DIRECTION.RIGHT)//対象が右を向いているなら補正
			{										
				return 1.5f;
			}
			else
			{
				return 0.8f;
			}
		}

		if(dif.X == 1 && dif.Y == 0)
		{
			if(tar_kyoten.ﾕﾆｯﾄﾃﾞｰﾀ.ﾕﾆｯﾄ向き == UnitSet.DIRECTION.LEFT)//対象が左を向いているなら補正
			{										
				return 1.5f;
			}
			else
			{
				return 0.8f;
			}
		}

		if(dif.X == 0 && dif.Y == -1)
		{
			if(tar_kyoten.ﾕﾆｯﾄﾃﾞｰﾀ.ﾕﾆｯﾄ向き == UnitSet.DIRECTION.DOWN)//対象が下を向いているなら補正
			{										
				return 1.5f;
			}
			else
			{
				return 0.8f;
			}
		}

		if(dif.X == 0 && dif.Y == 1)
		{
			if(tar_kyoten.ﾕﾆｯﾄﾃﾞｰﾀ.ﾕﾆｯﾄ向き == UnitSet.DIRECTION.UP)//対象が上を向いているなら補正
			{										
				return 1.5f;
			}
			else
			{
				return 0.8f;
			}
		}

		// Any non-adjacent pair, including the same point, shows an alert and yields 0.
		Godot.OS.Alert("方向計算異常");
		return 0;
	}

	//指定した拠点へのﾕﾆｯﾄの方向が正しいか判定
	public bool ﾕﾆｯﾄ方向の修正要否の確認(ZensenKyoten tar_kyoten)
	{
		if(tar_kyoten.ﾕﾆｯﾄﾃﾞｰﾀ == null)
		{//対象拠点にﾕﾆｯﾄが無ければ方向転換は不要
			return false;
		}
		// Requires this point's unit. The expected facing is the side this point lies on relative
		// to the target, e.g. LEFT when this point has the smaller X.
		Point						dif				= new Point(拠点P.X - tar_kyoten.拠点P.X, 拠点P.Y - tar_kyoten.拠点P.Y);

		if(dif.X == -1 && dif.Y == 0)
		{//X=-1、Y=0はｾｯﾄ点が対象拠点の左にある
			if(ﾕﾆｯﾄﾃﾞｰﾀ.ﾕﾆｯﾄ向き != UnitSet.DIRECTION.LEFT)//左を向いていないなら修正
			{										
				return true;
			}
			else
			{
				return false;
			}
		}

		if(dif.X == 1 && dif.Y == 0)
		{
			if(ﾕﾆｯﾄﾃﾞｰﾀ.ﾕﾆｯﾄ向き != UnitSet.DIRECTION.RIGHT)//右を向いていないなら修正
			{										
				return true;
			}
			else
			{
				return false;
			}
		}

		if(dif.X == 0 && dif.Y == -1)
		{
			if(ﾕﾆｯﾄﾃﾞｰﾀ.ﾕﾆｯﾄ向き != UnitSet.DIRECTION.UP)//上を向いていないなら修正
			{										
				return true;
			}
			else
			{
				return false;
			}
		}

		if(dif.X == 0 && dif.Y == 1)
		{
			if(ﾕﾆｯﾄﾃﾞｰﾀ.ﾕﾆｯﾄ向き != UnitSet.DIRECTION.DOWN)//下を向いていないなら修正
			{										
				return true;
			}
			else
			{
				return false;
			}
		}

		// Non-adjacent pairs show an alert and report that no correction is needed.
		Godot.OS.Alert("方向計算異常");
		return false;
	}
	#endregion
}
