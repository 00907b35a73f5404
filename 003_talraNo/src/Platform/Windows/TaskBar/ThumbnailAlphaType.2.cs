/*
 * Whether a thumbnail bitmap carries an alpha channel, or that it is unknown.
 */
namespace _talraNo.Platform.Windows.TaskBar;

public enum ThumbnailAlphaType
{
    Unknown = 0,
    NoAlphaChannel = 1,
    HasAlphaChannel = 2
}
