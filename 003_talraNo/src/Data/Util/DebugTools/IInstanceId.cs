namespace _talraNo.Data.Util.DebugTools;

/// <summary>
/// Usually implemented by view-models to allow them to be given an instance id for debug purposes
/// This is then sent with the logger's output to the console
/// </summary>
internal interface IInstanceId
{
    string Tag { get; }
    /// <summary>
    /// Used together with Tag to tell instances apart in log output.
    /// </summary>
    int InstanceId { get; }
}
