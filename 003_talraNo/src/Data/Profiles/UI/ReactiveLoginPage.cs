/*
 * ReactiveUI page type bound to LoginPageVm, with no members of its own.
 */
using ReactiveUI;

namespace _talraNo.Data.Profiles.UI;

public class ReactiveLoginPage : ReactivePage<LoginPageVm>
{
}
