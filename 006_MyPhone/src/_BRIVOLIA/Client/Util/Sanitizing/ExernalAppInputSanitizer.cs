namespace _BRIVOLIA.Client.Util.Sanitizing;

/// <summary>
/// Holds no state, and its constructor does no work.
/// </summary>
public sealed class ExernalAppInputSanitizer : IExernalAppInputSanitizer
{
    private const int MaxStackBufferSize = 512;
    
    public ExernalAppInputSanitizer()
    {
    }
}
