/*
 * Holds the game's shared state in static fields and builds it. 初期化 prepares the faction colours,
 * the CPU faction wrappers and three cached territory tables read from CSV. ｼﾅﾘｵ変更 then copies one
 * cached table into the working table 支配勢力情報LLI and sets each faction's starting funds and
 * supplies. On a fresh start 初期化 also rebuilds 勢力L and resets units; on a load it skips those
 * steps and relies on 勢力L already being filled. The enums give difficulty levels, clear conditions
 * and faction indices, and 独立勢力 and 選択不可 also serve as cell values in the territory tables.
 */
using Godot;
using System.Collections.Generic;

public static class GG_Data
{
    public static Vector2    ｶﾒﾗ座標V2      = Vector2.Zero;
    public static int        ｼﾅﾘｵ番号I = 0;

    public static GAME_LEVEL ｹﾞｰﾑ難易度   = GAME_LEVEL.普通;
    public static CLEAR_CONDITION ｸﾘｱ条件   = CLEAR_CONDITION.拠点数300;

    public static int        ﾌﾟﾚｲﾔｰ勢力I   = -1 ;
    public static int        Cur勢力I      = -1;
    public static int        CurﾀｰﾝI       = 0;

    public static int        ｶｰｿﾙ中勢力番号I = -1;

    public static int        選択中の待機ﾕﾆｯﾄ_勢力ﾃﾞｰﾀ番号 = -1;
    public static int        選択中の待機ﾕﾆｯﾄ_WaitUnit番号 = -1;

    public static bool       Is内政ﾎﾞﾀﾝ有効B = true;

    public static DataController            ﾃﾞｰﾀCtrl = null;
    public static List<SeiryokuData>        勢力L = null;
    public static List<SeiryokuData_ForCPU> 勢力L_ForCPU = null;

    /// <summary>
    /// Working territory table; ｼﾅﾘｵ変更 fills it with a row-by-row copy of one cached table, so
    /// edits here leave the cached tables unchanged.
    /// </summary>
    public static List<List<int>>   支配勢力情報LLI        = null;
    /// <summary>
    /// Cached tables filled by 初期化 through 勢力ﾏｯﾌﾟ情報の取得; ｼﾅﾘｵ変更 picks them by scenario number 0, 1
    /// and 2.
    /// </summary>
    public static List<List<int>>   支配勢力LL_ｼﾅﾘｵ1        = null;
    public static List<List<int>>   支配勢力LL_ｼﾅﾘｵ2        = null;
    public static List<List<int>>   支配勢力LL_ｼﾅﾘｵ3        = null;

    public static List<Color> 勢力色ﾍﾞｰｽL = null;

    public static MainSlg MainSlg_Ref = null;
    public static MainSlg.BattleResult 戦闘結果 = null;

    public static int 最大拠点数I = 0;
    public static string ｸﾘｱ条件達成状況S = "";

    public static bool IsﾎﾞﾀﾝEnable_動員 = true;
    public static bool IsﾎﾞﾀﾝEnable_増兵 = true;
    /// <summary>
    /// With is_from_load true, the player, current faction, turn, 勢力L and the working table are
    /// kept as they are. 最大拠点数I, the colours, the CPU wrappers and the cached tables are rebuilt in
    /// both cases.
    /// </summary>
    public static void 初期化(bool is_from_load)
    {
        最大拠点数I = 0;
        if (!is_from_load)
        {
            ﾌﾟﾚｲﾔｰ勢力I = -1;
            Cur勢力I = -1;
            CurﾀｰﾝI = 0;
            勢力情報の初期化();
        }

        勢力色ﾍﾞｰｽL = new List<Color>();
        float band_steps = 16.0f;
        float step = 1.0f / band_steps;
        // Builds a ramp in three bands of 16 steps: below 16 red rises, from 16 to 31 green rises
        // with red full, and from 32 to 46 blue rises. For example, i = 20 gives r = 1, g = 4/16 =
        // 0.25 and b = 0.
        for (int i = 0; i < 47; i++)
        {
            float r = 0;
            float g = 0;
            float b = 0;

            if (i < band_steps)
            {
                r = step * i;
                g = 0;
                b = 0;
            }
            else if (i < band_steps * 2.0f)
            {
                r = 1.0f;
                g = step * (i - band_steps);
                b = 0;
            }
            else
            {
                r = 1.0f;
                g = 1.0f;
                b = step * (i - band_steps * 2.0f);
            }
            勢力色ﾍﾞｰｽL.Add(new Color(r, g, b, 0.5f));
        }

        List<Color> color_data_temp = 勢力色ﾍﾞｰｽL;
        // The 47 colours are interleaved so that neighbouring indices come from different thirds
        // of the ramp. With bun = 16 (47 / 3 rounded up), source index l goes to (l % 3) * 16 + l /
        // 3; for example l = 4 lands at 17, and every slot 0 to 46 is written once.
        int bun = (color_data_temp.Count + 2) / 3;

        // The fresh list is pre-filled with placeholders so that the scatter below can assign by
        // index.
        勢力色ﾍﾞｰｽL = new List<Color>();
        for (int l = 0; l < color_data_temp.Count; l++)
        {
            勢力色ﾍﾞｰｽL.Add(new Color(0, 0, 0, 0));
        }

        for (int l = 0; l < color_data_temp.Count; l++)
        {
            int out_loop = l / 3;
            int dest = (l % 3) * bun + out_loop;
            勢力色ﾍﾞｰｽL[dest] = color_data_temp[l];
        }

        if (!is_from_load)
        {
            支配勢力情報LLI      = new List<List<int>>();
            初期ﾕﾆｯﾄﾃﾞｰﾀのｾｯﾄ();
        }

        // Builds one CPU wrapper per entry of 勢力L, passing its index, so on a load 勢力L must
        // already hold the factions.
        勢力L_ForCPU = new List<SeiryokuData_ForCPU>();
        for (int i = 0; i < 勢力L.Count; i++)
        {
            SeiryokuData_ForCPU sd = new SeiryokuData_ForCPU(i, 勢力L[i]);
            勢力L_ForCPU.Add(sd);
        }

        支配勢力LL_ｼﾅﾘｵ1  = 勢力ﾏｯﾌﾟ情報の取得("GameData/ｼﾅﾘｵ1.csv");
        支配勢力LL_ｼﾅﾘｵ2  = 勢力ﾏｯﾌﾟ情報の取得("GameData/ｼﾅﾘｵ2.csv");
        支配勢力LL_ｼﾅﾘｵ3  = 勢力ﾏｯﾌﾟ情報の取得("GameData/ｼﾅﾘｵ3.csv");
    }

    /// <summary>
    /// Replaces 勢力L with factions read from a new DataController: fields 1 to 5 of each split
    /// record go to SetData, and the whole record goes to SetInitUnitData. The loop stops after the
    /// index equal to 独立勢力, so each list index matches its SEIRYOKU value even if GetNum勢力 reports
    /// more records.
    /// </summary>
    public static void 勢力情報の初期化()
    {
        if(勢力L != null)
        {
            // Clearing the old list also empties it for any other code that still holds that
            // reference.
            勢力L.Clear();
        }
        勢力L = new List<SeiryokuData>();

        ﾃﾞｰﾀCtrl = new DataController();
        int num = ﾃﾞｰﾀCtrl.GetNum勢力();
        for (int i = 0; i < num; i++)
        {
            var array = ﾃﾞｰﾀCtrl.Get分割勢力情報(i);
            SeiryokuData sd = new SeiryokuData();
            sd.SetData(i, array[1], array[2], array[3], array[4], array[5]);
            sd.SetInitUnitData(array);
            勢力L.Add(sd);
            if( i == (int)SEIRYOKU.独立勢力)
            {
                break;
            }
        }
    }

    /// <summary>
    /// 初期化 calls this after 勢力情報の初期化 has refilled 勢力L, so the resets act on the new factions.
    /// </summary>
    public static void 初期ﾕﾆｯﾄﾃﾞｰﾀのｾｯﾄ()
    {
        foreach (var item in 勢力L)
        {
            item.ﾕﾆｯﾄﾃﾞｰﾀのﾘｾｯﾄ();
        }
    }

	/// <summary>
	/// Reads a CSV territory table and returns it transposed. The first row and first column are
	/// skipped, a row whose first cell is empty ends reading, and an empty cell ends its row. For
	/// example, the rows a,1,2,3 and b,4,5,6 become [[1,2,3],[4,5,6]] and are returned as
	/// [[1,4],[2,5],[3,6]]. The width comes from the first data row, so every row needs at least
	/// that many cells.
	/// </summary>
	private static List<List<int>> 勢力ﾏｯﾌﾟ情報の取得(string path)
    {
        List<List<int>> l_temp = new List<List<int>>();
        DdFunc.DdSR csv_rw = new DdFunc.DdSR(path);
        List<List<string>> from_read = csv_rw.GetStringListFromCSV();

        for (int i = 0; i < from_read.Count; i++)
        {
            if (i == 0)
            {
                continue;
            }

            if (from_read[i][0] == "")
            {
                break;
            }
            List<int> l_row = new List<int>();
            for (int j = 0; j < from_read[i].Count; j++)
            {
                if (j == 0)
                {
                    continue;
                }

                if (from_read[i][j] == "")
                {
                    break;
                }

                switch(from_read[i][j])
                {
                    case "独":
                        l_row.Add((int)SEIRYOKU.独立勢力);
                        // continue skips the int.Parse below for these two symbols; any other cell
                        // must be an integer, because int.Parse throws otherwise.
                        continue;
                    case "-":
                        l_row.Add((int)SEIRYOKU.選択不可);
                        continue;
                    default:
                        break;
                }

                l_row.Add(int.Parse(from_read[i][j]));                
            }
            l_temp.Add(l_row);

        }

        List<List<int>> l_temp2 = new List<List<int>>();
        for (int i = 0; i < l_temp[0].Count; i++)
        {
            List<int> l_row = new List<int>();
            for (int j = 0; j < l_temp.Count; j++)
            {
                l_row.Add(0);
            }
            l_temp2.Add(l_row);
        }

        for (int i = 0; i < l_temp[0].Count; i++)
        {
            for (int j = 0; j < l_temp.Count; j++)
            {
                l_temp2[i][j] = l_temp[j][i];
            }
        }

        return l_temp2;
    }

    /// <summary>
    /// Copies the chosen cached table into 支配勢力情報LLI. The 独立勢力 faction then gets 9999 funds and
    /// supplies, and each other faction gets its own entries at index scenario_num. For those
    /// factions 支配拠点数のｶｳﾝﾄ runs only after the copy is complete.
    /// </summary>
    public static void ｼﾅﾘｵ変更(int scenario_num = 0)
    {
        ｼﾅﾘｵ番号I = scenario_num;

        // 支配勢力情報LLI must already exist; 初期化 creates it on a fresh start.
        支配勢力情報LLI.Clear();
        List<List<int>> l_temp = null;

        switch (scenario_num)
        {
            case 0:
                l_temp = 支配勢力LL_ｼﾅﾘｵ1;
                break;
            case 1:
                l_temp = 支配勢力LL_ｼﾅﾘｵ2;
                break;
            case 2:
                l_temp = 支配勢力LL_ｼﾅﾘｵ3;
                break;
            default:
                break;
        }

        for (int i = 0; i < l_temp.Count; i++)
        {
            List<int> l_row = new List<int>();
            for (int j = 0; j < l_temp[i].Count; j++)
            {
                l_row.Add(l_temp[i][j]);
            }
            支配勢力情報LLI.Add(l_row);
        }

        foreach (var item in 勢力L)
        {
            if( item.NumDataI == (int)GG_Data.SEIRYOKU.独立勢力 )
            {
                item.資金I      = 9999;
                item.物資I      = 9999;
            }
            else
            {
                item.資金I = item.初期資金LI[scenario_num];
                item.物資I = item.初期物資LI[scenario_num];

                item.支配拠点数のｶｳﾝﾄ();
            }
        }
    }

    public enum GAME_LEVEL
    {
        簡単,
        やさしめ,
        普通,
        難しい,
        げきむず,
    }

    public enum CLEAR_CONDITION
    {
        最大化, 
        拠点数150,
        拠点数300,
        半拠点, 
        全拠点,
    }

    /// <summary>
    /// The order gives each faction's index in 勢力L and its integer value in the territory tables.
    /// </summary>
    public enum SEIRYOKU
    {
        ﾌﾞﾗｰﾒﾝ, ｽﾚｰﾄ, ﾗﾝﾌｨﾙ, 帝国直轄, ﾙﾏﾙ,
        ｹﾞﾙ同盟, ｻﾅﾄﾞﾜ, ﾜｵｰﾙ宗, ﾉｰﾂ候, ｷﾞﾙｽﾄﾙ,
        ｾﾙｳﾞｧﾝ, ﾚﾃｨｱ, ﾋﾟﾚﾆｯﾂ, ﾚｸﾞﾆｰﾄﾞ, ﾘﾔﾉ族,
        ｶﾅﾘｨ, ﾄﾞﾗｳ, ｾﾇﾚｰ, ﾎｰｳｪｲ, ｼﾞﾙﾍﾞﾙ,
        ﾈﾙﾌｧｲ, ﾜﾑﾗｰﾇ帝国, ｼｭﾗｰ,中央議会, ﾘﾑﾙ宗,
        ﾕﾊﾟﾆｰ族, ｽﾜﾝ, ｶｰｽﾞ党,ﾚｲｳﾞｨﾝ, ｽﾗﾌﾄ王国,
        東部議会, ｲﾝﾃﾞｨﾙ, ﾛｰｽﾞﾋﾞｰ, ﾍﾞﾘｭﾏｰﾙ王国, ﾋﾟﾚｰﾂｪ,
        ﾊﾞﾛﾝ, ｳﾞｧｰﾐｯﾄ, ｿﾙﾀﾝ宗, ｷﾞﾙﾊﾞｰﾆ, ｴﾙｳｨﾝ,
        ﾃﾞﾈﾛｰ, ﾛｼﾞｰﾙ, ﾍﾟｷﾞｰﾄ, ﾂｪﾑ族, 反王朝連合,
        ｵﾝｽﾄﾙ, ﾘﾙﾌｨｰ, 独立勢力, 選択不可
    }
}
