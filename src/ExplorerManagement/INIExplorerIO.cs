using MaxCustomControls;
using ManagedServices;
using System;
using System.Collections.Generic;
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
    /// Keeps the INI file's path as the host's native wide string.
    /// </summary>
    public unsafe INIExplorerIO(string aINIFilePath)
    {
      WStr* path = NativeMethods.ConstructWStr((WStr*) NativeMethods.AllocateNative((ulong) sizeof (WStr)));
      fixed (char* chars = aINIFilePath)
        NativeMethods.AssignWStr(path, chars);
      this.mINIFilePath = new UnmanagedStringHandle(path);
    }

    /// <summary>
    /// Writes each property as key=value in the state's section; false at the first write that fails.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    protected override unsafe bool WriteCustomizationProperties(string stateFullName, Dictionary<string, string> aCustomizationProperties)
    {
      char* path = NativeMethods.GetWStrData(this.mINIFilePath.Get());
      foreach (KeyValuePair<string, string> property in aCustomizationProperties)
      {
        fixed (char* section = stateFullName, key = property.Key, value = property.Value)
        {
          if (0 == NativeMethods.WritePrivateProfileStringW(section, key, value, path))
            return false;
        }
      }
      return true;
    }

    /// <summary>
    /// The section's key=value pairs; empty when the section is not in the file.
    /// </summary>
    protected override unsafe Dictionary<string, string> ReadCustomizationProperties(string stateFullName)
    {
      Dictionary<string, string> properties = new Dictionary<string, string>();
      // A section of up to 32767 characters is read whole.
      char[] buffer = new char[32767];
      uint length;
      fixed (char* section = stateFullName, chars = buffer)
        length = NativeMethods.GetPrivateProfileSectionW(section, chars, (uint) buffer.Length, NativeMethods.GetWStrData(this.mINIFilePath.Get()));
      foreach (string entry in new string(buffer, 0, (int) length).Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries))
      {
        int separator = entry.IndexOf('=');
        if (0 < separator)
          properties[entry.Substring(0, separator)] = entry.Substring(separator + 1);
      }
      return properties;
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
