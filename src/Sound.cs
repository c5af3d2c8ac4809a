/*
 * A single shared audio node that plays sound effects and switches or fades out background music.
 * `_Ready` registers it in `Instance` and looks up its child players by name, so `Play` and
 * `MusicPlay` need `_Ready` to have run first. `CurMusic`, `IsﾌｪｰﾄﾞｱｳﾄB` and `音量` are shared by
 * `MusicPlay`, `Stop`, `Musicﾌｪｰﾄﾞｱｳﾄ` and `_Process`. A fade only sets a flag, and `_Process`
 * lowers the current track's volume each frame until it stops everything.
 */
using Godot;

public partial class Sound : Node
{
    public static Sound Instance { get; private set; }

    public override void _Ready()
    {
        // A second node frees itself and returns before fetching players, so the first registered
        // instance keeps serving every caller.
        if (Instance != null && Instance != this)
        {
            QueueFree(); // 万が一複数できた場合の安全装置
            return;
        }

        Instance = this;
        //ノードの取得
        ClickSound = GetNode<AudioStreamPlayer2D>("Click");
        CancelSound = GetNode<AudioStreamPlayer2D>("Cancel");
        SelectSound = GetNode<AudioStreamPlayer2D>("Select");
        UnitSetSound = GetNode<AudioStreamPlayer2D>("UnitSet");
        GameClearSound = GetNode<AudioStreamPlayer2D>("GameClear");
        GameOverSound = GetNode<AudioStreamPlayer2D>("GameOver");
        Attack_歩兵 = GetNode<AudioStreamPlayer2D>("Attack_歩兵");
        Attack_弓使い = GetNode<AudioStreamPlayer2D>("Attack_弓使い");
        Attack_魔術師 = GetNode<AudioStreamPlayer2D>("Attack_魔術師");
        音楽_Title = GetNode<AudioStreamPlayer2D>("Music_Title");
        音楽_Main = GetNode<AudioStreamPlayer2D>("Music_Main");
        音楽_Ending = GetNode<AudioStreamPlayer2D>("Music_Ending");
        base._Ready();
    }

    public override void _Process(double delta)
    {
        //音楽フェードアウト
        if (IsﾌｪｰﾄﾞｱｳﾄB)
        {
            // `delta` is in seconds, so volume falls 22 dB per second regardless of frame rate.
            音量 -= ((float)delta * 22f);
            // Starting from 0 dB, reaching -24 takes about 24 / 22 ≈ 1.09 seconds.
            if (音量 <= -24f)
            {
                //音楽を止める
                IsﾌｪｰﾄﾞｱｳﾄB = false;
                // Because `CurMusic` becomes `NO_MUSIC` here, the switch below matches no case on
                // the stopping frame.
                CurMusic = MUSIC_TYPE.NO_MUSIC;//フラグオフ
                //止める
                音楽_Main.Stop();
                音楽_Title.Stop();
                音楽_Ending.Stop();
            }
            //ボリュームを設定
            switch (CurMusic)
            {
                case MUSIC_TYPE.TITLE:
                    音楽_Title.VolumeDb = 音量;
                    break;
                case MUSIC_TYPE.MAIN:
                    音楽_Main.VolumeDb = 音量;
                    break;
                case MUSIC_TYPE.ENDING:
                    音楽_Ending.VolumeDb = 音量;
                    break;
            }
        }
        base._Process(delta);
    }

    //SE再生
    public void Play(SOUND_TYPE soundType)
    {
        // Each sound type maps to exactly one player, always started from position 0; a new enum
        // value needs a case here or it only prints an error.
        switch (soundType)
        {
            case SOUND_TYPE.CLICK: ClickSound.Play(0); break;
            case SOUND_TYPE.CANCEL: CancelSound.Play(0); break;
            case SOUND_TYPE.SELECT: SelectSound.Play(0); break;
            case SOUND_TYPE.UNIT_SET: UnitSetSound.Play(0); break;
            case SOUND_TYPE.GAME_CLEAR: GameClearSound.Play(0); break;
            case SOUND_TYPE.GAME_OVER: GameOverSound.Play(0); break;
            case SOUND_TYPE.ATTACK_歩兵: Attack_歩兵.Play(0); break;
            case SOUND_TYPE.ATTACK_弓使い: Attack_弓使い.Play(0); break;
            case SOUND_TYPE.ATTACK_魔術師: Attack_魔術師.Play(0); break;
            default:
                GD.PrintErr("未対応のサウンドタイプ: " + soundType);
                break;
        }
    }

    //音楽再生
    public void MusicPlay(MUSIC_TYPE type)
    {
        //既に同じなら何もしない
        if (CurMusic == type)
        {
            // Requesting the track already current neither restarts it nor cancels a fade in
            // progress.
            return;
        }

        CurMusic = type;//現在の音楽セットする

        // Switching tracks cancels any fade and resets `音量` so a later fade starts from full
        // volume.
        IsﾌｪｰﾄﾞｱｳﾄB = false;//フェードアウトフラグOFF
        音量 = 0;//フェードアウト用パラメータ初期化

        //再生する
        switch (type)
        {
            case MUSIC_TYPE.TITLE:
                音楽_Title.Play(0); //再生位置は常に０
                音楽_Title.VolumeDb = 0;//ボリューム初期化
                音楽_Main.Stop();
                音楽_Ending.Stop();
                break;
            case MUSIC_TYPE.MAIN:
                音楽_Main.Play(0);  //再生位置は常に０
                音楽_Main.VolumeDb = 0;//ボリューム初期化
                音楽_Title.VolumeDb = -24;
                音楽_Title.Stop();  //再生位置は止める
                音楽_Ending.Stop();
                break;
            case MUSIC_TYPE.ENDING:
                音楽_Ending.Play(0);    //再生位置は常に０
                音楽_Ending.VolumeDb = 0;//ボリューム初期化
                音楽_Title.Stop();  //念のため停止
                音楽_Main.Stop();  //念のため停止
                break;
            // `NO_MUSIC` also lands here, after `CurMusic` has already been set to it, and no
            // track is stopped; `Stop()` is what halts all music.
            default:
                GD.PrintErr("未対応のミュージックタイプ: " + type);
                break;
        }
    }

    //音楽を停止する
    public void Stop()
    {
        // Stops immediately, and clearing the flag keeps `_Process` from touching volumes
        // afterwards.
        IsﾌｪｰﾄﾞｱｳﾄB = false;//フェードアウトフラグOFF
        //止める
        音楽_Title.Stop();
        音楽_Main.Stop();
        音楽_Ending.Stop();
        CurMusic = MUSIC_TYPE.NO_MUSIC;//フラグオフ
    }

    //音楽フェードアウトの設定
    public void Musicﾌｪｰﾄﾞｱｳﾄ()
    {
        // Fades whichever track `CurMusic` names; nothing changes until the next `_Process` frame.
        IsﾌｪｰﾄﾞｱｳﾄB = true;
    }

    //--------------------------------------------------
    public MUSIC_TYPE CurMusic = MUSIC_TYPE.NO_MUSIC;//現在の音楽
    private bool IsﾌｪｰﾄﾞｱｳﾄB;//フェードアウト用フラグ
    /// <summary>
    /// Volume in dB shared by all music players during a fade: 0 is full, -24 is the stop point.
    /// </summary>
    private float 音量;//フェードアウト用パラメータ

    /// <summary>
    /// `CurMusic` starts as `NO_MUSIC`, so the first `MusicPlay` call never returns early.
    /// </summary>
    public enum MUSIC_TYPE
    {
        TITLE = 0,
        MAIN = 1,
        ENDING = 2,
        NO_MUSIC = 3,
    }

    //再生する種類
    public enum SOUND_TYPE
    {
        CLICK = 0,
        CANCEL = 1,
        SELECT = 2,
        UNIT_SET = 3,
        GAME_CLEAR = 4,
        GAME_OVER = 5,
        ATTACK_歩兵 = 6,
        ATTACK_弓使い = 7,
        ATTACK_魔術師 = 8,
    }

    //種類別サウンドプレイヤー
    private AudioStreamPlayer2D ClickSound;
    private AudioStreamPlayer2D CancelSound;
    private AudioStreamPlayer2D SelectSound;
    private AudioStreamPlayer2D UnitSetSound;
    private AudioStreamPlayer2D GameClearSound;
    private AudioStreamPlayer2D GameOverSound;
    private AudioStreamPlayer2D Attack_歩兵;
    private AudioStreamPlayer2D Attack_弓使い;
    private AudioStreamPlayer2D Attack_魔術師;
    /// <summary>
    /// These three music players are kept exclusive: `MusicPlay` starts one and stops the other
    /// two.
    /// </summary>
    private AudioStreamPlayer2D 音楽_Title;
    private AudioStreamPlayer2D 音楽_Main;
    private AudioStreamPlayer2D 音楽_Ending;
}
