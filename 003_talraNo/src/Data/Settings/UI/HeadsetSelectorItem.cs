using _talraNo.Controls.Selectors;

namespace _talraNo.Data.Settings.UI;

public sealed class HeadsetSelectorItem : DynamicSelectorItem {
    public string Id { get; }

    /// <summary>
    /// The base constructor runs before these checks, so a null name reaches the base first.
    /// </summary>
    public HeadsetSelectorItem(string id, string name, bool isSelected) : base(name, isSelected)
    {
        ArgumentNullException.ThrowIfNull(id);
        ArgumentNullException.ThrowIfNull(name);
        Id = id;
    }
}
