/*
 * Declares a disposable HTTP response with multi-valued headers and a content stream.
 */
using System;
using System.Collections.Generic;

namespace _talraNo.Data.Network.Http;

public interface IResponse : IDisposable
{
    Dictionary<string, IEnumerable<string>> Headers { get; }
    Stream GetContent();
}
