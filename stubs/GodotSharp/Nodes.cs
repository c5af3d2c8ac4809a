// Stand-in for the Godot engine's C# API (GodotSharp): objects, the node tree and the node types the
// game uses, as plain values. Written from the game's calls; see README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Godot.Bridge;

namespace Godot
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class ExportAttribute : Attribute
	{
		public ExportAttribute(PropertyHint hint = PropertyHint.None, string hintString = "") { }
	}

	[AttributeUsage(AttributeTargets.Delegate)]
	public sealed class SignalAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ScriptPathAttribute : Attribute
	{
		public ScriptPathAttribute(string path) { Path = path; }
		public string Path { get; }
	}

	public class GodotObject
	{
		private readonly Dictionary<string, Variant> _properties = new();
		internal bool IsFreed;

		public Variant Get(StringName property) => _properties.TryGetValue(property.ToString(), out var v) ? v : default;
		public void Set(StringName property, Variant value) => _properties[property.ToString()] = value;

		public virtual void Free() { IsFreed = true; }

		public Error EmitSignal(StringName signal, params Variant[] args) => EmitSignal(signal, new ReadOnlySpan<Variant>(args));

		/// <summary>Calls the script's backing_NAME delegate, as the engine calls a connected signal.</summary>
		public Error EmitSignal(StringName signal, ReadOnlySpan<Variant> args)
		{
			FieldInfo field = null;
			for (Type t = GetType(); t != null && field == null; t = t.BaseType)
			{
				field = t.GetField("backing_" + signal, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			}
			if (field == null)
			{
				StandIn.Error($"EmitSignal: {GetType().Name} has no signal '{signal}'");
				return Error.InvalidParameter;
			}
			var handler = field.GetValue(this) as Delegate;
			var parameters = field.FieldType.GetMethod("Invoke").GetParameters();
			if (parameters.Length != args.Length)
			{
				StandIn.Error($"EmitSignal: signal '{signal}' takes {parameters.Length} arguments, given {args.Length}");
				return Error.InvalidParameter;
			}
			var values = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				values[i] = args[i].To(parameters[i].ParameterType);
			}
			if (handler != null)
			{
				foreach (var d in handler.GetInvocationList())
				{
					StandIn.Guard("signal " + signal, () => d.DynamicInvoke(values));
				}
			}
			return Error.Ok;
		}

		protected virtual void SaveGodotObjectData(GodotSerializationInfo info) { }
		protected virtual void RestoreGodotObjectData(GodotSerializationInfo info) { }
	}

	public class RefCounted : GodotObject { }
	public class Resource : RefCounted { }
	public class Texture2D : Resource { }
	public class Material : Resource { }
	public class AnimationNodeStateMachinePlayback : Resource { }

	public class BaseMaterial3D : Material
	{
		public enum BlendModeEnum { Mix = 0, Add = 1 }
		public BlendModeEnum BlendMode { get; set; }
		public Color AlbedoColor { get; set; } = new Color(1, 1, 1, 1);
	}

	public class StandardMaterial3D : BaseMaterial3D { }

	public class Node : GodotObject
	{
		private readonly List<Node> _children = new();
		private readonly Dictionary<string, Node> _byName = new();
		private readonly Dictionary<string, int> _nextSuffix = new();
		private Node _parent;
		internal bool IsInTree;
		internal bool IsReady;

		public string Name { get; set; } = "";
		internal Node Parent => _parent;
		internal IReadOnlyList<Node> Children => _children;

		public virtual void _Ready() { }
		public virtual void _Process(double delta) { }

		/// <summary>The engine's own per-frame work for this node (animations), run before _Process.</summary>
		internal virtual void EngineProcess(double delta) { }

		public SceneTree GetTree() => SceneTree.Instance;
		public Viewport GetViewport() => SceneTree.Instance.Root;

		public void AddChild(Node node, bool forceReadableName = false, InternalMode @internal = InternalMode.Disabled)
		{
			// Godot refuses this with a printed error and leaves the node where it is. This stub
			// throws, and the exception escapes unless a caller such as StandIn.Guard catches it.
			if (node._parent != null)
			{
				throw new InvalidOperationException($"{node.Name} already has a parent");
			}
			string name = string.IsNullOrEmpty(node.Name) ? node.GetType().Name : node.Name;
			string unique = name;
			while (_byName.ContainsKey(unique))
			{
				int i = _nextSuffix.TryGetValue(name, out var n) ? n : 2;
				_nextSuffix[name] = i + 1;
				unique = name + i;
			}
			node.Name = unique;
			node._parent = this;
			_children.Add(node);
			_byName[unique] = node;
			if (IsInTree)
			{
				node.EnterTree();
			}
		}

		public void RemoveChild(Node node)
		{
			if (_children.Remove(node))
			{
				_byName.Remove(node.Name);
				node._parent = null;
				node.ExitTree();
			}
		}

		public void QueueFree() => SceneTree.Instance.QueueFree(this);

		public override void Free()
		{
			_parent?.RemoveChild(this);
			foreach (var child in _children.ToList())
			{
				child.Free();
			}
			base.Free();
		}

		internal void EnterTree()
		{
			foreach (var n in Subtree())
			{
				n.IsInTree = true;
			}
			ReadyPass();
		}

		private void ReadyPass()
		{
			foreach (var child in _children.ToList())
			{
				child.ReadyPass();
			}
			if (!IsReady && IsInTree)
			{
				IsReady = true;
				StandIn.Guard(GetType().Name + "._Ready", _Ready);
			}
		}

		private void ExitTree()
		{
			foreach (var n in Subtree())
			{
				n.IsInTree = false;
			}
		}

		/// <summary>This node and its descendants, parent before children.</summary>
		internal List<Node> Subtree()
		{
			var list = new List<Node>();
			Collect(list);
			return list;
		}

		private void Collect(List<Node> list)
		{
			list.Add(this);
			foreach (var child in _children)
			{
				child.Collect(list);
			}
		}

		internal Node Child(string name) => _byName.TryGetValue(name, out var n) ? n : null;

		public Node GetNode(NodePath path) => Find(path.ToString());

		/// <summary>A missing node is made as the scene file would hold it: a T with that name.</summary>
		public T GetNode<T>(NodePath path) where T : class
		{
			// Steps are matched only as child names. A '..' or '%' step is not followed but made
			// as a new child with that name, where Godot would follow it.
			string[] steps = path.ToString().Split('/');
			Node cur = this;
			for (int i = 0; i < steps.Length; i++)
			{
				Node next = cur.Child(steps[i]);
				if (next == null)
				{
					next = i == steps.Length - 1 ? (Node)Activator.CreateInstance(typeof(T)) : new Node();
					next.Name = steps[i];
					cur.AddChild(next);
				}
				cur = next;
			}
			return (T)(object)cur;
		}

		/// <summary>
		/// Each step is matched only as a child name. So '..', '.', absolute '/root/...' paths and
		/// %unique names find nothing here, where Godot resolves them.
		/// </summary>
		private Node Find(string path)
		{
			Node cur = this;
			foreach (var step in path.Split('/'))
			{
				cur = cur?.Child(step);
			}
			if (cur == null)
			{
				StandIn.Error($"Node not found: \"{path}\" (relative to \"{Name}\")");
			}
			return cur;
		}

		public enum InternalMode { Disabled = 0, Front = 1, Back = 2 }

		public class MethodName { }
		public class PropertyName { }
		public class SignalName { }
	}

	public class Viewport : Node
	{
		public Vector2 GetMousePosition() => StandIn.MousePosition;
	}

	public class CanvasItem : Node
	{
		public bool Visible { get; set; } = true;
		public Color Modulate { get; set; } = new Color(1, 1, 1, 1);

		/// <summary>Visible with every CanvasItem above it visible.</summary>
		public bool IsVisibleInTree()
		{
			for (Node n = this; n is CanvasItem c; n = n.Parent)
			{
				if (!c.Visible) return false;
			}
			return true;
		}
	}

	public class Node2D : CanvasItem
	{
		public Vector2 Position { get; set; }
		public new class MethodName : Node.MethodName { }
		public new class PropertyName : Node.PropertyName { }
		public new class SignalName : Node.SignalName { }
	}

	public class Sprite2D : Node2D
	{
		public int Frame { get; set; }
	}

	public class PathFollow2D : Node2D
	{
		public float ProgressRatio { get; set; }
	}

	public class AudioStreamPlayer2D : Node2D
	{
		public float VolumeDb { get; set; }
		/// <summary>
		/// Nothing is heard: Play only writes a sound event line and Stop does nothing, where Godot
		/// plays and stops the stream.
		/// </summary>
		public void Play(float fromPosition = 0) => StandIn.Event("sound " + Name);
		public void Stop() { }
	}

	public class AnimatedSprite2D : Node2D
	{
		private double _left = -1;
		public event Action AnimationFinished;
		/// <summary>
		/// Every animation here finishes one second after Play, whatever its frames, speed or
		/// looping. Godot raises AnimationFinished at the animation's end, and not at all for a
		/// looping one.
		/// </summary>
		public void Play(StringName name = null, float customSpeed = 1, bool fromEnd = false) { _left = 1.0; }

		internal override void EngineProcess(double delta)
		{
			if (_left < 0) return;
			_left -= delta;
			if (_left <= 0)
			{
				_left = -1;
				StandIn.Guard("AnimationFinished", () => AnimationFinished?.Invoke());
			}
		}
	}

	public class Control : CanvasItem
	{
		private readonly Dictionary<string, Color> _colors = new();
		/// <summary>
		/// A colour not overridden here falls back to opaque white, instead of coming from the
		/// theme as in Godot.
		/// </summary>
		public Color GetThemeColor(StringName name, StringName themeType = null) =>
			_colors.TryGetValue(name.ToString(), out var c) ? c : new Color(1, 1, 1, 1);
		public void AddThemeColorOverride(StringName name, Color color) => _colors[name.ToString()] = color;
	}

	public class ColorRect : Control { }

	public class Label : Control
	{
		public string Text { get; set; } = "";
	}

	public class RichTextLabel : Control
	{
		public string Text { get; set; } = "";
	}

	public class BaseButton : Control
	{
		public bool Disabled { get; set; }
		public bool ButtonPressed { get; set; }
		public event Action Pressed;

		/// <summary>What a click on the button does: the engine raises Pressed.</summary>
		internal void EmitPressed()
		{
			foreach (var d in Pressed?.GetInvocationList() ?? Array.Empty<Delegate>())
			{
				StandIn.Guard("Pressed", () => ((Action)d)());
			}
		}
	}

	public class Button : BaseButton { }

	public class TextureButton : BaseButton
	{
		public Texture2D TextureDisabled { get; set; }
		public Texture2D TexturePressed { get; set; }
	}

	public class AnimationMixer : Node
	{
		public delegate void AnimationFinishedEventHandler(StringName animName);
		public event AnimationFinishedEventHandler AnimationFinished;
		protected void RaiseAnimationFinished(StringName name)
		{
			StandIn.Guard("AnimationFinished", () => AnimationFinished?.Invoke(name));
		}
	}

	public class AnimationTree : AnimationMixer { }

	public class AnimationPlayer : AnimationMixer
	{
		private string _current;
		private double _position = -1;

		public bool IsPlaying() => _position >= 0;

		/// <summary>
		/// Every animation lasts one second whatever its length, and the blend, speed and from-end
		/// arguments are ignored. Godot plays the named animation at its own length and speed.
		/// </summary>
		public void Play(StringName name = null, double customBlend = -1, float customSpeed = 1, bool fromEnd = false)
		{
			_current = name?.ToString() ?? _current ?? "";
			_position = 0;
		}

		public void Seek(double seconds, bool update)
		{
			if (_position >= 0) _position = seconds;
		}

		internal override void EngineProcess(double delta)
		{
			if (_position < 0) return;
			_position += delta;
			if (_position >= 1.0)
			{
				_position = -1;
				RaiseAnimationFinished(_current);
			}
		}
	}

	public class Node3D : Node
	{
		public Vector3 Position { get; set; }
		public Vector3 Rotation { get; set; }
		public bool Visible { get; set; } = true;

		private Node3D Parent3D => Parent as Node3D;
		public Basis GlobalBasis => Parent3D == null ? Basis.FromEuler(Rotation) : Parent3D.GlobalBasis * Basis.FromEuler(Rotation);
		public Vector3 GlobalPosition => Parent3D == null ? Position : Parent3D.GlobalPosition + Parent3D.GlobalBasis.Xform(Position);
		public Vector3 ToLocal(Vector3 globalPoint) => GlobalBasis.XformInv(globalPoint - GlobalPosition);
		public World3D GetWorld3D() => World3D.Instance;
	}

	public class CollisionObject3D : Node3D { }
	public class Area3D : CollisionObject3D { }
	public class VisualInstance3D : Node3D { }

	public class GeometryInstance3D : VisualInstance3D
	{
		public Material MaterialOverride { get; set; }
	}

	public class MeshInstance3D : GeometryInstance3D
	{
		private readonly StandardMaterial3D _meshMaterial = new();
		public Material GetActiveMaterial(int surface) => MaterialOverride ?? _meshMaterial;
	}

	/// <summary>Orthographic, looking straight down from Position, Size world units across the window height.</summary>
	public class Camera3D : Node3D
	{
		public float Size { get; set; } = 1;
		private float Scale => DisplayServer.WindowGetSize().Y / Size;
		private Vector2 Centre => new Vector2(DisplayServer.WindowGetSize().X / 2f, DisplayServer.WindowGetSize().Y / 2f);

		public Vector3 ProjectRayOrigin(Vector2 screenPoint)
		{
			Vector3 p = GlobalPosition;
			return new Vector3(p.X + (screenPoint.X - Centre.X) / Scale, p.Y, p.Z + (screenPoint.Y - Centre.Y) / Scale);
		}

		public Vector3 ProjectPosition(Vector2 screenPoint, float zDepth) => ProjectRayOrigin(screenPoint) - zDepth * new Vector3(0, 1, 0);

		public Vector2 UnprojectPosition(Vector3 worldPoint)
		{
			Vector3 p = GlobalPosition;
			return new Vector2(Centre.X + (worldPoint.X - p.X) * Scale, Centre.Y + (worldPoint.Z - p.Z) * Scale);
		}
	}

	public class World3D : Resource
	{
		internal static readonly World3D Instance = new();
		public PhysicsDirectSpaceState3D DirectSpaceState { get; } = new();
	}

	public class PhysicsRayQueryParameters3D : RefCounted
	{
		public Vector3 From { get; set; }
		public Vector3 To { get; set; }
	}

	/// <summary>The whole world is the ground plane y = 0.</summary>
	public class PhysicsDirectSpaceState3D : GodotObject
	{
		public Collections.Dictionary IntersectRay(PhysicsRayQueryParameters3D parameters)
		{
			var result = new Collections.Dictionary();
			Vector3 a = parameters.From, b = parameters.To;
			// The result holds only a position, where Godot's also gives the normal, the collider
			// and the other hit fields.
			if (Math.Min(a.Y, b.Y) <= 0 && Math.Max(a.Y, b.Y) >= 0)
			{
				float t = a.Y == b.Y ? 0 : a.Y / (a.Y - b.Y);
				result["position"] = a + t * (b - a);
			}
			return result;
		}
	}
}
