/*
 * Drives how one board tile looks. _Ready takes the first active material of the "タイル" mesh and
 * builds fixed colours for each status. 色変更 then changes that one material's blend mode and albedo
 * for a TILE_STATUS, sets it as the mesh's MaterialOverride and records CurStatus. The player's
 * faction colour comes from GG_Data's 勢力色ﾍﾞｰｽL, blended with a brightness factor read from
 * MainSlg_Ref. The mouse handlers blank the albedo on enter and put it back on exit. _Ready must
 * run before 色変更, because the material is fetched there.
 */
using Godot;
using System.Runtime.CompilerServices;
using static GG_Data;
//ﾀｲﾙの見た目・状態に関するもの
public partial class Tile : Node3D
{
    private MeshInstance3D ﾀｲﾙInst;
    /// <summary>
    /// This is the material object fetched in _Ready; every status change edits it in place instead
    /// of making a new material.
    /// </summary>
    private StandardMaterial3D ﾍﾞｰｽMaterial;
    //常時色変更可能なもの
    private Color ﾍﾞｰｽ色_非選択; //ﾍﾞｰｽ変更可能な色
    private Color ﾍﾞｰｽ色_敵ｴﾘｱ;
    private Color ﾍﾞｰｽ色_敵ｴﾘｱ_ｶｰｿﾙ中;
    private Color ﾍﾞｰｽ色_ｶｰｿﾙ中;
    private Color ﾍﾞｰｽ色_ｶｰｿﾙ中別ｴﾘｱ;
    private Color ﾍﾞｰｽ色_選択中;
    private Color ﾍﾞｰｽ色_選択不可;
    //状態
    public TILE_STATUS CurStatus;
    //この枠の支配勢力
    public SEIRYOKU 支配勢力 = SEIRYOKU.選択不可;
    /// <summary>
    /// CurStatus holds whichever of these values was last passed to 色変更.
    /// </summary>
    public enum TILE_STATUS
    {
        NOT_SELECT, //非選択時
        ENEMY_POINT,
        ENEMY_POINT_CURSOL,
        ON, //ON時
        ON_SURROUND_MY_POINT,
        SELECT, //選択
        CANNOT_SELECT, //選択不可
    }
    public override void _Ready()
    {
        base._Ready();
        ﾀｲﾙInst = GetNode<MeshInstance3D>("タイル");
        var mat = (StandardMaterial3D)ﾀｲﾙInst.GetActiveMaterial(0);//ﾏﾃﾘｱﾙ
        // The colour is captured from the scene material here and again when the cursor enters,
        // so the mouse-exit handler restores the colour the tile showed before.
        ﾍﾞｰｽ色_非選択 = mat.AlbedoColor; //現在ｲﾝｽﾀﾝｽが持っているﾏﾃﾘｱﾙをﾍﾞｰｽｶﾗｰに順次利用

        ﾍﾞｰｽMaterial = mat;
        // Channels are written as 0–255 values over 255, so an alpha of 81/255 is about 0.32
        // opacity.
        ﾍﾞｰｽ色_敵ｴﾘｱ = new Color(100f / 255f, 150f / 255f, 0f / 255f, 81f / 255f);
        ﾍﾞｰｽ色_敵ｴﾘｱ_ｶｰｿﾙ中 = new Color(100f / 255f, 250f / 255f, 0f / 255f, 161f / 255f);
        ﾍﾞｰｽ色_ｶｰｿﾙ中 = new Color(1f, 1f, 1f, 0.7f);
        ﾍﾞｰｽ色_ｶｰｿﾙ中別ｴﾘｱ = new Color(1f, 1f, 1f, 0.4f);
        ﾍﾞｰｽ色_選択中 = new Color(1f, 0f, 0f, 161f / 255f);
        ﾍﾞｰｽ色_選択不可 = new Color(0f, 0f, 0f, 71f / 255f);
    }
    public override void _Process(double delta)
    {
        // Runs each frame, so code elsewhere that hides the mesh is undone on the next process
        // tick.
        ﾀｲﾙInst.Visible = true;
        base._Process(delta);
    }
    public void 支配勢力のｾｯﾄ(SEIRYOKU seiryoku)
    {
        //この枠の支配勢力

        支配勢力 = seiryoku;

    }
    /// <summary>
    /// For ENEMY_POINT, snum must be a valid index into 勢力色ﾍﾞｰｽL unless it equals 独立勢力.
    /// ON_SURROUND_MY_POINT, SELECT, ENEMY_POINT_CURSOL and CANNOT_SELECT ignore snum.
    /// </summary>
    public void 色変更(TILE_STATUS status, int snum = -1)
    {

        switch (status)
        {
            case TILE_STATUS.NOT_SELECT:
                ﾍﾞｰｽMaterial.BlendMode = BaseMaterial3D.BlendModeEnum.Add;
                if (snum != ﾌﾟﾚｲﾔｰ勢力I)
                {
                    ﾍﾞｰｽMaterial.AlbedoColor = ﾍﾞｰｽ色_ｶｰｿﾙ中別ｴﾘｱ;
                }
                else
                {
                    ﾌﾟﾚｲﾔｰ勢力ﾎﾟｲﾝﾄの色変化処理();
                }

                break;
            case TILE_STATUS.ON:
                ﾍﾞｰｽMaterial.BlendMode = BaseMaterial3D.BlendModeEnum.Add;
                if (snum != (int)SEIRYOKU.独立勢力)
                {
                    ﾍﾞｰｽMaterial.AlbedoColor = ﾍﾞｰｽ色_ｶｰｿﾙ中;
                }
                else
                {
                    ﾍﾞｰｽMaterial.AlbedoColor = ﾍﾞｰｽ色_ｶｰｿﾙ中;
                }
                break;
            // This case leaves the blend mode to the helper, which always sets Add.
            case TILE_STATUS.ON_SURROUND_MY_POINT:
                //自分の勢力の場合は特別な書き方
                ﾌﾟﾚｲﾔｰ勢力ﾎﾟｲﾝﾄの色変化処理();

                break;
            case TILE_STATUS.SELECT:
                ﾍﾞｰｽMaterial.BlendMode = BaseMaterial3D.BlendModeEnum.Add;
                ﾍﾞｰｽMaterial.AlbedoColor = ﾍﾞｰｽ色_選択中;
                break;
            case TILE_STATUS.ENEMY_POINT:
                //色変更
                ﾍﾞｰｽMaterial.BlendMode = BaseMaterial3D.BlendModeEnum.Add;
                if (snum != (int)SEIRYOKU.独立勢力)
                {
                    ﾍﾞｰｽMaterial.AlbedoColor = 勢力色ﾍﾞｰｽL[snum];
                }
                else
                {
                    ﾍﾞｰｽMaterial.AlbedoColor = ﾍﾞｰｽ色_敵ｴﾘｱ;
                }
                break;
            case TILE_STATUS.ENEMY_POINT_CURSOL:
                ﾍﾞｰｽMaterial.BlendMode = BaseMaterial3D.BlendModeEnum.Add;
                ﾍﾞｰｽMaterial.AlbedoColor = ﾍﾞｰｽ色_敵ｴﾘｱ;
                break;
            case TILE_STATUS.CANNOT_SELECT:
                // Mix is used here because the colour is a dark translucent black; under Add it
                // would add nothing and the tile would not darken.
                ﾍﾞｰｽMaterial.BlendMode = BaseMaterial3D.BlendModeEnum.Mix;
                ﾍﾞｰｽMaterial.AlbedoColor = ﾍﾞｰｽ色_選択不可;
                break;
        }
        // Every enum value has a case, so the override and CurStatus are always refreshed.
        ﾀｲﾙInst.MaterialOverride = ﾍﾞｰｽMaterial;
        CurStatus = status;
    }
    /// <summary>
    /// Averages each channel of the player faction colour with the brightness factor; alpha uses
    /// brightness/0.7. For example, R 0.2 with brightness 0.6 gives 0.4, and alpha 1.0 gives (1 +
    /// 0.857) / 2 ≈ 0.93.
    /// </summary>
    private void ﾌﾟﾚｲﾔｰ勢力ﾎﾟｲﾝﾄの色変化処理()
    {
        ﾍﾞｰｽMaterial.AlbedoColor = 勢力色ﾍﾞｰｽL[ﾌﾟﾚｲﾔｰ勢力I];


        Color col = 勢力色ﾍﾞｰｽL[ﾌﾟﾚｲﾔｰ勢力I];

        float brightness = MainSlg_Ref.ﾀｲﾙ色変化度合F;//明るさ度合いF

        float r = (col.R + brightness) / 2;
        float g = (col.G + brightness) / 2;
        float b = (col.B + brightness) / 2;
        float a = (col.A + brightness / 0.7f) / 2;

        ﾍﾞｰｽMaterial.BlendMode = BaseMaterial3D.BlendModeEnum.Add;
        ﾍﾞｰｽMaterial.AlbedoColor = new Color(r, g, b, a);
    }
    public void SetPosition(float x, float y, float z)
    {
        Position = new Vector3(x, y, z);
    }
    private void 判定Obj_MouseEntered()
    {
        // GetActiveMaterial returns the override once 色変更 has set one, so this saves the current
        // status colour before clearing it to transparent.
        var mat = (StandardMaterial3D)ﾀｲﾙInst.GetActiveMaterial(0);
        ﾍﾞｰｽ色_非選択 = mat.AlbedoColor;
        mat.AlbedoColor = new Color(0, 0, 0, 0);
        ﾀｲﾙInst.MaterialOverride = mat;
    }

    private void 判定Obj_MouseExited()
    {
        //元の色に戻す
        var mat = (StandardMaterial3D)ﾀｲﾙInst.GetActiveMaterial(0); //初めのﾏﾃﾘｱﾙで進める
        // Puts back the colour saved at enter time, so any status colour applied while the cursor
        // was over the tile is replaced.
        mat.AlbedoColor = ﾍﾞｰｽ色_非選択;
        ﾀｲﾙInst.MaterialOverride = mat;
    }

}
