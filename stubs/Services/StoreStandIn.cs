// Stand-in for the App Store behind PayBuildIOS's DllImport("__Internal") functions. The store
// answers unpaid: every purchase fails, so nothing is granted, unless a test's own call marks the
// next purchase paid (StoreStandIn.NextPurchasePaid = true). Answers reach the game the way the
// iOS plug-in's UnitySendMessage does: a message to a named object, delivered on the next frame.
//
// How "__Internal" resolves on .NET: the stubs build compiles StoreStandIn.c with gcc into
// libgamestore.so beside Stubs.dll. When this assembly loads, a module initializer sets a
// DllImport resolver on the game assembly ("Game") that maps "__Internal" to that library and
// registers the functions below as its callbacks. PayBuildIOS.cs stays as it is.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using UnityEngine;

public static unsafe class StoreStandIn
{
    /// <summary>Set by a test: the next purchase is paid (used up by that purchase).</summary>
    public static bool NextPurchasePaid { get; set; }
    /// <summary>Every BuyProduct call: product id, price and whether it was paid.</summary>
    public static List<(string productId, string cost, bool paid)> Purchases { get; } = new List<(string, string, bool)>();
    /// <summary>How often the game showed the store's failure alert (GetProductFailAlert).</summary>
    public static int FailAlerts { get; private set; }
    public static bool Initialized { get; private set; }

    /// <summary>The store's answer to a product-info request (sent to the PayBuildIOS object).</summary>
    const string ProductInfo = "products";
    const string LibraryName = "libgamestore.so";

    static readonly List<(string obj, string method, string arg)> messages = new List<(string, string, string)>();
    static readonly HashSet<Assembly> hooked = new HashSet<Assembly>();
    static IntPtr library;

#pragma warning disable CA2255
    [ModuleInitializer]
#pragma warning restore CA2255
    internal static void Install()
    {
        AppDomain.CurrentDomain.AssemblyLoad += (s, e) => Hook(e.LoadedAssembly);
        foreach (var a in AppDomain.CurrentDomain.GetAssemblies()) Hook(a);
        Engine.FrameUpdated += Deliver;
        Engine.ResetDone += () => { messages.Clear(); Purchases.Clear(); FailAlerts = 0; NextPurchasePaid = false; Initialized = false; };
    }

    static void Hook(Assembly a)
    {
        if (a.GetName().Name != "Game") return;
        lock (hooked)
        {
            if (!hooked.Add(a)) return;
        }
        NativeLibrary.SetDllImportResolver(a, (name, asm, path) => name == "__Internal" ? Load() : IntPtr.Zero);
    }

    static IntPtr Load()
    {
        lock (hooked)
        {
            if (library != IntPtr.Zero) return library;
            var dir = Path.GetDirectoryName(typeof(StoreStandIn).Assembly.Location);
            var lib = NativeLibrary.Load(Path.Combine(string.IsNullOrEmpty(dir) ? AppContext.BaseDirectory : dir, LibraryName));
            var register = (delegate* unmanaged<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, void>)NativeLibrary.GetExport(lib, "StoreStandIn_Register");
            register((IntPtr)(delegate* unmanaged<void>)&OnInit, (IntPtr)(delegate* unmanaged<int>)&OnAvailable,
                (IntPtr)(delegate* unmanaged<void>)&OnRequest, (IntPtr)(delegate* unmanaged<void>)&OnAlert,
                (IntPtr)(delegate* unmanaged<byte*, byte*, byte*, byte*, void>)&OnBuy,
                (IntPtr)(delegate* unmanaged<byte*, byte*, byte*, byte*, void>)&OnRestore);
            return library = lib;
        }
    }

    [UnmanagedCallersOnly] static void OnInit() => Initialized = true;

    /// <summary>The device can pay only when the test said the next purchase is paid.</summary>
    [UnmanagedCallersOnly] static int OnAvailable() => NextPurchasePaid ? 1 : 0;

    [UnmanagedCallersOnly] static void OnRequest() => Send("PayBuildIOS", "GetProductIdFromIOS", ProductInfo);

    [UnmanagedCallersOnly] static void OnAlert() { FailAlerts++; Log("store: purchase failed alert"); }

    [UnmanagedCallersOnly]
    static void OnBuy(byte* productId, byte* gameObjName, byte* method, byte* cost)
    {
        bool paid = NextPurchasePaid;
        NextPurchasePaid = false;
        Purchases.Add((Str(productId), Str(cost), paid));
        Send(Str(gameObjName), Str(method), paid ? "Success" : "Fail");
    }

    /// <summary>Nothing was bought before, so there is nothing to restore.</summary>
    [UnmanagedCallersOnly]
    static void OnRestore(byte* productId, byte* gameObjName, byte* method, byte* cost) => Send(Str(gameObjName), Str(method), "Fail");

    static string Str(byte* p) => Marshal.PtrToStringUTF8((IntPtr)p);

    static void Send(string obj, string method, string arg) => messages.Add((obj, method, arg));

    static void Log(string s)
    {
        try { Debug.Log(s); } catch { }
    }

    /// <summary>UnitySendMessage: delivered to the active object of that name on the next frame.</summary>
    static void Deliver()
    {
        var due = messages.ToArray();
        messages.Clear();
        foreach (var (obj, method, arg) in due)
        {
            try
            {
                var go = GameObject.Find(obj);
                if (go == null) Debug.LogWarning($"store: no object {obj} for {method}");
                else go.SendMessage(method, arg);
            }
            catch (Exception e) { Engine.Exceptions.Add(e); Debug.LogException(e); }
        }
    }
}
