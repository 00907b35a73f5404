namespace _talraNo.Data.Util
{
    /// <summary>
    /// Lets a page reload its content when asked.
    /// </summary>
    public interface IRefreshablePage
    {
        void Refresh();
    }
}
