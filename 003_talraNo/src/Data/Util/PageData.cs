/*
 * One page of items, together with an Overwrite flag set by its producer.
 */
using System.Collections.Generic;

namespace _talraNo.Data.Util;

public sealed record PageData<T>(bool Overwrite, IReadOnlyList<T> Items);
