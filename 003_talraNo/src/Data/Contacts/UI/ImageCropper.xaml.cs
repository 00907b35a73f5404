/*
 * Carries a cropped picture as a drawable source with its bytes.
 */
using _talraNo.Controls;

namespace _talraNo.Data.Contacts.UI;

public record CroppedPictureResult(IDrawableSource DrawableSource, byte[] BitmapBuffer);
