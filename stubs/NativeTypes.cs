// Stand-ins for the host's native SDK types, which are not here: unmanaged structs, so that
// pointers to them stay valid. WStr and CStr have the layout of stubs/hoststub.c's strings.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

public struct WStr
{
  private IntPtr mData;
}

public struct CStr
{
  private IntPtr mData;
}

/// <summary>
/// The host's scene save stream: what is written goes to a managed stream.
/// </summary>
public struct ISave
{
  private IntPtr mStream;

  public ISave(Stream aStream)
  {
    this.mStream = GCHandle.ToIntPtr(GCHandle.Alloc(aStream));
  }

  private BinaryWriter Writer
  {
    get { return new BinaryWriter((Stream) GCHandle.FromIntPtr(this.mStream).Target, Encoding.UTF8, true); }
  }

  public void Write(string aText)
  {
    this.Writer.Write(aText);
  }

  public void Write(int aNumber)
  {
    this.Writer.Write(aNumber);
  }
}

/// <summary>
/// The host's scene load stream: reads back what an ISave wrote; false once the stream is done.
/// </summary>
public struct ILoad
{
  private IntPtr mStream;

  public ILoad(Stream aStream)
  {
    this.mStream = GCHandle.ToIntPtr(GCHandle.Alloc(aStream));
  }

  private BinaryReader Reader
  {
    get
    {
      Stream stream = (Stream) GCHandle.FromIntPtr(this.mStream).Target;
      return stream.Position < stream.Length ? new BinaryReader(stream, Encoding.UTF8, true) : (BinaryReader) null;
    }
  }

  public bool Read(out string aText)
  {
    BinaryReader reader = this.Reader;
    aText = null == reader ? (string) null : reader.ReadString();
    return null != reader;
  }

  public bool Read(out int aNumber)
  {
    BinaryReader reader = this.Reader;
    aNumber = null == reader ? 0 : reader.ReadInt32();
    return null != reader;
  }
}

namespace MaxSDK.AssetManagement
{
  public struct AssetId
  {
  }
}

namespace ManagedServices
{
  public struct WStrHandle
  {
    private WStr mString;
  }

  public struct CStrHandle
  {
    private CStr mString;
  }
}
