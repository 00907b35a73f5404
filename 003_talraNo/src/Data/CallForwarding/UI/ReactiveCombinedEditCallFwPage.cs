using System.Diagnostics.CodeAnalysis;

namespace _talraNo.Data.CallForwarding.UI;

/// <summary>
/// Page view bound to CombinedEditCallFwPageVm; it adds no behaviour of its own.
/// </summary>
[SuppressMessage("ReSharper", "RedundantNameQualifier")]
public class ReactiveCombinedEditCallFwPage : Util.ReactiveUI.BaseSollavexReactivePage<CombinedEditCallFwPageVm>;
