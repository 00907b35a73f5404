using _talraNo.Controls;

namespace _talraNo.Data.CallHistory.UI;

public class ReactiveCallQualityReportDialog : ReactiveContentDialog<CallQualityReportVm> {
    /// <summary>
    /// Passes null to the base, so this constructor supplies no view model.
    /// </summary>
    public ReactiveCallQualityReportDialog() : base(null) {
    }
}
