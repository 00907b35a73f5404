/*
 * StartAsync loops over connection attempts. Each attempt opens the pipe, sets _writer so
 * SendMessageAsync can write, reports connected, and raises OnMessage for every non-empty line.
 * When the server closes the pipe or an error occurs, the writer is cleared and the client reports
 * disconnected. It then waits a second and tries again. SendMessageAsync works only while a
 * connection is open, and the events fire on the thread that runs the read loop.
 */
using System.IO.Pipes;
using Serilog;
using _talraNo.Data.Util;
using _talraNo.Integrations.TAPI;

namespace _talraNo.Telephony.Tapi;

/// <summary>
/// Client end of the named pipe to the TAPI service provider: one message a line
/// ("key=value,key=value"), reconnecting until StartAsync's token is cancelled.
/// </summary>
public class TapiPipeClient
{
    public const string PipeNamePrefix = "talraNoTapi_";

    private readonly ILogger _log;
    private readonly string _pipeName;
    private StreamWriter _writer;

    public event EventHandler<TapiPipeMessage> OnMessage;
    public event EventHandler<TapiConnectionStatusEventArgs> OnConnectionChanged;

    public bool IsConnected { get; private set; }

    public TapiPipeClient(string number, ILoggerFactory loggerFactory)
    {
        _log = loggerFactory.Get<TapiPipeClient>();
        // The pipe name is the prefix plus the number; for example, "200" gives "talraNoTapi_200".
        _pipeName = PipeNamePrefix + number;
    }

    public async Task StartAsync(CancellationToken token)
    {
        while (!token.IsCancellationRequested)
        {
            try
            {
                using var pipe = new NamedPipeClientStream(".", _pipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
                // Waits for the server to appear; cancelling the token throws
                // OperationCanceledException, which is caught silently and ends the outer loop.
                await pipe.ConnectAsync(token);
                using var reader = new StreamReader(pipe);
                _writer = new StreamWriter(pipe) { AutoFlush = true };
                SetConnected(true);
                string line;
                // A null line means the server closed the pipe, which ends this attempt and leads
                // to a reconnect.
                while ((line = await reader.ReadLineAsync(token)) != null)
                {
                    if (line.Length > 0)
                        OnMessage?.Invoke(this, new TapiPipeMessage(line));
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception exception)
            {
                _log.Warning(exception, "TAPI pipe {TapiPipeName} failed", _pipeName);
            }
            finally
            {
                // The writer is cleared before the disconnect is reported, so handlers of
                // OnConnectionChanged already find SendMessageAsync failing.
                _writer = null;
                SetConnected(false);
            }

            if (!token.IsCancellationRequested)
                await Task.Delay(1000, token).ContinueWith(_ => { });
        }
    }

    public async Task SendMessageAsync(TapiPipeMessage message, CancellationToken token)
    {
        // A local copy is taken because the read loop's finally can set _writer to null at any
        // moment.
        var writer = _writer ?? throw new InvalidOperationException("TAPI pipe not connected");
        await writer.WriteLineAsync(message.ToString().AsMemory(), token);
    }

    private void SetConnected(bool isConnected)
    {
        // Only real changes raise the event, so repeated failed connect attempts report
        // disconnected once.
        if (IsConnected == isConnected)
            return;
        IsConnected = isConnected;
        OnConnectionChanged?.Invoke(this, new TapiConnectionStatusEventArgs(isConnected));
    }
}
