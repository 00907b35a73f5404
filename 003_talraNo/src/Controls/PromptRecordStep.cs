namespace _talraNo.Controls
{
    /// <summary>
    /// Steps of recording a prompt, in the order they appear.
    /// </summary>
    public enum PromptRecordStep
    {
        FileName,
        Record,
        Listen,
        Upload
    }
}
