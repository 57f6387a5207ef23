using MaxCustomControls;
using ManagedServices;
using System;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace ExplorerManagement
{
  public class INIExplorerIO : BaseExplorerIO
  {
    private readonly UnmanagedStringHandle mINIFilePath;

    private void ReleaseResources()
    {
    }

    /// <summary>
    /// Nested finally blocks make sure the base cleanup runs and the path handle is disposed even
    /// if an earlier step throws.
    /// </summary>
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
          this.ReleaseResources();
        }
        finally
        {
          try
          {
            base.Dispose(true);
          }
          finally
          {
            ((IDisposable) this.mINIFilePath).Dispose();
          }
        }
      }
      else
        base.Dispose(disposing);
    }

  }
}
