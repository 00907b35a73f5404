/*
 * Drives the contacts page: the list source supplies contacts as a change set, which become list
 * items bound on the main thread. Each change of the search text sets a new list context for the
 * source. Loading and searching start only on activation, when the item stream is subscribed, and
 * the list source is disposed together with that activation's subscriptions.
 */
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using _talraNo.Controls;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using DynamicData;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Contacts.UI;

/// <summary>
/// The contacts page: the active profile's phone book in pages of the list source, searched by the
/// typed text (name or number; CRM too, as the contacts-page context asks).
/// </summary>
public class ContactsPageVm : BaseReactiveActivatableVm
{
    private readonly ReadOnlyObservableCollection<ContactListItem> _items;

    public ContactsPageVm(ContactListSource contactListSource, ContactListItemFactory contactListItemFactory,
        ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory, IAsserts asserts)
        : base(schedulerProvider, loggerFactory.Get<ContactsPageVm>(), asserts)
    {
        this.InitInstanceCounter(this);

        // Requests the next page from the list source; new contacts arrive through ContactsStream,
        // not as the command's result.
        LoadMore = ReactiveCommand.Create(contactListSource.NextPage);

        // Cold until subscribed on activation. DisposeMany disposes each list item when it is
        // removed from the set, and ObserveOn moves the binding to the main thread, because Items
        // is read by the view.
        var itemsStream = contactListSource.ContactsStream
            .Transform(contact => contactListItemFactory.Create(contact))
            .DisposeMany()
            .ObserveOn(schedulerProvider.Main)
            .Bind(out _items, 30);

        this.WhenActivated(subscriptions =>
        {
            // Fires at once with the current text, which sets the first context; a null text is
            // sent as an empty search.
            this.WhenAnyValue(vm => vm.SearchText)
                .Subscribe(search => contactListSource.SetContext(ContactListContext.ContactPageContext() with { Search = search ?? string.Empty }))
                .DisposeWith(subscriptions);
            // Errors are logged; once the stream has failed, Items stops changing.
            itemsStream.Subscribe(_ => { }, e => Logger.Error(e, "Failed to load contacts")).DisposeWith(subscriptions);
            contactListSource.DisposeWith(subscriptions);
        });
    }

    [Reactive]
    public string SearchText { get; set; } = string.Empty;

    public ReadOnlyObservableCollection<ContactListItem> Items => _items;

    public ICommand LoadMore { get; }
}
