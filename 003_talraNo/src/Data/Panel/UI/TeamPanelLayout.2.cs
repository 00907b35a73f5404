namespace _talraNo.Data.Panel.UI
{
    /// <summary>
    /// None means no team panel is shown.
    /// </summary>
    public enum TeamPanelLayout
    {
        None,
        Bottom,
        Right,
        Fullscreen
    }
}
