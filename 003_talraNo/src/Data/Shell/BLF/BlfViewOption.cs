/*
 * Pairs a selected BLF view option with its label text, which defaults to "Initials".
 */
namespace _talraNo.Data.Shell.BLF
{
    /// <summary>
    /// Represent BLF view options, i.e. how the info will be shown in the ui
    /// </summary>
    public class BlfViewOption
    {
        /// <summary>
        /// Id is the integer value of the Selected enum.
        /// </summary>
        public int Id => (int)Selected;

        public SelectedBlfViewOption Selected { get; set; }

        public string Translation { get; set; } = "Initials";
    }
}
