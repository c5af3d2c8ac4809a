/*
 * A save-slot button that shows one save file's summary and reports its slot number when clicked.
 * _Ready caches the child nodes and wires the texture button; a press emits DataButtonPressed_
 * with ﾃﾞｰﾀ番号I, and 初期化 subscribes the SaveLoad handler to that event. ﾃﾞｰﾀ反映 fills the labels by
 * reading the file's leading fields in order.
 */
using Godot;

public partial class SaveLoadButton : Node2D
{
	[Signal]
	public delegate void DataButtonPressed_EventHandler(int datanum);

	private DataButtonPressed_EventHandler backing_DataButtonPressed_;

	public event DataButtonPressed_EventHandler DataButtonPressed_
	{
		add { backing_DataButtonPressed_ += value; }
		remove { backing_DataButtonPressed_ -= value; }
	}

	public class SignalName : Node2D.SignalName
	{
		public static readonly StringName DataButtonPressed_ = "DataButtonPressed_";
	}
	/// <summary>
	/// Set per instance in the editor; it is the value sent with the signal, so each slot needs a
	/// distinct number.
	/// </summary>
	[Export]
	public int ﾃﾞｰﾀ番号I = 0;

	private TextureButton TexButton_ﾎﾞﾀﾝ;
	private Label Label_ｾｰﾌﾞ日時;
	private Label Label_自勢力名;
	private Label Label_難易度;
	private Label Label_ｸﾘｱ条件;

    public override void _Ready()
    {
		TexButton_ﾎﾞﾀﾝ = (TextureButton)GetNode("TextureButton");
		Label_ｾｰﾌﾞ日時 = (Label)GetNode("Label_ｾｰﾌﾞ日時");
		Label_自勢力名 = (Label)GetNode("Label_自勢力名");
		Label_難易度 = (Label)GetNode("Label_難易度");
		Label_ｸﾘｱ条件 = (Label)GetNode("Label_ｸﾘｱ条件");



		TexButton_ﾎﾞﾀﾝ.Pressed += TexButton_ﾎﾞﾀﾝ_Pressed;

		base._Ready();
	}

	public void 初期化(SaveLoad saveload_ref)
    {
		// Each call adds another subscription, so calling it twice makes the handler run twice per
		// press.
		DataButtonPressed_ += saveload_ref.ﾃﾞｰﾀﾎﾞﾀﾝｸﾘｯｸ処理_Signal;
    }

    private void TexButton_ﾎﾞﾀﾝ_Pressed()
    {
        EmitSignal(SignalName.DataButtonPressed_, ﾃﾞｰﾀ番号I);
    }

    public void ﾎﾞﾀﾝ有効化(bool is_enable)
    {
		// Uses the node cached in _Ready, so this must be called after the node is ready.
		TexButton_ﾎﾞﾀﾝ.Disabled = !is_enable;
    }

	public void ﾃﾞｰﾀ反映(string path)
    {
		DdFunc.DdSR load = new DdFunc.DdSR(path);

		Label_ｾｰﾌﾞ日時.Text = "セーブ日時: " + load.ReadString();
		Label_自勢力名.Text = "自勢力: " + load.ReadString();

		// The save's fields are read strictly in order: date string, faction name, one int that is
		// skipped, clear condition, then difficulty. Reordering any read shifts every later field.
		load.ReadInt();
		switch ((GG_Data.CLEAR_CONDITION)load.ReadInt())
        {
			case GG_Data.CLEAR_CONDITION.最大化:
				Label_ｸﾘｱ条件.Text = "クリア条件: 最大化";
				break;
			case GG_Data.CLEAR_CONDITION.拠点数150:
				Label_ｸﾘｱ条件.Text = "クリア条件: 150拠点の支配";
				break;
			case GG_Data.CLEAR_CONDITION.拠点数300:
				Label_ｸﾘｱ条件.Text = "クリア条件: 300拠点の支配";
				break;
			case GG_Data.CLEAR_CONDITION.全拠点:
				Label_ｸﾘｱ条件.Text = "クリア条件: 全拠点支配";
				break;
			case GG_Data.CLEAR_CONDITION.半拠点:
				Label_ｸﾘｱ条件.Text = "クリア条件: 半数拠点支配";
				break;
		}

		// Values outside 0–4 leave the label text unchanged.
		switch (load.ReadInt())
        {
			case 0:
				Label_難易度.Text = "難易度: かんたん";
				break;
			case 1:
				Label_難易度.Text = "難易度: やさしめ";
				break;
			case 2:
				Label_難易度.Text = "難易度: ふつう";
				break;
			case 3:
				Label_難易度.Text = "難易度: むずかしい";
				break;
			case 4:
				Label_難易度.Text = "難易度: げきむず";
				break;
		}
		load.End();
    }
}
