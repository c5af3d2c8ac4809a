/*
 * Godot node type exposing one shared static integer.
 */
using Godot;

public partial class Global : Node
{
    public static int Test;
}
