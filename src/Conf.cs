using Godot;
using System.Collections.Generic; //List型データ宣言に必要

/// <summary>
/// コンフィグファイルの読み書きを扱うクラス
/// </summary>
public partial class Conf : Node
{
}
