/*
 * Drives a 3D unit model's idle and attack animation. _Ready picks the animation names from the
 * exported unit type and hooks the AnimationTree's finish event. Each frame, _Process places the
 * model once at a per-type height, advances an attack timer, and ramps a Blend2 amount between
 * idle and attack. 攻撃 resets that timer and blend and raises the state machine condition, and the
 * finish handler sends the unit back toward normal. A one-shot flag, raised at a per-type moment
 * after the attack starts, is consumed by IsCanPlay攻撃ｴﾌｪｸﾄ_OneTime, and 攻撃ｴﾌｪｸﾄ開始 places and plays
 * the effect.
 */
using Godot;

public partial class 歩兵 : Node3D
{
    /// <summary>
    /// Must equal one of the case strings in _Ready and _Process; it selects the animation names,
    /// the height offset and the effect timing.
    /// </summary>
    [Export] public string ﾕﾆｯﾄﾀｲﾌﾟS = "";
    /// <summary>
    /// Flipped by Test, which key B calls.
    /// </summary>
    [Export] public bool IsTest2;

    // 再生中アニメーション名
    private string 再生中ｱﾆﾒｰｼｮﾝ名S = "";

    // 通常アニメーション名
    private string 通常ｱﾆﾒｰｼｮﾝ名S = "";

    // 攻撃アニメーション名
    private string 攻撃ｱﾆﾒｰｼｮﾝ名S = "";

    // アニメーションのプレイヤー
    private AnimationPlayer AnimPlayer;

    // 攻撃アニメーションのエフェクトのノード
    private Node3D ｴﾌｪｸﾄNode;

    // 攻撃アニメーションのエフェクトのプレイヤー
    private AnimationPlayer ｴﾌｪｸﾄAnimPlayer;

    // テスト用のアニメーションプレイヤー
    private AnimationPlayer anim_test;

    // アニメーションのツリー
    private AnimationTree AnimTree;

    // 歩兵のステータス
    private STATUS CurStatus;

    // アニメーションブレンド値
    private float ｱﾆﾒｰｼｮﾝﾌﾞﾚﾝﾄﾞF = 1;

    // アニメーション再生時間
    private float ｱﾆﾒｰｼｮﾝ時間F = 0;

    // 攻撃エフェクトの再生フラグ
    private bool IsOKｱﾀｯｸｴﾌｪｸﾄB = false;

    // アニメーションのステートマシン
    private AnimationNodeStateMachinePlayback stateMachine;

    /// <summary>
    /// Starts false and is toggled by each 攻撃 call so successive attacks alternate the BlendSpace2D
    /// position.
    /// </summary>
    private bool IsNormal;

    private bool IsSTART;

    // モデルのステータス
    private enum STATUS
    {
        NORMAL,
        MOVE_TO_ATTACK,
        ATTACK,
        MOVE_TO_NORMAL
    }

    public override void _Ready()
    {
        // Parks the node at Y = -100 so the first _Process frame sees Y below -50 and applies the
        // per-type placement.
        this.Position = new Vector3(0, -100, 0);
        AnimPlayer = GetNode<AnimationPlayer>("AnimationPlayer");
        ｴﾌｪｸﾄNode = GetNode<Node3D>("EffectNode");
        ｴﾌｪｸﾄAnimPlayer = GetNode<AnimationPlayer>("EffectNode/AnimPlayer");

        // Only 歩兵 also loads AnimationPlayer2; an unmatched type leaves both animation names
        // empty.
        switch (ﾕﾆｯﾄﾀｲﾌﾟS)
        {
            case "歩兵":
                this.通常ｱﾆﾒｰｼｮﾝ名S = "通常";
                this.攻撃ｱﾆﾒｰｼｮﾝ名S = "攻撃";
                anim_test = GetNode<AnimationPlayer>("AnimationPlayer2");
                break;
            case "弓使い2":
                this.通常ｱﾆﾒｰｼｮﾝ名S = "保留アクション]_001";
                this.攻撃ｱﾆﾒｰｼｮﾝ名S = "攻撃";
                OS.Alert("不必要です");
                break;
            case "弓使い":
                this.通常ｱﾆﾒｰｼｮﾝ名S = "保留アクション]_001";
                this.攻撃ｱﾆﾒｰｼｮﾝ名S = "攻撃";
                break;
            case "魔術師":
                this.通常ｱﾆﾒｰｼｮﾝ名S = "保留アクション]";
                this.攻撃ｱﾆﾒｰｼｮﾝ名S = "攻撃";
                break;
            default:
                OS.Alert("定義されていないユニットタイプです：" + ﾕﾆｯﾄﾀｲﾌﾟS, "Alert!");
                break;
        }

        AnimTree = GetNode<AnimationTree>("AnimationTree");
        // Read once here; 攻撃 falls back to a seek on TimeSeek_Attack when this is null.
        stateMachine = (AnimationNodeStateMachinePlayback)AnimTree.Get("parameters/StateMachine/playback");
        // The handler runs for every animation the tree finishes, so it filters by the attack name
        // itself.
        AnimTree.AnimationFinished += AnimTree_AnimationFinished;

        base._Ready();
    }

    private void AnimTree_AnimationFinished(StringName animName)
    {
        if (animName == this.攻撃ｱﾆﾒｰｼｮﾝ名S)
        {
            CurStatus = STATUS.MOVE_TO_NORMAL; // アニメーションのブレンドを通常アニメーションに変更
            AnimTree.Set("parameters/TimeSeek_Normal/seek_request", 3); // 再生位置リクエストを指定位置にセット
            AnimTree.Set("parameters/StateMachine/conditions/BBB", 0); // 通常アニメーションに戻す
        }
    }

    public override void _Process(double delta)
    {
        // After the first placement, Y sits at -0.1 or higher, so this only runs again if the node
        // is moved below -50; types with no case here keep Y at -100.
        if (this.Position.Y < -50)
        {
            switch (ﾕﾆｯﾄﾀｲﾌﾟS)
            {
                case "歩兵":
                    Position = new Vector3(Position.X, 0, Position.Z); // 汚い補正
                    break;
                case "弓使い":
                    // 弓兵ｱｲﾄﾞﾙｱﾆﾒｯｼｮﾝをみると、足と腰がゼロではない感じだからｱﾆﾒｰｼｮﾝ補正
                    Position = new Vector3(Position.X, -0.1f, Position.Z + 0.5f); // 汚い補正
                    break;
                case "魔術師":
                    Position = new Vector3(Position.X, 0.55f, Position.Z); // 汚い補正
                    break;
            }
        }

        // Counts from the last 攻撃 call, which resets it to 0; before any attack it counts from
        // scene start.
        ｱﾆﾒｰｼｮﾝ時間F += (float)delta;

        switch (ﾕﾆｯﾄﾀｲﾌﾟS)
        {
            case "歩兵":
                // The flag turns on 0.7 s into the attack for 歩兵 and 0.8 s for the other types, on
                // the one frame the timer passes that mark; it stays set until read.
                if (ｱﾆﾒｰｼｮﾝ時間F >= 0.7f && ｱﾆﾒｰｼｮﾝ時間F - (float)delta < 0.7f)
                {
                    IsOKｱﾀｯｸｴﾌｪｸﾄB = true;
                }
                break;
            case "弓使い":
                if (ｱﾆﾒｰｼｮﾝ時間F >= 0.8f && ｱﾆﾒｰｼｮﾝ時間F - (float)delta < 0.8f)
                {
                    IsOKｱﾀｯｸｴﾌｪｸﾄB = true;
                }
                break;
            case "魔術師":
                if (ｱﾆﾒｰｼｮﾝ時間F >= 0.8f && ｱﾆﾒｰｼｮﾝ時間F - (float)delta < 0.8f)
                {
                    IsOKｱﾀｯｸｴﾌｪｸﾄB = true;
                }
                break;
            default:
                // _Ready has already raised the alert for an unknown type once.
                break;
        }

        switch (CurStatus)
        {
            // 攻撃アニメーションに移行中
            case STATUS.MOVE_TO_ATTACK:
                // At 5 per second the blend goes from 0 to 1 in about 0.2 s; at 60 fps, delta ≈
                // 0.0167 adds ≈ 0.083 per frame, so it reaches 1 after 12 frames.
                ｱﾆﾒｰｼｮﾝﾌﾞﾚﾝﾄﾞF += (float)delta * 5;

                if (ｱﾆﾒｰｼｮﾝﾌﾞﾚﾝﾄﾞF >= 1)
                {
                    ｱﾆﾒｰｼｮﾝﾌﾞﾚﾝﾄﾞF = 1;
                    CurStatus = STATUS.ATTACK;
                }

                AnimTree.Set("parameters/Blend2/blend_amount", ｱﾆﾒｰｼｮﾝﾌﾞﾚﾝﾄﾞF);
                break;
            case STATUS.MOVE_TO_NORMAL:
                // Same rate downward, clamped at 0; in NORMAL no blend value is written, so the
                // last value stays.
                ｱﾆﾒｰｼｮﾝﾌﾞﾚﾝﾄﾞF -= (float)delta * 5;

                if (ｱﾆﾒｰｼｮﾝﾌﾞﾚﾝﾄﾞF <= 0)
                {
                    ｱﾆﾒｰｼｮﾝﾌﾞﾚﾝﾄﾞF = 0;
                    CurStatus = STATUS.NORMAL;
                }

                AnimTree.Set("parameters/Blend2/blend_amount", ｱﾆﾒｰｼｮﾝﾌﾞﾚﾝﾄﾞF);
                break;
            case STATUS.NORMAL:
                break;
        }

        // Key A attacks, B flips IsTest2, and C rewinds AnimPlayer to 0 without forcing an
        // immediate update.
        if (DdInput.IsKeyPressed(DdInput.KEY.A))
        {
            攻撃();
        }
        if (DdInput.IsKeyPressed(DdInput.KEY.B))
        {
            Test();
        }

        if (DdInput.IsKeyPressed(DdInput.KEY.C))
        {
            AnimPlayer.Seek(0, false);
        }

        base._Process(delta);
    }

    public void SetPosition(float x, float y)
    {
        // Keeps the current Z, which 攻撃ｴﾌｪｸﾄ開始 also reuses for the effect; a Y below -50 triggers
        // the per-type placement again.
        this.Position = new Vector3(x, y, Position.Z);
    }

    // 攻撃アニメーションを再生
    public void 攻撃()
    {
        // リクエスト
        if (IsNormal)
        {
            // Because IsNormal starts false, the first attack uses (0, 1), the next (-1, 0), and
            // so on.
            AnimTree.Set("parameters/BlendSpace2D/blend_position", new Vector2(-1, 0));
            IsNormal = false;
        }
        else
        {
            AnimTree.Set("parameters/BlendSpace2D/blend_position", new Vector2(0, 1));
            IsNormal = true;
        }

        // ステートが取れていたら攻撃
        if (stateMachine != null)
        {
            // AnimTree_AnimationFinished sets this condition back to 0 when the attack animation
            // ends.
            AnimTree.Set("parameters/StateMachine/conditions/BBB", 1);
        }
        else
        {
            AnimTree.Set("parameters/TimeSeek_Attack/seek_request", 0);
        }

        // Calling 攻撃 mid-attack restarts the blend ramp from 0, the timer, and the effect flag.
        ｱﾆﾒｰｼｮﾝﾌﾞﾚﾝﾄﾞF = 0;
        ｱﾆﾒｰｼｮﾝ時間F = 0;
        IsOKｱﾀｯｸｴﾌｪｸﾄB = false;
        CurStatus = STATUS.MOVE_TO_ATTACK;
    }

    public bool IsCanPlay攻撃ｴﾌｪｸﾄ_OneTime()
    {
        // Reading clears the flag, so only the first caller after it is raised gets true, until
        // the timer passes the mark again after another 攻撃.
        bool return_b = IsOKｱﾀｯｸｴﾌｪｸﾄB;

        if (return_b)
        {
            IsOKｱﾀｯｸｴﾌｪｸﾄB = false;
            return true;
        }

        return false;
    }

    public void Test()
    {
        IsTest2 = !IsTest2;
    }

    public void 攻撃ｴﾌｪｸﾄ開始(float x, float y)
    {
        ｴﾌｪｸﾄNode.Position = new Vector3(x, y, this.Position.Z);
        ｴﾌｪｸﾄAnimPlayer.Play("new_animation");
    }

    public bool Is攻撃中()
    {
        if (再生中ｱﾆﾒｰｼｮﾝ名S != "攻撃")
        {
            return false;
        }

        return AnimPlayer.IsPlaying();
    }

    public bool IsPlay攻撃ｴﾌｪｸﾄ()
    {
        // Reports only the effect player, whatever state the unit's own attack is in.
        return ｴﾌｪｸﾄAnimPlayer.IsPlaying();
    }
}
