/*
 * Closes the generic BaseSollavexReactivePage over TeamPageVm as a concrete page class.
 */
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using _talraNo.Data.Util.ReactiveUI;

namespace _talraNo.Data.Extensions.UI;

public class ReactiveTeamPage : BaseSollavexReactivePage<TeamPageVm>
{
}
