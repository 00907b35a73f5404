/*
 * Pairs a selected BLF view option with its integer id and a display label that defaults to
 * "Initials".
 */
namespace _talraNo.Data.Shell.BLF;

public class BlfViewOption
{
    public int Id => (int)Selected;
    public SelectedBlfViewOption Selected { get; set; }
    public string Translation { get; set; } = "Initials";
}
