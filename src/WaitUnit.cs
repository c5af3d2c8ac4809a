/*
 * Shows one waiting unit of a faction as a clickable tile. _Ready looks up the child nodes, 初期化
 * stores the tile's own index and subscribes a Click handler, and ﾃﾞｰﾀｾｯﾄ binds the tile to a
 * faction and unit-list position and draws that unit's type, skill and HP. Each frame, _Process
 * handles hover and left-click selection inside an 88-pixel square, drops the selection on a right
 * click, and lifts the greyed state while the unit is unplaced and alive. Selection raises Click;
 * 選択解除 clears it and resets the shared selection indexes in GG_Data. The remaining members
 * describe the script's methods, properties and signal to Godot and save and restore the field
 * values.
 */
using System.Collections.Generic;
using Godot;
using Godot.Bridge;
using Godot.Collections;

[ScriptPath("res://Code/WaitUnit.cs")]
public class WaitUnit : Node2D
{
    /// <summary>
    /// True while this tile is selected; while set, _Process skips hover and click handling and
    /// only watches for a right click.
    /// </summary>
    public bool Is選択B;
    /// <summary>
    /// -1 means the tile is not yet bound to a faction. _Process checks this value, and that the
    /// bound unit is still in the faction's list, before it indexes GG_Data.勢力L.
    /// </summary>
    private int 勢力番号I = -1;
    /// <summary>
    /// Tile index given by 初期化 and sent as the second Click argument; stays -1 until 初期化 runs.
    /// </summary>
    public int ﾃﾞｰﾀ番号I = -1;
    /// <summary>
    /// Position in the bound faction's ﾕﾆｯﾄL, set by ﾃﾞｰﾀｾｯﾄ and sent as the first Click argument.
    /// </summary>
    public int 勢力のﾕﾆｯﾄﾘｽﾄ番号I = -1;
    public Sprite2D ﾕﾆｯﾄTex;
    public Sprite2D ﾕﾆｯﾄｽｷﾙTex;
    public ColorRect ｶﾗｰRect;
    public ColorRect ｶﾗｰRect_Select;
    public ColorRect ｶﾗｰRect_CannotSelect;
    /// <summary>
    /// Greyed-out flag, set by 選択不可処理 and cleared by 選択可能処理; while true, neither the mouse path nor
    /// the button path can select the tile.
    /// </summary>
    public bool Isﾕﾆｯﾄｾｯﾄ中B;
    public Number ﾕﾆｯﾄHP;
    public Button ﾎﾞﾀﾝ;

    /// <summary>
    /// Delegate list behind the Click event; it is written into the saved object data and put back
    /// by RestoreGodotObjectData.
    /// </summary>
    private ClickEventHandler backing_Click;

    public event ClickEventHandler Click
    {
        add { backing_Click += value; }
        remove { backing_Click -= value; }
    }

    public override void _Ready()
    {
        // Each path must match a child's name in the tile's scene.
        ﾕﾆｯﾄTex = GetNode<Sprite2D>("ﾕﾆｯﾄﾏｰｸTex");
        ﾕﾆｯﾄｽｷﾙTex = GetNode<Sprite2D>("ﾕﾆｯﾄｽｷﾙTex");
        ｶﾗｰRect = GetNode<ColorRect>("ColorRect");
        ｶﾗｰRect_Select = GetNode<ColorRect>("ColorRect_Select");
        ｶﾗｰRect_CannotSelect = GetNode<ColorRect>("ColorRect_Cannot_Select");
        ﾎﾞﾀﾝ = GetNode<Button>("Button");
        ﾕﾆｯﾄHP = GetNode<Number>("Number_UnitHP");
        // The button gives a second way to select the tile besides the mouse hit test in _Process.
        ﾎﾞﾀﾝ.Pressed += ﾎﾞﾀﾝ_Pressed;
        base._Ready();
    }

    /// <summary>
    /// Does not bind a faction, so _Process stays idle until ﾃﾞｰﾀｾｯﾄ is also called; calling it
    /// twice subscribes the handler twice and it then runs twice per Click.
    /// </summary>
    public void 初期化(int num, ClickEventHandler handler)
    {
        ﾃﾞｰﾀ番号I = num;
        Click += handler;
    }

    /// <summary>
    /// snum and datanum must index existing entries of GG_Data.勢力L and its ﾕﾆｯﾄL; the unit's type
    /// and skill enum values are used directly as sprite frames.
    /// </summary>
    public void ﾃﾞｰﾀｾｯﾄ(int snum, int datanum)
    {
        勢力番号I = snum;
        勢力のﾕﾆｯﾄﾘｽﾄ番号I = datanum;
        UnitData unit = GG_Data.勢力L[snum].ﾕﾆｯﾄL[datanum];
        ﾕﾆｯﾄTex.Frame = (int)unit.ﾕﾆｯﾄType;
        ﾕﾆｯﾄｽｷﾙTex.Frame = (int)unit.ﾕﾆｯﾄｽｷﾙ;
        ﾕﾆｯﾄHP.SetValue(unit.HP_I);
    }

    public override void _Process(double delta)
    {
        // Idle until bound, and also when the unit list has shrunk to or below the bound position,
        // which guards the indexing at the end of this method. Example: with ﾕﾆｯﾄL.Count 3 and
        // position 3 the method returns at once.
        if (勢力番号I == -1 || 勢力のﾕﾆｯﾄﾘｽﾄ番号I >= GG_Data.勢力L[勢力番号I].ﾕﾆｯﾄL.Count)
        {
            return;
        }

        if (!Is選択B)
        {
            Vector2 mouse = DdInput.ﾏｳｽ座標V2;
            // Hit test on an 88 by 88 box with Position as its top-left corner; the bounds are
            // strict, so a mouse exactly on an edge does not count.
            if (Position.X < mouse.X && Position.X + 88f > mouse.X && Position.Y < mouse.Y && Position.Y + 88f > mouse.Y)
            {
                ｶﾗｰRect.Visible = true;
                // A left click selects only when no waiting unit is selected (shared index -1),
                // this tile is not greyed, faction selection is off, no unit is being placed, and
                // neither ｵﾌﾟｼｮﾝWindow, 内政Window nor ﾒｯｾｰｼﾞWindow is active.
                if (DdInput.Isﾏｳｽ左ﾎﾞﾀﾝ_On
                    && GG_Data.選択中の待機ﾕﾆｯﾄ_勢力ﾃﾞｰﾀ番号 == -1
                    && !Isﾕﾆｯﾄｾｯﾄ中B
                    && !GG_Data.MainSlg_Ref.Is勢力選択中B
                    && GG_Data.MainSlg_Ref.ﾕﾆｯﾄｾｯﾄ_ForSet == null
                    && !GG_Data.MainSlg_Ref.ｵﾌﾟｼｮﾝWindow.IsEnable()
                    && !GG_Data.MainSlg_Ref.内政Window.IsEnable()
                    && !GG_Data.MainSlg_Ref.ﾒｯｾｰｼﾞWindow.IsWindowMode())
                {
                    Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);
                    Is選択B = true;
                    ｶﾗｰRect_Select.Visible = true;
                    // Argument order is list position first, then tile index, matching num0 and
                    // num1 of ClickEventHandler.
                    EmitSignal(SignalName.Click, 勢力のﾕﾆｯﾄﾘｽﾄ番号I, ﾃﾞｰﾀ番号I);
                }
            }
            else
            {
                ｶﾗｰRect.Visible = false;
            }
        }
        else if (DdInput.Isﾏｳｽ右ﾎﾞﾀﾝ_On)
        {
            // Passing false leaves the greyed state alone and only drops the selection and the
            // shared indexes.
            選択解除(false);
        }

        // Reached in every bound frame, selected or not. The greyed state is cleared whenever the
        // unit has no ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ and HP above zero, so a greyed tile stays greyed only while its
        // unit is placed or has HP of 0 or less.
        UnitData unit = GG_Data.勢力L[勢力番号I].ﾕﾆｯﾄL[勢力のﾕﾆｯﾄﾘｽﾄ番号I];
        if (unit.ｾｯﾄ中ﾕﾆｯﾄﾃﾞｰﾀ == null && unit.HP_I > 0)
        {
            選択可能処理();
        }
        base._Process(delta);
    }

    /// <summary>
    /// Always resets both shared GG_Data selection indexes to -1, whichever tile set them; with
    /// true it also greys this tile through 選択不可処理.
    /// </summary>
    public void 選択解除(bool is_cannot_select)
    {
        Is選択B = false;
        ｶﾗｰRect_Select.Visible = false;
        if (is_cannot_select)
        {
            選択不可処理();
        }
        GG_Data.選択中の待機ﾕﾆｯﾄ_勢力ﾃﾞｰﾀ番号 = -1;
        GG_Data.選択中の待機ﾕﾆｯﾄ_WaitUnit番号 = -1;
    }

    /// <summary>
    /// Shows the cannot-select overlay and blocks both selection paths until 選択可能処理 runs, which
    /// _Process does in each frame where the unit is unplaced with HP above zero.
    /// </summary>
    public void 選択不可処理()
    {
        ｶﾗｰRect_CannotSelect.Visible = true;
        Isﾕﾆｯﾄｾｯﾄ中B = true;
    }

    public void 選択可能処理()
    {
        ｶﾗｰRect_CannotSelect.Visible = false;
        Isﾕﾆｯﾄｾｯﾄ中B = false;
    }

    /// <summary>
    /// This path checks fewer conditions than the mouse-click path in _Process. Open message
    /// windows and faction selection do not block it; the greyed state does.
    /// </summary>
    private void ﾎﾞﾀﾝ_Pressed()
    {
        // Neither Is選択B nor the shared selected index is checked here, so pressing an already
        // selected tile plays the sound and emits Click again.
        if (Isﾕﾆｯﾄｾｯﾄ中B)
        {
            return;
        }
        if (GG_Data.MainSlg_Ref.ﾕﾆｯﾄｾｯﾄ_ForSet != null)
        {
            return;
        }
        if (GG_Data.MainSlg_Ref.ｵﾌﾟｼｮﾝWindow.IsEnable())
        {
            return;
        }
        if (GG_Data.MainSlg_Ref.内政Window.IsEnable())
        {
            return;
        }
        Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);
        Is選択B = true;
        ｶﾗｰRect_Select.Visible = true;
        EmitSignal(SignalName.Click, 勢力のﾕﾆｯﾄﾘｽﾄ番号I, ﾃﾞｰﾀ番号I);
    }

    /// <summary>
    /// These helpers build the PropertyInfo entries for the lists below; only ScriptVariable gives
    /// an entry the ScriptVariable usage flag.
    /// </summary>
    private static PropertyInfo NoReturn()
    {
        return new PropertyInfo(Variant.Type.Nil, "", PropertyHint.None, "", PropertyUsageFlags.Default, false);
    }

    private static PropertyInfo Argument(Variant.Type type, string name)
    {
        return new PropertyInfo(type, name, PropertyHint.None, "", PropertyUsageFlags.Default, false);
    }

    private static PropertyInfo ScriptVariable(Variant.Type type, StringName name)
    {
        return new PropertyInfo(type, name, PropertyHint.None, "", PropertyUsageFlags.ScriptVariable, false);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal static List<MethodInfo> GetGodotMethodList()
    {
        // Capacity 7 matches the seven entries added; argument types follow the C# signatures,
        // with the double delta reported as Float.
        var methods = new List<MethodInfo>(7);
        methods.Add(new MethodInfo(MethodName._Ready, NoReturn(), MethodFlags.Normal, null, null));
        methods.Add(new MethodInfo(MethodName.ﾃﾞｰﾀｾｯﾄ, NoReturn(), MethodFlags.Normal,
            new List<PropertyInfo> { Argument(Variant.Type.Int, "snum"), Argument(Variant.Type.Int, "datanum") }, null));
        methods.Add(new MethodInfo(MethodName._Process, NoReturn(), MethodFlags.Normal,
            new List<PropertyInfo> { Argument(Variant.Type.Float, "delta") }, null));
        methods.Add(new MethodInfo(MethodName.選択解除, NoReturn(), MethodFlags.Normal,
            new List<PropertyInfo> { Argument(Variant.Type.Bool, "is_cannot_select") }, null));
        methods.Add(new MethodInfo(MethodName.選択不可処理, NoReturn(), MethodFlags.Normal, null, null));
        methods.Add(new MethodInfo(MethodName.選択可能処理, NoReturn(), MethodFlags.Normal, null, null));
        methods.Add(new MethodInfo(MethodName.ﾎﾞﾀﾝ_Pressed, NoReturn(), MethodFlags.Normal, null, null));
        return methods;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal static List<PropertyInfo> GetGodotPropertyList()
    {
        // Order and types mirror the fields, with node references reported as Object.
        return new List<PropertyInfo>
        {
            ScriptVariable(Variant.Type.Bool, PropertyName.Is選択B),
            ScriptVariable(Variant.Type.Int, PropertyName.勢力番号I),
            ScriptVariable(Variant.Type.Int, PropertyName.ﾃﾞｰﾀ番号I),
            ScriptVariable(Variant.Type.Int, PropertyName.勢力のﾕﾆｯﾄﾘｽﾄ番号I),
            ScriptVariable(Variant.Type.Object, PropertyName.ﾕﾆｯﾄTex),
            ScriptVariable(Variant.Type.Object, PropertyName.ﾕﾆｯﾄｽｷﾙTex),
            ScriptVariable(Variant.Type.Object, PropertyName.ｶﾗｰRect),
            ScriptVariable(Variant.Type.Object, PropertyName.ｶﾗｰRect_Select),
            ScriptVariable(Variant.Type.Object, PropertyName.ｶﾗｰRect_CannotSelect),
            ScriptVariable(Variant.Type.Bool, PropertyName.Isﾕﾆｯﾄｾｯﾄ中B),
            ScriptVariable(Variant.Type.Object, PropertyName.ﾕﾆｯﾄHP),
            ScriptVariable(Variant.Type.Object, PropertyName.ﾎﾞﾀﾝ),
        };
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected override void SaveGodotObjectData(GodotSerializationInfo info)
    {
        // Base data is written first, then each field under its PropertyName key, then the Click
        // delegate list.
        base.SaveGodotObjectData(info);
        info.AddProperty(PropertyName.Is選択B, Variant.From<bool>(Is選択B));
        info.AddProperty(PropertyName.勢力番号I, Variant.From<int>(勢力番号I));
        info.AddProperty(PropertyName.ﾃﾞｰﾀ番号I, Variant.From<int>(ﾃﾞｰﾀ番号I));
        info.AddProperty(PropertyName.勢力のﾕﾆｯﾄﾘｽﾄ番号I, Variant.From<int>(勢力のﾕﾆｯﾄﾘｽﾄ番号I));
        info.AddProperty(PropertyName.ﾕﾆｯﾄTex, Variant.From<Sprite2D>(ﾕﾆｯﾄTex));
        info.AddProperty(PropertyName.ﾕﾆｯﾄｽｷﾙTex, Variant.From<Sprite2D>(ﾕﾆｯﾄｽｷﾙTex));
        info.AddProperty(PropertyName.ｶﾗｰRect, Variant.From<ColorRect>(ｶﾗｰRect));
        info.AddProperty(PropertyName.ｶﾗｰRect_Select, Variant.From<ColorRect>(ｶﾗｰRect_Select));
        info.AddProperty(PropertyName.ｶﾗｰRect_CannotSelect, Variant.From<ColorRect>(ｶﾗｰRect_CannotSelect));
        info.AddProperty(PropertyName.Isﾕﾆｯﾄｾｯﾄ中B, Variant.From<bool>(Isﾕﾆｯﾄｾｯﾄ中B));
        info.AddProperty(PropertyName.ﾕﾆｯﾄHP, Variant.From<Number>(ﾕﾆｯﾄHP));
        info.AddProperty(PropertyName.ﾎﾞﾀﾝ, Variant.From<Button>(ﾎﾞﾀﾝ));
        info.AddSignalEventDelegate(SignalName.Click, backing_Click);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected override void RestoreGodotObjectData(GodotSerializationInfo info)
    {
        base.RestoreGodotObjectData(info);
        // Each value is restored only if its key is present, so a missing key leaves the field at
        // its current value, such as -1 for the indexes.
        if (info.TryGetProperty(PropertyName.Is選択B, out var selected))
        {
            Is選択B = selected.As<bool>();
        }
        if (info.TryGetProperty(PropertyName.勢力番号I, out var factionIndex))
        {
            勢力番号I = factionIndex.As<int>();
        }
        if (info.TryGetProperty(PropertyName.ﾃﾞｰﾀ番号I, out var dataIndex))
        {
            ﾃﾞｰﾀ番号I = dataIndex.As<int>();
        }
        if (info.TryGetProperty(PropertyName.勢力のﾕﾆｯﾄﾘｽﾄ番号I, out var unitListIndex))
        {
            勢力のﾕﾆｯﾄﾘｽﾄ番号I = unitListIndex.As<int>();
        }
        if (info.TryGetProperty(PropertyName.ﾕﾆｯﾄTex, out var unitTex))
        {
            ﾕﾆｯﾄTex = unitTex.As<Sprite2D>();
        }
        if (info.TryGetProperty(PropertyName.ﾕﾆｯﾄｽｷﾙTex, out var skillTex))
        {
            ﾕﾆｯﾄｽｷﾙTex = skillTex.As<Sprite2D>();
        }
        if (info.TryGetProperty(PropertyName.ｶﾗｰRect, out var rect))
        {
            ｶﾗｰRect = rect.As<ColorRect>();
        }
        if (info.TryGetProperty(PropertyName.ｶﾗｰRect_Select, out var selectRect))
        {
            ｶﾗｰRect_Select = selectRect.As<ColorRect>();
        }
        if (info.TryGetProperty(PropertyName.ｶﾗｰRect_CannotSelect, out var cannotSelectRect))
        {
            ｶﾗｰRect_CannotSelect = cannotSelectRect.As<ColorRect>();
        }
        if (info.TryGetProperty(PropertyName.Isﾕﾆｯﾄｾｯﾄ中B, out var placing))
        {
            Isﾕﾆｯﾄｾｯﾄ中B = placing.As<bool>();
        }
        if (info.TryGetProperty(PropertyName.ﾕﾆｯﾄHP, out var hp))
        {
            ﾕﾆｯﾄHP = hp.As<Number>();
        }
        if (info.TryGetProperty(PropertyName.ﾎﾞﾀﾝ, out var button))
        {
            ﾎﾞﾀﾝ = button.As<Button>();
        }
        if (info.TryGetSignalEventDelegate<ClickEventHandler>(SignalName.Click, out var click))
        {
            backing_Click = click;
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal static List<MethodInfo> GetGodotSignalList()
    {
        // A single signal, Click, with two Int arguments.
        var signals = new List<MethodInfo>(1);
        signals.Add(new MethodInfo(SignalName.Click, NoReturn(), MethodFlags.Normal,
            new List<PropertyInfo> { Argument(Variant.Type.Int, "num0"), Argument(Variant.Type.Int, "num1") }, null));
        return signals;
    }

    /// <summary>
    /// StringName constants are created once and reused for every lookup by name; each string
    /// equals its member's name.
    /// </summary>
    public class MethodName : Node2D.MethodName
    {
        public new static readonly StringName _Ready = "_Ready";
        public new static readonly StringName ﾃﾞｰﾀｾｯﾄ = "ﾃﾞｰﾀｾｯﾄ";
        public new static readonly StringName _Process = "_Process";
        public new static readonly StringName 選択解除 = "選択解除";
        public new static readonly StringName 選択不可処理 = "選択不可処理";
        public new static readonly StringName 選択可能処理 = "選択可能処理";
        public new static readonly StringName ﾎﾞﾀﾝ_Pressed = "ﾎﾞﾀﾝ_Pressed";
    }

    public class PropertyName : Node2D.PropertyName
    {
        public new static readonly StringName Is選択B = "Is選択B";
        public new static readonly StringName 勢力番号I = "勢力番号I";
        public new static readonly StringName ﾃﾞｰﾀ番号I = "ﾃﾞｰﾀ番号I";
        public new static readonly StringName 勢力のﾕﾆｯﾄﾘｽﾄ番号I = "勢力のﾕﾆｯﾄﾘｽﾄ番号I";
        public new static readonly StringName ﾕﾆｯﾄTex = "ﾕﾆｯﾄTex";
        public new static readonly StringName ﾕﾆｯﾄｽｷﾙTex = "ﾕﾆｯﾄｽｷﾙTex";
        public new static readonly StringName ｶﾗｰRect = "ｶﾗｰRect";
        public new static readonly StringName ｶﾗｰRect_Select = "ｶﾗｰRect_Select";
        public new static readonly StringName ｶﾗｰRect_CannotSelect = "ｶﾗｰRect_CannotSelect";
        public new static readonly StringName Isﾕﾆｯﾄｾｯﾄ中B = "Isﾕﾆｯﾄｾｯﾄ中B";
        public new static readonly StringName ﾕﾆｯﾄHP = "ﾕﾆｯﾄHP";
        public new static readonly StringName ﾎﾞﾀﾝ = "ﾎﾞﾀﾝ";
    }

    public class SignalName : Node2D.SignalName
    {
        public new static readonly StringName Click = "Click";
    }

    /// <summary>
    /// Exposed to Godot as the Click signal; both emit sites pass list position first and tile
    /// index second.
    /// </summary>
    [Signal]
    public delegate void ClickEventHandler(int num0, int num1);
}
