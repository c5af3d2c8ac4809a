/*
 * Plays a logo animation, then fades a white sprite in and switches to the title scene. _Ready
 * sets up ModeCtrl and, when ModeCtrl.StartMode is not LOGO, goes straight to that mode's scene.
 * Otherwise FADE_OUT is set when the animation finishes, or at once when ModeCtrl.ﾃﾞﾊﾞｯｸﾞｽﾋﾟｰﾄﾞF
 * is 2 or more, and _Process then raises the alpha each frame.
 */
using Godot;

public partial class Logo : Node2D
{
    public enum STATUS
    {
        LOGO_ANIMATION = 0,
        FADE_OUT,
    }

    private STATUS CurStatus = STATUS.LOGO_ANIMATION;
    /// <summary>
    /// Alpha applied to WhiteTex, kept between 0 and 1.
    /// </summary>
    private float ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF = 0.0f;
    AnimatedSprite2D AnimSprite2D_Logo;
    Sprite2D WhiteTex;

    public override void _Ready()
    {
        ModeCtrl.初期化();
        ModeCtrl.ﾓｰﾄﾞ移行後処理();

        if (ModeCtrl.StartMode != ModeCtrl.NEXT_MODE.LOGO)
        {
            // The rest of _Ready still runs after this scene change is requested.
            初期起動ｼｰﾝの変更(ModeCtrl.StartMode);
        }

        AnimSprite2D_Logo = GetNode<AnimatedSprite2D>("AnimatedSprite2D");
        AnimSprite2D_Logo.AnimationFinished += AnimSprite2D_Logo_AnimationFinished;

        WhiteTex = GetNode<Sprite2D>("WhiteTex");

        AnimSprite2D_Logo.Play();

        Sound.Instance.MusicPlay(Sound.MUSIC_TYPE.TITLE);

        if (ModeCtrl.ﾃﾞﾊﾞｯｸﾞｽﾋﾟｰﾄﾞF >= 2)
        {
            CurStatus = STATUS.FADE_OUT;
        }
        base._Ready();
    }

    private void AnimSprite2D_Logo_AnimationFinished()
    {
        CurStatus = STATUS.FADE_OUT;
    }

    public override void _Process(double delta)
    {
        if (CurStatus == STATUS.FADE_OUT)
        {
            // At a ﾃﾞﾊﾞｯｸﾞｽﾋﾟｰﾄﾞF of 1, alpha grows 1.5 per second, so the fade takes about 0.67
            // s.
            ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF += ((float)delta * ModeCtrl.ﾃﾞﾊﾞｯｸﾞｽﾋﾟｰﾄﾞF) * 1.5f;

            if (ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF > 1)
            {
                ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF = 1;
                ModeCtrl.NextMode = ModeCtrl.NEXT_MODE.TITLE;
                GetTree().ChangeSceneToPacked(ModeCtrl.TitleScene);
            }

            WhiteTex.Modulate = new Color(1, 1, 1, ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF);
        }
        base._Process(delta);
    }

    private void 初期起動ｼｰﾝの変更(ModeCtrl.NEXT_MODE mode)
    {
        ModeCtrl.初期起動ﾓｰﾄﾞの反映();

        switch (mode)
        {
            case ModeCtrl.NEXT_MODE.TITLE:
                GetTree().ChangeSceneToPacked(ModeCtrl.TitleScene);
                break;
            case ModeCtrl.NEXT_MODE.OPENING:
                GetTree().ChangeSceneToPacked(ModeCtrl.OpeningScene);
                break;
            case ModeCtrl.NEXT_MODE.MAIN:
                GetTree().ChangeSceneToPacked(ModeCtrl.Main_SLGScene);
                break;
            default:
                // Start modes with no matching case only show an alert and do not change the
                // scene.
                OS.Alert("未設定の変更先ﾓｰﾄﾞです。", "Alert!");
                break;
        }
    }
}
