/*
 * GetPath maps the folder type to a shell known-folder GUID and asks SHGetKnownFolderPath for the
 * current path. A failing HRESULT is turned into an exception. All of this runs inside
 * OperationResult.ExecuteSafely, including the throw for an unmapped folder type.
 */
using System.Runtime.InteropServices;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Platform.Enums;

namespace _talraNo.Platform.Windows;

/// <summary>
/// Resolves the user's known folders through the shell (SHGetKnownFolderPath).
/// </summary>
public class WindowsSpecialFolderService : ISpecialFolderService
{
    [DllImport("shell32", CharSet = CharSet.Unicode, ExactSpelling = true)]
    private static extern int SHGetKnownFolderPath([MarshalAs(UnmanagedType.LPStruct)] Guid rfid, uint dwFlags,
        IntPtr hToken, out string pszPath);

    public OperationResult<string> GetPath(SpecialFolderType specialFolderType)
    {
        return OperationResult<string>.ExecuteSafely(() =>
        {
            // Flags 0 and a zero token request the folder of the current user with default
            // behaviour.
            var hr = SHGetKnownFolderPath(GetFolderId(specialFolderType), 0, IntPtr.Zero, out var path);
            // Throws only for a failure HRESULT; success codes pass and the path is returned.
            Marshal.ThrowExceptionForHR(hr);
            return path;
        });
    }

    private static Guid GetFolderId(SpecialFolderType type) => type switch
    {
        SpecialFolderType.Contacts => new Guid("56784854-C6CB-462B-8169-88E350ACB882"),
        SpecialFolderType.Downloads => new Guid("374DE290-123F-4565-9164-39C4925E467B"),
        SpecialFolderType.Favorites => new Guid("1777F761-68AD-4D8A-87BD-30B759FA33DD"),
        SpecialFolderType.Links => new Guid("BFB9D5E0-C6A9-404C-B2B2-AE6DB6AF4968"),
        SpecialFolderType.SavedGames => new Guid("4C5C32FF-BB9D-43B0-B5B4-2D72E54EAAA4"),
        SpecialFolderType.SavedSearches => new Guid("7D1D3A04-DEBB-4115-95CF-2F29DA2920DA"),
        _ => throw new ArgumentOutOfRangeException(nameof(type), type, "Unknown special folder")
    };
}
