namespace _talraNo.Behaviors
{
    /// <summary>
    /// The way a dynamic menu is attached to its control.
    /// </summary>
    public enum DynamicMenuType
    {
        ContextMenu,
        AttachedMenu
    }
}
