using MaxCustomControls;
using System;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ExplorerManagement
{
  public class MaxFileExplorerIO : IExplorerIO, IDisposable
  {
    /// <summary>
    /// These interface pointers are not owned here and are never freed by Dispose.
    /// </summary>
    private unsafe ISave* mISave;
    private unsafe ILoad* mILoad;

    private void ReleaseResources()
    {
    }

    /// <summary>
    /// Load mode: the save pointer stays null, so this instance can only read.
    /// </summary>
    public unsafe MaxFileExplorerIO(ILoad* iLoad)
    {
      this.mISave = (ISave*) 0L;
      this.mILoad = iLoad;
    }

    /// <summary>
    /// Save mode: the load pointer stays null, so this instance can only write.
    /// </summary>
    public unsafe MaxFileExplorerIO(ISave* iSave)
    {
      this.mISave = iSave;
      this.mILoad = (ILoad*) 0L;
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
        this.ReleaseResources();
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize((object) this);
    }
  }
}
