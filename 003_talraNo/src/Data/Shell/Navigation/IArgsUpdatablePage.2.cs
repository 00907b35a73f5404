namespace _talraNo.Data.Shell.Navigation
{
    /// <summary>
    /// Lets an open page take new navigation arguments without being recreated.
    /// </summary>
    internal interface IArgsUpdatablePage
    {
        void OnArgsUpdate(object? args);
    }
}
