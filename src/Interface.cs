/*
 * Drives the bottom command bar of the map screen. _Ready looks up the button, sprite, counter and
 * slot nodes and hooks their handlers. Each _Process frame then refills the ten waiting-unit slots
 * for the current page, picks which faction's name and counters to show, and tracks whether the
 * mouse is over the bar. Button handlers and slot clicks read and write shared state in GG_Data
 * and in the MainSlg reached through GG_Data.MainSlg_Ref. They return early while the game is
 * busy, judged by MainSlg's status, a unit being placed or an open window. 初期化 must hand over the
 * MainSlg before the first frame, since _Process reads MainSLG_Base's turn status.
 */
using Godot;
using System;

public partial class Interface : Control
{
    public bool Isｶｰｿﾙ_ｲﾝﾀｰﾌｪｲｽ内B = false;//trueならインターフェースの中にカーソルがはいっている

    public int 選択中ﾕﾆｯﾄ番号I = -1;
    private bool Isﾕﾆｯﾄﾃﾞｰﾀの初期ｾｯﾄB = false;
    /// <summary>
    /// Zero-based page of the unit list shown in the ten slots; page p covers list entries p*10 to
    /// p*10+9. Prev raises it and Next lowers it, and both wrap within ﾕﾆｯﾄﾍﾟｰｼﾞ数の取得.
    /// </summary>
    private int ﾕﾆｯﾄﾘｽﾄﾍﾟｰｼﾞ数I = 0;
    private TextureButton ﾌｪｲｽﾞ終了ﾎﾞﾀﾝ;
    private TextureButton ｵﾌﾟｼｮﾝﾎﾞﾀﾝ;
    private TextureButton 内政ﾎﾞﾀﾝ;
    private TextureButton 増兵ﾎﾞﾀﾝ;
    private TextureButton 動員ﾎﾞﾀﾝ;
    private TextureButton ﾕﾆｯﾄﾘｽﾄ_PrevButton;
    private TextureButton ﾕﾆｯﾄﾘｽﾄ_NextButton;
    private Sprite2D ﾎﾞﾀﾝ前面Tex;
    public Sprite2D 内政文字Tex;
    public Sprite2D 内政ﾚﾍﾞﾙTex;
    private MainSlg MainSLG_Base;

    private Number 拠点数Suuji;
    private Number 資金Suuji;
    private Number 物資Suuji;
    private Number 戦意Suuji;
    private Number ﾀｰﾝ数Suuji;

    private Sprite2D 勢力名Tex;
    /// <summary>
    /// Ten fixed slot nodes named WaitUnit0 to WaitUnit9; the paging math in this class assumes
    /// exactly ten per page.
    /// </summary>
    private WaitUnit[] 待機ﾕﾆｯﾄL;

    private Label Debugﾗﾍﾞﾙ;
    /// <summary>
    /// Shown in Debugﾗﾍﾞﾙ every frame; nothing in this class changes it.
    /// </summary>
    public int 歩兵攻撃ｴﾌｪｸﾄ数I = 0;
    public override void _Ready()
    {
        ﾌｪｲｽﾞ終了ﾎﾞﾀﾝ = GetNode<TextureButton>("ﾌｪｲｽﾞ終了ﾎﾞﾀﾝ");
        ﾌｪｲｽﾞ終了ﾎﾞﾀﾝ.Pressed += this.ﾌｪｲｽﾞ終了ﾎﾞﾀﾝ_Pressed;
        ｵﾌﾟｼｮﾝﾎﾞﾀﾝ = GetNode<TextureButton>("Optionﾎﾞﾀﾝ");
        ｵﾌﾟｼｮﾝﾎﾞﾀﾝ.Pressed += this.ｵﾌﾟｼｮﾝﾎﾞﾀﾝ_Pressed;
        内政ﾎﾞﾀﾝ = GetNode<TextureButton>("内政ﾎﾞﾀﾝ");
        内政ﾎﾞﾀﾝ.Pressed += this.内政ﾎﾞﾀﾝ_Pressed;
        増兵ﾎﾞﾀﾝ = GetNode<TextureButton>("増兵ﾎﾞﾀﾝ");
        増兵ﾎﾞﾀﾝ.Pressed += this.増兵ﾎﾞﾀﾝ_Pressed;
        動員ﾎﾞﾀﾝ = GetNode<TextureButton>("動員ﾎﾞﾀﾝ");
        動員ﾎﾞﾀﾝ.Pressed += this.動員ﾎﾞﾀﾝ_Pressed;
        ﾕﾆｯﾄﾘｽﾄ_PrevButton = GetNode<TextureButton>("ﾕﾆｯﾄﾘｽﾄ_PrevButton");
        ﾕﾆｯﾄﾘｽﾄ_PrevButton.Pressed += this.ﾕﾆｯﾄﾘｽﾄ_Prevﾎﾞﾀﾝ_Pressed;
        ﾕﾆｯﾄﾘｽﾄ_NextButton = GetNode<TextureButton>("ﾕﾆｯﾄﾘｽﾄ_NextButton");
        ﾕﾆｯﾄﾘｽﾄ_NextButton.Pressed += this.ﾕﾆｯﾄﾘｽﾄ_Nextﾎﾞﾀﾝ_Pressed;

        ﾎﾞﾀﾝ前面Tex = GetNode<Sprite2D>("ﾎﾞﾀﾝ前面Tex");
        内政文字Tex = GetNode<Sprite2D>("内政文字Tex");
        内政ﾚﾍﾞﾙTex = GetNode<Sprite2D>("内政ﾚﾍﾞﾙTex");

        Isﾕﾆｯﾄﾃﾞｰﾀの初期ｾｯﾄB = false;

        勢力名Tex = GetNode<Sprite2D>("勢力名Tex");
        // Sets a name frame before any frame runs; _Process overwrites it on its first frame.
        this.表示勢力名の変更(47);//通常のSlgは内閣総理大臣に交代するが２通信で本社にする

        拠点数Suuji = GetNode<Number>("拠点数suuji");
        物資Suuji = GetNode<Number>("物資suuji");
        資金Suuji = GetNode<Number>("資金suuji");
        戦意Suuji = GetNode<Number>("戦意suuji");
        ﾀｰﾝ数Suuji = GetNode<Number>("ﾀｰﾝ数suuji");
        Debugﾗﾍﾞﾙ = GetNode<Label>("Debugﾗﾍﾞﾙ");

        待機ﾕﾆｯﾄL = new WaitUnit[10];
        for (int i = 0; i < 10; i++)
        {
            待機ﾕﾆｯﾄL[i] = GetNode<WaitUnit>("WaitUnit" + i.ToString());
            待機ﾕﾆｯﾄL[i].初期化(i, new WaitUnit.ClickEventHandler(this.待機ﾕﾆｯﾄｸﾘｯｸ処理));//ｸﾘｯｸしたときのｲﾍﾞﾝﾄを登録する
        }


        if (GG_Data.ﾌﾟﾚｲﾔｰ勢力I != -1)//-1はデモ用ステージの観戦
        {
            内政文字Tex.Frame = (int)GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政;
            内政ﾚﾍﾞﾙTex.Frame = GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政ﾚﾍﾞﾙI;
        }
        else
        {
            内政文字Tex.Frame = 2;
            内政ﾚﾍﾞﾙTex.Frame = 0;
        }





        base._Ready();
    }

    /// <summary>
    /// Refreshes the 内政 frames from the player's faction; unlike _Ready it has no -1 check, so it
    /// needs a real player faction.
    /// </summary>
    public void ｹﾞｰﾑ開始時の初期化()
    {
        内政文字Tex.Frame = (int)GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政;
        内政ﾚﾍﾞﾙTex.Frame = GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政ﾚﾍﾞﾙI;
    }
    /// <summary>
    /// Stores the MainSlg used by _Process, slot clicks and 選択解除処理; it has to run before the first
    /// _Process, which reads MainSLG_Base.CurSLG_Status.
    /// </summary>
    public void 初期化(MainSlg slg_base)
    {
        this.MainSLG_Base = slg_base;
    }
    public override void _Process(double delta)
    {
        base._Process(delta);
        Debugﾗﾍﾞﾙ.Text = 歩兵攻撃ｴﾌｪｸﾄ数I.ToString();

        // Until the faction list exists, the slots are left untouched.
        if (GG_Data.勢力L != null)
        {
            if (GG_Data.ﾌﾟﾚｲﾔｰ勢力I != -1)
            {
                int start_no = ﾕﾆｯﾄﾘｽﾄﾍﾟｰｼﾞ数I * 10;
                int unit_cnt = GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].ﾕﾆｯﾄL.Count;
                // Caps the count to one page: with 23 units on page 2, start_no is 20 and unit_cnt
                // stays 23, so list_cnt is 3; slots 0 to 2 show units 20 to 22 and slots 3 to 9
                // are hidden.
                if (unit_cnt > start_no + 10)
                {
                    unit_cnt = (start_no + 10);
                }

                // If the unit count shrinks below the current page start, this is kept at 0. The
                // fill loop then does nothing and every slot is hidden.
                int list_cnt = Math.Max(unit_cnt - start_no, 0);

                for (int i = 0; i < list_cnt; i++)
                {
                    // Slots are refilled every frame, so changes to the unit list show up without
                    // a separate refresh call.
                    待機ﾕﾆｯﾄL[i].ﾃﾞｰﾀｾｯﾄ(GG_Data.ﾌﾟﾚｲﾔｰ勢力I, start_no + i);
                    待機ﾕﾆｯﾄL[i].Visible = true;
                }

                //残りのﾎﾞﾀﾝはisVisibleをfalseにする
                for (int i = list_cnt; i < 10; i++)
                {
                    待機ﾕﾆｯﾄL[i].Visible = false;
                }


            }
            else
            {
                //デモ画面用の処理
                for (int i = 0; i < 10; i++)
                {
                    待機ﾕﾆｯﾄL[i].Visible = false;
                }
            }
            Isﾕﾆｯﾄﾃﾞｰﾀの初期ｾｯﾄB = true;
        }




        // During the player's turn the faction under the cursor is shown, falling back to the
        // player's own when the cursor is on none or on an unselectable spot; in other turns the
        // faction whose turn it is.
        int 勢力名TexNum = -1;
        //選択されている勢力を表示する
        if (MainSLG_Base.CurSLG_Status == MainSlg.SLG_STATUS.PLAYER_TURN)
        {
            if(GG_Data.ｶｰｿﾙ中勢力番号I == (int)GG_Data.SEIRYOKU.独立勢力)//本社
            {
                // The 独立勢力 entry is drawn from the next frame, one above its faction number.
                勢力名TexNum = GG_Data.ｶｰｿﾙ中勢力番号I + 1;
            }
            else if(GG_Data.ｶｰｿﾙ中勢力番号I != -1 && GG_Data.ｶｰｿﾙ中勢力番号I != (int)GG_Data.SEIRYOKU.選択不可)
            {
                勢力名TexNum = GG_Data.ｶｰｿﾙ中勢力番号I;
            }
            else
            {
                勢力名TexNum = GG_Data.ﾌﾟﾚｲﾔｰ勢力I;
            }
        }
        else//プレイヤのターンじゃない
        {
            //どの勢力のターンか分かるようにする
            勢力名TexNum = GG_Data.Cur勢力I;
        }
        //勢力選択中だったら、カーソルの位置によって変化する
        if (GG_Data.MainSlg_Ref.Is勢力選択中B)
        {
            // While choosing a faction, an unselectable cursor spot hides the name with -2 instead
            // of falling back to the player's faction.
            if (GG_Data.ｶｰｿﾙ中勢力番号I == (int)GG_Data.SEIRYOKU.選択不可)
            {
                this.表示勢力名の変更(-2);
            }
            else
            {
                this.表示勢力名の変更(勢力名TexNum);
            }
        }
        else
        {
            this.表示勢力名の変更(勢力名TexNum);
        }




        //拠点数・資金・物資・気力表示
        SeiryokuData sdata = null;
        // Frame numbers 48 and -1 are not looked up in 勢力L, so all four counters then show 0.
        if (勢力名TexNum != 48 && 勢力名TexNum != -1)
        {
            sdata = GG_Data.勢力L[勢力名TexNum];
        }
        if (sdata != null)
        {
            拠点数Suuji.SetValue(sdata.支配拠点PL.Count);
            資金Suuji.SetValue(sdata.資金I);
            物資Suuji.SetValue(sdata.物資I);
            戦意Suuji.SetValue(sdata.戦意I);

        }
        else
        {
            拠点数Suuji.SetValue(0);
            資金Suuji.SetValue(0);
            物資Suuji.SetValue(0);
            戦意Suuji.SetValue(0);
        }
        ﾀｰﾝ数Suuji.SetValue(GG_Data.CurﾀｰﾝI);




        Vector2 v2 = DdInput.ﾏｳｽ座標V2;
        // The bar's hit area excludes its edges: 22 < X < 969 and 584 < Y < 715, so a mouse at
        // exactly X = 22 counts as outside.
        if (v2.X > 22 && v2.X < 969 &&
            v2.Y > 584 && v2.Y < 715)
        {
            Isｶｰｿﾙ_ｲﾝﾀｰﾌｪｲｽ内B = true;
        }
        else
        {
            Isｶｰｿﾙ_ｲﾝﾀｰﾌｪｲｽ内B = false;
        }

        bool is_one_page = false;
        // With one page, wrapping would land on the same page, so both paging buttons are
        // disabled; any list of 0 to 10 units gives one page.
        if (this.ﾕﾆｯﾄﾍﾟｰｼﾞ数の取得() == 1)
        {
            is_one_page = true;
        }
        //ﾕﾆｯﾄ送りﾎﾞﾀﾝ使用不可能化処理
        ﾕﾆｯﾄﾘｽﾄ_PrevButton.Disabled = is_one_page;
        ﾕﾆｯﾄﾘｽﾄ_NextButton.Disabled = is_one_page;
    }

    //オプションボタンを押したとき
    private void ｵﾌﾟｼｮﾝﾎﾞﾀﾝ_Pressed()
    {
        // Unlike the other command buttons, this one does not check CurStatus.
        if (GG_Data.MainSlg_Ref.ﾕﾆｯﾄｾｯﾄ_ForSet != null)//ﾕﾆｯﾄ移動中は使えない
        {
            return;
        }
        if (GG_Data.MainSlg_Ref.ｵﾌﾟｼｮﾝWindow.IsEnable())//選択中は実行できない
        {
            return;
        }
        if (GG_Data.MainSlg_Ref.内政Window.IsEnable())//選択中は実行できない
        {
            return;
        }
        Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);
        GG_Data.MainSlg_Ref.ｴﾝﾃﾞｨﾝｸﾞ判定();
        GG_Data.MainSlg_Ref.ｵﾌﾟｼｮﾝWindow.表示開始();
    }

    //フェイズ終了ボタンを押したとき
    public void ﾌｪｲｽﾞ終了ﾎﾞﾀﾝ_Pressed()
    {
        if (GG_Data.MainSlg_Ref.CurStatus != MainSlg.STATUS.NORMAL)
        {
            return;
        }

        if (GG_Data.MainSlg_Ref.ﾕﾆｯﾄｾｯﾄ_ForSet != null)//ﾕﾆｯﾄ移動中は使えない
        {
            return;
        }
        if (GG_Data.MainSlg_Ref.ｵﾌﾟｼｮﾝWindow.IsEnable())//選択中は実行できない
        {
            return;
        }
        if (GG_Data.MainSlg_Ref.内政Window.IsEnable())//選択中は実行できない
        {
            return;
        }
        Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);
        // Both status fields move to ENEMY_TURN together; _Process reads CurSLG_Status to decide
        // which faction name to show.
        GG_Data.MainSlg_Ref.CurStatus = MainSlg.STATUS.ENEMY_TURN;
        GG_Data.MainSlg_Ref.CurSLG_Status = MainSlg.SLG_STATUS.ENEMY_TURN;
    }

    //内政ボタンを押したとき
    private void 内政ﾎﾞﾀﾝ_Pressed()
    {
        if (GG_Data.MainSlg_Ref.CurStatus != MainSlg.STATUS.NORMAL)
        {
            return;
        }
        if (GG_Data.MainSlg_Ref.ﾕﾆｯﾄｾｯﾄ_ForSet != null)//ﾕﾆｯﾄ移動中は使えない
        {
            return;
        }
        if (GG_Data.MainSlg_Ref.ｵﾌﾟｼｮﾝWindow.IsEnable())//ｵﾌﾟｼｮﾝ表示中は使えない
        {
            return;
        }

        if (GG_Data.MainSlg_Ref.内政Window.IsEnable())//選択中は実行できない
        {
            return;
        }
        Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);

        GG_Data.MainSlg_Ref.内政Window.表示開始();

    }

    /// <summary>
    /// 動員処理 runs for the player's faction, then the button is disabled and GG_Data.IsﾎﾞﾀﾝEnable_動員
    /// is cleared, so a later ﾀｰﾝ最初のﾎﾞﾀﾝ有効無効化処理 with is_loading keeps it disabled. Only CurStatus
    /// is checked, not open windows or a unit being placed.
    /// </summary>
    private void 動員ﾎﾞﾀﾝ_Pressed()
    {
        if (GG_Data.MainSlg_Ref.CurStatus != MainSlg.STATUS.NORMAL)
        {
            return;
        }

        GG_Data.MainSlg_Ref.動員処理(GG_Data.ﾌﾟﾚｲﾔｰ勢力I);
        動員ﾎﾞﾀﾝ.Disabled = true;
        GG_Data.IsﾎﾞﾀﾝEnable_動員 = false;

        Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);
    }

    /// <summary>
    /// Same pattern as 動員: 増兵処理 for the player's faction, then the button and
    /// GG_Data.IsﾎﾞﾀﾝEnable_増兵 are both switched off.
    /// </summary>
    private void 増兵ﾎﾞﾀﾝ_Pressed()
    {
        if (GG_Data.MainSlg_Ref.CurStatus != MainSlg.STATUS.NORMAL)
        {
            return;
        }


        GG_Data.MainSlg_Ref.増兵処理(GG_Data.ﾌﾟﾚｲﾔｰ勢力I);
        増兵ﾎﾞﾀﾝ.Disabled = true;
        GG_Data.IsﾎﾞﾀﾝEnable_増兵 = false;

        Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);
    }

    //戻るﾎﾞﾀﾝ
    private void ﾕﾆｯﾄﾘｽﾄ_Prevﾎﾞﾀﾝ_Pressed()
    {
        if (GG_Data.MainSlg_Ref.CurStatus != MainSlg.STATUS.NORMAL)
        {
            return;
        }

        ﾕﾆｯﾄﾘｽﾄﾍﾟｰｼﾞ数I++;//数を増やすとﾍﾟｰｼﾞを戻る動作になる

        // Wraps past the last page to page 0: with 3 pages, index 2 becomes 3 and resets to 0.
        if (ﾕﾆｯﾄﾘｽﾄﾍﾟｰｼﾞ数I >= this.ﾕﾆｯﾄﾍﾟｰｼﾞ数の取得())
        {
            ﾕﾆｯﾄﾘｽﾄﾍﾟｰｼﾞ数I = 0;
        }

        // Slot selectability is recomputed for the new page right away.
        this.ﾕﾆｯﾄﾎﾞﾀﾝ初期化();
    }

    private void ﾕﾆｯﾄﾘｽﾄ_Nextﾎﾞﾀﾝ_Pressed()
    {
        if (GG_Data.MainSlg_Ref.CurStatus != MainSlg.STATUS.NORMAL)
        {
            return;
        }

        ﾕﾆｯﾄﾘｽﾄﾍﾟｰｼﾞ数I--;//数を減らすと進む動作になる
        // Wraps below 0 to the last page: with 23 units (3 pages), -1 becomes 2.
        if (ﾕﾆｯﾄﾘｽﾄﾍﾟｰｼﾞ数I < 0)
        {
            ﾕﾆｯﾄﾘｽﾄﾍﾟｰｼﾞ数I = this.ﾕﾆｯﾄﾍﾟｰｼﾞ数の取得() - 1;
        }

        this.ﾕﾆｯﾄﾎﾞﾀﾝ初期化();
    }

    /// <summary>
    /// Receives the unit's index in the faction's ﾕﾆｯﾄL and the slot's index. Hidden slots, an open
    /// option or 内政 window, or a message window in window mode block it. Both indexes are kept in
    /// GG_Data so 選択解除処理 can find the slot later.
    /// </summary>
    public void 待機ﾕﾆｯﾄｸﾘｯｸ処理(int sdata_list_num, int waitunit_obj_list_num)
    {
        if (待機ﾕﾆｯﾄL[waitunit_obj_list_num].Visible == false)
        {
            return;
        }

        if (GG_Data.MainSlg_Ref.ｵﾌﾟｼｮﾝWindow.IsEnable())//選択中は実行できない
        {
            return;
        }
        if (GG_Data.MainSlg_Ref.内政Window.IsEnable())//選択中は実行できない
        {
            return;
        }
        if (GG_Data.MainSlg_Ref.ﾒｯｾｰｼﾞWindow.IsWindowMode())
        {
            return;
        }

        GG_Data.選択中の待機ﾕﾆｯﾄ_勢力ﾃﾞｰﾀ番号 = sdata_list_num;//waitunitは勢力リストのパターンがある。同じｸﾗｽだから参照して挙動を変えている
        GG_Data.選択中の待機ﾕﾆｯﾄ_WaitUnit番号 = waitunit_obj_list_num;
        MainSLG_Base.ﾕﾆｯﾄ選択(true, GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].ﾕﾆｯﾄL[sdata_list_num], true);
        MainSLG_Base.CurStatus = MainSlg.STATUS.UNIT_SETTING;//ﾕﾆｯﾄｾｯﾄに移る前にしとかないと編成ﾎﾞﾀﾝ表示されたままになる
    }

    //配置・選択が解除されたとき呼ばれる
    public void 選択解除処理(bool is_select)
    {
        // Reads the slot index stored by 待機ﾕﾆｯﾄｸﾘｯｸ処理, so a slot must have been selected first;
        // afterwards both stored indexes return to -1 and the status to NORMAL.
        待機ﾕﾆｯﾄL[GG_Data.選択中の待機ﾕﾆｯﾄ_WaitUnit番号].選択解除(is_select);

        GG_Data.選択中の待機ﾕﾆｯﾄ_勢力ﾃﾞｰﾀ番号 = -1;
        GG_Data.選択中の待機ﾕﾆｯﾄ_WaitUnit番号 = -1;

        MainSLG_Base.CurStatus = MainSlg.STATUS.NORMAL;
    }

    /// <summary>
    /// -2 hides the name sprite; any other value shows it and is used directly as the sprite frame.
    /// </summary>
    public void 表示勢力名の変更(int num)
    {
        if (num == -2)
        {
            勢力名Tex.Visible = false;
        }
        else
        {
            勢力名Tex.Visible = true;
            勢力名Tex.Frame = num;
        }


    }


    /// <summary>
    /// true hides the phase-end, option, 内政, 動員 and 増兵 controls with their overlay sprites, and
    /// false shows them; the unit slots and counters are not touched.
    /// </summary>
    public void ﾓｰﾄﾞｾｯﾄ(bool is_seiryoku_select)
    {
        ﾌｪｲｽﾞ終了ﾎﾞﾀﾝ.Visible = !is_seiryoku_select;
        ｵﾌﾟｼｮﾝﾎﾞﾀﾝ.Visible = !is_seiryoku_select;

        //以下の四つはﾌｪｲｽﾞ終了ﾎﾞﾀﾝが表示されているときだけ表示する
        ﾎﾞﾀﾝ前面Tex.Visible = !is_seiryoku_select;
        内政ﾎﾞﾀﾝ.Visible = !is_seiryoku_select;
        内政文字Tex.Visible = !is_seiryoku_select;
        内政ﾚﾍﾞﾙTex.Visible = !is_seiryoku_select;

        動員ﾎﾞﾀﾝ.Visible = !is_seiryoku_select;
        増兵ﾎﾞﾀﾝ.Visible = !is_seiryoku_select;

    }

    /// <summary>
    /// Sets the 動員 and 増兵 buttons at a turn start. Either is offered only when some unit placed on
    /// the map, meaning a coordinate other than Point.Empty (0,0), has HP different from its max.
    /// With is_loading true, a flag already false in GG_Data keeps its button disabled, so that
    /// state survives the reset.
    /// </summary>
    public void ﾀｰﾝ最初のﾎﾞﾀﾝ有効無効化処理(bool is_loading)
    {
        if (GG_Data.ﾌﾟﾚｲﾔｰ勢力I == -1)
        {
            return;
        }

        SeiryokuData data = GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I];

        bool is_hp_down_unit = false;
        foreach(var unit in data.ﾕﾆｯﾄL)
        {
            if (unit.ﾕﾆｯﾄ座標P != System.Drawing.Point.Empty)
            {
                if (unit.HP_I != unit.MaxHP_I)
                {
                    is_hp_down_unit = true;
                    break;
                }
            }
        }

        //動員ｺｽﾄは戦意20、使用制限はﾁｰﾑごと＆拠点のﾕﾆｯﾄが使用中でも回復出来るので上限はなし
        if (data.戦意I >= 20 && is_hp_down_unit)
        {
            if (is_loading)
            {
                if (GG_Data.IsﾎﾞﾀﾝEnable_動員 == false)
                {
                    this.動員ﾎﾞﾀﾝ.Disabled = true;
                }
                else
                {
                    this.動員ﾎﾞﾀﾝ.Disabled = false;
                    GG_Data.IsﾎﾞﾀﾝEnable_動員 = true;
                }
            }
            else
            {
                this.動員ﾎﾞﾀﾝ.Disabled = false;
                GG_Data.IsﾎﾞﾀﾝEnable_動員 = true;
            }

        }
        else
        {
            this.動員ﾎﾞﾀﾝ.Disabled = true;
            GG_Data.IsﾎﾞﾀﾝEnable_動員 = false;
        }

        //増兵
        if (data.資金I >= data.増兵ｺｽﾄの計算() && is_hp_down_unit)
        {

            // For 増兵 the condition is funds at least 増兵ｺｽﾄの計算() plus a damaged placed unit; the
            // is_loading handling matches 動員.
            if (is_loading)
            {
                if(GG_Data.IsﾎﾞﾀﾝEnable_増兵 == false)
                {
                    this.増兵ﾎﾞﾀﾝ.Disabled = true;
                }
                else
                {
                    this.増兵ﾎﾞﾀﾝ.Disabled = false;
                    GG_Data.IsﾎﾞﾀﾝEnable_増兵 = true;
                }
            }
            else
            {
                this.増兵ﾎﾞﾀﾝ.Disabled = false;
                GG_Data.IsﾎﾞﾀﾝEnable_増兵 = true;
            }
        }
        else
        {
            this.増兵ﾎﾞﾀﾝ.Disabled = true;
            GG_Data.IsﾎﾞﾀﾝEnable_増兵 = false;
        }
    }

    /// <summary>
    /// Marks each slot on the current page: a unit already placed on the map (coordinate not
    /// Point.Empty) becomes unselectable, and one still waiting becomes selectable. It stops at the
    /// first index past the list end and leaves the remaining slots as they are; _Process hides
    /// those.
    /// </summary>
    public void ﾕﾆｯﾄﾎﾞﾀﾝ初期化()
    {
        if (GG_Data.ﾌﾟﾚｲﾔｰ勢力I == -1)
        {
            return;
        }

        int start_no = ﾕﾆｯﾄﾘｽﾄﾍﾟｰｼﾞ数I * 10;

        for (int i = 0; i < this.待機ﾕﾆｯﾄL.Length; i++)
        {
            int list_no = start_no + i;
            if (list_no >= GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].ﾕﾆｯﾄL.Count)
            {
                return;
            }

            if (GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].ﾕﾆｯﾄL[list_no].ﾕﾆｯﾄ座標P != System.Drawing.Point.Empty)
            {
                this.待機ﾕﾆｯﾄL[i].選択不可処理();
            }
            else
            {
                this.待機ﾕﾆｯﾄL[i].選択可能処理();
            }
        }
    }

    //渡された座標がインターフェースの表示されている座標だったらtrue
    public bool Isｲﾝﾀｰﾌｪｲｽ表示内B(System.Drawing.Point po)
    {
        // Three regions are tested in turn and any hit counts: Y > 565 with X < 984, Y > 614 with
        // X < 1283, and Y < 69 with X > 833.
        if (po.Y > 565 && po.X < 984)
        {
            return true;
        }
        if (po.Y > 614 && po.X < 1283)
        {
            return true;
        }
        if (po.Y < 69 && po.X > 833)//ﾌｪｲｽﾞ終了ﾎﾞﾀﾝの横
        {
            return true;
        }
        return false;
    }

    //内政ﾎﾞﾀﾝを使用不可能にしたり、可能状態にする
    public void 内政ﾎﾞﾀﾝの有効化(bool isenable)
    {
        // Disabled is the inverse of isenable, and the same value is stored in
        // GG_Data.Is内政ﾎﾞﾀﾝ有効B.
        this.内政ﾎﾞﾀﾝ.Disabled = !isenable;
        GG_Data.Is内政ﾎﾞﾀﾝ有効B = isenable;
    }

    /// <summary>
    /// Ceiling of count/10 with at least one page: 23 units give (22/10)+1 = 3 and 10 give 1. An
    /// empty list gives (-1/10)+1 = 1, since C# integer division truncates toward zero, and the
    /// demo value -1 also gives 1.
    /// </summary>
    public int ﾕﾆｯﾄﾍﾟｰｼﾞ数の取得()
    {
        if (GG_Data.ﾌﾟﾚｲﾔｰ勢力I == -1)
        {
            return 1;
        }

        return ((GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].ﾕﾆｯﾄL.Count - 1) / 10) + 1;
    }
}
