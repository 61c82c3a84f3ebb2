// Stand-in for the native StoreKit billing behind IAPUtils' DllImport("__Internal") (absent here): binds "__Internal" to StoreKit.c, records the calls, answers unpaid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Loader;
using UnityEngine;

public static class StoreKitStandIn
{
	public class Call { public string name, product, returnObject, successMethod, failMethod; }

	// Stand-in only: the store calls the game made. None is ever answered with success; payments and restores fail.
	public static readonly List<Call> Calls = new List<Call>();

	delegate void NativeCall(IntPtr call, IntPtr a, IntPtr b, IntPtr c, IntPtr d);
	delegate void NativeBind(NativeCall fn);
	static readonly NativeCall received = Received;

	// Stubs is loaded before any game code runs (every game script is a MonoBehaviour).
#pragma warning disable CA2255
	[ModuleInitializer]
	internal static void Setup()
	{
		AssemblyLoadContext.Default.ResolvingUnmanagedDll += Resolve;
		Engine.Resetting += Calls.Clear;
	}

	static IntPtr Resolve(Assembly assembly, string name)
	{
		if (name != "__Internal") return IntPtr.Zero;
		IntPtr lib = NativeLibrary.Load(Path.Combine(Path.GetDirectoryName(typeof(StoreKitStandIn).Assembly.Location), "libStoreKitStandIn.so"));
		Marshal.GetDelegateForFunctionPointer<NativeBind>(NativeLibrary.GetExport(lib, "storekit_standin_bind"))(received);
		return lib;
	}

	static void Received(IntPtr call, IntPtr a, IntPtr b, IntPtr c, IntPtr d)
	{
		Call made = new Call { name = Marshal.PtrToStringUTF8(call), product = Marshal.PtrToStringUTF8(a), returnObject = Marshal.PtrToStringUTF8(b),
			successMethod = Marshal.PtrToStringUTF8(c), failMethod = Marshal.PtrToStringUTF8(d) };
		Calls.Add(made);
		// A payment or restore fails on a later frame, as the native store reports a failed payment to the return object.
		if (made.name == "payTheProduct" || made.name == "restore")
			ServiceLater.Run(() => GameObject.Find(made.returnObject).SendMessage("OnIAPError", "PaymentFailed"));
	}
}
