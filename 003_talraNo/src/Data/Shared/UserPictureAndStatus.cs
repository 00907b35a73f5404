using _talraNo.Controls;
using _talraNo.Data.Extensions;

namespace _talraNo.Data.Shared;

/// <summary>
/// Value equality compares both members, using StatusMessage's own Equals.
/// </summary>
public record struct UserPictureAndStatus(UserPictureState UserPicture, IExtensionStatusMessage StatusMessage);
