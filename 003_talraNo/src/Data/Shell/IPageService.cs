/*
 * Maps a string page key to its page Type.
 */
namespace _talraNo.Data.Shell;

public interface IPageService
{
    Type GetPageType(string key);
}
