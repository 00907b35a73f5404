using _talraNo.Controls;

namespace _talraNo.Data.Greeting;

/// <summary>
/// Name, local path and the status to assign the file to after upload.
/// </summary>
public record UploadGreetingFile(string Name, string Path, GreetingProfileType Type);
