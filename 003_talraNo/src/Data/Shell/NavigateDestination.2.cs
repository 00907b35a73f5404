/*
 * Lists top-level navigation targets; Login is first and so the default value.
 */
namespace _talraNo.Data.Shell;

public enum NavigateDestination
{
    Login,
    Profiles,
    Dialer
}
