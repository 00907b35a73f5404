/*
 * Panel navigation entry, cached by Id and ordered by Sort.
 */
using _talraNo.Data.Network.MyPhone;
using System;

namespace _talraNo.Data.Panel;

public partial record PanelNavigationItem(
  PanelNavigationDestination Destination,
  string Translation,
  int Id = 0,
  int Sort = 0)
{
  public const int DefaultId = -3;
}
