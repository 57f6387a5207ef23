using MaxCustomControls;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ExplorerManagement
{
  public class ExplorerInstance
  {
    private string mInstanceName;
    private ExplorerContainer mInstanceDialog;
    private ICustomizationState mControlState;

    public ExplorerInstance(string aInstanceName, ExplorerContainer aDialog)
    {
      this.mInstanceName = aInstanceName;
      this.mInstanceDialog = aDialog;
      this.mControlState = (ICustomizationState) null;
    }

    public ExplorerInstance()
    {
      this.mInstanceName = (string) null;
      this.mInstanceDialog = (ExplorerContainer) null;
      this.mControlState = (ICustomizationState) null;
    }

    public virtual ExplorerContainer InstanceDialog
    {
      get
      {
        ExplorerContainer mInstanceDialog = this.mInstanceDialog;
        return mInstanceDialog;
      }
      set
      {
        this.mInstanceDialog = value;
      }
    }

    public virtual string InstanceName
    {
      get
      {
        string mInstanceName = this.mInstanceName;
        return mInstanceName;
      }
      set
      {
        this.mInstanceName = value;
      }
    }

    public virtual ICustomizationState InstanceState
    {
      get
      {
        ICustomizationState mControlState = this.mControlState;
        return mControlState;
      }
      set
      {
        this.mControlState = value;
      }
    }

    /// <summary>
    /// True only when a dialog is set, not disposed and visible; checking IsDisposed first avoids
    /// reading Visible on a disposed form.
    /// </summary>
    public virtual bool InstanceDialogVisible
    {
      [return: MarshalAs(UnmanagedType.U1)] get
      {
        int num;
        if (null != (object) this.InstanceDialog && !this.InstanceDialog.IsDisposed && this.InstanceDialog.Visible)
        {
          int num1 = 1;
          num = num1;
        }
        else
          num = 0;
        bool flag = num != 0;
        return flag;
      }
    }
  }
}
