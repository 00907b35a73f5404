namespace _talraNo.Platform.Windows
{
    /// <summary>
    /// Reports whether the app container exposes dispose.
    /// </summary>
    public interface IWindowsSdkCapability
    {
        bool ApplicationContainerHasDispose { get; }
    }
}
