using Godot;

/// <summary>
/// ファイルの読み書きを扱うクラス
/// </summary>
public partial class DdFile: Node
{
}
