namespace _BRIVOLIA.Client.Util;

public static class PathHelper
{
    /// <summary>
    /// Each run of invalid characters becomes one underscore and leading ones are dropped: "a//b"
    /// gives "a_b".
    /// </summary>
    public static string NormalizeFileName(string fileName)
    {
        // Null, empty or whitespace-only names come back unchanged.
        if (string.IsNullOrWhiteSpace(fileName))
        {
            return fileName;
        }
        
        // Get the invalid filename chars
        char[] invalidChars = Path.GetInvalidFileNameChars();
        
        // Create a new string where invalid characters are replaced
        return string.Join("_", fileName.Split(invalidChars, StringSplitOptions.RemoveEmptyEntries))
                     .TrimEnd('.', ' ');
    }
}
