/*
 * Plans one faction's computer-controlled turn from the shared ownership grid GG_Data.支配勢力情報LLI,
 * indexed [X][Y]. 勢力ﾊﾟﾜｰの計算 totals unit strength on its own. 隣接勢力の確認 fills the neighbour and
 * frontline lists, which every later step reads, so it must run first. 攻撃対象ﾎﾟｲﾝﾄの選定 clears and
 * refills the paired attack-origin and attack-target lists, and 隣接ﾕﾆｯﾄの攻撃判定 then appends to those
 * same lists. ﾕﾆｯﾄ移動判定 uses a recursive search over a shared visited grid to find each off-front
 * unit a first step toward the frontline, and ﾕﾆｯﾄｾｯﾄ対象拠点の選出 lists the frontline tiles that ask
 * for a unit.
 */
using Godot;
using System;
using System.Collections.Generic;
using System.Drawing;
using static Godot.GD;

public class SeiryokuData_ForCPU
{
	//勢力番号（ﾃﾞｰﾀ管理元でのｲﾝﾃﾞｯｸｽ番号）
	public int 勢力番号I;
	//ﾃﾞｰﾀ管理元のｸﾗｽへの参照
	public SeiryokuData Sdata_Ref;
	//支配拠点数
	public float 支配拠点数 = 0;
	//ﾕﾆｯﾄﾊﾟﾜｰ
	public float ﾕﾆｯﾄﾊﾟﾜｰ = 0;

	//※※※※※※※※※※※※※※※※　隣接勢力、それに伴う前線拠点の確認　※※※※※※※※※※※※※※※※
	//隣接勢力ﾘｽﾄ
	public List<int> 隣接勢力LI = new();
	//前線拠点ﾘｽﾄ
	public List<ZensenKyoten> 前線拠点L = new();
	//隣接拠点の座標登録用
	public List<Point> 隣接拠点PL = new();
	//↑に登録した拠点の座標を持ってる隣接勢力
	public List<int> 隣接拠点勢力LI;

	//※※※※※※※※※※※※※※※※　攻撃判定　※※※※※※※※※※※※※※※※※※※※※※※
	//攻撃対象勢力（隣接勢力から選出）
	public int 攻撃対象勢力I = -1;
	//攻撃元拠点
	public List<Point> 攻撃元拠点LP = new();
	//攻撃対象拠点
	public List<Point> 攻撃対象拠点LP = new();

	//※※※※※※※※※※※※※※※※　ﾕﾆｯﾄ移動ﾙｰﾄ確認　※※※※※※※※※※※※※※※※※※※※※※※
	public class UnitMoveTarget
	{
		//移動ﾙｰﾄ探索の基軸にした拠点の座標
		public Point 移動元P = Point.Empty;
		//移動ﾙｰﾄの起点に設定したｻｲｸﾙ型拠点の座標
		public Point 移動先P = Point.Empty;
		//ﾕﾆｯﾄ番号
		public int ﾕﾆｯﾄ番号I = -1;
		//移動ﾙｰﾄ探索の基軸にした拠点から、ｻｲｸﾙ型拠点までの距離
		public int 距離I;

		public UnitMoveTarget(Point move_base, Point move_target, int unit_num, int distance)
		{
			移動元P = move_base;
			移動先P = move_target;
			ﾕﾆｯﾄ番号I = unit_num;
			距離I = distance;
		}

		/// <summary>
		/// Ties count as shortest because only a strictly smaller distance fails. Null arguments
		/// are ignored. With distances 3, 3 and 5, both of the 3s pass.
		/// </summary>
		public bool 最短ﾙｰﾄﾁｪｯｸ(UnitMoveTarget t0, UnitMoveTarget t1, UnitMoveTarget t2)
		{
			if (t0 != null && t0.距離I < 距離I)
			{
				return false;
			}

			if (t1 != null && t1.距離I < 距離I)
			{
				return false;
			}

			if (t2 != null && t2.距離I < 距離I)
			{
				return false;
			}

			return true;
		}
	}

	/// <summary>
	/// Holds one entry for each on-board unit that is off the frontline and has a route. 移動元P is
	/// the unit's tile, 移動先P is the first step toward the frontline, and 距離I is the step count.
	/// </summary>
	public List<UnitMoveTarget> ﾕﾆｯﾄ移動先ﾃﾞｰﾀL = new();

	//※※※※※※※※※※※※※※※※　ﾕﾆｯﾄのｾｯﾄ　※※※※※※※※※※※※※※※※※※※※※※※※※※※
	//防御ﾎﾟｲﾝﾄの確認に要素移動したﾕﾆｯﾄのﾘｽﾄ番号
	public List<int> ｾｯﾄ対象候補ﾕﾆｯﾄのﾘｽﾄ番号LI = new();
	//ﾕﾆｯﾄをｾｯﾄする拠点のﾘｽﾄ番号
	public List<int> ｾｯﾄ対象候補ﾎﾟｲﾝﾄﾘｽﾄ番号LI = new();
	//ﾕﾆｯﾄをｾｯﾄする拠点の緊急度
	public List<float> ﾕﾆｯﾄｾｯﾄの緊急度LF = new();

	//※※※※※※※※※※※※※※※※　その他　※※※※※※※※※※※※※※※※※※※※※※※
	//	ﾙｰﾄ検索におけるﾙｰﾌﾟ防止用
	private bool[][] ﾕﾆｯﾄ移動判定済LLB;
	//ﾙｰﾄ検索の再帰呼び出し回数
	private int count;

	/// <summary>
	/// The visited grid takes the map's fixed size, so it is ready before a scenario fills the map.
	/// </summary>
	public SeiryokuData_ForCPU(int snum, SeiryokuData sdata_ref)
	{
		勢力番号I = snum;
		Sdata_Ref = sdata_ref;

		//隣接勢力
		隣接勢力LI = new List<int>();
		//前線拠点
		前線拠点L = new List<ZensenKyoten>();
		//各隣接拠点の座標確認用
		隣接拠点PL = new List<Point>();
		//攻撃元拠点と対象拠点
		攻撃元拠点LP = new List<Point>();
		攻撃対象拠点LP = new List<Point>();
		//ﾕﾆｯﾄ移動先のﾃﾞｰﾀ
		ﾕﾆｯﾄ移動先ﾃﾞｰﾀL = new List<UnitMoveTarget>();
		//ﾕﾆｯﾄのｾｯﾄ関連
		ｾｯﾄ対象候補ﾕﾆｯﾄのﾘｽﾄ番号LI = new List<int>();
		ｾｯﾄ対象候補ﾎﾟｲﾝﾄﾘｽﾄ番号LI = new List<int>();
		ﾕﾆｯﾄｾｯﾄの緊急度LF = new List<float>();

		//ﾙｰﾄ検索時の各拠点の判定済み確認用
		ﾕﾆｯﾄ移動判定済LLB = new bool[MainSlg.TILE_CONST.TILE_X_NUM][];
		
		//総拠点位置Aと同じ二次元配列数
		for (int i = 0; i < ﾕﾆｯﾄ移動判定済LLB.Length; i++)
		{
			//総拠点Bと同じ二次元配列数
			ﾕﾆｯﾄ移動判定済LLB[i] = new bool[MainSlg.TILE_CONST.TILE_Z_NUM];
			
			//初期化
			for (int j = 0; j < ﾕﾆｯﾄ移動判定済LLB[i].Length; j++)
			{
				// The grid is indexed [X][Y] by map Points. The route search bounds-checks against
				// 支配勢力情報LLI, not this grid, so TILE_X_NUM and TILE_Z_NUM must be at least that
				// map's dimensions.
				ﾕﾆｯﾄ移動判定済LLB[i][j] = false;
			}
		}
	}

	//勢力ﾊﾟﾜｰの計算
	public void 勢力ﾊﾟﾜｰの計算()
	{
		// The total is reset first so that repeated calls do not accumulate.
		ﾕﾆｯﾄﾊﾟﾜｰ = 0;

		//進行中の勢力ﾕﾆｯﾄﾃﾞｰﾀ数分検索をする
		foreach (UnitData ud in Sdata_Ref.ﾕﾆｯﾄL)
		{
			//セット中以外のユニット
			if (!ud.IsCanSet())
			{
				//スキルごとに数値設定

				switch (ud.ﾕﾆｯﾄｽｷﾙ)
				{
					case UnitData.SKILL.防御Lv1:
					case UnitData.SKILL.攻撃Lv1:
						{
							//攻撃もしくは防御スキルなら10%増し
							ﾕﾆｯﾄﾊﾟﾜｰ += ud.HP_I * 1.1f;
							continue;   //switch文じゃなくて次のﾕﾆｯﾄへ
						}
					case UnitData.SKILL.防御Lv2:
					case UnitData.SKILL.攻撃Lv2:
						{
							//攻撃もしくは防御スキルなら20%増し
							ﾕﾆｯﾄﾊﾟﾜｰ += ud.HP_I * 1.2f;
							continue;   //switch文じゃなくて次のﾕﾆｯﾄへ
						}
					case UnitData.SKILL.防御Lv3:
					case UnitData.SKILL.攻撃Lv3:
						{
							//攻撃もしくは防御スキルなら30%増し
							ﾕﾆｯﾄﾊﾟﾜｰ += ud.HP_I * 1.3f;
							continue;   //switch文じゃなくて次のﾕﾆｯﾄへ
						}
				}
				// Units with no listed skill add their plain HP. With HP 100, 攻撃Lv2 adds 120, and
				// no skill adds 100.
				ﾕﾆｯﾄﾊﾟﾜｰ += ud.HP_I;
			}
		}

		//ﾌﾟﾚｲﾔｰ勢力の時は難易度で調整
		if (勢力番号I == GG_Data.ﾌﾟﾚｲﾔｰ勢力I)
		{
			// Only the player faction is scaled, and the result is truncated by the int cast. For
			// example, 333 on 難しい gives 233.1, which becomes 233. Levels not listed leave the
			// total unchanged.
			switch (GG_Data.ｹﾞｰﾑ難易度)
			{
				case GG_Data.GAME_LEVEL.簡単:
					{
						//1.5倍
						ﾕﾆｯﾄﾊﾟﾜｰ = (int)(ﾕﾆｯﾄﾊﾟﾜｰ * 1.5f);
						break;
					}
				case GG_Data.GAME_LEVEL.やさしめ:
					{
						//1.15倍
						ﾕﾆｯﾄﾊﾟﾜｰ = (int)(ﾕﾆｯﾄﾊﾟﾜｰ * 1.15f);
						break;
					}
				case GG_Data.GAME_LEVEL.難しい:
					{
						//0.7倍
						ﾕﾆｯﾄﾊﾟﾜｰ = (int)(ﾕﾆｯﾄﾊﾟﾜｰ * 0.7f);
						break;
					}
				case GG_Data.GAME_LEVEL.げきむず:
					{
						//0.4倍
						ﾕﾆｯﾄﾊﾟﾜｰ = (int)(ﾕﾆｯﾄﾊﾟﾜｰ * 0.4f);
						break;
					}
			}
		}
	}

	//各支配拠点の隣接勢力ﾁｪｯｸ
	public void 隣接勢力の確認()
	{
		//初期化
		隣接勢力LI.Clear();
		// All three lists are rebuilt from scratch on each call.
		前線拠点L.Clear();
		隣接拠点PL.Clear();

		//すべての支配ﾎﾟｲﾝﾄから隣接勢力を検索
		for (int i = 0; i < Sdata_Ref.支配拠点PL.Count; i++)
		{
			//前線ﾎﾟｲﾝﾄかどうか
			bool is_zensen = false;

			//============================拠点判定=======================================

			//他支配拠点の取得・登録
			//0番の二次元配列数は総ﾎﾟｲﾝﾄ数、1番の二次元配列数は総ﾎﾟｲﾝﾄ回数
			//はみ出しのﾁｪｯｸはこのﾒｿｯﾄ中で行う

			//===========================左=======================================

			int rinsetsu_snum = 隣接勢力番号の取得(Sdata_Ref.支配拠点PL[i], -1, 0);
			//-1は居ない

			//勢力が-1でなく自勢力でないとき,48（空白地）でもない場合
			if (rinsetsu_snum != -1 && rinsetsu_snum != 勢力番号I && rinsetsu_snum != (int)GG_Data.SEIRYOKU.選択不可)
			{
				// The same enemy tile can be added once for each own tile next to it, so 隣接拠点PL
				// may hold duplicates. 隣接勢力LI stays unique.
				隣接勢力の番号登録(rinsetsu_snum);
				隣接拠点PL.Add(隣接拠点の取得(Sdata_Ref.支配拠点PL[i], -1, 0));

				is_zensen = true;
			}

			//===========================右=========================
			rinsetsu_snum = 隣接勢力番号の取得(Sdata_Ref.支配拠点PL[i], 1, 0);
			if (rinsetsu_snum != -1 && rinsetsu_snum != 勢力番号I && rinsetsu_snum != (int)GG_Data.SEIRYOKU.選択不可)
			{
				隣接勢力の番号登録(rinsetsu_snum);
				隣接拠点PL.Add(隣接拠点の取得(Sdata_Ref.支配拠点PL[i], 1, 0));

				is_zensen = true;
			}

			//=============================下================================
			rinsetsu_snum = 隣接勢力番号の取得(Sdata_Ref.支配拠点PL[i], 0, -1);
			if (rinsetsu_snum != -1 && rinsetsu_snum != 勢力番号I && rinsetsu_snum != (int)GG_Data.SEIRYOKU.選択不可)
			{
				隣接勢力の番号登録(rinsetsu_snum);
				隣接拠点PL.Add(隣接拠点の取得(Sdata_Ref.支配拠点PL[i], 0, -1));

				is_zensen = true;
			}

			//===============================上================================
			rinsetsu_snum = 隣接勢力番号の取得(Sdata_Ref.支配拠点PL[i], 0, 1);
			if (rinsetsu_snum != -1 && rinsetsu_snum != 勢力番号I && rinsetsu_snum != (int)GG_Data.SEIRYOKU.選択不可)
			{
				隣接勢力の番号登録(rinsetsu_snum);
				隣接拠点PL.Add(隣接拠点の取得(Sdata_Ref.支配拠点PL[i], 0, 1));

				is_zensen = true;
			}

			//前線拠点のﾁｪｯｸ
			if (is_zensen)
			{
				//前線ﾎﾟｲﾝﾄﾘｽﾄに登録
				前線拠点L.Add(new ZensenKyoten(Sdata_Ref.支配拠点PL[i], Sdata_Ref, this));
			}
		}
	}

	//空白地(48)が隣接勢力判定されることがあるので
	//0未満と48と自分の勢力は隣接勢力リストから除外
	private void 隣接勢力の番号登録(int snum)
	{
		// Keeps 隣接勢力LI sorted ascending and free of duplicates. With [2,5], adding 3 inserts at
		// index 1 to give [2,3,5], adding 5 returns early, and adding 7 appends at the end.
		if (snum < 0)
		{
			return;
		}

		if (勢力番号I == snum || snum == (int)GG_Data.SEIRYOKU.選択不可)
		{
			return;
		}

		for (int i = 0; i < 隣接勢力LI.Count; i++)
		{
			if (隣接勢力LI[i] == snum)
			{
				return;
			}

			if (隣接勢力LI[i] > snum)
			{
				隣接勢力LI.Insert(i, snum);
				return;
			}
		}

		隣接勢力LI.Add(snum);
		return;
	}

	//指定した支配拠点の周囲の勢力を判定し、そのﾌﾟﾚｲﾔｰ番号を取得
	public int 隣接勢力番号の取得(Point base_po, int x_hosei, int y_hosei)
	{
		//はみ出し処理
		if (base_po.X + x_hosei <= 0 || base_po.X + x_hosei >= GG_Data.支配勢力情報LLI.Count)
		{
			// Because the test is <= 0, row 0 and column 0 count as outside, and -1 is returned
			// for them.
			return -1;
		}
		if (base_po.Y + y_hosei <= 0 || base_po.Y + y_hosei >= GG_Data.支配勢力情報LLI[0].Count)
		{
			return -1;
		}

		//隣接座標の勢力情報を返す
		return GG_Data.支配勢力情報LLI[base_po.X + x_hosei][base_po.Y + y_hosei];
	}

	//指定した支配拠点の周囲の拠点を判定し、座標を返す
	public Point 隣接拠点の取得(Point base_po, int x_hosei, int y_hosei)
	{
		//はみ出し処理
		if (base_po.X + x_hosei <= 0 || base_po.X + x_hosei >= GG_Data.支配勢力情報LLI.Count)
		{
			return Point.Empty;
		}
		if (base_po.Y + y_hosei <= 0 || base_po.Y + y_hosei >= GG_Data.支配勢力情報LLI[0].Count)
		{
			return Point.Empty;
		}
		// Any owner value other than this faction yields the coordinate. A same-faction or
		// out-of-range neighbour yields Point.Empty.
		if (GG_Data.支配勢力情報LLI[base_po.X + x_hosei][base_po.Y + y_hosei] != 勢力番号I)
		{
			//隣接座標の勢力情報を返す
			return new Point(base_po.X + x_hosei, base_po.Y + y_hosei);
		}

		//勢力違いで無ければ空の座標を返す
		return Point.Empty;
	}

	//※※※※※※※※※※※※※※※※　ここから一つのユニットになってからの動き　※※※※※※※※※※※※※※※

	//攻撃対象勢力の選出
	public void 攻撃対象勢力の選定()
	{
		//初期化
		攻撃対象勢力I = -1;

		// The best count starts at 0, so only a faction with at least one tile can be chosen. The
		// strict > keeps the earlier, lower-numbered faction on a tie, because 隣接勢力LI is sorted.
		// If none qualifies, the target stays -1.
		int high_density_ID = -1;
		int high_density_POP = 0;

		//隣接勢力を探索し、最も密度の著しい（拠点数が多い）勢力を対象に選出
		for (int rin_num = 0; rin_num < 隣接勢力LI.Count; rin_num++)
		{
			//ﾌﾟﾚｲﾔｰ勢力が居る場合は最優先
			if (隣接勢力LI[rin_num] == GG_Data.ﾌﾟﾚｲﾔｰ勢力I)
			{
				// The list is scanned in ascending faction order. If both the player and 独立勢力 are
				// adjacent, whichever has the lower number is chosen.
				攻撃対象勢力I = 隣接勢力LI[rin_num];
				return;
			}

			//反乱勢力が居る場合は最優先
			if (隣接勢力LI[rin_num] == (int)GG_Data.SEIRYOKU.独立勢力)
			{
				攻撃対象勢力I = 隣接勢力LI[rin_num];
				return;
			}

			//隣接勢力の支配拠点数
			int teki_rinsetsu_num = (int)(GG_Data.勢力L_ForCPU[隣接勢力LI[rin_num]].支配拠点数);

			// Faction counts are read from GG_Data.勢力L_ForCPU, indexed by faction number, so those
			// entries must already hold current 支配拠点数 values.
			if (teki_rinsetsu_num == 0)
			{
				//敵が居ないなら無視
				continue;
			}

			if (隣接勢力LI[rin_num] == GG_Data.ﾌﾟﾚｲﾔｰ勢力I)
			{
				//ﾌﾟﾚｲﾔｰ勢力の時は難易度で調整
				switch (GG_Data.ｹﾞｰﾑ難易度)
				{
					case GG_Data.GAME_LEVEL.簡単:
						{
							//1.5倍で計算
							teki_rinsetsu_num = (int)(teki_rinsetsu_num * 1.5f);
						}
						break;
					case GG_Data.GAME_LEVEL.やさしめ:
						{
							//1.15倍で計算
							teki_rinsetsu_num = (int)(teki_rinsetsu_num * 1.15f);
						}
						break;
					case GG_Data.GAME_LEVEL.難しい:
						{
							//0.75倍で計算
							teki_rinsetsu_num = (int)(teki_rinsetsu_num * 0.75f);
						}
						break;
					case GG_Data.GAME_LEVEL.げきむず:
						{
							//0.5倍で計算
							teki_rinsetsu_num = (int)(teki_rinsetsu_num * 0.5f);
						}
						break;
				}
			}

			//拠点数の多い敵かどうか比較する
			if (teki_rinsetsu_num > high_density_POP)
			{
				high_density_ID = 隣接勢力LI[rin_num];
				high_density_POP = teki_rinsetsu_num;
			}
		}

		//返す
		攻撃対象勢力I = high_density_ID;
	}

	//攻撃対象拠点のﾁｪｯｸ
	public void 攻撃対象ﾎﾟｲﾝﾄの選定()
	{
		//初期化
		攻撃元拠点LP.Clear();
		攻撃対象拠点LP.Clear();

		//ﾘｽﾄ数分ﾙｰﾌﾟ
		for (int i = 0; i < 前線拠点L.Count; i++)
		{
			//拠点ﾃﾞｰﾀの攻撃対象拠点抽出（自身を攻撃する拠点）
			前線拠点L[i].攻撃対象拠点の抽出();
		}

		//ﾘｽﾄ数分ﾙｰﾌﾟ
		for (int i = 0; i < 前線拠点L.Count; i++)
		{
			//攻撃対象の拠点を取得出来た場合
			if (前線拠点L[i].攻撃対象の隣接敵拠点のﾘｽﾄ番号I != -1)
			{
				//攻撃元と攻撃対象の敵拠点ﾘｽﾄに登録
				攻撃元拠点LP.Add(前線拠点L[i].拠点P);
				// 攻撃元拠点LP and 攻撃対象拠点LP are parallel lists, so index k of one pairs with index k of
				// the other. Tiles whose chosen index is -1 add nothing.
				攻撃対象拠点LP.Add(前線拠点L[i].隣接敵拠点L[前線拠点L[i].攻撃対象の隣接敵拠点のﾘｽﾄ番号I].拠点P);
			}
		}
	}

	//任意拠点への移動を判定し、周辺への攻撃を行うか決定
	public void 隣接ﾕﾆｯﾄの攻撃判定()
	{
		//ﾕﾆｯﾄﾃﾞｰﾀを参照
		for (int i = 0; i < Sdata_Ref.ﾕﾆｯﾄL.Count; i++)
		{
			// Runs after 攻撃対象ﾎﾟｲﾝﾄの選定 because it appends to and reads the lists that method
			// clears. The target checks use GG_Data.Cur勢力I, not 勢力番号I.
			UnitData ud = Sdata_Ref.ﾕﾆｯﾄL[i];

			//ﾕﾆｯﾄが盤上に居て行動済でない場合
			if (ud.ﾕﾆｯﾄ座標P != Point.Empty && ud.Is未行動B)
			{
				//攻撃可能な影響範囲拠点がある場合
				bool is_enemy = false;

				//今回移動を起こせる範囲の拠点ﾘｽﾄ番号
				List<Point> kouho_base_PL = new();

				//ﾕﾆｯﾄの座標を基準に攻撃対象の拠点を確認
				//左
				Point po_0 = GG_Data.MainSlg_Ref.攻撃対象ﾎﾟｲﾝﾄ判定(
					GG_Data.Cur勢力I,
					ud.ﾕﾆｯﾄ座標P.X - 1,
					ud.ﾕﾆｯﾄ座標P.Y);

				// An X of -1 means no target. Otherwise X and Y are used below as a faction number
				// and a unit index into GG_Data.勢力L, not as map coordinates.
				if (po_0.X != -1)
				{
					is_enemy = true;
					kouho_base_PL.Add(po_0);
				}

				//右
				Point po_1 = GG_Data.MainSlg_Ref.攻撃対象ﾎﾟｲﾝﾄ判定(
					GG_Data.Cur勢力I,
					ud.ﾕﾆｯﾄ座標P.X + 1,
					ud.ﾕﾆｯﾄ座標P.Y);

				if (po_1.X != -1)
				{
					is_enemy = true;
					kouho_base_PL.Add(po_1);
				}

				//下
				Point po_2 = GG_Data.MainSlg_Ref.攻撃対象ﾎﾟｲﾝﾄ判定(
					GG_Data.Cur勢力I,
					ud.ﾕﾆｯﾄ座標P.X,
					ud.ﾕﾆｯﾄ座標P.Y - 1);

				if (po_2.X != -1)
				{
					is_enemy = true;
					kouho_base_PL.Add(po_2);
				}

				//上
				Point po_3 = GG_Data.MainSlg_Ref.攻撃対象ﾎﾟｲﾝﾄ判定(
					GG_Data.Cur勢力I,
					ud.ﾕﾆｯﾄ座標P.X,
					ud.ﾕﾆｯﾄ座標P.Y + 1);

				if (po_3.X != -1)
				{
					is_enemy = true;
					kouho_base_PL.Add(po_3);
				}

				//侵略可能拠点リストが０の場合
				if (kouho_base_PL.Count == 0)
				{
					//それぞれの位置に移動して侵略できるか確認
					if (GG_Data.MainSlg_Ref.侵略可能ﾎﾟｲﾝﾄ判定(
						GG_Data.Cur勢力I,
						ud.ﾕﾆｯﾄ座標P.X - 1,
						ud.ﾕﾆｯﾄ座標P.Y))
					{
						//今回移動を起こせる範囲の拠点ﾘｽﾄ番号
						kouho_base_PL.Add(new Point(ud.ﾕﾆｯﾄ座標P.X - 1, ud.ﾕﾆｯﾄ座標P.Y));
					}

					// These checks run only when no enemy unit is adjacent, so here is_enemy stays
					// false and the list holds real map coordinates.
					if (GG_Data.MainSlg_Ref.侵略可能ﾎﾟｲﾝﾄ判定(
						GG_Data.Cur勢力I,
						ud.ﾕﾆｯﾄ座標P.X + 1,
						ud.ﾕﾆｯﾄ座標P.Y))
					{
						//今回移動を起こせる範囲の拠点ﾘｽﾄ番号
						kouho_base_PL.Add(new Point(ud.ﾕﾆｯﾄ座標P.X + 1, ud.ﾕﾆｯﾄ座標P.Y));
					}

					if (GG_Data.MainSlg_Ref.侵略可能ﾎﾟｲﾝﾄ判定(
						GG_Data.Cur勢力I,
						ud.ﾕﾆｯﾄ座標P.X,
						ud.ﾕﾆｯﾄ座標P.Y - 1))
					{
						//今回移動を起こせる範囲の拠点ﾘｽﾄ番号
						kouho_base_PL.Add(new Point(ud.ﾕﾆｯﾄ座標P.X, ud.ﾕﾆｯﾄ座標P.Y - 1));
					}

					if (GG_Data.MainSlg_Ref.侵略可能ﾎﾟｲﾝﾄ判定(
						GG_Data.Cur勢力I,
						ud.ﾕﾆｯﾄ座標P.X,
						ud.ﾕﾆｯﾄ座標P.Y + 1))
					{
						//今回移動を起こせる範囲の拠点ﾘｽﾄ番号
						kouho_base_PL.Add(new Point(ud.ﾕﾆｯﾄ座標P.X, ud.ﾕﾆｯﾄ座標P.Y + 1));
					}
				}

				//要素数
				if (kouho_base_PL.Count != 0)
				{
					//移動先の拠点が今攻撃対象に登録されてないかを調べる
					if (is_enemy)
					{
						// Runs backwards, so a removal does not skip the candidate after it.
						for (int j = kouho_base_PL.Count - 1; j >= 0; j--)
						{
							//ﾕﾆｯﾄのINT値
							int snum = kouho_base_PL[j].X;
							// This is reached only when is_enemy is true, so every candidate came
							// from 攻撃対象ﾎﾟｲﾝﾄ判定 and is a (faction, unit) pair.
							int unum = kouho_base_PL[j].Y;

							//攻撃ﾘｽﾄにある場合はこの移動ﾙｰﾄは情報から削除
							foreach (Point attack_po in 攻撃対象拠点LP)
							{
								// Drops an enemy unit that already stands on a tile in 攻撃対象拠点LP,
								// whether the frontline pass or an earlier unit in this loop put
								// it there. The break stops further removals for the same j.
								if (GG_Data.勢力L[snum].ﾕﾆｯﾄL[unum].ﾕﾆｯﾄ座標P == attack_po)
								{
									//削除
									kouho_base_PL.RemoveAt(j);
									break;
								}
							}
						}
					}

					//要素数
					if (kouho_base_PL.Count != 0)
					{
						//ﾗﾝﾀﾞﾑのｲﾝｽﾀﾝｽ
						Random random = new();

						//攻撃するかどうかのﾏｯﾁﾝｸﾞ
						if (is_enemy)
						{
							//一つ選んで移動対象拠点に登録（他の移動ﾙｰﾄは情報を削除）
							int select_unum = -1;
							int select_snum = -1;

							//HPが最も低いﾕﾆｯﾄを狙って記録する。
							int min_hp = 9999;

							// min_hp starts at 9999, so the first candidate below it is taken, and
							// a later one replaces it only with strictly lower HP.
							for (int j = 0; j < kouho_base_PL.Count; j++)
							{
								//ﾕﾆｯﾄのINT値
								int snum = kouho_base_PL[j].X;
								int unum = kouho_base_PL[j].Y;

								//HPが最も低い対象を選定する
								if (GG_Data.勢力L[snum].ﾕﾆｯﾄL[unum].HP_I < min_hp)
								{
									min_hp = GG_Data.勢力L[snum].ﾕﾆｯﾄL[unum].HP_I;
									select_unum = unum;
									select_snum = snum;
								}
							}

							//それなりに攻撃が有効そうなら攻撃対象に登録される。

							//攻撃ﾕﾆｯﾄと対象ﾕﾆｯﾄのｲﾝｽﾀﾝｽ
							UnitData u_unit_base = ud;
							UnitData u_unit_target = GG_Data.勢力L[select_snum].ﾕﾆｯﾄL[select_unum];

							//戦意ﾊﾟﾗﾒｰﾀの計算も含めていれる
							float base_ratio = u_unit_base.HP_I * (1.0f + u_unit_base.戦意F * 0.1f);
							// Morale scales HP by 10% per point. For example, HP 100 with 戦意 5
							// gives 150, and HP 60 with 戦意 2 gives 72. Since 150 > 144, that
							// attack is always registered.
							float target_ratio = u_unit_target.HP_I * (1.0f + u_unit_target.戦意F * 0.1f);

							//２倍の力があるなら
							if (base_ratio > target_ratio * 2.0f)
							{
								攻撃元拠点LP.Add(ud.ﾕﾆｯﾄ座標P);
								攻撃対象拠点LP.Add(GG_Data.勢力L[select_snum].ﾕﾆｯﾄL[select_unum].ﾕﾆｯﾄ座標P);
							}

							//或いは、有利な戦力なら移動させる（50%）
							else if (base_ratio > target_ratio)
							{
								//0,1の範囲を出力
								int r = random.Next(0, 2);

								// Next(0, 2) returns 0 or 1, so the attack is registered half the
								// time.
								if (r == 0)
								{
									攻撃元拠点LP.Add(ud.ﾕﾆｯﾄ座標P);
									攻撃対象拠点LP.Add(GG_Data.勢力L[select_snum].ﾕﾆｯﾄL[select_unum].ﾕﾆｯﾄ座標P);
								}
							}

							//或いは、1.5倍の力があるなら２０％
							else if (base_ratio > target_ratio * 1.5f)
							{
								//0～4の範囲を出力
								int r = random.Next(0, 5);
								if (r == 0)
								{
									攻撃元拠点LP.Add(ud.ﾕﾆｯﾄ座標P);
									攻撃対象拠点LP.Add(GG_Data.勢力L[select_snum].ﾕﾆｯﾄL[select_unum].ﾕﾆｯﾄ座標P);
								}
							}
						}

						//領地の侵略を行う場合
						else
						{
							//移動出来る場所から選択
							int target_int = random.Next(0, kouho_base_PL.Count);

							// When invading, one adjacent tile is picked uniformly at random and
							// paired with the unit's tile.
							攻撃元拠点LP.Add(ud.ﾕﾆｯﾄ座標P);
							攻撃対象拠点LP.Add(kouho_base_PL[target_int]);
						}
					}
				}
			}
		}
	}

	//前線拠点に居ないﾕﾆｯﾄの、前線拠点への移動ﾙｰﾄを判定する
	public void ﾕﾆｯﾄ移動判定()
	{
		//初期化
		ﾕﾆｯﾄ移動先ﾃﾞｰﾀL.Clear();

		//各勢力のﾕﾆｯﾄを検索
		for (int i = 0; i < Sdata_Ref.ﾕﾆｯﾄL.Count; i++)
		{
			UnitData ud = Sdata_Ref.ﾕﾆｯﾄL[i];

			//ﾕﾆｯﾄ座標が盤上に居る場合
			if (ud.ﾕﾆｯﾄ座標P != Point.Empty)
			{
				//前線拠点に居るか確認
				bool is_zensen_ud = true;

				// is_zensen_ud stays true only when the unit is on none of the frontline tiles,
				// and only then is a route searched.
				for (int j = 0; j < 前線拠点L.Count; j++)
				{
					if (前線拠点L[j].拠点P == ud.ﾕﾆｯﾄ座標P)
					{
						is_zensen_ud = false;
						break;
					}
				}

				//前線拠点に居るなら移動必要なし
				if (is_zensen_ud)
				{
					//要素の拠点へ移動
					UnitMoveTarget result = null;

					//判定済み拠点記録用のﾌﾗｸﾞをすべて初期化
					for (int j = 0; j < ﾕﾆｯﾄ移動判定済LLB.Length; j++)
					{
						// The grid is rectangular, so row 0's length serves for every row. The
						// whole grid is cleared for each unit's search.
						for (int m = 0; m < ﾕﾆｯﾄ移動判定済LLB[0].Length; m++)
						{
							ﾕﾆｯﾄ移動判定済LLB[j][m] = false;
						}
					}

					//ﾙｰﾄ検索開始
					//探索開始座標、検索は０から
					result = ﾕﾆｯﾄ移動ﾙｰﾄ検索(ud.ﾕﾆｯﾄ座標P, 0, false);

					//ﾙｰﾄ検索拠点が見つかれば
					if (result != null)
					{
						//ﾘｽﾄに追加
						ﾕﾆｯﾄ移動先ﾃﾞｰﾀL.Add(result);
					}
				}
			}
		}
	}

	//ﾕﾆｯﾄ移動ﾙｰﾄの探索
	//例）判定開始座標,最初は0,最初の呼び出しはfalse
	public UnitMoveTarget ﾕﾆｯﾄ移動ﾙｰﾄ検索(Point base_po, int distance, bool is_only_rootcheck)
	{
		// Only a top-level call (false) resets count. Recursive calls pass true and keep counting.
		if (!is_only_rootcheck)
		{
			//初期化。
			count = 0;
		}

		//再帰呼び出しの回数カウント
		count++;

		//=======================================================
		//　　はみ出し防止のフィルター
		//=======================================================

		//拠点の総数範囲外はじき
		if (base_po.X < 0 || base_po.X >= GG_Data.支配勢力情報LLI.Count ||
		    base_po.Y < 0 || base_po.Y >= GG_Data.支配勢力情報LLI[0].Count)
		{
			// Unlike the neighbour lookups, only negative indices are rejected here, so row 0 and
			// column 0 are searchable.
			return null;
		}

		//=================================
		//　判定済み拠点の選別　　
		//=================================

		//ﾙｰﾌﾟ内に現れて重複を防ぐ為のｽｷｯﾌﾟ
		if (ﾕﾆｯﾄ移動判定済LLB[base_po.X][base_po.Y])
		{
			return null;
		}

		//判定済み拠点として登録　
		ﾕﾆｯﾄ移動判定済LLB[base_po.X][base_po.Y] = true;

		//勢力違いはじき
		if (GG_Data.支配勢力情報LLI[base_po.X][base_po.Y] != 勢力番号I)
		{
			// The visited flag is set before the ownership test, so foreign tiles are also marked
			// and never retested in this search. Routes pass only through this faction's tiles.
			return null;
		}

		//経由する拠点の判定

		if (is_only_rootcheck)
		{
			//ﾕﾆｯﾄが居るならはじく
			foreach (UnitData unitdata in Sdata_Ref.ﾕﾆｯﾄL)
			{
				if (unitdata.ﾕﾆｯﾄ座標P == base_po)
				{
					// Occupied tiles block only later steps. The start tile holds the moving unit
					// itself, so it is not checked.
					return null;
				}
			}
		}

		//=======================================================
		//　    探索開始　　
		//=======================================================

		//現在注目している勢力の管理下にある前線拠点を指定した場合は
		//ﾙｰﾄ判定が終了する

		foreach (ZensenKyoten zk in 前線拠点L)
		{
			//前線ﾎﾟｲﾝﾄと座標が一致
			if (base_po == zk.拠点P)
			{
				//呼び出し元に距離情報を渡して結果を返す
				return new UnitMoveTarget(base_po, base_po, -1, distance);
			}
		}

		//==========================================================
		//   隣接拠点の判定として自身を再び呼び出すことでﾙｰﾄ判定
		//==========================================================

		//引数にその座標を指定 右
		UnitMoveTarget hosei_1 = ﾕﾆｯﾄ移動ﾙｰﾄ検索(new Point(base_po.X + 1, base_po.Y), distance + 1, true);
		//左
		UnitMoveTarget hosei_2 = ﾕﾆｯﾄ移動ﾙｰﾄ検索(new Point(base_po.X - 1, base_po.Y), distance + 1, true);
		//上
		UnitMoveTarget hosei_3 = ﾕﾆｯﾄ移動ﾙｰﾄ検索(new Point(base_po.X, base_po.Y - 1), distance + 1, true);
		//下
		UnitMoveTarget hosei_4 = ﾕﾆｯﾄ移動ﾙｰﾄ検索(new Point(base_po.X, base_po.Y + 1), distance + 1, true);

		//===============================================
		//  判定出来た隣接拠点の中で、最も距離が短かった拠点を採用して繋げる
		//---------------------------------------------
		UnitMoveTarget return_hosei = null;
		// Later checks overwrite earlier ones, so among equal distances hosei_4 wins over hosei_3,
		// hosei_3 over hosei_2, and hosei_2 over hosei_1. With right = 3 and left = 3, the left
		// result is kept.
		if (hosei_1 != null && hosei_1.最短ﾙｰﾄﾁｪｯｸ(hosei_2, hosei_3, hosei_4))
		{
			return_hosei = hosei_1;
		}

		if (hosei_2 != null && hosei_2.最短ﾙｰﾄﾁｪｯｸ(hosei_1, hosei_3, hosei_4))
		{
			return_hosei = hosei_2;
		}

		if (hosei_3 != null && hosei_3.最短ﾙｰﾄﾁｪｯｸ(hosei_1, hosei_2, hosei_4))
		{
			return_hosei = hosei_3;
		}

		if (hosei_4 != null && hosei_4.最短ﾙｰﾄﾁｪｯｸ(hosei_1, hosei_2, hosei_3))
		{
			return_hosei = hosei_4;
		}
		//==================================================

		//ﾙｰﾄが見つかった場合
		if (return_hosei != null)
		{
			// On the way back, each inner level overwrites 移動先P with its own tile, so the top
			// level receives its neighbour as 移動先P. For example, with start (5,5) and frontline
			// (7,5): (7,5) returns distance 2, (6,5) sets 移動先P, and (5,5) sets 移動元P.
			if (!is_only_rootcheck)
			{
				//返ってきたﾙｰﾄ情報の移動元座標情報を書き込む
				return_hosei.移動元P = base_po;

				//ﾕﾆｯﾄの全体数回検索し、位置が同じユニットが居るかどうかの判定
				for (int i = 0; i < Sdata_Ref.ﾕﾆｯﾄL.Count; i++)
				{
					//現在取得先座標なら
					if (Sdata_Ref.ﾕﾆｯﾄL[i].ﾕﾆｯﾄ座標P == base_po)
					{
						//そのﾕﾆｯﾄの番号を記録する
						return_hosei.ﾕﾆｯﾄ番号I = i;
						// The first unit in 支配ﾕﾆｯﾄ order found on the start tile is recorded. This
						// is normally the unit that ﾕﾆｯﾄ移動判定 started from.
						break;
					}
				}
			}
			else
			{
				//記録している拠点の座標を返させる
				return_hosei.移動先P = base_po;
			}
		}

		return return_hosei;
	}

	//ﾕﾆｯﾄをｾｯﾄする必要のある前線拠点の選出
	public void ﾕﾆｯﾄｾｯﾄ対象拠点の選出()
	{
		//初期化
		ｾｯﾄ対象候補ﾎﾟｲﾝﾄﾘｽﾄ番号LI.Clear();
		// Both lists are cleared together so that their indices stay aligned. ｾｯﾄ対象候補ﾕﾆｯﾄのﾘｽﾄ番号LI
		// is not touched here.
		ﾕﾆｯﾄｾｯﾄの緊急度LF.Clear();

		//拠点ﾘｽﾄから緊急度を割り出して、緊急度のﾘｽﾄと対応した拠点のﾘｽﾄ番号を記録する
		for (int i = 0; i < 前線拠点L.Count; i++)
		{
			//配置必要な拠点かどうか
			if (前線拠点L[i].Isﾕﾆｯﾄｾｯﾄ要B)
			{
				// The two lists are parallel; each index pairs a 前線拠点L index with its urgency.
				ｾｯﾄ対象候補ﾎﾟｲﾝﾄﾘｽﾄ番号LI.Add(i);
				// The urgency value is stored at call time, and entries follow the order of 前線拠点L,
				// including only tiles flagged by Isﾕﾆｯﾄｾｯﾄ要B.
				ﾕﾆｯﾄｾｯﾄの緊急度LF.Add(前線拠点L[i].ﾕﾆｯﾄｾｯﾄの緊急度F);
			}
		}
	}
}
