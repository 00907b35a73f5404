using System.Windows.Input;
using _talraNo.Data.Util;
using FontAwesome6;

namespace _talraNo.Behaviors.DynamicMenu
{
    /// <summary>
    /// A menu entry; SubItems holds nested entries and is empty for a leaf item.
    /// </summary>
    public sealed record DynamicMenuItem(
        EFontAwesomeIcon Icon,
        string Text,
        ICommand? Command,
        object? CommandParameter,
        ReadOnlyList<DynamicMenuItem> SubItems)
    {
        /// <summary>
        /// Builds a leaf item with an empty SubItems list.
        /// </summary>
        public DynamicMenuItem(EFontAwesomeIcon Icon, string Text, ICommand? Command, object? CommandParameter)
            : this(Icon, Text, Command, CommandParameter, ReadOnlyList<DynamicMenuItem>.Empty)
        {
        }
    }
}
