/*
 * Runs the opening setup window, which fades in and out through a small state machine. _Process
 * fades the MainWindow control by changing its alpha, and the button handlers write difficulty,
 * clear condition and scenario into the shared GG_Data statics. The map-select button fades the
 * window out into WAITING_FOR_SELECT_SEIRYOKU, and 勢力選択ｳｨﾝﾄﾞｳの再表示 fades it back in with a faction
 * frame. Start fades out to NOT_SELECT_MODE, then hands control to GG_Data.MainSlg_Ref and hides
 * this node. All buttons stay disabled during every fade and are enabled again only when a fade-in
 * finishes.
 */
using Godot;

public partial class FirstSelectInterface : Control{
	/// <summary>
	/// FADE_IN and FADE_IN_SELECT_SEIRYOKU are handled the same way. The two fade-out states differ
	/// only in where they end up. NORMAL, WAITING_FOR_SELECT_SEIRYOKU and NOT_SELECT_MODE do
	/// nothing in _Process.
	/// </summary>
	public enum STATUS { FADE_IN,NORMAL,FADE_IN_SELECT_SEIRYOKU,WAITING_FOR_SELECT_SEIRYOKU,FADE_OUT_SELECT_SEIRYOKU,FADE_OUT,NOT_SELECT_MODE }
	public STATUS CurStatus = STATUS.NOT_SELECT_MODE;
	/// <summary>
	/// This is the window alpha in the range 0 to 1, shared by every fade. A fade continues from
	/// the current value instead of restarting at 0 or 1.
	/// </summary>
	public float ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF;

	private TextureButton 勢力選択Button;
	private TextureButton 開始Button;
	private TextureButton 難易度_簡単Button;
	private TextureButton 難易度_やさしめButton;
	private TextureButton 難易度_普通Button;
	private TextureButton 難易度_難しいButton;
	private TextureButton 難易度_げきむずButton;
	private TextureButton 条件_最大化Button;
	private TextureButton 条件_150拠点Button;
	private TextureButton 条件_300拠点Button;
	private TextureButton 条件_半拠点Button;
	private TextureButton 条件_全拠点Button;
	private TextureButton ｼﾅﾘｵ1Button;
	private TextureButton ｼﾅﾘｵ2Button;
	private TextureButton ｼﾅﾘｵ3Button;
	private Sprite2D 勢力名Tex;
	private Control MainWindowﾉｰﾄﾞ;

	public override void _Ready(){
		MainWindowﾉｰﾄﾞ = GetNode<Control>("MainWindow");
		MainWindowﾉｰﾄﾞ.Modulate = new Color(1.0f,1.0f,1.0f,0.0f);	//最初はみえないよねー

		勢力選択Button = GetNode<TextureButton>("MainWindow/ﾏｯﾌﾟから選択ﾎﾞﾀﾝ");
		開始Button = GetNode<TextureButton>("MainWindow/ゲーム開始Button");
		// The map-select button also gets a sound handler further down. Godot calls both handlers
		// on each press.
		勢力選択Button.Pressed += ButtonFunc_勢力選択;
		開始Button.Pressed += ButtonFunc_開始;

		難易度_簡単Button          = GetNode<TextureButton>("MainWindow/難易度_簡単ﾎﾞﾀﾝ");
		難易度_やさしめButton      = GetNode<TextureButton>("MainWindow/難易度_やさしめﾎﾞﾀﾝ");
		難易度_普通Button          = GetNode<TextureButton>("MainWindow/難易度_普通ﾎﾞﾀﾝ");
		難易度_難しいButton        = GetNode<TextureButton>("MainWindow/難易度_難しいﾎﾞﾀﾝ");
		難易度_げきむずButton      = GetNode<TextureButton>("MainWindow/難易度_げきむずﾎﾞﾀﾝ");
		条件_最大化Button        = GetNode<TextureButton>("MainWindow/条件_最大化ﾎﾞﾀﾝ");
		条件_150拠点Button       = GetNode<TextureButton>("MainWindow/条件_150拠点ﾎﾞﾀﾝ");
		条件_300拠点Button       = GetNode<TextureButton>("MainWindow/条件_300拠点ﾎﾞﾀﾝ");
		条件_半拠点Button        = GetNode<TextureButton>("MainWindow/条件_半拠点ﾎﾞﾀﾝ");
		条件_全拠点Button        = GetNode<TextureButton>("MainWindow/条件_全拠点ﾎﾞﾀﾝ");
		ｼﾅﾘｵ1Button              = GetNode<TextureButton>("MainWindow/ｼﾅﾘｵ1ﾎﾞﾀﾝ");
		ｼﾅﾘｵ2Button              = GetNode<TextureButton>("MainWindow/ｼﾅﾘｵ2ﾎﾞﾀﾝ");
		ｼﾅﾘｵ3Button              = GetNode<TextureButton>("MainWindow/ｼﾅﾘｵ3ﾎﾞﾀﾝ");
		勢力名Tex                = GetNode<Sprite2D>("MainWindow/勢力名Tex");

		// Passing false also runs the disabled-texture step for the toggle buttons.
		ﾎﾞﾀﾝ有効化(false);	//最初は無効化

		勢力選択Button.Pressed += 勢力選択Button_Pressed;
		難易度_簡単Button.Pressed += 難易度_簡単Button_Pressed;
		難易度_やさしめButton.Pressed += 難易度_やさしめButton_Pressed;
		難易度_普通Button.Pressed += 難易度_普通Button_Pressed;
		難易度_難しいButton.Pressed += 難易度_難しいButton_Pressed;
		難易度_げきむずButton.Pressed += 難易度_げきむずButton_Pressed;
		条件_最大化Button.Pressed += 条件_最大化Button_Pressed;
		条件_150拠点Button.Pressed += 条件_150拠点Button_Pressed;
		条件_300拠点Button.Pressed += 条件_300拠点Button_Pressed;
		条件_半拠点Button.Pressed += 条件_半拠点Button_Pressed;
		条件_全拠点Button.Pressed += 条件_全拠点Button_Pressed;
		ｼﾅﾘｵ1Button.Pressed += ｼﾅﾘｵ1Button_Pressed;
		ｼﾅﾘｵ2Button.Pressed += ｼﾅﾘｵ2Button_Pressed;
		ｼﾅﾘｵ3Button.Pressed += ｼﾅﾘｵ3Button_Pressed;

		base._Ready();
	}

	public override void _Process(double delta) {
		base._Process(delta);
		switch(CurStatus){
			case STATUS.FADE_IN:
			case STATUS.FADE_IN_SELECT_SEIRYOKU:
				// Alpha rises by the frame's seconds, so a full fade takes just over one second.
				// At 60 fps, delta is about 0.0167, and alpha first goes above 1 on about frame
				// 61.
				ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF+=(float)delta;
				// The test is strictly greater than 1, so an alpha of exactly 1 waits one more
				// frame before the buttons are enabled.
				if(ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF>1){
					ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF=1;
					ﾎﾞﾀﾝ有効化(true);
					CurStatus = STATUS.NORMAL;
				}
				MainWindowﾉｰﾄﾞ.Modulate = new Color(1.0f,1.0f,1.0f,ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF);
				break;
			case STATUS.FADE_OUT:
			case STATUS.FADE_OUT_SELECT_SEIRYOKU:
				ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF-=(float)delta;
				if(ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF<0){
					ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF=0;
					// Only the start path leaves the window. The map-select path stops at alpha 0
					// with Visible still true, waiting for 勢力選択ｳｨﾝﾄﾞｳの再表示.
					if(CurStatus==STATUS.FADE_OUT){
						CurStatus = STATUS.NOT_SELECT_MODE;
						// The main-mode transition runs before this node hides itself, and it runs
						// once, because the status has already left FADE_OUT.
						GG_Data.MainSlg_Ref.勢力選択からﾒｲﾝﾓｰﾄﾞへの移行処理();
						Visible = false;
					}else{
						CurStatus = STATUS.WAITING_FOR_SELECT_SEIRYOKU;
					}
				}
				MainWindowﾉｰﾄﾞ.Modulate = new Color(1.0f,1.0f,1.0f,ﾌｪｰﾄﾞｲﾝｱﾙﾌｧF);
				break;
		}
	}

	//=====ﾎﾞﾀﾝの動作
	public void ButtonFunc_勢力選択(){
		// Disabling the buttons right away means no option can change while the window fades out
		// for map selection.
		CurStatus = STATUS.FADE_OUT_SELECT_SEIRYOKU;
		ﾎﾞﾀﾝ有効化(false);
	}

	//NORMAL限定
	public void ButtonFunc_開始(){
		// Frame 47 marks "no faction chosen"; each scenario button resets the sprite to 47, so
		// Start only plays the cancel sound until a faction is picked on the map.
		if(勢力名Tex.Frame == 47){	//選択してない場合
			Sound.Instance.Play(Sound.SOUND_TYPE.CANCEL);
			return;
		}
		GG_Data.MainSlg_Ref.ﾒｲﾝInterface.ﾀｰﾝ最初のﾎﾞﾀﾝ有効無効化処理(false);
		GG_Data.MainSlg_Ref.ﾒｲﾝInterface.ｹﾞｰﾑ開始時の初期化();
		Sound.Instance.Play(Sound.SOUND_TYPE.SELECT);
		//めんど過ぎてSwitchでは無理なので比較していくｗ
		if(難易度_簡単Button.ButtonPressed == true  )	GG_Data.ｹﾞｰﾑ難易度 = GG_Data.GAME_LEVEL.簡単;
		else if(難易度_やさしめButton.ButtonPressed == true)	GG_Data.ｹﾞｰﾑ難易度 = GG_Data.GAME_LEVEL.やさしめ;
		else if(難易度_普通Button.ButtonPressed == true)		GG_Data.ｹﾞｰﾑ難易度 = GG_Data.GAME_LEVEL.普通;
		else if(難易度_難しいButton.ButtonPressed == true)		GG_Data.ｹﾞｰﾑ難易度 = GG_Data.GAME_LEVEL.難しい;
		else if(難易度_げきむずButton.ButtonPressed == true)	GG_Data.ｹﾞｰﾑ難易度 = GG_Data.GAME_LEVEL.げきむず;

		if(条件_最大化Button.ButtonPressed == true)		GG_Data.ｸﾘｱ条件 = GG_Data.CLEAR_CONDITION.最大化;
		else if(条件_150拠点Button.ButtonPressed == true)	GG_Data.ｸﾘｱ条件 = GG_Data.CLEAR_CONDITION.拠点数150;
		else if(条件_300拠点Button.ButtonPressed == true)	GG_Data.ｸﾘｱ条件 = GG_Data.CLEAR_CONDITION.拠点数300;
		else if(条件_半拠点Button.ButtonPressed == true)	GG_Data.ｸﾘｱ条件 = GG_Data.CLEAR_CONDITION.半拠点;
		else if(条件_全拠点Button.ButtonPressed == true)	GG_Data.ｸﾘｱ条件 = GG_Data.CLEAR_CONDITION.全拠点;

		// From here _Process fades the window out and calls the main-mode transition when alpha
		// reaches 0. The buttons are disabled at once so that no second press lands during the fade.
		CurStatus = STATUS.FADE_OUT;
		ﾎﾞﾀﾝ有効化(false);

		//ﾌﾟﾚｲﾔｰ勢力IをCurSeiryoku_Iに移行して、現在操作勢力を決定
		GG_Data.Cur勢力I = GG_Data.ﾌﾟﾚｲﾔｰ勢力I;
	}

	//次の勢力選択する為の処理
	public void 勢力選択ﾓｰﾄﾞ開始(bool is_seiryoku_select = false){
		// With true, FADE_IN continues from the current alpha. With false, this only sets the idle
		// status and does not show the window.
		if(is_seiryoku_select)	CurStatus = STATUS.FADE_IN;	//勢力選択からの復帰
		else					CurStatus = STATUS.NOT_SELECT_MODE;	//普通の最初の起動
	}
	//勢力選択から戻ってきたところで表示
	public void 勢力選択ｳｨﾝﾄﾞｳの再表示(int snum){
		// The status is set even when snum is -1, so the window always fades back in and keeps the
		// frame it already had.
		CurStatus = STATUS.FADE_IN_SELECT_SEIRYOKU;
		//まだ選んでない場合はSNumは-1で送られてくる
		if(snum != -1)	勢力名Tex.Frame = snum;
	}

	//====各ﾎﾞﾀﾝ有効化

	public void ﾎﾞﾀﾝ有効化(bool is_enable){
		// Every button is switched together. There is no partial enabling.
		勢力選択Button.Disabled = !is_enable;
		開始Button.Disabled = !is_enable;

		難易度_簡単Button.Disabled     = !is_enable;
		難易度_やさしめButton.Disabled = !is_enable;
		難易度_普通Button.Disabled     = !is_enable;
		難易度_難しいButton.Disabled   = !is_enable;
		難易度_げきむずButton.Disabled = !is_enable;
		条件_最大化Button.Disabled     = !is_enable;
		条件_150拠点Button.Disabled    = !is_enable;
		条件_300拠点Button.Disabled    = !is_enable;
		条件_半拠点Button.Disabled     = !is_enable;
		条件_全拠点Button.Disabled     = !is_enable;
		ｼﾅﾘｵ1Button.Disabled           = !is_enable;
		ｼﾅﾘｵ2Button.Disabled           = !is_enable;
		ｼﾅﾘｵ3Button.Disabled           = !is_enable;

		// When the buttons are enabled again, TextureDisabled is left as it was, because it only
		// shows while a button is disabled.
		if(is_enable==false){
			ﾎﾞﾀﾝ選択処理_Disable中(難易度_簡単Button    );
			ﾎﾞﾀﾝ選択処理_Disable中(難易度_やさしめButton);
			ﾎﾞﾀﾝ選択処理_Disable中(難易度_普通Button    );
			ﾎﾞﾀﾝ選択処理_Disable中(難易度_難しいButton  );
			ﾎﾞﾀﾝ選択処理_Disable中(難易度_げきむずButton);
			ﾎﾞﾀﾝ選択処理_Disable中(条件_最大化Button    );
			ﾎﾞﾀﾝ選択処理_Disable中(条件_150拠点Button   );
			ﾎﾞﾀﾝ選択処理_Disable中(条件_300拠点Button   );
			ﾎﾞﾀﾝ選択処理_Disable中(条件_半拠点Button    );
			ﾎﾞﾀﾝ選択処理_Disable中(条件_全拠点Button    );
			ﾎﾞﾀﾝ選択処理_Disable中(ｼﾅﾘｵ1Button          );
			ﾎﾞﾀﾝ選択処理_Disable中(ｼﾅﾘｵ2Button          );
			ﾎﾞﾀﾝ選択処理_Disable中(ｼﾅﾘｵ3Button          );
		}
	}

	//無効化中に今押したままのﾎﾞﾀﾝをDisable中のﾃｸｽﾁｬｰをpressedにするだけの処理
	public void ﾎﾞﾀﾝ選択処理_Disable中(TextureButton button){
		// A toggled button that is selected keeps its pressed look while disabled, so the chosen
		// options stay visible during fades. An unselected button has any texture copied earlier
		// cleared.
		if(button.ButtonPressed == true){
			button.TextureDisabled =  button.TexturePressed;
		}else{
			button.TextureDisabled = null;
		}
	}

	//=====ﾎﾞﾀﾝのｻｳﾝﾄﾞ
	private void 勢力選択Button_Pressed(){
		Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);
	}

	/// <summary>
	/// Each option is written to GG_Data at the moment of the click, not only when Start is
	/// pressed.
	/// </summary>
	private void 難易度_簡単Button_Pressed(){
		Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);
		GG_Data.ｹﾞｰﾑ難易度 = GG_Data.GAME_LEVEL.簡単;
	}
	private void 難易度_やさしめButton_Pressed(){
		Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);
		GG_Data.ｹﾞｰﾑ難易度 = GG_Data.GAME_LEVEL.やさしめ;
	}
	private void 難易度_普通Button_Pressed(){
		Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);
		GG_Data.ｹﾞｰﾑ難易度 = GG_Data.GAME_LEVEL.普通;
	}
	private void 難易度_難しいButton_Pressed(){
		Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);
		GG_Data.ｹﾞｰﾑ難易度 = GG_Data.GAME_LEVEL.難しい;
	}
	private void 難易度_げきむずButton_Pressed(){
		Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);
		GG_Data.ｹﾞｰﾑ難易度 = GG_Data.GAME_LEVEL.げきむず;
	}
	private void 条件_最大化Button_Pressed(){
		Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);
		GG_Data.ｸﾘｱ条件 = GG_Data.CLEAR_CONDITION.最大化;
	}
	private void 条件_150拠点Button_Pressed(){
		Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);
		GG_Data.ｸﾘｱ条件 = GG_Data.CLEAR_CONDITION.拠点数150;
	}
	private void 条件_300拠点Button_Pressed(){
		Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);
		GG_Data.ｸﾘｱ条件 = GG_Data.CLEAR_CONDITION.拠点数300;
	}
	private void 条件_半拠点Button_Pressed(){
		Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);
		GG_Data.ｸﾘｱ条件 = GG_Data.CLEAR_CONDITION.半拠点;
	}
	private void 条件_全拠点Button_Pressed(){
		Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);
		GG_Data.ｸﾘｱ条件 = GG_Data.CLEAR_CONDITION.全拠点;
	}
	private void ｼﾅﾘｵ1Button_Pressed(){
		Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);
		// Scenario buttons 1 to 3 pass indices 0, 1 and 2. Changing the scenario resets the
		// faction, so Start is refused until a faction is picked again.
		GG_Data.ｼﾅﾘｵ変更(0);
		//選び直しさせたのでﾌﾟﾚｲﾔｰ勢力は-1に戻す
		GG_Data.ﾌﾟﾚｲﾔｰ勢力I = -1;
		勢力名Tex.Frame=47;
	}
	private void ｼﾅﾘｵ2Button_Pressed(){
		Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);
		GG_Data.ｼﾅﾘｵ変更(1);
		//選び直しさせたのでﾌﾟﾚｲﾔｰ勢力は-1に戻す
		GG_Data.ﾌﾟﾚｲﾔｰ勢力I = -1;
		勢力名Tex.Frame=47;
	}
	private void ｼﾅﾘｵ3Button_Pressed(){
		Sound.Instance.Play(Sound.SOUND_TYPE.CLICK);
		GG_Data.ｼﾅﾘｵ変更(2);
		//選び直しさせたのでﾌﾟﾚｲﾔｰ勢力は-1に戻す
		GG_Data.ﾌﾟﾚｲﾔｰ勢力I = -1;
		勢力名Tex.Frame=47;
	}

	/// <summary>
	/// The body is empty, so calling this has no effect.
	/// </summary>
	public void SLG開始(){
	}

}
