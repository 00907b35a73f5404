/*
 * Choice of status colors: Modern, the zero default, or Classic.
 */
namespace _talraNo.UI
{
    public enum StatusColorScheme
    {
        Modern,
        Classic,
    }
}
