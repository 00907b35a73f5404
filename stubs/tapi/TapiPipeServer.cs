// Stand-in for the TAPI service provider (another program, not to be had here): the server end of
// the named pipe the app's TapiPipeClient connects to. One message a line, "key=value,key=value".
// A test sends requests (SRVHELLO, MAKE-CALL, DROP-CALL) and reads the replies and call events back.
using System.IO.Pipes;

namespace TapiStub;

public sealed class TapiPipeServer : IDisposable
{
    private readonly NamedPipeServerStream _pipe;
    private StreamReader _reader;
    private StreamWriter _writer;

    public TapiPipeServer(string pipeName)
    {
        _pipe = new NamedPipeServerStream(pipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
    }

    public async Task WaitForClientAsync(CancellationToken token)
    {
        await _pipe.WaitForConnectionAsync(token);
        _reader = new StreamReader(_pipe);
        _writer = new StreamWriter(_pipe) { AutoFlush = true };
    }

    public Task SendAsync(string message) => _writer.WriteLineAsync(message);

    /// <summary>The next message from the app, as its key/value pairs (null when the app closed the pipe).</summary>
    public async Task<Dictionary<string, string>> ReadAsync(CancellationToken token)
    {
        var line = await _reader.ReadLineAsync(token);
        return line?.Split(',').Select(part => part.Split('=', 2))
            .ToDictionary(kv => kv[0].Trim(), kv => kv.Length > 1 ? kv[1].Trim() : "");
    }

    public void Dispose() => _pipe.Dispose();
}
