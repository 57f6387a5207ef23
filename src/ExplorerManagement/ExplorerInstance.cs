/*
 * Holds the name, the container dialog and the customization state of one explorer as plain
 * settable values. Nothing is validated, and the parameterless constructor leaves all three null.
 */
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
    /// <summary>
    /// May stay null; nothing in this class creates it.
    /// </summary>
    private ICustomizationState mControlState;

    public ExplorerInstance(string aInstanceName, ExplorerContainer aDialog)
    {
      this.mInstanceName = aInstanceName;
      this.mInstanceDialog = aDialog;
      // The state starts empty and is set later through InstanceState.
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
        return this.mInstanceDialog;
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
        return this.mInstanceName;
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
        return this.mControlState;
      }
      set
      {
        this.mControlState = value;
      }
    }

    public virtual bool InstanceDialogVisible
    {
      [return: MarshalAs(UnmanagedType.U1)] get
      {
        // IsDisposed is tested before Visible, so a closed dialog reads as hidden instead of
        // reading a property of a disposed control.
        return null != this.InstanceDialog && !this.InstanceDialog.IsDisposed && this.InstanceDialog.Visible;
      }
    }
  }
}
