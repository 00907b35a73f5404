namespace _talraNo.Data.Util;

public interface IConstantProvider
{
    /// <summary>
    /// A plain name, unlike Version, which also carries the build number.
    /// </summary>
    string AppName { get; }

    /// <summary>
    /// "1.2.3 (build: 123)"
    /// </summary>
    string Version { get; }

    string UserAgent { get; }

    /// <summary>
    /// false = Mondoo, true = fw4
    /// </summary>
    bool MustAcceptLicense { get; }
}
