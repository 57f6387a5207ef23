/*
 * xUnit tests for ExplorerInstance visibility and for the two customization writers: INIExplorerIO
 * over a temporary file and MaxFileExplorerIO over a memory stream. TestState builds a fixed tree
 * in two forms with matching names: a filled one that is written and an empty one that is read
 * into. AssertSame then compares the two node by node. The failure tests either add a child that
 * was never written or null out properties mid-tree, and expect the read or write to return false.
 */
using System.Collections.Generic;
using System.IO;
using ExplorerManagement;
using MaxCustomControls;
using Xunit;

namespace ExplorerManagement.Tests
{
  /// <summary>
  /// A caller's control state: saves its Properties, and loads into them.
  /// </summary>
  internal class TestState : ICustomizationState
  {
    private readonly List<TestState> mChildren = new List<TestState>();

    /// <summary>
    /// aProperties may be null; Tree(false) passes null, so only a successful read fills every
    /// node.
    /// </summary>
    public TestState(string aName, TestState aParent, Dictionary<string, string> aProperties)
    {
      this.StateName = aName;
      this.ParentState = aParent;
      this.Properties = aProperties;
      if (null != aParent)
        aParent.mChildren.Add(this);
    }

    public string StateName { get; private set; }
    public ICustomizationState ParentState { get; private set; }
    public Dictionary<string, string> Properties { get; set; }
    public int ChildrenCount { get { return this.mChildren.Count; } }
    public ICustomizationState GetChildByIndex(int aIndex) { return this.mChildren[aIndex]; }
    public Dictionary<string, string> SaveProperties() { return this.Properties; }

    public bool LoadProperties(Dictionary<string, string> aProperties)
    {
      this.Properties = aProperties;
      return true;
    }

    /// <summary>
    /// "Root" with children "Left" and "Right"; with aFilled, each has properties.
    /// </summary>
    public static TestState Tree(bool aFilled)
    {
      TestState root = new TestState("Root", null, aFilled ? Props("Width", "300", "Mode", "list") : null);
      new TestState("Left", root, aFilled ? Props("Sort", "name") : null);
      new TestState("Right", root, aFilled ? Props("Sort", "date", "Filter", "a=b") : null);
      return root;
    }

    /// <summary>
    /// Takes alternating keys and values. In Props("Sort", "date", "Filter", "a=b"), the second
    /// value holds an equals sign, which the INI round trip has to keep.
    /// </summary>
    public static Dictionary<string, string> Props(params string[] aPairs)
    {
      Dictionary<string, string> properties = new Dictionary<string, string>();
      for (int index = 0; index < aPairs.Length; index += 2)
        properties[aPairs[index]] = aPairs[index + 1];
      return properties;
    }

    /// <summary>
    /// Walks the expected tree by index and compares the dictionaries by content; any children that
    /// only aActual has are not checked.
    /// </summary>
    public static void AssertSame(TestState aExpected, ICustomizationState aActual)
    {
      Assert.Equal(aExpected.Properties, ((TestState) aActual).Properties);
      for (int index = 0; index < aExpected.ChildrenCount; ++index)
        AssertSame((TestState) aExpected.GetChildByIndex(index), aActual.GetChildByIndex(index));
    }
  }

  public class ExplorerInstanceTests
  {
    [Fact]
    public void InstanceDialogVisibleOnlyWhileTheDialogIsShown()
    {
      // With a null dialog, the instance must report not visible.
      ExplorerInstance instance = new ExplorerInstance("Scene", null);
      Assert.False(instance.InstanceDialogVisible);
      ExplorerContainer dialog = new ExplorerContainer();
      instance.InstanceDialog = dialog;
      dialog.Show();
      Assert.True(instance.InstanceDialogVisible);
      dialog.Hide();
      Assert.False(instance.InstanceDialogVisible);
      dialog.Show();
      // Disposing a dialog while it is shown must also make the instance report not visible.
      dialog.Dispose();
      Assert.False(instance.InstanceDialogVisible);
    }
  }

  public class INIExplorerIOTests
  {
    /// <summary>
    /// xUnit creates a new class instance for each test, so each test gets its own random file.
    /// </summary>
    private readonly string mPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ini");

    [Fact]
    public void WritesTheTreeToSectionsAndReadsItBack()
    {
      TestState saved = TestState.Tree(true);
      using (INIExplorerIO io = new INIExplorerIO(this.mPath))
        Assert.True(io.WriteCustomizationState(saved));
      // Each section is named by the hyphen-joined path from the root.
      string text = File.ReadAllText(this.mPath);
      Assert.Contains("[Root]", text);
      Assert.Contains("[Root-Left]", text);
      Assert.Contains("[Root-Right]", text);
      TestState restored = TestState.Tree(false);
      using (INIExplorerIO io = new INIExplorerIO(this.mPath))
        Assert.True(io.ReadCustomizationState(restored));
      TestState.AssertSame(saved, restored);
    }

    [Fact]
    public void ReadFailsForAStateWithNoSection()
    {
      using (INIExplorerIO io = new INIExplorerIO(this.mPath))
      {
        Assert.True(io.WriteCustomizationState(TestState.Tree(true)));
        TestState restored = TestState.Tree(false);
        // The same io both writes and reads. The added child, Extra under Root, has no section, so
        // the read must fail.
        new TestState("Extra", restored, null);
        Assert.False(io.ReadCustomizationState(restored));
      }
    }

    [Fact]
    public void NullPropertiesEndTheWriteBeforeTheChildren()
    {
      TestState root = TestState.Tree(true);
      TestState left = (TestState) root.GetChildByIndex(0);
      // With Left's properties null, the write must stop there. Root is written, but neither
      // Left's child nor the later sibling Right, which shows the walk is depth-first and ends at
      // the first failure.
      left.Properties = null;
      new TestState("Leaf", left, TestState.Props("Size", "1"));
      using (INIExplorerIO io = new INIExplorerIO(this.mPath))
        Assert.False(io.WriteCustomizationState(root));
      string text = File.ReadAllText(this.mPath);
      Assert.Contains("[Root]", text);
      Assert.DoesNotContain("Leaf", text);
      Assert.DoesNotContain("Right", text);
    }
  }

  public unsafe class MaxFileExplorerIOTests
  {
    /// <summary>
    /// Write and Read share this stream within one test, so Read sees what Write put there.
    /// </summary>
    private readonly MemoryStream mStream = new MemoryStream();

    private bool Write(TestState aRoot)
    {
      // save is a local struct, so the address passed to the io stays valid only while this method
      // runs.
      ISave save = new ISave(this.mStream);
      using (MaxFileExplorerIO io = new MaxFileExplorerIO(&save))
        return io.WriteCustomizationState(aRoot);
    }

    private bool Read(TestState aRoot)
    {
      this.mStream.Position = 0;
      ILoad load = new ILoad(this.mStream);
      using (MaxFileExplorerIO io = new MaxFileExplorerIO(&load))
        return io.ReadCustomizationState(aRoot);
    }

    [Fact]
    public void WritesTheTreeToTheSaveStreamAndReadsItBack()
    {
      TestState saved = TestState.Tree(true);
      Assert.True(this.Write(saved));
      TestState restored = TestState.Tree(false);
      Assert.True(this.Read(restored));
      TestState.AssertSame(saved, restored);
    }

    [Fact]
    public void EachModeRefusesTheOtherCall()
    {
      // Both wrap the same empty stream. An io built on an ILoad must refuse to write, and one
      // built on an ISave must refuse to read.
      ISave save = new ISave(this.mStream);
      ILoad load = new ILoad(this.mStream);
      using (MaxFileExplorerIO io = new MaxFileExplorerIO(&load))
        Assert.False(io.WriteCustomizationState(TestState.Tree(true)));
      using (MaxFileExplorerIO io = new MaxFileExplorerIO(&save))
        Assert.False(io.ReadCustomizationState(TestState.Tree(false)));
    }

    [Fact]
    public void ReadFailsForMoreStatesThanWereWritten()
    {
      Assert.True(this.Write(TestState.Tree(true)));
      TestState restored = TestState.Tree(false);
      // Nothing was written for the added child, and ILoad reports false once the stream is
      // exhausted, so the read is expected to fail.
      new TestState("Extra", restored, null);
      Assert.False(this.Read(restored));
    }
  }
}
