// Stand-in for the Godot engine's C# bridge (Godot.Bridge, Godot.NativeInterop): what the game's entry
// point and script metadata call. Nothing here has native code to set up. See README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Godot.Bridge
{
	public sealed class PropertyInfo
	{
		/// <summary>
		/// Only the type and name are kept. The hint, hint string, usage and exported flag, which
		/// Godot's PropertyInfo holds, are dropped.
		/// </summary>
		public PropertyInfo(Variant.Type type, StringName name, PropertyHint hint, string hintString, PropertyUsageFlags usage, bool exported)
		{
			Type = type;
			Name = name;
		}
		public Variant.Type Type { get; }
		public StringName Name { get; }
	}

	public sealed class MethodInfo
	{
		public MethodInfo(StringName name, PropertyInfo returnVal, MethodFlags flags, List<PropertyInfo> arguments, List<Variant> defaultArguments)
		{
			Name = name;
			Arguments = arguments;
		}
		public StringName Name { get; }
		public List<PropertyInfo> Arguments { get; }
	}

	public sealed class GodotSerializationInfo
	{
		private readonly Dictionary<string, Variant> _properties = new();
		private readonly Dictionary<string, Delegate> _signals = new();

		public void AddProperty(StringName name, Variant value) => _properties[name.ToString()] = value;
		public bool TryGetProperty(StringName name, out Variant value) => _properties.TryGetValue(name.ToString(), out value);
		public void AddSignalEventDelegate(StringName name, Delegate eventDelegate) => _signals[name.ToString()] = eventDelegate;

		public bool TryGetSignalEventDelegate<T>(StringName name, out T value) where T : Delegate
		{
			value = _signals.TryGetValue(name.ToString(), out var d) ? d as T : null;
			return value != null;
		}
	}

	public static class ManagedCallbacks
	{
		/// <summary>
		/// Writes nothing at the pointer, where Godot fills in its table of managed callbacks.
		/// </summary>
		public static void Create(IntPtr outManagedCallbacks) { }
	}

	public static class ScriptManagerBridge
	{
		internal static readonly List<Type> ScriptTypes = new();

		public static void LookupScriptsInAssembly(Assembly assembly)
		{
			ScriptTypes.AddRange(assembly.GetTypes().Where(t => typeof(GodotObject).IsAssignableFrom(t)));
		}
	}
}

namespace Godot.NativeInterop
{
	public enum godot_bool : byte
	{
		False = 0,
		True = 1,
	}

	public static class NativeFuncs
	{
		public static void Initialize(IntPtr unmanagedCallbacks, int unmanagedCallbacksSize) { }
	}

	public sealed class GodotDllImportResolver
	{
		public GodotDllImportResolver(IntPtr internalHandle) { }

		/// <summary>There is no native engine library to hand out; the default search applies.</summary>
		public IntPtr OnResolveDllImport(string libraryName, Assembly assembly, DllImportSearchPath? searchPath) => IntPtr.Zero;
	}
}
