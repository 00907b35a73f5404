using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Util.ReactiveUI;
using DynamicData.Binding;
using ReactiveUI;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.Util;

namespace _talraNo.Data.Settings.UI;

/// <summary>
/// Page for the audio options view model. All of its behaviour comes from the base page.
/// </summary>
public class ReactiveAudioOptionsSettingsPage : BaseSollavexReactivePage<AudioOptionsSettingsVm> {
    public ReactiveAudioOptionsSettingsPage() {
    }
}
