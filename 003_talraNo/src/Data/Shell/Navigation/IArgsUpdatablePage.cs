/*
 * Internal hook that lets a page receive updated navigation arguments.
 */
namespace _talraNo.Data.Shell.Navigation;

interface IArgsUpdatablePage
{
    void OnArgsUpdate(object args);
}
