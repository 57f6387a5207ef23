// Stand-in for the host program's managed controls (MaxCustomControls), which are not here: only
// the members that ExplorerManagement uses.
using System.Collections.Generic;
using System.Windows.Forms;

namespace MaxCustomControls
{
  /// <summary>
  /// A control's customization, one node of a tree; the library's callers implement it.
  /// </summary>
  public interface ICustomizationState
  {
    string StateName { get; }
    ICustomizationState ParentState { get; }
    int ChildrenCount { get; }
    ICustomizationState GetChildByIndex(int aIndex);
    Dictionary<string, string> SaveProperties();
    bool LoadProperties(Dictionary<string, string> aProperties);
  }

  /// <summary>
  /// The host's explorer dialog: a plain form.
  /// </summary>
  public class ExplorerContainer : Form
  {
  }
}
