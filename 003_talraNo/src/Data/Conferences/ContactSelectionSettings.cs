using _talraNo.Data.Util;

namespace _talraNo.Data.Conferences;

public record ContactSelectionSettings(
    ReadOnlyList<SelectedParticipant> Preselected,
    bool PreselectedEnabled,
    ContactFiltrationMode Mode);
