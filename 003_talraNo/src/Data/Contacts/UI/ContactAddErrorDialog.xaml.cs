/*
 * Shows a dialog listing the result of each contact creation attempt. The constructor binds the
 * view model as data context, builds the XAML and hands the result list to the view model.
 * Pressing the primary button replaces the default DialogResult with Ok. Static helpers turn a
 * status or contact into an icon, localized text or a visibility.
 */
using System.Collections.Generic;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Reactive.Disposables;
using _talraNo.Data.Contacts.UI;
using _talraNo.Data.Shell.Dialogs;
using FontAwesome6;
using Microsoft.UI.Xaml.Controls.Primitives;
using _talraNo.Data.Util;

namespace _talraNo.Data.Contacts.UI
{
	public sealed partial class ContactAddErrorDialog : ReactiveContactAddErrorDialog
	{
		private static readonly ILocalizationService _localizationService = App.GetService<ILocalizationService>();
		public SimpleDialogResult DialogResult { get; set; } = SimpleDialogResult.Default();

		public ContactAddErrorDialog(IReadOnlyList<ContactCreationResult> error)
		{
			DataContext = ViewModel;

			WhenActivated(_ =>
			{
			});
			InitializeComponent();
			this.InitInstanceCounter(this);
			// Errors are handed over only after InitializeComponent, once the view model is
			// already the data context.
			ViewModel.SetErrors(error);
		}

		private void ReactiveContactAddErrorDialog_PrimaryButtonClick(ContentDialog sender,
			ContentDialogButtonClickEventArgs args)
		{
			// This is the only place DialogResult changes, so any other way of closing leaves it
			// at Default.
			DialogResult = new SimpleDialogResult(Shell.Dialogs.DialogResult.Ok);
		}

		public static EFontAwesomeIcon StatusIcon(ContactCreationStatus creationStatus)
		{
			return creationStatus switch
			{
				ContactCreationStatus.Success => EFontAwesomeIcon.Solid_Check,
				ContactCreationStatus.Failure => EFontAwesomeIcon.Solid_Xmark,
				ContactCreationStatus.Retrying => EFontAwesomeIcon.Solid_RotateRight,
				_ => EFontAwesomeIcon.None
			};
		}

		/// <summary>
		/// Type is checked before source, so a Personal contact from CRM gets the Personal label.
		/// The Office365 label is a fixed literal, and anything unmatched gives an empty string.
		/// </summary>
		public static string RequestTypeTranslation(Contact contact)
		{
			if (contact.Type == ContactType.Personal)
			{
				return _localizationService.GetString("t_PbtypePersonal/Text");
			}

			if (contact.Type == ContactType.Company)
			{
				return _localizationService.GetString("t_Company/Text");
			}

			if (contact.ContactSource == ContactSource.Crm)
			{
				return _localizationService.GetString("t_CRM/Text");
			}

			if (contact.ContactSource == ContactSource.Office365)
			{
				return "365";
			}

			return string.Empty;
		}

		public static Visibility CanRepeatVisibility(ContactCreationStatus creationStatus)
		{
			// Visible only for Failure; Success, Retrying and any other status collapse the
			// element.
			return creationStatus == ContactCreationStatus.Failure ? Visibility.Visible : Visibility.Collapsed;
		}

		public static string StatusTranslation(ContactCreationStatus creationStatus)
		{
			// Statuses not listed give an empty string, just as StatusIcon gives None for them.
			return creationStatus switch
			{
				ContactCreationStatus.Failure => _localizationService.GetString("t_ContactCreationErrorMessage/Text"),
				ContactCreationStatus.Success => _localizationService.GetString("t_AddedSuccessfully/Text"),
				ContactCreationStatus.Retrying => _localizationService.GetString("t_Retrying/Text"),
				_ => string.Empty
			};
		}
	}
}
