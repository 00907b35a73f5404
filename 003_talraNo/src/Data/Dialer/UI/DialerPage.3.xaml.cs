/*
 * Closes ReactivePage over DialerPageVm as a base class with no members.
 */
using ReactiveUI;

namespace _talraNo.Data.Dialer.UI;

using Microsoft.UI.Xaml.Controls;

public class DialerPageReactive : ReactivePage<DialerPageVm>
{
}
