/*
 * Shows an in-game option window that fades in, displays the clear condition and progress from
 * GG_Data, and offers save, load, title and return buttons. 表示開始 fills the labels and starts the
 * fade-in, and _Process then moves CurStatus frame by frame through the fades. The button handlers
 * act only in NORMAL. Return picks a plain fade-out that hides the window, while the other buttons
 * record ModeCtrl.NextMode and cross-fade to a white overlay before changing scene. IsEnable lets
 * callers see whether the window is still active.
 */
using Godot;

public partial class OptionWindow : Control
{
    public enum STATUS
    {
        DISABLE,
        FADE_IN,
        NORMAL,
        FADE_OUT,
        FADE_OUT_OTHER_MODE,
    }
    /// <summary>
    /// Starts as DISABLE, the enum's zero value, so _Process does nothing until 表示開始 is called.
    /// </summary>
    public STATUS CurStatus;
    /// <summary>
    /// Opacity of the main window, kept within 0 to 1 by the clamps in _Process.
    /// </summary>
    private float ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF;
    /// <summary>
    /// Opacity of the white overlay; it rises only during FADE_OUT_OTHER_MODE.
    /// </summary>
    private float WhiteBackｱﾙﾌｧF;
    Control ﾒｲﾝWindowNode;
    TextureButton ﾎﾞﾀﾝ_Save;
    TextureButton ﾎﾞﾀﾝ_Load;
    TextureButton ﾎﾞﾀﾝ_Return;
    TextureButton ﾎﾞﾀﾝ_Title;
    Sprite2D WhiteBackTex;
    Label ｸﾘｱ条件Textﾗﾍﾞﾙ;
    Label 達成状況Textﾗﾍﾞﾙ;
    public enum NEXT_MODE
    {
        NO,
        TITLE,
        SAVE,
        LOAD,
    }
    public override void _Ready()
    {
        ﾒｲﾝWindowNode = GetNode<Control>("Window");
        ﾎﾞﾀﾝ_Save = GetNode<TextureButton>("Window/BackTex/Button_Save");
        ﾎﾞﾀﾝ_Save.Pressed += ﾎﾞﾀﾝ_Save_Pressed;
        ﾎﾞﾀﾝ_Load = GetNode<TextureButton>("Window/BackTex/Button_Load");
        ﾎﾞﾀﾝ_Load.Pressed += ﾎﾞﾀﾝ_Load_Pressed;
        ﾎﾞﾀﾝ_Return = GetNode<TextureButton>("Window/BackTex/Button_Return");
        ﾎﾞﾀﾝ_Return.Pressed += ﾎﾞﾀﾝ_Return_Pressed;
        ﾎﾞﾀﾝ_Title = GetNode<TextureButton>("Window/BackTex/Button_Title");
        ﾎﾞﾀﾝ_Title.Pressed += ﾎﾞﾀﾝ_Title_Pressed;
        ｸﾘｱ条件Textﾗﾍﾞﾙ = GetNode<Label>("Window/BackTex/ｸﾘｱ条件Text");
        達成状況Textﾗﾍﾞﾙ = GetNode<Label>("Window/BackTex/達成状況Text");
        WhiteBackTex = GetNode<Sprite2D>("WhiteTex");
    }
    public override void _Process(double delta)
    {
        switch (CurStatus)
        {
            case STATUS.FADE_IN:
                // At 2 per second a full fade takes 0.5 s; at 60 fps delta is about 0.0167, so
                // each frame adds about 0.033, roughly 30 frames in all.
                ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF += (float)delta * 2;
                if (1 <= ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF)
                {
                    ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF = 1;
                    CurStatus = STATUS.NORMAL;
                }
                break;
            case STATUS.FADE_OUT:
                ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF -= (float)delta * 2;
                if (ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF <= 0)
                {
                    ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF = 0;
                    CurStatus = STATUS.DISABLE;
                    // The window is hidden only once the alpha reaches 0, so the whole fade-out
                    // stays visible.
                    Visible = false;
                }
                break;
            case STATUS.FADE_OUT_OTHER_MODE:
                WhiteBackTex.Visible = true;
                ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF -= (float)delta * 2;
                // The white overlay rises at the same rate the window fades. Starting from 1 and
                // 0, both reach their ends on the same frame.
                WhiteBackｱﾙﾌｧF += (float)delta * 2;
                if (ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF <= 0)
                {
                    ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF = 0;
                    WhiteBackｱﾙﾌｧF = 1;
                    CurStatus = STATUS.DISABLE;
                    Visible = false;
                    // A NextMode of NO, or any value not listed, changes no scene and only leaves
                    // the window hidden.
                    switch(ModeCtrl.NextMode)
                    {
                        case ModeCtrl.NEXT_MODE.TITLE:
                            GetTree().ChangeSceneToPacked(
                                ModeCtrl.TitleScene);
                            break;
                        case ModeCtrl.NEXT_MODE.SAVE:
                            GetTree().ChangeSceneToPacked(
                                ModeCtrl.SaveLoadScene);
                            break;
                        case ModeCtrl.NEXT_MODE.LOAD:
                            GetTree().ChangeSceneToPacked(
                                ModeCtrl.SaveLoadScene);
                            break;
                    }
                }
                // Set after the end check so the last frame draws the overlay fully opaque before
                // the scene changes.
                WhiteBackTex.Modulate=
                    new Color(1, 1, 1, WhiteBackｱﾙﾌｧF);
                break;
            case STATUS.NORMAL:
                break;
            default:
                // DISABLE leaves here, so the window's modulate is not rewritten while it is
                // hidden.
                return;
        }
        ﾒｲﾝWindowNode.Modulate = new Color(1, 1, 1, ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF);
    }

    public void 表示開始()
    {
        WhiteBackTex.Visible = false;
        // Reset because the scene-change path leaves the overlay alpha at 1.
        WhiteBackｱﾙﾌｧF = 0;
        // There is no default case, so a condition not listed keeps the label's previous text.
        switch (GG_Data.ｸﾘｱ条件)
        {
            case GG_Data.CLEAR_CONDITION.拠点数150:
                ｸﾘｱ条件Textﾗﾍﾞﾙ.Text = "150拠点の占拠";
                break;
            case GG_Data.CLEAR_CONDITION.拠点数300:
                ｸﾘｱ条件Textﾗﾍﾞﾙ.Text = "300拠点の占拠";
                break;
            case GG_Data.CLEAR_CONDITION.最大化:
                ｸﾘｱ条件Textﾗﾍﾞﾙ.Text = "最大勢力化";
                break;
            case GG_Data.CLEAR_CONDITION.半拠点:
                ｸﾘｱ条件Textﾗﾍﾞﾙ.Text = "半数拠点の占拠";
                break;
            case GG_Data.CLEAR_CONDITION.全拠点:
                ｸﾘｱ条件Textﾗﾍﾞﾙ.Text = "全拠点の占拠";
                break;
        }
        達成状況Textﾗﾍﾞﾙ.Text = GG_Data.ｸﾘｱ条件達成状況S;
        // The fade alpha is not reset here. The fade-in starts from wherever the last fade left
        // it, which is 0 after any completed fade-out.
        CurStatus = STATUS.FADE_IN;
        Visible = true;
    }

    void ﾎﾞﾀﾝ_Save_Pressed()
    {
        // Every button ignores clicks outside NORMAL, so a press during a fade cannot start a
        // second transition.
        if (CurStatus != STATUS.NORMAL)
        {
            return;
        }
        Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);
        CurStatus = STATUS.FADE_OUT_OTHER_MODE;
        ModeCtrl.NextMode = ModeCtrl.NEXT_MODE.SAVE;
    }

    void ﾎﾞﾀﾝ_Load_Pressed()
    {
        if (CurStatus != STATUS.NORMAL)
        {
            return;
        }
        Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);
        CurStatus = STATUS.FADE_OUT_OTHER_MODE;
        ModeCtrl.NextMode = ModeCtrl.NEXT_MODE.LOAD;
    }
    void ﾎﾞﾀﾝ_Return_Pressed()
    {
        if (CurStatus != STATUS.NORMAL)
        {
            return;
        }
        Sound.Instance.Play(Sound.SOUND_TYPE.CANCEL);
        CurStatus = STATUS.FADE_OUT;
    }

    void ﾎﾞﾀﾝ_Title_Pressed()
    {
        if (CurStatus != STATUS.NORMAL)
        {
            return;
        }
        Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);
        CurStatus = STATUS.FADE_OUT_OTHER_MODE;
        ModeCtrl.NextMode = ModeCtrl.NEXT_MODE.TITLE;
    }
    public bool IsEnable()
    {
        // This also returns true during the fade-in and both fade-outs, not only in NORMAL.
        if (CurStatus == STATUS.DISABLE)
        {
            return false;
        }
        return true;
    }
}
