/*
 * Owns one native WStr allocation and frees it on Reset or Dispose.
 */
using System;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace ManagedServices
{
  internal sealed class UnmanagedStringHandle : IDisposable
  {
    private unsafe WStr* mPointer;

    public unsafe UnmanagedStringHandle(WStr* pointer)
    {
      this.mPointer = pointer;
    }

    private void DisposeManaged()
    {
      this.ReleasePointer();
    }

    private unsafe void ReleasePointer()
    {
      // Resetting to null makes Get return null afterwards, so a second Dispose finds nothing to
      // free.
      this.Reset((WStr*) 0L);
      GC.SuppressFinalize(this);
    }

    public unsafe WStr* Get()
    {
      return this.mPointer;
    }

    public unsafe void Reset(WStr* pointer)
    {
      // The held string is destroyed and freed before the new pointer is stored; a null current
      // pointer is skipped.
      NativeMethods.FreeWStrPointer(this.mPointer);
      this.mPointer = pointer;
    }

    protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        this.DisposeManaged();
      }
      else
      {
        this.ReleasePointer();
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
