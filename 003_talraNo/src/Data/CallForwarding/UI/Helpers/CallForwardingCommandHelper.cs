using System;
using System.Windows.Input;
using _talraNo.Data.CallForwarding.Enums;
using _talraNo.Data.Util;

namespace _talraNo.Data.CallForwarding.UI.Helpers
{
    public static class CallForwardingCommandHelper
    {
        /// <summary>
        /// Maps a custom settings type to the view model command that opens its dialog.
        /// </summary>
        public static ICommand GetShowDialogCommand(this CallForwardingStatusSettingsVm viewModel, CallForwardingCustomSettingsType settingsType)
        {
            ArgumentNullException.ThrowIfNull(viewModel);
            // Out-of-range values throw before the switch, so its default arm is reached only by
            // defined members not listed there.
            EnumHelper.ThrowIfOutOfRange(settingsType);

            return settingsType switch
            {
                CallForwardingCustomSettingsType.CustomStatusMessage => viewModel.ShowCustomStatusMessageDialog,
                CallForwardingCustomSettingsType.CustomProfileName => viewModel.ShowCustomProfileNameDialog,
                _ => throw new ArgumentOutOfRangeException(nameof(settingsType))
            };
        }
    }
}
