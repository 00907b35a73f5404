/*
 * Whether a thumbnail bitmap carries alpha; zero means unknown.
 */
namespace _talraNo.Platform.Windows.TaskBar
{
    public enum ThumbnailAlphaType
    {
        Unknown = 0,
        NoAlphaChannel = 1,
        HasAlphaChannel = 2
    }
}
