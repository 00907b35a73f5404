/*
 * Top-level destinations; Login is 0, the default.
 */
namespace _talraNo.Data.Shell;

public enum NavigateDestination
{
    Login = 0,
    Profiles,
    Dialer
}
