/*
 * Declares a ReactiveUI page type bound to the DebugPageVm view model.
 */
using ReactiveUI;

namespace _talraNo.Util.DebugTools.UI;

public class ReactiveDebugPage : ReactivePage<DebugPageVm>;
