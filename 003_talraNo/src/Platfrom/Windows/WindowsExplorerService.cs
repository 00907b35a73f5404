/*
 * Opens a File Explorer window on a folder with one file selected, using the shell's item ID list
 * functions. Both paths are parsed into ID lists, the file's list is passed to
 * SHOpenFolderAndSelectItems, and both lists are then released with FreeCoTaskMem.
 */
using System;
using _talraNo.Data.Util.Wrappers;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Windows.Win32;
using Windows.Win32.UI.Shell;
using Windows.Win32.UI.WindowsAndMessaging;
using WinRT.Interop;
using Path = System.IO.Path;

namespace _talraNo.Platfrom.Windows;

public sealed class WindowsExplorerService : IExplorerService {
    [System.Runtime.InteropServices.DllImport("shell32", EntryPoint = "SHOpenFolderAndSelectItems", SetLastError = true)]
    private static extern int SHOpenFolderAndSelectItems(
        IntPtr pidlFolder,
        uint cidl,
        [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] nint[] apidl,
        uint dwFlags);

    [System.Runtime.InteropServices.DllImport("shell32", EntryPoint = "SHParseDisplayName", SetLastError = true)]
    private static extern void SHParseDisplayName(
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string name,
        IntPtr bindingContext,
        [System.Runtime.InteropServices.Out] out IntPtr pidl,
        uint sfgaoIn,
        [System.Runtime.InteropServices.Out] out uint psfgaoOut);


    public OperationResult OpenFolderAndSelectFile(string folderPath, string fileName) {
        if (folderPath == null) throw new ArgumentNullException(nameof(folderPath));
        if (fileName == null) throw new ArgumentNullException(nameof(fileName));
        return OperationResult.ExecuteSafely(() => {
            SHParseDisplayName(folderPath, IntPtr.Zero, out var nativeFolder, 0, out _);

            // A folder path the shell cannot parse ends the call without opening anything.
            if (nativeFolder == IntPtr.Zero) {
                return;
            }

            SHParseDisplayName(Path.Combine(folderPath, fileName), IntPtr.Zero, out var nativeFile, 0, out _);

            nint[] fileArray;
            if (nativeFile == IntPtr.Zero) {
                // Open the folder without the file selected if we can't find the file
                fileArray = Array.Empty<nint>();
            }
            else {
                fileArray = new[] { nativeFile };
            }

            // The count passed must match the array length, so zero goes with the empty array;
            // with flags 0 the item is only selected, not opened for renaming.
            SHOpenFolderAndSelectItems(nativeFolder, (uint)fileArray.Length, fileArray, 0);

            System.Runtime.InteropServices.Marshal.FreeCoTaskMem(nativeFolder);
            // The file's list exists only when its parse succeeded, so it is freed only then; the
            // folder's list is always non-zero by this point.
            if (nativeFile != IntPtr.Zero) {
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(nativeFile);
            }

        });
    }
}
