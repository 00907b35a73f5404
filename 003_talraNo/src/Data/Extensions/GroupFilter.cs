using _talraNo.Data.Network.MyPhone.State;
using JetBrains.Annotations;

namespace _talraNo.Data.Extensions;

/// <summary>
/// A group filter entry; as a record, two filters with the same id, display name and type compare
/// equal.
/// </summary>
[PublicAPI]
public record GroupFilter(GroupFilterId FilterId, string DisplayName, GroupFilterType Type);
