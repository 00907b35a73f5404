using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.Util;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;

namespace _talraNo.Data.Contacts.UI;

/// <summary>
/// Holds contacts that could not be saved, keyed by their Id and shown sorted by Id.Index; Retry
/// results replace the matching entry.
/// </summary>
public class ContactAddErrorDialogVm : ReactiveObject, IActivatableViewModel
{
    public ViewModelActivator Activator { get; } = new();

    private readonly ReactiveCommand<ContactCreationResult, IReadOnlyList<ContactCreationResult>> _retry;
    private readonly ReadOnlyObservableCollection<ContactCreationResult> _items;

    /// <summary>
    /// Keyed by Id, so AddOrUpdate replaces an entry with the same Id instead of adding a second
    /// row.
    /// </summary>
    private readonly SourceCache<ContactCreationResult, ContactCreationResultId> _itemsCache = new((x) => x.Id);

    public ContactAddErrorDialogVm(IContactService contactService, ILoggerFactory loggerFactory)
    {
        var log = loggerFactory.Get<ContactAddErrorDialogVm>();
        
        _retry = ReactiveCommand.CreateFromObservable<ContactCreationResult, IReadOnlyList<ContactCreationResult>>((ContactCreationResult creationResult) =>
        {
            // The Retrying copy is emitted first, so the row changes state before the service
            // answers.
            var loadingResult = creationResult with { Status = ContactCreationStatus.Retrying };
            return contactService.CreateOrEditContact(creationResult.Parameters)
                .Do(result =>
                {
                    if (result.Status == ContactCreationStatus.Failure && result.Exception is not null)
                    {
                        log.Error(result.Exception, "Retry create contact {Contact} faild", creationResult.Parameters.Contact);
                    }
                })
                .Select(response => new[] { response })
                .Select(arr => new ReadOnlyCollection<ContactCreationResult>(arr))
                .StartWith([new ReadOnlyCollection<ContactCreationResult>([loadingResult])])
                .OnErrorComplete(e => log.Error(e, "Failed to retry"));
        });

        var itemsStream = _itemsCache
            .Connect()
            .SortAndBind(out _items, OrderedComparer<ContactCreationResult>.OrderBy(selector => selector.Id.Index), new SortAndBindOptions { ResetOnFirstTimeLoad = true });
        
        this.WhenActivated(d =>
        {
            // Replays only the latest list set through SetErrors, including one set before
            // activation, on every activation.
            errorsStream
                .Subscribe(_itemsCache.AddOrUpdate)
                .DisposeWith(d);
            // Retry results (Retrying, then the new outcome) replace the row they retried.
            _retry
                .Subscribe(_itemsCache.AddOrUpdate)
                .DisposeWith(d);

            // Subscribing starts the sorted binding into Items; until then Items stays empty. Each
            // binding starts with a reset, so rows of an earlier activation are not added twice.
            itemsStream
                .Subscribe(
                    _ => { }, 
                    onError: e =>
                    {
                        log.Error(e, "Failed to update the list");
                    }
                )
                .DisposeWith(d);
            
        });
    }

    public void SetErrors(IReadOnlyList<ContactCreationResult> creationResults)
    {
        errorsStream.OnNext(creationResults);
    }

    public ReadOnlyObservableCollection<ContactCreationResult> Items => _items;

    private readonly ReplaySubject<IReadOnlyList<ContactCreationResult>> errorsStream = new(1);

    public ReactiveCommand<ContactCreationResult, IReadOnlyList<ContactCreationResult>> Retry => _retry;
}
