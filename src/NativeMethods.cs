/*
 * Declares the native entry points used by the managed code: the Win32 INI file functions and
 * helpers that build, read and free native wide and narrow strings. The string helpers work in
 * pairs. A WStr built by ConstructWStr in memory from AllocateNative, as INIExplorerIO does, is
 * later released through FreeWStrPointer, which destroys it and then returns its memory with
 * FreeNative. The Acquire and Release handle helpers only construct and destroy in place, leaving
 * the memory to the caller. ToInternalId and ToExternalId shift identifiers by the same fixed
 * offset in opposite directions.
 */
using MaxSDK.AssetManagement;
using ManagedServices;
using System.Runtime.ConstrainedExecution;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.IO.Compression;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;

internal class NativeMethods
{
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe AssetId* ConstructAssetId(AssetId* p0);

  /// <summary>
  /// Fills the buffer with the section's key=value entries, each ended by a null, and returns the
  /// character count written. INIExplorerIO splits the result on those nulls.
  /// </summary>
  [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileSectionW", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe uint GetPrivateProfileSectionW(char* p0, char* p1, uint p2, char* p3);

  /// <summary>
  /// Memory from here is given back through FreeNative, as FreeWStrPointerWithFlags does for
  /// strings.
  /// </summary>
  [DllImport("ExplorerManagement", EntryPoint = "AllocateNative", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* AllocateNative(ulong p0);

  [DllImport("ExplorerManagement", EntryPoint = "FreeNative", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void FreeNative(void* p0);

  /// <summary>
  /// Returns zero on failure, which INIExplorerIO turns into a false result.
  /// </summary>
  [DllImport("kernel32.dll", EntryPoint = "WritePrivateProfileStringW", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int WritePrivateProfileStringW(char* p0, char* p1, char* p2, char* p3);

  [DllImport("ExplorerManagement", EntryPoint = "_McclrDispatch<char * modopt(System::Runtime::CompilerServices::IsConst) modopt(System::Runtime::CompilerServices::IsConst)>", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void FreeNativeArray(void* p0);

  [DllImport("ExplorerManagement", EntryPoint = "_McclrDispatch<void>", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe WStr* ConstructWStr(WStr* p0, sbyte* p1);

  /// <summary>
  /// INIExplorerIO uses the returned pointer as the string it assigns to and later frees.
  /// </summary>
  [DllImport("ExplorerManagement", EntryPoint = "ConstructWStr", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe WStr* ConstructWStr(WStr* p0);

  [DllImport("ManagedServices", EntryPoint = "DestroyWStr", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void DestroyWStr(WStr* p0);

  [DllImport("ExplorerManagement", EntryPoint = "_McclrDispatch<wchar_t *>", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe char* GetWStrBuffer(WStr* p0);

  /// <summary>
  /// Gives the WStr's characters as a pointer that the Win32 INI calls can take.
  /// </summary>
  [DllImport("ManagedServices", EntryPoint = "GetWStrData", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe char* GetWStrData(WStr* p0);

  /// <summary>
  /// Sets an existing WStr from a null-terminated character pointer.
  /// </summary>
  [DllImport("ExplorerManagement", EntryPoint = "AssignWStr", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe WStr* AssignWStr(WStr* p0, char* p1);

  /// <summary>
  /// Calls the C runtime malloc directly.
  /// </summary>
  [DllImport("msvcrt.dll", EntryPoint = "malloc", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* AllocateBlock(ulong p0);

  [DllImport("ExplorerManagement", EntryPoint = "_McclrDispatch<void>", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe CStr* ConstructCStr(CStr* p0);

  [DllImport("ManagedServices", EntryPoint = "_McclrDispatch<void>", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void DestroyCStr(CStr* p0);

  [DllImport("ManagedServices", EntryPoint = "_McclrDispatch<char *>", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe sbyte* GetCStrData(CStr* p0);

  [DllImport("ExplorerManagement", EntryPoint = "_McclrDispatch<class ST::CStr *>", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe CStr* AssignCStr(CStr* p0, char* p1);

  internal static unsafe ManagedServices.WStrHandle* AcquireWStrHandle(ManagedServices.WStrHandle* wstr)
  {
    // The handle's memory is treated as a WStr and constructed in place; the caller keeps
    // ownership of that memory.
    NativeMethods.ConstructWStr((WStr*) wstr);
    return wstr;
  }

  internal static unsafe void ReleaseWStrHandle(ManagedServices.WStrHandle* wstr)
  {
    // Destroys the string in place without freeing its memory, matching AcquireWStrHandle.
    NativeMethods.DestroyWStr((WStr*) wstr);
  }

  internal static unsafe void FreeWStrPointer(WStr* pointer)
  {
    // Null pointers are skipped. Flag 1 tells FreeWStrPointerWithFlags to free the memory as well
    // as destroy the string.
    if (null != pointer)
      NativeMethods.FreeWStrPointerWithFlags(pointer, 1U);
  }

  internal static unsafe void* FreeWStrPointerWithFlags(WStr* wstr, uint fOwn)
  {
    NativeMethods.DestroyWStr(wstr);
    // Only bit 0 of fOwn is checked: 1 or 3 frees the memory, while 0 or 2 only destroys the
    // string.
    if (((int) fOwn & 1) != 0)
      NativeMethods.FreeNative((void*) wstr);
    // The returned address is the one passed in; after a free it must not be read.
    return wstr;
  }

  internal static int ToInternalId(int id)
  {
    // Example: 1005 becomes 5. ToExternalId reverses this, so 5 becomes 1005.
    return id - 1000;
  }

  internal static int ToExternalId(int id)
  {
    return id + 1000;
  }

  internal static unsafe ManagedServices.CStrHandle* AcquireCStrHandle(ManagedServices.CStrHandle* cstr)
  {
    // The same in-place construction as AcquireWStrHandle, but for narrow strings.
    NativeMethods.ConstructCStr((CStr*) cstr);
    return cstr;
  }

  internal static unsafe void ReleaseCStrHandle(ManagedServices.CStrHandle* cstr)
  {
    // Destroys the string without freeing its memory, which stays the caller's.
    NativeMethods.DestroyCStr((CStr*) cstr);
  }
}
