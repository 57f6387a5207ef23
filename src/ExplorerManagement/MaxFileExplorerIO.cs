/*
 * Writes and reads the same state tree as BaseExplorerIO, but as one sequential record stream.
 * Each state's record holds its full name, its property count and its key/value pairs, followed by
 * its children's records depth-first. An instance either writes or reads, fixed by the constructor
 * that built it. The load walk must meet the states in the same tree order as the save walk.
 */
using MaxCustomControls;
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ExplorerManagement
{
  public class MaxFileExplorerIO : IExplorerIO, IDisposable
  {
    /// <summary>
    /// At most one of the two stream pointers is set, so the method that needs the other one
    /// returns false at once.
    /// </summary>
    private unsafe ISave* mISave;
    private unsafe ILoad* mILoad;

    private void ReleaseResources()
    {
    }

    public unsafe MaxFileExplorerIO(ILoad* iLoad)
    {
      this.mISave = (ISave*) 0L;
      this.mILoad = iLoad;
    }

    public unsafe MaxFileExplorerIO(ISave* iSave)
    {
      this.mISave = iSave;
      this.mILoad = (ILoad*) 0L;
    }

    /// <summary>
    /// Writes the state's full name, its properties and then its children; false without a save
    /// stream, and the first failure stops the walk.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public virtual unsafe bool WriteCustomizationState(ICustomizationState aStateToPersist)
    {
      if (null == aStateToPersist || null == this.mISave)
        return false;
      Dictionary<string, string> properties = aStateToPersist.SaveProperties();
      if (null == properties)
        return false;
      // The name cannot be null here, because the state was checked for null above.
      this.mISave->Write(BaseExplorerIO.BuildFullStateName(aStateToPersist));
      this.mISave->Write(properties.Count);
      foreach (KeyValuePair<string, string> property in properties)
      {
        this.mISave->Write(property.Key);
        this.mISave->Write(property.Value);
      }
      for (int index = 0; index < aStateToPersist.ChildrenCount; ++index)
      {
        if (!this.WriteCustomizationState(aStateToPersist.GetChildByIndex(index)))
          return false;
      }
      return true;
    }

    /// <summary>
    /// Reads back what WriteCustomizationState wrote, in the same order; false without a load
    /// stream, at its end, or where the stored name is not the state's full name.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public virtual unsafe bool ReadCustomizationState(ICustomizationState explorerState)
    {
      string name;
      int count;
      // The conditions run left to right: the name is read and compared before the count is read,
      // so a stream out of step with the tree stops here.
      if (null == explorerState || null == this.mILoad || !this.mILoad->Read(out name) || name != BaseExplorerIO.BuildFullStateName(explorerState) || !this.mILoad->Read(out count))
        return false;
      Dictionary<string, string> properties = new Dictionary<string, string>();
      for (int index = 0; index < count; ++index)
      {
        string key;
        string value;
        if (!this.mILoad->Read(out key) || !this.mILoad->Read(out value))
          return false;
        // A repeated key keeps its last value. A count of zero passes an empty dictionary on,
        // which, unlike in BaseExplorerIO, is not an error.
        properties[key] = value;
      }
      if (!explorerState.LoadProperties(properties))
        return false;
      for (int index = 0; index < explorerState.ChildrenCount; ++index)
      {
        if (!this.ReadCustomizationState(explorerState.GetChildByIndex(index)))
          return false;
      }
      return true;
    }

    /// <summary>
    /// The stream pointers are not released here; whoever passed them in keeps them.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
        this.ReleaseResources();
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
