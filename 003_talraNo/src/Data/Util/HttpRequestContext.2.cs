namespace _talraNo.Data.Util;

/// <summary>
/// enum which is passed from a <see cref="Network/Http/Request"/> instance to allow for content type differentiation
/// of parameters.
/// For instance, in the case of the Recordings-list API (/api/GetRecordingsListPage),
/// the web portal categorizes strings as numbers, which in the desktop app
/// only happens for the extension numbers representing AUSER/EUSER recordings
/// <see cref="_talraNo.Data.Network.Http.Parts.RequestParam"/>
/// </summary>
public enum HttpRequestContext
{
    /// <summary>the default fallback, is the equivalent in the fw4 app of a <code>none</code> Content-Type</summary>
    General,
    /// <summary>
    /// Selects the recordings-specific parameter handling described above. General remains the zero
    /// default.
    /// </summary>
    Recordings,
}
