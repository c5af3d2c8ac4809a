/*
 * Places one unit on the 3D map and keeps its on-screen numbers in step with the unit data it
 * points to. _Ready picks the model child from the exported ﾕﾆｯﾄ種類S and hides both number
 * overlays. Each frame, _Process projects the node position to screen coordinates and shows HP and
 * 戦意 there, unless that spot lies inside the interface or no ﾕﾆｯﾄﾃﾞｰﾀ_Ref is set. The facing
 * methods map a DIRECTION to a Y rotation, and ﾕﾆｯﾄ向き変更 also writes it back to the unit data.
 */
using Godot;
using System.Drawing;

public partial class UnitSet : Node3D
{
    /// <summary>
    /// Must be one of the three strings matched in _Ready. Any other value leaves ﾕﾆｯﾄﾀｲﾌﾟ at NO
    /// and Objﾃﾞｰﾀ null, so 攻撃ｱｸｼｮﾝ再生 has no model to call.
    /// </summary>
    [Export] public string ﾕﾆｯﾄ種類S = "";
    public UnitData.UNIT_TYPE ﾕﾆｯﾄﾀｲﾌﾟ = UnitData.UNIT_TYPE.NO;

    /// <summary>
    /// 方向変更 does arithmetic on the underlying values 0 to 3, so the order UP, RIGHT, DOWN, LEFT
    /// must stay as it is.
    /// </summary>
    public enum DIRECTION
    {
        UP,
        RIGHT,
        DOWN,
        LEFT
    }

    public DIRECTION 方向;
    /// <summary>
    /// Stays null until set from outside. While it is null, _Process hides both numbers. ﾕﾆｯﾄ向き変更
    /// and both 向き補正 methods write to it, so they need it set.
    /// </summary>
    public UnitData ﾕﾆｯﾄﾃﾞｰﾀ_Ref = null;
    public 歩兵 Objﾃﾞｰﾀ = null;
    public Node3D 土台ﾃﾞｰﾀ_自勢力 = null;
    public Node3D 土台ﾃﾞｰﾀ_敵勢力 = null;

    private Number ﾅﾝﾊﾞｰNode = null;
    private Number ﾅﾝﾊﾞｰ戦意 = null;

    // Called when the node enters the scene tree for the first time.
    public override void _Ready()
    {
        // These child paths must exist under this node.
        土台ﾃﾞｰﾀ_自勢力 = this.GetNode<Node3D>("ﾕﾆｯﾄ土台_自勢力");
        土台ﾃﾞｰﾀ_敵勢力 = this.GetNode<Node3D>("ﾕﾆｯﾄ土台_敵勢力");
        ﾅﾝﾊﾞｰNode = this.GetNode<Number>("HP");
        ﾅﾝﾊﾞｰ戦意 = this.GetNode<Number>("Seni");

        // Hidden until _Process has a screen position to place them at.
        ﾅﾝﾊﾞｰNode.Visible = false;
        ﾅﾝﾊﾞｰ戦意.Visible = false;
        switch (ﾕﾆｯﾄ種類S)
        {
            case "歩兵":
                this.ﾕﾆｯﾄﾀｲﾌﾟ = UnitData.UNIT_TYPE.歩兵;
                this.Objﾃﾞｰﾀ = this.GetNode<歩兵>("歩兵");
                break;

            case "弓使い":
                this.ﾕﾆｯﾄﾀｲﾌﾟ = UnitData.UNIT_TYPE.弓使い;
                this.Objﾃﾞｰﾀ = this.GetNode<歩兵>("弓使い");
                break;

            case "魔術師":
                this.ﾕﾆｯﾄﾀｲﾌﾟ = UnitData.UNIT_TYPE.魔術師;
                this.Objﾃﾞｰﾀ = this.GetNode<歩兵>("魔術師");
                // The 魔術師 model is turned half a turn about Y relative to this node, so its facing
                // adds to whatever Rotation the facing methods set on the parent.
                this.Objﾃﾞｰﾀ.Rotation = new Vector3(0, -3.1415925f, 0);
                break;
        }
        base._Ready();
    }

    public void 勢力色変更(bool is_my)
    {
        if (is_my)
        {
            // Exactly one of the two bases is visible after either branch.
            土台ﾃﾞｰﾀ_自勢力.Visible = true;
            土台ﾃﾞｰﾀ_敵勢力.Visible = false;
        }
        else
        {
            土台ﾃﾞｰﾀ_自勢力.Visible = false;
            土台ﾃﾞｰﾀ_敵勢力.Visible = true;
        }
    }

    public override void _Process(double delta)
    {
        base._Process(delta);

        // Recomputed every frame so that the numbers follow the node on screen.
        var po = GG_Data.MainSlg_Ref.ｽｸﾘｰﾝ座標取得_From3D座標(this.Position);

        Point screen_po = new Point((int)po.X, (int)po.Y);

        //ﾕﾆｯﾄの場所がインターフェース表示内の場合は表示しない
        if (GG_Data.MainSlg_Ref.ﾒｲﾝInterface.Isｲﾝﾀｰﾌｪｲｽ表示内B(screen_po))
        {
            ﾅﾝﾊﾞｰNode.Visible = false;
            ﾅﾝﾊﾞｰ戦意.Visible = false;
            return;
        }

        //対象ﾕﾆｯﾄが存在しない場合は処理を行わない
        if (ﾕﾆｯﾄﾃﾞｰﾀ_Ref == null)
        {
            ﾅﾝﾊﾞｰNode.Visible = false;
            ﾅﾝﾊﾞｰ戦意.Visible = false;
            return;
        }

        ﾅﾝﾊﾞｰNode.SetValue(ﾕﾆｯﾄﾃﾞｰﾀ_Ref.HP_I);
        ﾅﾝﾊﾞｰNode.SetPosi((int)po.X, (int)po.Y, true);
        ﾅﾝﾊﾞｰNode.SetAlpha(255);
        ﾅﾝﾊﾞｰNode.Visible = true;

        // 戦意F is scaled by 10 and the int cast truncates toward zero, so 0.75 gives 7.
        ﾅﾝﾊﾞｰ戦意.SetValue((int)(ﾕﾆｯﾄﾃﾞｰﾀ_Ref.戦意F * 10));
        // Drawn offset by (6, 11) from the HP number.
        ﾅﾝﾊﾞｰ戦意.SetPosi((int)po.X + 6, (int)po.Y + 11, true);
        ﾅﾝﾊﾞｰ戦意.SetAlpha(255);
        ﾅﾝﾊﾞｰ戦意.Visible = true;
    }

    public void 攻撃ｱｸｼｮﾝ再生(int base_x, int base_z, int tar_x, int tar_z)
    {
        // X is tested before Z, so a diagonal target turns the unit RIGHT or LEFT, and a target on
        // the same tile leaves the default UP. For example, base (2,3) and target (2,5) give DOWN.
        DIRECTION furi_muki = DIRECTION.UP;

        if (tar_x > base_x)
        {
            furi_muki = DIRECTION.RIGHT;
        }
        else if (tar_x < base_x)
        {
            furi_muki = DIRECTION.LEFT;
        }
        else if (tar_z > base_z)
        {
            furi_muki = DIRECTION.DOWN;
        }
        else if (tar_z < base_z)
        {
            furi_muki = DIRECTION.UP;
        }

        // Each step from UP to RIGHT to DOWN to LEFT subtracts a quarter turn (π/2) from the Y
        // rotation. Only Rotation changes here, so 方向 and the unit data keep their old facing.
        switch (furi_muki)
        {
            case DIRECTION.UP:
                this.Rotation = new Vector3(0, 0, 0);
                break;

            case DIRECTION.RIGHT:
                this.Rotation = new Vector3(0, -1.5707963f, 0);
                break;

            case DIRECTION.DOWN:
                this.Rotation = new Vector3(0, -3.1415925f, 0);
                break;

            case DIRECTION.LEFT:
                this.Rotation = new Vector3(0, -4.712389f, 0);
                break;
        }

        this.Objﾃﾞｰﾀ.攻撃();

        switch (this.ﾕﾆｯﾄﾀｲﾌﾟ)
        {
            case UnitData.UNIT_TYPE.歩兵:
                break;

            case UnitData.UNIT_TYPE.弓使い:
                break;

            case UnitData.UNIT_TYPE.魔術師:
                break;
        }
    }

    //回転方向：+1が右回転、-1が左回転
    public void 方向変更(int right_route_direction)
    {
        // Wraps around at both ends. UP (0) with -1 gives -1, which becomes LEFT (3). LEFT (3)
        // with +1 gives 4, which becomes UP (0). Unlike ﾕﾆｯﾄ向き変更, this method leaves the unit
        // data's ﾕﾆｯﾄ向き unchanged.
        int furi_muki = (int)this.方向 + right_route_direction;

        if (furi_muki <= -1)
        {
            furi_muki = 3;
        }
        else if (furi_muki > 3)
        {
            furi_muki = 0;
        }
        this.方向 = (DIRECTION)furi_muki;

        switch (this.方向)
        {
            case DIRECTION.UP:
                this.Rotation = new Vector3(0, 0, 0);
                break;

            case DIRECTION.RIGHT:
                this.Rotation = new Vector3(0, -1.5707963f, 0);
                break;

            case DIRECTION.DOWN:
                this.Rotation = new Vector3(0, -3.1415925f, 0);
                break;

            case DIRECTION.LEFT:
                this.Rotation = new Vector3(0, -4.712389f, 0);
                break;
        }
    }

    //攻撃行動時の向き補正
    public void 攻撃での向き補正(Point base_po, Point tar_po)
    {
        // The unit faces the target at any reach. As in 攻撃ｱｸｼｮﾝ再生, the X difference takes
        // priority over Z, so a diagonal target faces RIGHT or LEFT.
        Point diff = new(tar_po.X - base_po.X, tar_po.Y - base_po.Y);
        // RIGHT is the result when the base and target are the same point.
        var relative_direction = DIRECTION.RIGHT;
        if (diff.X < 0) relative_direction = DIRECTION.LEFT;
        else if (diff.X > 0) relative_direction = DIRECTION.RIGHT;
        else if (diff.Y < 0) relative_direction = DIRECTION.UP;
        else if (diff.Y > 0) relative_direction = DIRECTION.DOWN;

        this.ﾕﾆｯﾄ向き変更(relative_direction);
    }

    //移動行動時の向き補正
    public void 移動での向き補正(Point base_po, Point tar_po)
    {
        Point diff = new(tar_po.X - base_po.X, tar_po.Y - base_po.Y);
        // A unit that stays on its tile keeps its current facing.
        var relative_direction = this.方向;
        // Only a one-tile orthogonal step changes the facing. A diff of (1,1) or (2,0) keeps the
        // current 方向.
        if (diff.X == -1 && diff.Y == 0) relative_direction = DIRECTION.LEFT;
        else if (diff.X == 1 && diff.Y == 0) relative_direction = DIRECTION.RIGHT;
        else if (diff.X == 0 && diff.Y == -1) relative_direction = DIRECTION.UP;
        else if (diff.X == 0 && diff.Y == 1) relative_direction = DIRECTION.DOWN;

        this.ﾕﾆｯﾄ向き変更(relative_direction);
    }

    public void 終了処理()
    {
        // Free deletes each node at once. Nulling the field afterwards lets a second call skip
        // nodes already freed.
        if (Objﾃﾞｰﾀ != null)
        {
            Objﾃﾞｰﾀ.Free();
            Objﾃﾞｰﾀ = null;
        }

        if (土台ﾃﾞｰﾀ_自勢力 != null)
        {
            土台ﾃﾞｰﾀ_自勢力.Free();
            土台ﾃﾞｰﾀ_自勢力 = null;
        }

        if (土台ﾃﾞｰﾀ_敵勢力 != null)
        {
            土台ﾃﾞｰﾀ_敵勢力.Free();
            土台ﾃﾞｰﾀ_敵勢力 = null;
        }

        if (ﾅﾝﾊﾞｰNode != null)
        {
            ﾅﾝﾊﾞｰNode.Free();
            ﾅﾝﾊﾞｰNode = null;
        }

        if (ﾅﾝﾊﾞｰ戦意 != null)
        {
            ﾅﾝﾊﾞｰ戦意.Free();
            ﾅﾝﾊﾞｰ戦意 = null;
        }
    }

    /// <summary>
    /// The only method here that stores the facing in both 方向 and ﾕﾆｯﾄﾃﾞｰﾀ_Ref.ﾕﾆｯﾄ向き. Its angles
    /// match those used in 方向変更 and 攻撃ｱｸｼｮﾝ再生.
    /// </summary>
    public void ﾕﾆｯﾄ向き変更(DIRECTION direction)
    {
        this.方向 = direction;

        switch (direction)
        {
            case DIRECTION.LEFT:
                this.Rotation = new Vector3(0, -4.712389f, 0);
                this.ﾕﾆｯﾄﾃﾞｰﾀ_Ref.ﾕﾆｯﾄ向き = DIRECTION.LEFT;
                break;

            case DIRECTION.RIGHT:
                this.Rotation = new Vector3(0, -1.5707963f, 0);
                this.ﾕﾆｯﾄﾃﾞｰﾀ_Ref.ﾕﾆｯﾄ向き = DIRECTION.RIGHT;
                break;

            case DIRECTION.UP:
                this.Rotation = new Vector3(0, 0, 0);
                this.ﾕﾆｯﾄﾃﾞｰﾀ_Ref.ﾕﾆｯﾄ向き = DIRECTION.UP;
                break;

            case DIRECTION.DOWN:
                this.Rotation = new Vector3(0, -3.1415925f, 0);
                this.ﾕﾆｯﾄﾃﾞｰﾀ_Ref.ﾕﾆｯﾄ向き = DIRECTION.DOWN;
                break;
        }
    }

    public void 行動済ﾕﾆｯﾄの変更処理(bool is_action)
    {
        if (is_action)
        {
            // Units that have acted get their numbers tinted to 60% grey. Passing false restores
            // white, which leaves the numbers' own colors unchanged.
            ﾅﾝﾊﾞｰNode.Modulate = new Godot.Color(0.6f, 0.6f, 0.6f);
            ﾅﾝﾊﾞｰ戦意.Modulate = new Godot.Color(0.6f, 0.6f, 0.6f);
        }
        else
        {
            ﾅﾝﾊﾞｰNode.Modulate = new Godot.Color(1, 1, 1);
            ﾅﾝﾊﾞｰ戦意.Modulate = new Godot.Color(1, 1, 1);
        }
    }
}
