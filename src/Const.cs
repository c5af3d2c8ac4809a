using Godot;
using System.Collections.Generic; //List型データ宣言に必要

/// <summary>
/// 各種固定値を管理するクラス
/// </summary>
public partial class Const : Node
{
}
