using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Controls;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Contacts.UI;

/// <summary>
/// The add/edit contact form. Add saves the contact to each ticked phone book and shows the failed
/// ones in the error dialog; Update saves an existing contact; Delete asks first. Each goes back on
/// success. The profile is the one the edited contact names, else the active one.
/// </summary>
public class AddContactPageVm : BaseReactiveActivatableVm
{
    private readonly IContactService _contactService;
    private readonly Interaction<Unit, InteractionResult> _itemDeletionInteraction = new();
    private readonly Interaction<IReadOnlyList<ContactCreationResult>, Unit> _errorDisplayingInteraction = new();

    public AddContactPageVm(IContactService contactService, IProfileRegistry profileRegistry, INavigationService navigationService,
        ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory, IAsserts asserts)
        : base(schedulerProvider, loggerFactory.Get<AddContactPageVm>(), asserts)
    {
        this.InitInstanceCounter(this);
        _contactService = contactService;

        var guidStream = this.WhenAnyValue(vm => vm.Guid)
            .Select(guid => string.IsNullOrEmpty(guid) ? profileRegistry.GetActiveProfileGuidStream() : Observable.Return(guid))
            .Switch()
            .Replay(1)
            .RefCount();

        Add = CreateDisposableCommand(() => guidStream.Take(1).SelectMany(guid =>
            {
                Submitted = true;
                return SelectedBooks().Select(book => CreateOrEdit(guid, book.Source, book.Type)).Concat().ToList();
            })
            .SelectMany(results =>
            {
                var failed = results.Where(r => r.Status == ContactCreationStatus.Failure).ToList();
                if (failed.Count == 0)
                {
                    navigationService.GoBack();
                    return Observable.Return(results);
                }
                return _errorDisplayingInteraction.HandleOn(failed, schedulerProvider.Main).Select(_ => results);
            })
            .Select(results => (IReadOnlyList<ContactCreationResult>)results.ToList()));

        Update = CreateDisposableCommand(() => guidStream.Take(1).SelectMany(guid =>
            {
                Submitted = true;
                var type = CompanyPhoneBook ? ContactType.Company : DepartmentPhoneBook ? ContactType.Department : ContactType.Personal;
                return CreateOrEdit(guid, ContactSource.Sollavex, type);
            })
            .SelectMany(result =>
            {
                if (result.Status == ContactCreationStatus.Success)
                {
                    navigationService.GoBack();
                    return Observable.Return(result);
                }
                return _errorDisplayingInteraction.HandleOn([result], schedulerProvider.Main).Select(_ => result);
            }));

        // Nothing is deleted unless the user confirms.
        Delete = CreateDisposableCommand(() => _itemDeletionInteraction.HandleOn(Unit.Default, schedulerProvider.Main)
            .Where(answer => answer.IsConfirmed)
            .SelectMany(_ => guidStream.Take(1))
            .SelectMany(guid => contactService.DeleteContact(guid, Id))
            .Do(_ => navigationService.GoBack())
            .OnErrorComplete(e => Logger.Error(e, "Failed to delete contact {Id}", Id)));

        this.WhenActivated(subscriptions =>
        {
            var permissionsStream = guidStream.SwitchMap(contactService.GetContactCreationPermissionsStream).Replay(1).RefCount();
            permissionsStream.Select(p => p.CompanyPhoneBookVisible).ToPropertyEx(this, vm => vm.IsCompanyVisible).DisposeWith(subscriptions);
            permissionsStream.Select(p => p.CompanyPhonebookCreationEnabled).ToPropertyEx(this, vm => vm.CanSelectCompany).DisposeWith(subscriptions);
            permissionsStream.Select(p => p.DepartmentPhonebookVisible).ToPropertyEx(this, vm => vm.IsDepartmentVisible).DisposeWith(subscriptions);
            permissionsStream.Select(p => p.CrmCreationVisible).ToPropertyEx(this, vm => vm.IsCrmVisible).DisposeWith(subscriptions);
            permissionsStream.Select(p => p.CrmCreationEnabled).ToPropertyEx(this, vm => vm.CanSelectCrm).DisposeWith(subscriptions);
            permissionsStream.Select(p => p.Microsoft365Visible).ToPropertyEx(this, vm => vm.IsM365Visible).DisposeWith(subscriptions);
            permissionsStream.Select(p => p.Microsoft365CreationEnabled).ToPropertyEx(this, vm => vm.CanSelectM365).DisposeWith(subscriptions);

            // With title and department support the server keeps them where Home2 and HomeFax stand.
            var titleSupportStream = guidStream.SwitchMap(contactService.SupportTitleAndDepartmentStream).Replay(1).RefCount();
            titleSupportStream.Select(support => support == true).ToPropertyEx(this, vm => vm.ShowDepartmentAndTitle).DisposeWith(subscriptions);
            titleSupportStream.Select(support => support != true).ToPropertyEx(this, vm => vm.ShowHome2AndHomeFax).DisposeWith(subscriptions);

            this.WhenAnyValue(vm => vm.PersonalPhoneBook, vm => vm.CompanyPhoneBook, vm => vm.DepartmentPhoneBook, vm => vm.CrmPhoneBook, vm => vm.M365PhoneBook,
                    (p, c, d, crm, m365) => p || c || d || crm || m365)
                .ToPropertyEx(this, vm => vm.IsAnySourceEnabled)
                .DisposeWith(subscriptions);
        });
    }

    private IEnumerable<(ContactSource Source, ContactType Type)> SelectedBooks()
    {
        if (PersonalPhoneBook) yield return (ContactSource.Sollavex, ContactType.Personal);
        if (CompanyPhoneBook) yield return (ContactSource.Sollavex, ContactType.Company);
        if (DepartmentPhoneBook) yield return (ContactSource.Sollavex, ContactType.Department);
        if (CrmPhoneBook) yield return (ContactSource.Crm, ContactType.External);
        if (M365PhoneBook) yield return (ContactSource.Office365, ContactType.External);
    }

    private IObservable<ContactCreationResult> CreateOrEdit(string guid, ContactSource source, ContactType type)
    {
        var items = new (CommunicationType Type, string Value)[]
            {
                (CommunicationType.Email, Email), (CommunicationType.Mobile, Mobile), (CommunicationType.Mobile2, Mobile2),
                (CommunicationType.Home, Home), (CommunicationType.Home2, Home2), (CommunicationType.Business, Business),
                (CommunicationType.Business2, Business2), (CommunicationType.HomeFax, HomeFax),
                (CommunicationType.BusinessFax, BusinessFax), (CommunicationType.Other, Other),
            }
            .Where(item => !string.IsNullOrWhiteSpace(item.Value))
            .Select(item => new CommunicationItem(item.Type, item.Value.Trim()))
            .ToReadOnlyList();
        var contact = new Contact(guid, Id, UniqueId ?? string.Empty, FirstName ?? string.Empty, LastName ?? string.Empty,
            Company ?? string.Empty, Title ?? string.Empty, Department ?? string.Empty, PictureUrl, null, source, type, null, items, false);
        return _contactService.CreateOrEditContact(new CreateContactParameters(guid, contact, AvatarBuffer));
    }

    public bool Exists => Id > 0;

    [Reactive] public string Guid { get; set; }
    [Reactive] public int Id { get; set; }
    [Reactive] public string UniqueId { get; set; }
    [Reactive] public Uri PictureUrl { get; set; }
    [Reactive] public byte[] AvatarBuffer { get; set; }
    [Reactive] public IDrawableSource AvatarSource { get; set; }
    [Reactive] public string FirstName { get; set; }
    [Reactive] public string LastName { get; set; }
    [Reactive] public string Company { get; set; }
    [Reactive] public string Title { get; set; }
    [Reactive] public string Department { get; set; }
    [Reactive] public string Email { get; set; }
    [Reactive] public string Mobile { get; set; }
    [Reactive] public string Mobile2 { get; set; }
    [Reactive] public string Home { get; set; }
    [Reactive] public string Home2 { get; set; }
    [Reactive] public string Business { get; set; }
    [Reactive] public string Business2 { get; set; }
    [Reactive] public string HomeFax { get; set; }
    [Reactive] public string BusinessFax { get; set; }
    [Reactive] public string Other { get; set; }
    [Reactive] public bool Compact { get; set; }
    [Reactive] public string AddFromCallId { get; set; }
    [Reactive] public bool Submitted { get; set; }
    [Reactive] public bool PersonalPhoneBook { get; set; } = true;
    [Reactive] public bool CompanyPhoneBook { get; set; }
    [Reactive] public bool DepartmentPhoneBook { get; set; }
    [Reactive] public bool CrmPhoneBook { get; set; }
    [Reactive] public bool M365PhoneBook { get; set; }

    [ObservableAsProperty] public bool IsCompanyVisible { get; }
    [ObservableAsProperty] public bool CanSelectCompany { get; }
    [ObservableAsProperty] public bool IsDepartmentVisible { get; }
    [ObservableAsProperty] public bool IsCrmVisible { get; }
    [ObservableAsProperty] public bool CanSelectCrm { get; }
    [ObservableAsProperty] public bool IsM365Visible { get; }
    [ObservableAsProperty] public bool CanSelectM365 { get; }
    [ObservableAsProperty] public bool IsAnySourceEnabled { get; }
    [ObservableAsProperty] public bool ShowDepartmentAndTitle { get; }
    [ObservableAsProperty] public bool ShowHome2AndHomeFax { get; }

    public ReactiveCommand<Unit, IReadOnlyList<ContactCreationResult>> Add { get; }
    public ReactiveCommand<Unit, ContactCreationResult> Update { get; }
    public ReactiveCommand<Unit, Unit> Delete { get; }

    public IInteraction<Unit, InteractionResult> ItemDeletionInteraction => _itemDeletionInteraction;
    public IInteraction<IReadOnlyList<ContactCreationResult>, Unit> ErrorDisplayingInteraction => _errorDisplayingInteraction;
}
