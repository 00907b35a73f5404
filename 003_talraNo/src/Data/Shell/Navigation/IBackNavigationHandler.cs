/*
 * Lets a handler answer a back request with a bool.
 */
namespace _talraNo.Data.Shell.Navigation;

public interface IBackNavigationHandler
{
    bool OnRequestedBack();
}
