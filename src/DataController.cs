/*
 * Reads faction rows from a CSV and keeps each faction's mutable state: funds, supplies and morale
 * clamped by their setters, starting bases, unit lists and internal-policy levels. SetData parses
 * a row's base lists and sets opening resources, and SetInitUnitData builds the unit templates.
 * ﾕﾆｯﾄﾃﾞｰﾀのﾘｾｯﾄ and ﾕﾆｯﾄ追加 copy those templates into ﾕﾆｯﾄL, so SetInitUnitData must run first.
 * Each turn, 支配拠点数のｶｳﾝﾄ rebuilds the controlled-base list from the shared GG_Data grid, and
 * ﾀｰﾝ最初の処理 turns that count plus the active policy into income.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Godot;
using Point = System.Drawing.Point;

public class DataController  //主にｾｯﾃｨﾝｸﾞ読み込み(ｻﾌﾞ)
{
    public List<string> 勢力情報読み込みﾃﾞｰﾀLS;

    /// <summary>
    /// Keeps the string list that DdFunc.DdSR returns for GameData/勢力情報.csv; the two methods below
    /// treat each entry as one comma-separated faction row.
    /// </summary>
    public DataController()
    {
        DdFunc.DdSR rs1 = new DdFunc.DdSR("GameData/勢力情報.csv");
        勢力情報読み込みﾃﾞｰﾀLS = rs1.GetStringList();
    }

    /// <summary>
    /// Entry 0 is never counted or read, so three stored entries give two factions.
    /// </summary>
    public int GetNum勢力()
    {
        return 勢力情報読み込みﾃﾞｰﾀLS.Count-1;
    }

    /// <summary>
    /// Faction number n reads entry n+1; for example, num 0 splits entry 1 on commas.
    /// </summary>
    public string[] Get分割勢力情報(int num)
    {
        num += 1;
        return 勢力情報読み込みﾃﾞｰﾀLS[num].Split(',');
    }
}

public class SeiryokuData
{
    /// <summary>
    /// Stays -1 until SetData runs; 支配拠点数のｶｳﾝﾄ compares grid owner numbers against this value.
    /// </summary>
    public int NumDataI = -1;  //勢力ﾃﾞｰﾀLの番号
    public string 名前S = "";
    public string 説明S = "";
    public List<List<int>> 初期拠点LLI;
    public List<int> 初期資金LI;
    public List<int> 初期物資LI;
    public NAISEI 内政 = NAISEI.開発;
    public int 内政ﾚﾍﾞﾙI = 1;
    public int 内政実行ﾀｰﾝI;
    public List<int> 内政待機ﾀｰﾝLI;
    public List<int> 内政待機ﾚﾍﾞﾙLI;
    public int 撃破勢力数I;

    public List<Point> 支配拠点PL;

    /// <summary>
    /// 現在するユニットのデータが入っている <br/>
    /// 初期状態では空で、初期状態からプレイヤーがマップに配置できる <br/>
    /// 配置したタイミングでゲームスタートとなる
    /// </summary>
    public List<UnitData> ﾕﾆｯﾄL;
    public List<UnitData> ﾕﾆｯﾄL_初期;

    private int _資金I;
	/// <summary>
	/// Every assignment, including +=, goes through this setter, so funds stay within 0..9999; for
	/// example, 9990 + 30 is stored as 9999.
	/// </summary>
	public int 資金I 
    { 
        get
        {
            return _資金I;
        }

        set
        {
            _資金I = value;
            if (_資金I > 9999)
            {
                _資金I = 9999;
            }
            if (_資金I < 0)
            {
                _資金I = 0;
            }
        } 
    }
    private int _物資I;
	/// <summary>
	/// Clamped to 0..9999 in the same way as funds.
	/// </summary>
	public int 物資I 
    {
        get
        {
            return _物資I;
        }

        set
        {
            _物資I = value;
            if (_物資I > 9999)
            {
                _物資I = 9999;
            }
            if (_物資I < 0)
            {
                _物資I = 0;
            }
        }
    }
    private int _戦意I;
    /// <summary>
    /// Morale has a lower ceiling: 0..999.
    /// </summary>
    public int 戦意I
    {
        get
        {
            return _戦意I;
        }

        set
        {
            _戦意I = value;
            if (_戦意I > 999)
            {
                _戦意I = 999;
            }
            if (_戦意I < 0)
            {
                _戦意I = 0;
            }
        }
	}

    public enum NAISEI
    {
        攻撃,
        防御,
        開発,
        回復,
        鼓舞,
        友好,
    }

    public SeiryokuData()
    {
        ﾕﾆｯﾄL = new List<UnitData>();
        内政待機ﾀｰﾝLI = new List<int>();
        内政待機ﾚﾍﾞﾙLI = new List<int>();

        // One waiting slot per NAISEI value, indexed by (int)NAISEI, so adding an enum member
        // grows both lists. Every slot starts at 0 turns and level 1.
        int naisei_count = Enum.GetValues(typeof(NAISEI)).Length;   //内政の種類数指定
        for (int i=0;i<naisei_count;i++)
        {
            内政待機ﾀｰﾝLI.Add(0);
            内政待機ﾚﾍﾞﾙLI.Add(1);
        }
    }

    /// <summary>
    /// 勢力情報に記されているﾃﾞｰﾀの反映
    /// </summary>
    public void SetData(int datanum,string name,string description,string init_po_list0,string init_po_list1,string init_po_list2)
    {
        NumDataI = datanum;
        名前S = name;
        説明S = description;
        初期拠点LLI = new List<List<int>>();
        初期資金LI = new List<int>();
        初期物資LI = new List<int>();
        支配拠点PL = new List<Point>();

        // 独立勢力 returns with empty lists and zero resources, because the base and resource setup
        // below is skipped.
        if (datanum == (int)GG_Data.SEIRYOKU.独立勢力)
        {
            return;  //ﾏｯﾌﾟ外の設定
        }

        for (int i_1 = 0; i_1 < 3; i_1++)
        {
            string stemp = null;
            switch (i_1)
            {
                case 0:
                    stemp = init_po_list0;
                    break;
                case 1:
                    stemp = init_po_list1;
                    break;
                case 2:
                    stemp = init_po_list2;
                    break;
            }

            // Each of the three lists is either "無し", giving an empty list, or numbers joined by
            // '・'. int.Parse throws on any other text.
            if (stemp == "無し")
            {
                初期拠点LLI.Add(new List<int>());
            }
            else
            {
                string[] DATA1 = stemp.Split('・');
                List<int> LItemp1 = new List<int>();
                for (int i_2 = 0; i_2 < DATA1.Length; i_2++)
                {
                    LItemp1.Add(int.Parse(DATA1[i_2]));
                }
                初期拠点LLI.Add(LItemp1);
            }
        }

        for (int i_1=0; i_1<3;i_1++)
        {
            // For example, a list of 4 bases gives 300 + 40 = 340 funds and 150 + 20 = 170
            // supplies. Only list 0's values are applied below.
            初期資金LI.Add(300 + 初期拠点LLI[i_1].Count * 10);  //拠点数によって初期値変更
            初期物資LI.Add(150 + 初期拠点LLI[i_1].Count * 5);
        }
        資金I = 初期資金LI[0];
        物資I = 初期物資LI[0];
        戦意I = 10;  //初期戦意 10
    }

    public void SetInitUnitData(string[] list)
    {
        ﾕﾆｯﾄL_初期 = new List<UnitData>();

        // Entries from index 6 are read as triples of type, HP and skill; for example, length 12
        // gives units at i = 6 and i = 9.
        for (int i=6;i<list.Length;i+=3)  //０～５は不使用ﾃﾞｰﾀ
        {
            UnitData s1 = null;
            UnitData.UNIT_TYPE type = UnitData.UNIT_TYPE.歩兵;
            UnitData.SKILL skill = UnitData.SKILL.NO;
            int hp;
            int max_hp;

            switch (list[i])
            {
                case "歩兵":
                    type = UnitData.UNIT_TYPE.歩兵;
                    break;
                case "弓使い":
                    type = UnitData.UNIT_TYPE.弓使い;
                    break;
                case "魔術師":
                    type = UnitData.UNIT_TYPE.魔術師;
                    break;
                default:
                    // An unknown type string stops parsing: units added so far are kept and later
                    // triples are ignored.
                    return;
            }

            hp = int.Parse(list[i+1]);
            // Templates start at full health.
            max_hp = hp;

            switch (list[i + 2])
            {
                case "攻撃Lv1":
                    skill = UnitData.SKILL.攻撃Lv1;
                    break;
                case "攻撃Lv2":
                    skill = UnitData.SKILL.攻撃Lv2;
                    break;
                case "攻撃Lv3":
                    skill = UnitData.SKILL.攻撃Lv3;
                    break;
                case "防御Lv1":
                    skill = UnitData.SKILL.防御Lv1;
                    break;
                case "防御Lv2":
                    skill = UnitData.SKILL.防御Lv2;
                    break;
                case "防御Lv3":
                    skill = UnitData.SKILL.防御Lv3;
                    break;
                case "戦意UP_Lv1":
                    skill = UnitData.SKILL.戦意UP_Lv1;
                    break;
                case "戦意UP_Lv2":
                    skill = UnitData.SKILL.戦意UP_Lv2;
                    break;
                case "戦意UP_Lv3":
                    skill = UnitData.SKILL.戦意UP_Lv3;
                    break;
                case "HP回復Lv1":
                    skill = UnitData.SKILL.HP回復Lv1;
                    break;
                case "HP回復Lv2":
                    skill = UnitData.SKILL.HP回復Lv2;
                    break;
                case "HP回復Lv3":
                    skill = UnitData.SKILL.HP回復Lv3;
                    break;
                case "-":
                    skill = UnitData.SKILL.NO;
                    break;
                default:
                    // After the alert, the unit is still created, with skill NO.
                    OS.Alert("異常値です。:"+list[i+2],"Alert!");
                    break;
            }


            int seni;

            // Mages start with morale 6, all other types 5.
            if (type == UnitData.UNIT_TYPE.魔術師)
            {
                seni = 6;
            }
            else
            {
                seni = 5;
            }

            s1 = new UnitData(max_hp, hp, seni, type, UnitSet.DIRECTION.UP, skill,this);
            ﾕﾆｯﾄL_初期.Add(s1);
        }
    }

    /// <summary>
    /// 支配拠点を調べて 支配かどうかを判定
    /// </summary>
    public void 支配拠点数のｶｳﾝﾄ()
    {
        // Cleared first so that bases lost since the last count disappear. The outer grid index
        // becomes X and the inner index becomes Y.
        支配拠点PL.Clear();

        for (int i = 0; i < GG_Data.支配勢力情報LLI.Count; i++)
        {
            for (int i_2 = 0; i_2 < GG_Data.支配勢力情報LLI[i].Count; i_2++)
            {
                if (GG_Data.支配勢力情報LLI[i][i_2] == NumDataI)
                {
                    支配拠点PL.Add(new Point(i, i_2));
                }
            }
        }
    }

    /// <summary>
    /// ﾀｰﾝ最初に処理される内容
    /// </summary>
	/// <param name="is_unit_notmove">移動していない兵士が出たかどうか</param>
    public void ﾀｰﾝ最初の処理(bool is_unit_notmove)
    {

        //内政ﾚﾍﾞﾙが上がっている場合のｶｳﾝﾄの処理

        内政実行ﾀｰﾝI++;
        // Only the first branch whose level matches is tested, so high levels decay faster: at
        // level 11 or above, one level is lost every turn; at 7–10, every 2 turns; at 4–6, every
        // 3; at 1–3, every 4. For example, level 8 with the counter reaching 2 becomes level 7
        // with the counter at 0.
        if(内政ﾚﾍﾞﾙI >= 11 && 内政実行ﾀｰﾝI >= 1)
        {
            内政ﾚﾍﾞﾙI -= 1;  //ﾚﾍﾞﾙ 11 以上 １減算
            内政実行ﾀｰﾝI = 0;
        }
        else if (内政ﾚﾍﾞﾙI >= 7 && 内政実行ﾀｰﾝI >= 2)
        {
            内政ﾚﾍﾞﾙI -= 1;
            内政実行ﾀｰﾝI = 0;
        }
        else if (内政ﾚﾍﾞﾙI >= 4 && 内政実行ﾀｰﾝI >= 3)
        {
            内政ﾚﾍﾞﾙI -= 1;
            内政実行ﾀｰﾝI = 0;
        }
        else if (内政ﾚﾍﾞﾙI >= 1 && 内政実行ﾀｰﾝI >= 4)
        {
            内政ﾚﾍﾞﾙI -= 1;
            内政実行ﾀｰﾝI = 0;
        }
        else if (内政ﾚﾍﾞﾙI == 0)
        {
            内政実行ﾀｰﾝI = 0;
        }

        //内政未選択の場合の内政あり値

        for(int iY=0;iY<内政待機ﾀｰﾝLI.Count;iY++)
        {
            // Every policy except the active one gains a waiting turn; on reaching 5, its level
            // rises by one, capped at 15, and 5 turns are subtracted, so the counter goes back to
            // 0.
            if(iY != (int)(内政))
            {
                内政待機ﾀｰﾝLI[iY] += 1;
                if (内政待機ﾀｰﾝLI[iY] >= 5)
                {
                    内政待機ﾚﾍﾞﾙLI[iY] += 1;
                    if (内政待機ﾚﾍﾞﾙLI[iY] >= 15)
                    {
                        内政待機ﾚﾍﾞﾙLI[iY] = 15;  //ﾚﾍﾞﾙ上限15
                    }
                    内政待機ﾀｰﾝLI[iY] -= 5;
                }
            }
           
        }

        //資金付与
        var 資金付与I = 10 + (int)(支配拠点PL.Count * 1.5f);

        // For example, 7 controlled bases give 10 + (int)10.5 = 20 funds before the modifiers
        // below.
        int 物資付与I = 0;  //物資付与 初期状態
        int 戦意付与I = 0;       //戦意付与 初期状態 

        if (NumDataI != GG_Data.ﾌﾟﾚｲﾔｰ勢力I)
        {
            Random rand = new Random();
            // For non-player factions, one roll in four gives +1 morale; the 防御 and 鼓舞 cases below
            // overwrite this value rather than add to it.
            if(rand.Next(0,4)==0)
            {
                戦意付与I = 1;  //戦意加算1
            }
        }

        switch (内政)
        {
            case NAISEI.開発:  //開発内政
                資金付与I = (int)(資金付与I * (1.05f + (内政ﾚﾍﾞﾙI * 0.1f)));  //資金5%加算 ﾚﾍﾞﾙ上昇ﾎﾞｰﾅｽ+
                break;
            case NAISEI.友好:  //友好内政
                資金付与I = (int)(資金付与I * (1.1f + (内政ﾚﾍﾞﾙI*0.2f)));  //10%加算 ﾚﾍﾞﾙ上昇ﾎﾞｰﾅｽ++
                物資付与I = 30 + (5 * 内政ﾚﾍﾞﾙI);
                break;
            case NAISEI.防御:  //防御内政
                // Level 3 gives 1 + (int)0.75 = 1 morale; under 鼓舞, level 3 gives 2 + (int)1.5 =
                // 3.
                戦意付与I = 1 + (int)(0.25f * 内政ﾚﾍﾞﾙI);  //戦意加算1
                break;
            case NAISEI.鼓舞:  //鼓舞内政
                戦意付与I = 2 + (int)(0.5f * 内政ﾚﾍﾞﾙI);
                break;
        }

        if (is_unit_notmove)
        {
            // Added after the policy switch, so the +50 is not scaled by the policy but is scaled
            // by げきむず.
            物資付与I += 50;
        }

        if (NumDataI != GG_Data.ﾌﾟﾚｲﾔｰ勢力I)
        {
            // Every multiplier truncates; for example, 20 becomes 24 here, then 20 on 簡単 (24 ×
            // 0.85 = 20.4).
            資金付与I = (int)(資金付与I * 1.2f);  //20％ｺﾝﾋﾟｭｰﾀｰ加算
        }

        //ｹﾞｰﾑﾚﾍﾞﾙによる追加設定
		switch (GG_Data.ｹﾞｰﾑ難易度)
        {
            case GG_Data.GAME_LEVEL.簡単:
                資金付与I = (int)(資金付与I * 0.85f);
                break;
            case GG_Data.GAME_LEVEL.げきむず:
                資金付与I = (int)(資金付与I * 1.4f);
                物資付与I = (int)(物資付与I * 1.4f);
                break;
        }

        // The clamping setters keep the totals within their ranges.
        資金I += 資金付与I;
        物資I += 物資付与I;
        戦意I += 戦意付与I;
    }

    /// <summary>
    /// 増兵型の場合に、ﾕﾆｯﾄの数からお金を使うための計算
    /// </summary>
    public int 増兵ｺｽﾄの計算()
    {
        int cost = 0;
        foreach (UnitData ud2 in ﾕﾆｯﾄL)
        {
            // Units whose coordinate equals Point.Empty (0,0) are not counted. Each counted unit
            // adds MaxHP_I / 10, truncated; for example, 95 adds 9.
            if (ud2.ﾕﾆｯﾄ座標P != Point.Empty)
            {
                cost += ud2.MaxHP_I / 10;
            }
        }

        return cost;
    }

    /// <summary>
    /// ﾕﾆｯﾄﾃﾞｰﾀの取得
    /// </summary>
    public UnitData ﾕﾆｯﾄﾃﾞｰﾀ取得(Point po)
    {
        // Returns the first unit at that exact X and Y, or null when none matches.
        foreach (UnitData ud1 in ﾕﾆｯﾄL)
        {
            if(ud1.ﾕﾆｯﾄ座標P.X == po.X&&ud1.ﾕﾆｯﾄ座標P.Y == po.Y)
            {
                return ud1;
            }
        }
        return null;
    }

    public void ﾕﾆｯﾄﾃﾞｰﾀのﾘｾｯﾄ()
    {
        // Rebuilds the live list from copies of the templates, so later changes to live units
        // leave the templates untouched.
        ﾕﾆｯﾄL.Clear();

        foreach(UnitData ud1 in ﾕﾆｯﾄL_初期)
        {
            ﾕﾆｯﾄL.Add(ud1.ｺﾋﾟｰﾃﾞｰﾀ取得());
        }
    }

    /// <summary>
    /// 敵勢力が全滅した場合の自勢力への報酬
    /// </summary>
    public bool 敵勢力撃破によるﾕﾆｯﾄ追加(int tar_snum)
    {
        if(tar_snum == (int)GG_Data.SEIRYOKU.独立勢力) { return false; }  //ﾏｯﾌﾟ外の場合の除外

        // Rewards come only when the target has no bases left. The reward is the target's own
        // defeat count plus one; for example, a target that had defeated 1 faction gives 2, which
        // adds 4 units.
        if (GG_Data.MainSlg_Ref.勢力の拠点数確認(tar_snum) == 0)
        {
            var gekiha_num = GG_Data.勢力L[tar_snum].撃破勢力数I + 1;  //撃破の数 

            撃破勢力数I += gekiha_num;

            for (int i = 0; i < (gekiha_num * 2); i++)
            {
                ﾕﾆｯﾄ追加();
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// ﾕﾆｯﾄの増加
    /// </summary>
    public void ﾕﾆｯﾄ追加()
    {
        // The check is strictly greater than 50, so the list can reach 51 units.
        if(ﾕﾆｯﾄL.Count>50) {return;}

        //ﾕﾆｯﾄ数から 配分を決定
        var j = ﾕﾆｯﾄL.Count - ﾕﾆｯﾄL_初期.Count;
        // Cycles through the templates as the list grows; for example, with 3 templates and 5
        // units, j = 2 % 3 = 2, and with 6 units it wraps back to 0.
        j %= ﾕﾆｯﾄL_初期.Count;  //現在ﾕﾆｯﾄ数から 配分を決める点を取得し初期ﾕﾆｯﾄ数で割った値を連続で生み出していく

        ﾕﾆｯﾄL.Add(ﾕﾆｯﾄL_初期[j].ｺﾋﾟｰﾃﾞｰﾀ取得());  //HP_Iを0に戻す HPは各ﾕﾆｯﾄ配置時に改めて設定
        // The new unit enters with 0 HP.
        ﾕﾆｯﾄL[ﾕﾆｯﾄL.Count - 1].HP_I = 0;
    }
}
