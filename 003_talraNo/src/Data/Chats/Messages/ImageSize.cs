/*
 * Value-type record for an image's width and height, compared by value.
 */
namespace _talraNo.Data.Chats.Messages;

public record struct ImageSize(int Width, int Height);
