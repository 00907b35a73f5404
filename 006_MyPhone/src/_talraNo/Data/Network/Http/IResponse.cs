/*
 * Headers map each name to several values, and the response supports both sync and async disposal.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace _talraNo.Data.Network.Http
{
    public interface IResponse : IDisposable, IAsyncDisposable
    {
        Dictionary<string, IEnumerable<string>> Headers { get; }
        Stream GetContent();
    }
}
