/*
 * Declares mapping a page key string to its page Type.
 */
using System.Collections.Concurrent;

namespace _talraNo.Data.Shell;

public interface IPageService
{
    Type GetPageType(string key);
}
