/*
 * Wraps a ContactNumber as a reactive view model and keeps its own copies of the editable fields.
 * It feeds changes to Initials and PictureUrl into the user picture service, then splits that
 * single shared stream into the UserPicture and StatusMessage properties. Update overwrites the
 * editable fields, which drives the picture stream again. All subscriptions and the instance
 * counter are released together by Dispose.
 */
using System.Reactive.Linq;
using _talraNo.Convertors;
using _talraNo.Controls;
using _talraNo.Data.Extensions;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using DynamicData.Binding;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Contacts;

using System.Reactive.Disposables;
using ReactiveUI;

public sealed class ContactNumberItem : ReactiveObject, IDisposable
{
    private readonly ILocalizationService _localizationService;

    /// <summary>
    /// Owns every subscription made in the constructor plus the instance counter, so one Dispose
    /// call tears them all down.
    /// </summary>
    private readonly CompositeDisposable _subscriptions = [];

    private readonly InstanceCounter<ContactNumberItem> _counter = new();

    [ Reactive]
    public string Name { get; set; }

    [ Reactive]
    public string Initials { get; set; }

    [ Reactive]
    public string Number { get; set; } = string.Empty;

    [ Reactive]
    public NumberType? ExtensionType { get; set; }

    [ Reactive]
    public Uri? PictureUrl { get; set; }


    [ ObservableAsProperty]
    public UserPictureState? UserPicture { get; }

    [ ObservableAsProperty]
    public string? StatusMessage { get; }

    public bool IsVMail { get; }

    public string? VmCode { get; }

    public ContactNumberKey Key { get; }

    public CommunicationType CommunicationType { get; }

    public bool IsDisposed { get; private set; }

    public ContactNumberItem(string profileGuid, IUserPictureService userPictureService,
        ILocalizationService localizationService, ContactNumber contactNumber)
    {
        _localizationService = localizationService;
        Key = contactNumber.Key;
        this.Name = contactNumber.Name;
        ExtensionType = contactNumber.ExtensionType;
        Initials = contactNumber.Initials;
        Number = contactNumber.Number;
        PictureUrl = contactNumber.PictureUri;
        IsVMail = contactNumber.IsVMail;
        VmCode = contactNumber.VmCode;
        CommunicationType = contactNumber.CommunicationType;

        _counter.DisposeWith(_subscriptions);

        // Replay(1).RefCount lets UserPicture and StatusMessage share one subscription to the
        // service. A later subscriber still receives the latest picture and status.
        var picture = userPictureService
            .Get(profileGuid,
                contactNumber.ExtensionNumber,
                this
                    .WhenValueChanged(item => item.Initials)
                    .Select(initials => initials ?? string.Empty),
                this
                    .WhenValueChanged(item => item.PictureUrl))
            .Replay(1)
            .RefCount();

        picture
            .Select(pictureAndStatus => pictureAndStatus.UserPicture)
            .ToPropertyEx(this, vm => vm.UserPicture)
            .DisposeWith(_subscriptions);

        // Non-local numbers always get a null status. For local Business numbers, the status text
        // or the other party's name is shown. Every other number type, or an unknown message,
        // shows the translated communication type in parentheses.
        picture.Select(pictureAndStatus =>
            {
                if (!contactNumber.IsLocal)
                {
                    return null;
                }
                switch (pictureAndStatus.StatusMessage)
                {
                    case IExtensionStatusMessage.StatusMessage extensionStatusMessage:
                        return contactNumber.CommunicationType == CommunicationType.Business
                            ? extensionStatusMessage.Status
                            : TranslateCommunicationType(contactNumber.CommunicationType);
                    case IExtensionStatusMessage.OtherPartyStatusMessage otherPartyStatusMessage:
                        return contactNumber.CommunicationType == CommunicationType.Business
                            ? otherPartyStatusMessage.Name
                            : TranslateCommunicationType(contactNumber.CommunicationType);
                    default:
                        return TranslateCommunicationType(contactNumber.CommunicationType);
                }
            })
            .ToPropertyEx(this, vm => vm.StatusMessage)
            .DisposeWith(_subscriptions);
    }

    /// <summary>
    /// Looks up the localized name of the communication type and wraps it in parentheses, producing
    /// "(text)".
    /// </summary>
    private string TranslateCommunicationType(CommunicationType communicationType)
    {
        var id = TranslatorConvertor.GetId(communicationType);
        return $"({_localizationService.GetString(id)})";
    }

    /// <summary>
    /// Voicemail entries dial the code followed by the number. For example, VmCode "*9" and Number
    /// "123" give "*9123". With a null or empty code, the plain number is returned.
    /// </summary>
    public string GetItemNumber()
    {
        if (IsVMail && !string.IsNullOrEmpty(VmCode)) return VmCode + Number;

        return Number;
    }

    public override string ToString()
    {
        return Number + " " + Name;
    }

    /// <summary>
    /// The hash combines Name, Number and PictureUrl, all of which Update can change.
    /// </summary>
    public override int GetHashCode()
    {
        return HashCode.Combine(Name, Number, PictureUrl);
    }

    public void Dispose()
    {
        _subscriptions.Dispose();
    }

    /// <summary>
    /// Only the reactive fields change here. Key, IsVMail, VmCode, CommunicationType and the
    /// constructor's captured IsLocal keep their original values. New Initials or PictureUrl values
    /// reach the picture service through the WhenValueChanged streams.
    /// </summary>
    public void Update(ContactNumber contactNumber)
    {
        this.Name = contactNumber.Name;
        Initials = contactNumber.Initials;
        Number = contactNumber.Number;
        ExtensionType = contactNumber.ExtensionType;
        PictureUrl = contactNumber.PictureUri;
    }
}
