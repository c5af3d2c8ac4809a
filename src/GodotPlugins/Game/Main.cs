/*
 * Starts managed scripting when the native host calls it. It routes DllImport lookups for the
 * Godot assembly through the given library handle and installs the native function table. It then
 * writes the managed callback table back to the host and registers the script types in this
 * assembly. Any exception is printed to stderr and reported as false.
 */
using System;
using System.Runtime.InteropServices;
using Godot.Bridge;
using Godot.NativeInterop;

namespace GodotPlugins.Game
{
    internal static class Main
    {
        [System.Runtime.InteropServices.UnmanagedCallersOnly(EntryPoint = "godotsharp_game_main_init")]
        private static godot_bool InitializeFromGameProject(IntPtr godotDllHandle, IntPtr outManagedCallbacks, IntPtr unmanagedCallbacks, int unmanagedCallbacksSize)
        {
            try
            {
                DllImportResolver dllImportResolver = new GodotDllImportResolver(godotDllHandle).OnResolveDllImport;

                // Ideally we want this initialized as soon as possible as it will be used to interop with Godot
                NativeLibrary.SetDllImportResolver(typeof(global::Godot.GodotObject).Assembly, dllImportResolver);

                NativeFuncs.Initialize(unmanagedCallbacks, unmanagedCallbacksSize);

                ManagedCallbacks.Create(outManagedCallbacks);

                ScriptManagerBridge.LookupScriptsInAssembly(typeof(Main).Assembly);

                return godot_bool.True;
            }
            catch (System.Exception e)
            {
                // Nothing propagates across the unmanaged boundary; the host only sees the False
                // result.
                Console.Error.WriteLine(e);
                return godot_bool.False;
            }
        }
    }
}
