using System;

namespace _talraNo.Data.Greeting;

public static class GreetingExtensions
{
    /// <summary>
    /// Make sure the file name always ends with '.wav' to avoid ambiguity dealing with a recordings id without the proper extension
    /// </summary>
    public static string AddWavToFileName(this string fileName)
    {
        // The check ignores case, so "Hello.WAV" is kept as is; "hello" becomes "hello.wav".
        if (fileName.EndsWith(".wav", StringComparison.OrdinalIgnoreCase))
        {
            return fileName;
        }

        return $"{fileName}.wav";
    }
}
