// Stand-in for the Godot engine's C# API (GodotSharp): the value types the game uses.
// Written from the game's calls; see README.md.
using System;
using System.Collections.Generic;

namespace Godot
{
	public sealed class StringName
	{
		private readonly string _name;
		public StringName(string name) { _name = name ?? ""; }
		public static implicit operator StringName(string name) => new StringName(name);
		public static bool operator ==(StringName left, StringName right) => left?._name == right?._name;
		public static bool operator !=(StringName left, StringName right) => !(left == right);
		public override bool Equals(object obj) => obj is StringName s && s._name == _name;
		public override int GetHashCode() => _name.GetHashCode();
		public override string ToString() => _name;
	}

	public sealed class NodePath
	{
		private readonly string _path;
		public NodePath(string path) { _path = path ?? ""; }
		public static implicit operator NodePath(string path) => new NodePath(path);
		public override string ToString() => _path;
	}

	public enum Error { Ok = 0, Failed = 1, InvalidParameter = 31 }
	public enum PropertyHint { None = 0 }
	[Flags] public enum PropertyUsageFlags { None = 0, Default = 6, ScriptVariable = 4096 }
	[Flags] public enum MethodFlags { Normal = 1 }
	public enum MouseButton { None = 0, Left = 1, Right = 2 }

	public struct Vector2
	{
		public float X, Y;
		public Vector2(float x, float y) { X = x; Y = y; }
		public static Vector2 Zero => new Vector2(0, 0);
		public readonly float Length() => MathF.Sqrt(X * X + Y * Y);
		public readonly Vector2 Normalized() { float l = Length(); return l == 0 ? this : new Vector2(X / l, Y / l); }
		public static Vector2 operator -(Vector2 left, Vector2 right) => new Vector2(left.X - right.X, left.Y - right.Y);
		public static Vector2 operator *(Vector2 vec, float scale) => new Vector2(vec.X * scale, vec.Y * scale);
		public override readonly string ToString() => $"({X}, {Y})";
	}

	public struct Vector2I
	{
		public int X, Y;
		public Vector2I(int x, int y) { X = x; Y = y; }
	}

	public struct Vector3 : IEquatable<Vector3>
	{
		public float X, Y, Z;
		public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
		public static Vector3 Zero => new Vector3(0, 0, 0);
		public readonly float Length() => MathF.Sqrt(X * X + Y * Y + Z * Z);
		public readonly float Dot(Vector3 with) => X * with.X + Y * with.Y + Z * with.Z;
		public readonly Vector3 Normalized() { float l = Length(); return l == 0 ? this : new Vector3(X / l, Y / l, Z / l); }
		public readonly Vector3 DirectionTo(Vector3 to) => (to - this).Normalized();
		public static Vector3 operator +(Vector3 left, Vector3 right) => new Vector3(left.X + right.X, left.Y + right.Y, left.Z + right.Z);
		public static Vector3 operator -(Vector3 left, Vector3 right) => new Vector3(left.X - right.X, left.Y - right.Y, left.Z - right.Z);
		public static Vector3 operator *(float scale, Vector3 vec) => new Vector3(vec.X * scale, vec.Y * scale, vec.Z * scale);
		public static bool operator ==(Vector3 left, Vector3 right) => left.Equals(right);
		public static bool operator !=(Vector3 left, Vector3 right) => !left.Equals(right);
		public readonly bool Equals(Vector3 other) => X == other.X && Y == other.Y && Z == other.Z;
		public override readonly bool Equals(object obj) => obj is Vector3 v && Equals(v);
		public override readonly int GetHashCode() => HashCode.Combine(X, Y, Z);
		public override readonly string ToString() => $"({X}, {Y}, {Z})";
	}

	/// <summary>Rotation basis with columns X, Y and Z (the local axes in parent space).</summary>
	public struct Basis
	{
		public Vector3 X, Y, Z;
		public Basis(Vector3 x, Vector3 y, Vector3 z) { X = x; Y = y; Z = z; }

		/// <summary>Godot's default Euler order YXZ: the basis is Ry * Rx * Rz.</summary>
		internal static Basis FromEuler(Vector3 e)
		{
			Basis rx = new Basis(new Vector3(1, 0, 0), new Vector3(0, MathF.Cos(e.X), MathF.Sin(e.X)), new Vector3(0, -MathF.Sin(e.X), MathF.Cos(e.X)));
			Basis ry = new Basis(new Vector3(MathF.Cos(e.Y), 0, -MathF.Sin(e.Y)), new Vector3(0, 1, 0), new Vector3(MathF.Sin(e.Y), 0, MathF.Cos(e.Y)));
			Basis rz = new Basis(new Vector3(MathF.Cos(e.Z), MathF.Sin(e.Z), 0), new Vector3(-MathF.Sin(e.Z), MathF.Cos(e.Z), 0), new Vector3(0, 0, 1));
			return ry * rx * rz;
		}

		internal readonly Vector3 Xform(Vector3 v) => v.X * X + v.Y * Y + v.Z * Z;
		/// <summary>Inverse for an orthonormal basis.</summary>
		internal readonly Vector3 XformInv(Vector3 v) => new Vector3(X.Dot(v), Y.Dot(v), Z.Dot(v));
		public static Basis operator *(Basis a, Basis b) => new Basis(a.Xform(b.X), a.Xform(b.Y), a.Xform(b.Z));
	}

	public struct Color
	{
		public float R, G, B, A;
		public Color(float r, float g, float b, float a = 1) { R = r; G = g; B = b; A = a; }
		public override readonly string ToString() => $"({R}, {G}, {B}, {A})";
	}

	public readonly struct Variant
	{
		public enum Type { Nil = 0, Bool = 1, Int = 2, Float = 3, String = 4, Vector2 = 5, Vector3 = 9, Object = 24 }

		private readonly object _value;
		public Type VariantType { get; }
		private Variant(Type type, object value) { VariantType = type; _value = value; }
		internal object Obj => _value;

		public static implicit operator Variant(bool from) => new Variant(Type.Bool, from);
		public static implicit operator Variant(int from) => new Variant(Type.Int, (long)from);
		public static implicit operator Variant(long from) => new Variant(Type.Int, from);
		public static implicit operator Variant(float from) => new Variant(Type.Float, (double)from);
		public static implicit operator Variant(double from) => new Variant(Type.Float, from);
		public static implicit operator Variant(string from) => new Variant(Type.String, from);
		public static implicit operator Variant(Vector2 from) => new Variant(Type.Vector2, from);
		public static implicit operator Variant(Vector3 from) => new Variant(Type.Vector3, from);
		public static implicit operator Variant(GodotObject from) => from == null ? default : new Variant(Type.Object, from);
		public static explicit operator Vector3(Variant from) => (Vector3)from._value;
		public static explicit operator GodotObject(Variant from) => from._value as GodotObject;

		public static Variant From<T>(in T from) => FromObject(from);

		/// <summary>
		/// Types outside this list, such as Color or arrays, throw here, where Godot's Variant.From
		/// converts them.
		/// </summary>
		internal static Variant FromObject(object value) => value switch
		{
			null => default,
			Variant v => v,
			bool b => b,
			int i => i,
			long l => l,
			float f => f,
			double d => d,
			string s => s,
			StringName n => n.ToString(),
			Vector2 v2 => v2,
			Vector3 v3 => v3,
			GodotObject o => o,
			_ => throw new ArgumentException("no Variant for " + value.GetType()),
		};

		public T As<T>() => (T)To(typeof(T));

		/// <summary>Converts the held value to a C# type, as the engine's marshalling does.</summary>
		internal object To(System.Type type)
		{
			if (type == typeof(Variant)) return this;
			if (_value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(_value)) return _value;
			if (type == typeof(StringName)) return new StringName(_value.ToString());
			if (type == typeof(string)) return _value.ToString();
			if (type.IsEnum) return Enum.ToObject(type, Convert.ToInt64(_value));
			return Convert.ChangeType(_value, type);
		}

		public override string ToString() => _value?.ToString() ?? "<null>";
	}
}

namespace Godot.Collections
{
	public sealed class Dictionary
	{
		private readonly Dictionary<object, Variant> _items = new();
		public int Count => _items.Count;
		public Variant this[Variant key]
		{
			get => _items.TryGetValue(key.Obj, out var v) ? v : throw new KeyNotFoundException(key.ToString());
			set => _items[key.Obj] = value;
		}
	}
}
