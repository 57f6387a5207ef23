/*
 * Saves and restores a tree of customization states. Each state's property dictionary is stored
 * under a name built from its ancestors' names, and then its children are visited depth-first in
 * index order. Subclasses supply the storage through WriteCustomizationProperties and
 * ReadCustomizationProperties, which this class calls once per state. Both walks stop at the first
 * failure and return false, without undoing what was already written or loaded.
 */
#define DEBUG

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;

namespace ExplorerManagement
{
  public abstract class BaseExplorerIO : IExplorerIO, IDisposable
  {
    private void ReleaseResources()
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    protected abstract bool WriteCustomizationProperties(string stateFullName, Dictionary<string, string> aCustomizationProperties);

    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool WriteCustomizationState(MaxCustomControls.ICustomizationState aStateToPersist)
    {
      // Because DEBUG is defined at the top of this file, this check runs in every build.
      Debug.Assert(null != aStateToPersist);
      if (null == aStateToPersist)
        return false;
      Dictionary<string, string> properties = aStateToPersist.SaveProperties();
      if (null == properties)
        return false;
      string fullStateName = BaseExplorerIO.BuildFullStateName(aStateToPersist);
      if (null == fullStateName)
        return false;
      // A parent is stored before its children, so a failure here leaves its whole subtree
      // unwritten.
      if (!this.WriteCustomizationProperties(fullStateName, properties))
      {
        return false;
      }
      else
      {
        for (int index = 0; index < aStateToPersist.ChildrenCount; ++index)
        {
          if (!this.WriteCustomizationState(aStateToPersist.GetChildByIndex(index)))
            return false;
        }
        return true;
      }
    }

    protected abstract Dictionary<string, string> ReadCustomizationProperties(string stateFullName);

    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool ReadCustomizationState(MaxCustomControls.ICustomizationState explorerState)
    {
      if (null == explorerState)
        return false;
      string fullStateName = BaseExplorerIO.BuildFullStateName(explorerState);
      if (null == fullStateName)
        return false;
      Dictionary<string, string> dictionary = this.ReadCustomizationProperties(fullStateName);
      // An empty result counts as failure, so a state that was never saved is not loaded, and its
      // children are never visited.
      if (null == dictionary || 0 >= dictionary.Count || !explorerState.LoadProperties(dictionary))
        return false;
      for (int index = 0; index < explorerState.ChildrenCount; ++index)
      {
        if (!this.ReadCustomizationState(explorerState.GetChildByIndex(index)))
          return false;
      }
      return true;
    }

    /// <summary>
    /// Example: a state "Columns" whose parent is "Explorer" under the root "Scene" starts as
    /// "Columns", becomes "Explorer-Columns", then "Scene-Explorer-Columns". A null state gives
    /// null.
    /// </summary>
    internal static string BuildFullStateName(MaxCustomControls.ICustomizationState iState)
    {
      StringBuilder stringBuilder = (StringBuilder) null;
      if (null == iState)
        return (string) null;
      stringBuilder = new StringBuilder(iState.StateName);
      for (iState = iState.ParentState; null != iState; iState = iState.ParentState)
      {
        stringBuilder.Insert(0, "-");
        stringBuilder.Insert(0, iState.StateName);
      }
      return stringBuilder.ToString();
    }

    public BaseExplorerIO()
    {
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      // ReleaseResources does nothing here; subclasses override this method to free their own
      // handles.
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
