/*
 * Pages that can be told to refresh implement this.
 */
namespace _talraNo.Data.Util;

public interface IRefreshablePage
{
    void Refresh();
}
