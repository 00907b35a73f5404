/*
 * Opens an Explorer window on a folder with one file selected. It turns both paths into shell item
 * id lists and passes them to SHOpenFolderAndSelectItems.
 */
using System.Runtime.InteropServices;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;

namespace _talraNo.Platform.Windows;

public sealed class WindowsExplorerService : IExplorerService
{
    [DllImport("shell32", SetLastError = true)]
    private static extern int SHOpenFolderAndSelectItems(nint pidlFolder, uint cidl,
        [In] [MarshalAs(UnmanagedType.LPArray)]
        nint[] apidl, uint dwFlags);

    [DllImport("shell32", SetLastError = true)]
    private static extern void SHParseDisplayName([MarshalAs(UnmanagedType.LPWStr)] string name,
        nint bindingContext, out nint pidl, uint sfgaoIn, out uint psfgaoOut);

    public OperationResult OpenFolderAndSelectFile(string folderPath, string fileName)
    {
        // Null arguments throw here, outside the ExecuteSafely call.
        ArgumentNullException.ThrowIfNull(folderPath);
        ArgumentNullException.ThrowIfNull(fileName);
        return OperationResult.ExecuteSafely(() =>
        {
            SHParseDisplayName(folderPath, nint.Zero, out var folder, uint.MinValue, out _);

            // If the folder cannot be parsed, the lambda returns without opening anything.
            if (folder == nint.Zero)
            {
                return;
            }
            
            var path = Path.Combine(folderPath, fileName);
            SHParseDisplayName(path, nint.Zero, out var file, uint.MinValue, out _);
            // A file that cannot be parsed still opens the folder, but with a count of zero and
            // nothing selected.
            var filesToSelect = file == nint.Zero ? Array.Empty<nint>() : new[] { file };
            SHOpenFolderAndSelectItems(folder, (uint)filesToSelect.Length, filesToSelect,
                0);
            // Both id lists are allocated by the shell and freed here after use, the file one only
            // when it was obtained.
            Marshal.FreeCoTaskMem(folder);
            if (file != nint.Zero)
            {
                Marshal.FreeCoTaskMem(file);
            }
        });
    }
}
