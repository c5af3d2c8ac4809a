/*
 * Runs a six-button choice window that fades in when 表示開始 is called and waits in NORMAL for one of
 * the six buttons or the right mouse button. It then fades out and hides. Each button handler
 * writes one NAISEI value into the GG_Data.勢力L entry at GG_Data.ﾌﾟﾚｲﾔｰ勢力I, takes that entry's
 * level from 内政待機ﾚﾍﾞﾙLI and updates two frames on GG_Data.MainSlg_Ref.ﾒｲﾝInterface. It then lets
 * 内政変更後の更新処理 lower the other waiting levels. When the fade-out that follows a button choice ends,
 * 20 is taken from 戦意I, or the ﾀｰﾝ終了関数 delegate runs if less than 20 remains. _Ready has to run
 * before 表示開始 or _Process, because both use the node references it fills.
 */
using Godot;
using System;
using System.Collections.Generic;

public partial class NaiseiWindow : Control
{
    /// <summary>
    /// 表示開始 sets FADE_IN, and _Process moves to NORMAL once alpha reaches 1. A button or the right
    /// mouse button moves to FADE_OUT, and alpha reaching 0 returns to DISABLE.
    /// </summary>
    public enum STATUS
    {
        DISABLE     = 0,
        FADE_IN     = 1,
        NORMAL      = 2,
        FADE_OUT    = 3,
    };
    public STATUS CurStatus = STATUS.DISABLE;

    /// <summary>
    /// This one alpha value, kept from 0 to 1, is applied each frame to the window, the buttons and
    /// the level sprites. It changes by 2 per second, so a full fade lasts 0.5 seconds.
    /// </summary>
    float ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF = 0f;

    //! ターン終了関数
    public delegate void TurnEndFunc();
    /// <summary>
    /// It is called without a null check when a button-chosen fade-out ends with 戦意I under 20, so
    /// it must be set before the window is shown.
    /// </summary>
    public TurnEndFunc ﾀｰﾝ終了関数;

    //! 内政を選択したフラグ
    private bool IsSelectNaiseiB = false;

    //! 内政ウィンドウ
    Sprite2D    NaiseiTex;
    //! 内政ボタン
    TextureButton   攻撃Button;
    TextureButton   防御Button;
    TextureButton   開発Button;
    TextureButton   回復Button;
    TextureButton   鼓舞Button;
    TextureButton   友好Button;
    //! 内政レベルTEX
    List<Sprite2D>    内政ﾚﾍﾞﾙTexL;

    //! クラス初期化
    public override void _Ready()
    {
        // Node names must match these paths exactly, or GetNode fails when the scene is ready.
        NaiseiTex = GetNode<Sprite2D>("WindowTex");
        攻撃Button = GetNode<TextureButton>("攻撃Button");
        防御Button = GetNode<TextureButton>("防御Button");
        開発Button = GetNode<TextureButton>("開発Button");
        回復Button = GetNode<TextureButton>("回復Button");
        鼓舞Button = GetNode<TextureButton>("鼓舞Button");
        友好Button = GetNode<TextureButton>("友好Button");

        攻撃Button.Pressed          += 攻撃Button_Pressed;
        防御Button.Pressed          += 防御Button_Pressed;
        開発Button.Pressed          += 開発Button_Pressed;
        回復Button.Pressed          += 回復Button_Pressed;
        鼓舞Button.Pressed          += 鼓舞Button_Pressed;
        友好Button.Pressed          += 友好Button_Pressed;

        内政ﾚﾍﾞﾙTexL = new List<Sprite2D>();
        // The nodes must be named 内政ﾚﾍﾞﾙTex_0 to 内政ﾚﾍﾞﾙTex_5. Sprite i shows index i of 内政待機ﾚﾍﾞﾙLI
        // in 表示開始.
        for (int i = 0; i < 6; i++)
        {
            内政ﾚﾍﾞﾙTexL.Add(GetNode<Sprite2D>("内政ﾚﾍﾞﾙTex_" + i));
        }

        // With CurStatus at DISABLE, _Process keeps alpha at 0 until 表示開始 is called.
        Visible = false;
        base._Ready();
    }

    public override void _Process(double delta)
    {
        switch (CurStatus)
        {
            case STATUS.FADE_IN:
                {
                    // At 60 fps, delta is about 0.0167, so each frame adds about 0.033 and alpha
                    // reaches 1 after about 30 frames. The clamp stops any overshoot.
                    ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF += (float)delta * 2f;
                    if (ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF >= 1f)
                    {
                        ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF = 1f;

                        CurStatus = STATUS.NORMAL;

                    }
                    break;
                }
            case STATUS.NORMAL:
                {
                    if (DdInput.Isﾏｳｽ右ﾎﾞﾀﾝ_Pressing)
                    {
                        // A right-click closes the window without a choice, and nothing is spent
                        // because IsSelectNaiseiB stays false.
                        CurStatus = STATUS.FADE_OUT;
                        ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF = 1f;

                    }

                    break;
                }
            case STATUS.FADE_OUT:
                {
                    ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF -= (float)delta * 2f;
                    if(ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF <= 0f)
                    {
                        ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF = 0f;
                        CurStatus = STATUS.DISABLE;

                        Visible = false;

                        //! 内政を選択したならターン終了
                        if(IsSelectNaiseiB)
                        {
                            //! 戦意を消費できるなら
                            if(GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].戦意I >= 20)
                            {
                                GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].戦意I -= 20;
                            }
                            //! 戦意を消費できないならターン終了
                            else
                            {
                                ﾀｰﾝ終了関数();
                            }
                                
                        }
                    }

                    break;
                }
        }

        // This runs in every state, DISABLE included, so all the pieces always share the same
        // alpha.
        NaiseiTex.Modulate          = new Color(1.0f, 1.0f, 1.0f, ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF);
        攻撃Button.Modulate         = new Color(1.0f, 1.0f, 1.0f, ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF);
        防御Button.Modulate         = new Color(1.0f, 1.0f, 1.0f, ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF);
        開発Button.Modulate         = new Color(1.0f, 1.0f, 1.0f, ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF);
        回復Button.Modulate         = new Color(1.0f, 1.0f, 1.0f, ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF);
        鼓舞Button.Modulate         = new Color(1.0f, 1.0f, 1.0f, ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF);
        友好Button.Modulate         = new Color(1.0f, 1.0f, 1.0f, ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF);

        for (int i = 0; i < 内政ﾚﾍﾞﾙTexL.Count; i++)
        {
            内政ﾚﾍﾞﾙTexL[i].Modulate = new Color(1.0f, 1.0f, 1.0f, ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF);

        }
        

        base._Process(delta);
    }

    //! ターン終了関数のセット
    public void ﾀｰﾝ終了関数のｾｯﾄ(TurnEndFunc func)
    {
        ﾀｰﾝ終了関数 = func;
    }
    //! ウィンドウが表示されているか
    public bool IsEnable()
    {
        // The result is true through FADE_IN, NORMAL and FADE_OUT, so callers see the window as
        // open until its fade-out ends.
        if (CurStatus == STATUS.DISABLE)
            return false;

        return true;
    }

    //! ボタン処理
    private void 攻撃Button_Pressed()
    {
        //! ノーマルでないなら
        if (CurStatus != STATUS.NORMAL)
            return;

        //! 内政変更前の内政
        int naisei = (int)GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政;

        // naisei was read before this overwrite so that 内政変更後の更新処理 can reset the previous choice's
        // entry.
        GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政 = SeiryokuData.NAISEI.攻撃;
        // The level is read before 内政変更後の更新処理 runs. If the same option is chosen again, its
        // waiting level is taken here and only then reset to 0.
        GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政ﾚﾍﾞﾙI = GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政待機ﾚﾍﾞﾙLI[(int)SeiryokuData.NAISEI.攻撃];
        GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政実行ﾀｰﾝI = -1;

        // Going to FADE_OUT at once ignores any further button press, because each handler returns
        // unless CurStatus is NORMAL.
        CurStatus = STATUS.FADE_OUT;

        // The frame index is the enum's int value, so the order of NAISEI values must match the
        // sprite's frame order.
        GG_Data.MainSlg_Ref.ﾒｲﾝInterface.内政文字Tex.Frame = (int)SeiryokuData.NAISEI.攻撃;
        GG_Data.MainSlg_Ref.ﾒｲﾝInterface.内政ﾚﾍﾞﾙTex.Frame = GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政ﾚﾍﾞﾙI;

        内政変更後の更新処理(naisei);

        // The flag is set last, and _Process reads it only when the fade-out ends on a later
        // frame.
        IsSelectNaiseiB = true;
    }
    /// <summary>
    /// This handler does the same steps as 攻撃Button_Pressed, with NAISEI.防御.
    /// </summary>
    private void 防御Button_Pressed()
    {
        //! ノーマルでないなら
        if (CurStatus != STATUS.NORMAL)
            return;

        //! 内政変更前の内政
        int naisei = (int)GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政;

        GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政 = SeiryokuData.NAISEI.防御;
        GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政ﾚﾍﾞﾙI = GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政待機ﾚﾍﾞﾙLI[(int)SeiryokuData.NAISEI.防御];
        GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政実行ﾀｰﾝI = -1;


        CurStatus = STATUS.FADE_OUT;

        GG_Data.MainSlg_Ref.ﾒｲﾝInterface.内政文字Tex.Frame = (int)SeiryokuData.NAISEI.防御;
        GG_Data.MainSlg_Ref.ﾒｲﾝInterface.内政ﾚﾍﾞﾙTex.Frame = GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政ﾚﾍﾞﾙI;

        内政変更後の更新処理(naisei);

        IsSelectNaiseiB = true;

    }
    /// <summary>
    /// This handler does the same steps, with NAISEI.開発.
    /// </summary>
    private void 開発Button_Pressed()
    {
        //! ノーマルでないなら
        if (CurStatus != STATUS.NORMAL)
            return;

        //! 内政変更前の内政
        int naisei = (int)GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政;

        GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政 = SeiryokuData.NAISEI.開発;
        GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政ﾚﾍﾞﾙI = GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政待機ﾚﾍﾞﾙLI[(int)SeiryokuData.NAISEI.開発];
        GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政実行ﾀｰﾝI = -1;

        CurStatus = STATUS.FADE_OUT;

        GG_Data.MainSlg_Ref.ﾒｲﾝInterface.内政文字Tex.Frame = (int)SeiryokuData.NAISEI.開発;
        GG_Data.MainSlg_Ref.ﾒｲﾝInterface.内政ﾚﾍﾞﾙTex.Frame = GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政ﾚﾍﾞﾙI;

        内政変更後の更新処理(naisei);

        IsSelectNaiseiB = true;

    }
    /// <summary>
    /// This handler does the same steps, with NAISEI.回復.
    /// </summary>
    private void 回復Button_Pressed()
    {
        //! ノーマルでないなら
        if (CurStatus != STATUS.NORMAL)
            return;

        //! 内政変更前の内政
        int naisei = (int)GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政;

        GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政 = SeiryokuData.NAISEI.回復;
        GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政ﾚﾍﾞﾙI = GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政待機ﾚﾍﾞﾙLI[(int)SeiryokuData.NAISEI.回復];
        GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政実行ﾀｰﾝI = -1;

        CurStatus = STATUS.FADE_OUT;

        GG_Data.MainSlg_Ref.ﾒｲﾝInterface.内政文字Tex.Frame = (int)SeiryokuData.NAISEI.回復;
        GG_Data.MainSlg_Ref.ﾒｲﾝInterface.内政ﾚﾍﾞﾙTex.Frame = GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政ﾚﾍﾞﾙI;

        内政変更後の更新処理(naisei);

        IsSelectNaiseiB = true;

    }
    /// <summary>
    /// This handler does the same steps, with NAISEI.鼓舞.
    /// </summary>
    private void 鼓舞Button_Pressed()
    {
        //! ノーマルでないなら
        if (CurStatus != STATUS.NORMAL)
            return;

        //! 内政変更前の内政
        int naisei = (int)GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政;

        GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政 = SeiryokuData.NAISEI.鼓舞;
        GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政ﾚﾍﾞﾙI = GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政待機ﾚﾍﾞﾙLI[(int)SeiryokuData.NAISEI.鼓舞];
        GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政実行ﾀｰﾝI = -1;

        CurStatus = STATUS.FADE_OUT;

        GG_Data.MainSlg_Ref.ﾒｲﾝInterface.内政文字Tex.Frame = (int)SeiryokuData.NAISEI.鼓舞;
        GG_Data.MainSlg_Ref.ﾒｲﾝInterface.内政ﾚﾍﾞﾙTex.Frame = GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政ﾚﾍﾞﾙI;

        内政変更後の更新処理(naisei);

        IsSelectNaiseiB = true;

    }
    /// <summary>
    /// This handler does the same steps, with NAISEI.友好.
    /// </summary>
    private void 友好Button_Pressed()
    {
        //! ノーマルでないなら
        if (CurStatus != STATUS.NORMAL)
            return;

        //! 内政変更前の内政
        int naisei = (int)GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政;

        GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政 = SeiryokuData.NAISEI.友好;
        GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政ﾚﾍﾞﾙI = GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政待機ﾚﾍﾞﾙLI[(int)SeiryokuData.NAISEI.友好];
        GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政実行ﾀｰﾝI = -1;

        CurStatus = STATUS.FADE_OUT;

        GG_Data.MainSlg_Ref.ﾒｲﾝInterface.内政文字Tex.Frame = (int)SeiryokuData.NAISEI.友好;
        GG_Data.MainSlg_Ref.ﾒｲﾝInterface.内政ﾚﾍﾞﾙTex.Frame = GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政ﾚﾍﾞﾙI;

        内政変更後の更新処理(naisei);

        IsSelectNaiseiB = true;

    }

    //! 内政変更後の更新処理
    private void 内政変更後の更新処理(int naisei)
    {
        //! 内政待機ﾚﾍﾞﾙLを更新する
        for (int i = 0; i < GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政待機ﾚﾍﾞﾙLI.Count; i++)
        {
            //! 変更前の内政なら
            if (naisei == i)
            {
                // Only the previous choice's waiting level and turn count are reset. Its index
                // equals the int value of its NAISEI value.
                GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政待機ﾚﾍﾞﾙLI[i] = 0;
                GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政待機ﾀｰﾝLI[i] = 0;

                // continue skips the halving below. Every other index, the new choice included, is
                // halved with integer division, so 5 becomes 2 and 1 becomes 0.
                continue;
            }

            //! 内政待機ﾚﾍﾞﾙが溜まっていくのを低くしていく
            GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政待機ﾚﾍﾞﾙLI[i] /= 2;
        }
    }

    //! 表示開始
    public void 表示開始()
    {
        for (int i = 0; i < 内政ﾚﾍﾞﾙTexL.Count; i++)
        {
            // Sprite frames show the waiting levels, so 内政待機ﾚﾍﾞﾙLI needs at least as many entries
            // as there are sprites.
            内政ﾚﾍﾞﾙTexL[i].Frame = GG_Data.勢力L[GG_Data.ﾌﾟﾚｲﾔｰ勢力I].内政待機ﾚﾍﾞﾙLI[i];
        }

        Visible = true;
        CurStatus = STATUS.FADE_IN;
        // The flag is cleared so that a right-click close in this showing spends nothing and does
        // not end the turn.
        IsSelectNaiseiB = false;
        // Alpha restarts at 0 even if this is called before an earlier fade-out has finished.
        ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF = 0f;
    }

}
