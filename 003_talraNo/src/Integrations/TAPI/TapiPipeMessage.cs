/*
 * Reads and writes comma-separated key=value messages for the TAPI pipe. The constructor fills a
 * dictionary from text, the indexer reads and overwrites entries, and ToString writes them back.
 * CreateCommand builds a request with a fresh id, a call id and a command keyword.
 */
using System.Text;

namespace _talraNo.Integrations.TAPI
{
    public class TapiPipeMessage
    {
        public enum Command
        {
            RingBack,
            CallInfo,
            Connected,
            Ringing,
            DropCall,
            Disconnect,
        }

        private static int _cmd_id;

        public TapiPipeMessage(string str)
        {
            // Example: "a=1, b" gives a with "1" and b with an empty value. A repeated key makes
            // Dictionary.Add throw.
            foreach (var part in str.Split(','))
            {
                var position = part.IndexOf('=');

                // when limiter = is missing then just add key without value 
                if (position <= 0)
                {
                    _content.Add(part.Trim(), "");
                    continue;
                }

                _content.Add(part.Substring(0, position).Trim(), part.Substring(position + 1, part.Length - position - 1).Trim());
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the dictionary already exists
        /// when parsing adds to it.
        /// </summary>
        private readonly Dictionary<string, string> _content = new Dictionary<string, string>();

        // Indexer
        public string this[string name]
        {
            get
            {
                if (_content.TryGetValue(name, out var value))
                {
                    return value;
                }

                return string.Empty;
            }
            set => _content[name] = value;
        }

        public override string ToString()
        {
            StringBuilder out_res = new StringBuilder();
            foreach (var kvp in _content)
            {
                if (out_res.Length > 0)
                {
                    out_res.Append(',');
                }

                out_res.Append(kvp.Key);
                var val = _content[kvp.Key];
                // Empty values are written as a bare key, matching how the constructor reads them.
                if (!string.IsNullOrEmpty(val))
                {
                    out_res.Append('=');
                    out_res.Append(val);
                }
            }

            return out_res.ToString();
        }

        public static TapiPipeMessage CreateCommand(int tapiCallId, Command cmdType)
        {
            // _cmd_id is static and incremented before use, so all messages share one counter and
            // ids start at 1.
            var msg = new TapiPipeMessage("__reqId=" + ++_cmd_id)
            {
                ["callid"] = tapiCallId.ToString(),
                ["cmd"] = cmdType switch
                {
                    Command.RingBack => "RINGBACK",
                    Command.CallInfo => "CALL-INFO",
                    Command.Connected => "CONNECTED",
                    Command.Ringing => "RINGING",
                    Command.DropCall => "DROP-CALL",
                    Command.Disconnect => "DISCONNECTED",
                    _ => throw new ArgumentException($"Unknown command type {cmdType}")
                }
            };

            return msg;
        }
    }
}
