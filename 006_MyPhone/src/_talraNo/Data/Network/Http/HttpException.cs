/*
 * Exception carrying a failed response's numeric HTTP status and reason phrase alongside its
 * message.
 */
namespace _talraNo.Data.Network.Http;

public class HttpException : Exception
{
    public int Code { get; private set; }
    public string Reason { get; private set; }

    public HttpException(int code, string reason, string message) : base(message)
    {
        Code = code;
        Reason = reason;
    }
}
