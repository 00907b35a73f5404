/*
 * Declares shrinking an image into a new path under a long size limit, returning a bool.
 */
namespace _talraNo.Platform;

public interface IImageResizer
{
    bool MinifyImage(string imagePath, string minifiedImagePath, long maxSize);
}
