using System.IO;

namespace Fenlario.NET.Sdk.ToolsAndHelpers;

/// <summary>
/// The file operations the SDK needs, so they can be pointed elsewhere.
/// </summary>
internal interface IFileSystem
{
    string GetPathRelativeToAssembly(string path);

    void AppendAllText(string path, string text);
}

internal class FileSystem : IFileSystem
{
    /// <summary>
    /// A rooted path is kept; a relative one is resolved next to the SDK's assembly.
    /// </summary>
    public string GetPathRelativeToAssembly(string path)
        => Path.Combine(Path.GetDirectoryName(typeof(FileSystem).Assembly.Location) ?? "", path);

    public void AppendAllText(string path, string text) => File.AppendAllText(path, text);
}
