namespace _talraNo.Data.Shell.Navigation
{
    /// <summary>
    /// Returning false blocks back navigation.
    /// </summary>
    public interface IBackNavigationHandler
    {
        /// <summary>
        /// Extend back navigation handling logic
        /// </summary>
        /// <returns> Returns true if Back navigation can be performed.</returns>
        bool OnRequestedBack();
    }
}
