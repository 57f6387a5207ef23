/*
 * Declares a contract to read into and write out an ICustomizationState, each returning a bool.
 */
using System.Runtime.InteropServices;
using MaxCustomControls;

namespace ExplorerManagement
{
    public interface IExplorerIO
    {
        /// <summary>
        /// U1 marshals the bool as one byte, not the default four-byte Win32 BOOL.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool ReadCustomizationState(ICustomizationState explorerState);
        [return: MarshalAs(UnmanagedType.U1)]
        bool WriteCustomizationState(ICustomizationState aStateToPersist);
    }
}
