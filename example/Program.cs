/*
 * Builds a three-node state tree with properties and round-trips it twice. The first trip goes
 * through INIExplorerIO on the file named by the first argument. The second goes through
 * MaxFileExplorerIO over an in-memory scene stream, first with an ISave and then with an ILoad on
 * the same stream. Each read fills a fresh tree from NewTree, whose names match the saved one, and
 * the restored tree is printed. Finally an ExplorerInstance is bound to a dialog, and its
 * visibility is printed before and after Show.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ExplorerManagement;
using MaxCustomControls;

namespace Example
{
  /// <summary>
  /// A caller's control state, as a control of the host would keep it.
  /// </summary>
  internal class ExampleState : ICustomizationState
  {
    private readonly List<ExampleState> mChildren = new List<ExampleState>();

    /// <summary>
    /// Registering with the parent here makes child order follow creation order, so index 0 is
    /// always the first child created.
    /// </summary>
    public ExampleState(string aName, ExampleState aParent)
    {
      this.StateName = aName;
      this.ParentState = aParent;
      this.Properties = new Dictionary<string, string>();
      if (null != aParent)
        aParent.mChildren.Add(this);
    }

    public string StateName { get; private set; }
    public ICustomizationState ParentState { get; private set; }
    public Dictionary<string, string> Properties { get; private set; }
    public int ChildrenCount { get { return this.mChildren.Count; } }
    public ICustomizationState GetChildByIndex(int aIndex) { return this.mChildren[aIndex]; }
    /// <summary>
    /// Returns the live dictionary, and LoadProperties keeps the dictionary it is given, so neither
    /// direction makes a copy.
    /// </summary>
    public Dictionary<string, string> SaveProperties() { return this.Properties; }

    public bool LoadProperties(Dictionary<string, string> aProperties)
    {
      this.Properties = aProperties;
      return true;
    }
  }

  internal static class Program
  {
    /// <summary>
    /// Main depends on this child order: index 0 is Tree and index 1 is Grid.
    /// </summary>
    private static ExampleState NewTree()
    {
      ExampleState root = new ExampleState("Explorer", null);
      new ExampleState("Tree", root);
      new ExampleState("Grid", root);
      return root;
    }

    /// <summary>
    /// Prints properties depth-first and names each node by its ancestors' names joined with
    /// hyphens, so Grid's SortColumn prints as "  Explorer-Grid: SortColumn=Name".
    /// </summary>
    private static void Print(ExampleState aState, string aFullName)
    {
      foreach (KeyValuePair<string, string> property in aState.Properties)
        Console.WriteLine("  {0}: {1}={2}", aFullName, property.Key, property.Value);
      for (int index = 0; index < aState.ChildrenCount; ++index)
      {
        ExampleState child = (ExampleState) aState.GetChildByIndex(index);
        Print(child, aFullName + "-" + child.StateName);
      }
    }

    private static unsafe int Main(string[] aArgs)
    {
      ExampleState saved = NewTree();
      saved.Properties["Width"] = "640";
      saved.Properties["Height"] = "480";
      ((ExampleState) saved.GetChildByIndex(0)).Properties["Expanded"] = "Scene";
      ((ExampleState) saved.GetChildByIndex(1)).Properties["SortColumn"] = "Name";
      ((ExampleState) saved.GetChildByIndex(1)).Properties["Ascending"] = "true";

      ExampleState fromINI = NewTree();
      // Requires a path in aArgs[0]. The write runs before the read because WriteLine's arguments
      // are evaluated left to right.
      using (INIExplorerIO io = new INIExplorerIO(aArgs[0]))
        Console.WriteLine("INI file {0}: written {1}, read {2}", aArgs[0], io.WriteCustomizationState(saved), io.ReadCustomizationState(fromINI));
      Print(fromINI, fromINI.StateName);

      MemoryStream scene = new MemoryStream();
      ISave save = new ISave(scene);
      ExampleState fromScene = NewTree();
      using (MaxFileExplorerIO io = new MaxFileExplorerIO(&save))
        Console.Write("Scene stream: written {0}", io.WriteCustomizationState(saved));
      // Rewinds so the ILoad starts at the first byte written; its reads report false once the
      // position reaches the stream's length.
      scene.Position = 0;
      ILoad load = new ILoad(scene);
      using (MaxFileExplorerIO io = new MaxFileExplorerIO(&load))
        Console.WriteLine(", read {0} ({1} bytes)", io.ReadCustomizationState(fromScene), scene.Length);
      Print(fromScene, fromScene.StateName);

      using (ExplorerContainer dialog = new ExplorerContainer())
      {
        ExplorerInstance instance = new ExplorerInstance("Scene Explorer", dialog);
        Console.WriteLine("{0} visible before Show: {1}", instance.InstanceName, instance.InstanceDialogVisible);
        dialog.Show();
        Console.WriteLine("{0} visible after Show: {1}", instance.InstanceName, instance.InstanceDialogVisible);
      }
      return 0;
    }
  }
}
