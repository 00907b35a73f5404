using Windows.Graphics;

namespace _talraNo;

/// <summary>
/// Represents the position of a window on the screen.
/// </summary>
internal record struct WindowPosition(PointInt32 TopLeftCorner);
