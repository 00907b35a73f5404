/*
 * Request contexts: General (0, the default) and Recordings (1).
 */
namespace _talraNo.Data.Util;

public enum HttpRequestContext
{
    General = 0,
    Recordings = 1,
}
