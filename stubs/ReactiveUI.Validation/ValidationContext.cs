// Stand-in for ReactiveUI.Validation (not served): the rules of one view model and whether all of them pass.
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ReactiveUI.Validation.Collections;
using ReactiveUI.Validation.Components;
using ReactiveUI.Validation.States;

namespace ReactiveUI.Validation.Components
{
    public interface IValidationComponent
    {
        /// <summary>The property the rule checks, or null for a rule of the whole view model.</summary>
        string PropertyName { get; }

        IValidationText Text { get; }

        bool IsValid { get; }

        IObservable<IValidationState> ValidationStatusChange { get; }
    }

    /// <summary>A rule whose state is the last one its stream reported; invalid until the first one.</summary>
    public sealed class ObservableValidation : IValidationComponent, IDisposable
    {
        private readonly ReplaySubject<IValidationState> _states = new(1);
        private readonly IDisposable _subscription;

        public ObservableValidation(string propertyName, IObservable<IValidationState> states)
        {
            PropertyName = propertyName;
            _subscription = states.Subscribe(state =>
            {
                IsValid = state.IsValid;
                Text = state.Text;
                _states.OnNext(state);
            });
        }

        public string PropertyName { get; }

        public IValidationText Text { get; private set; } = ValidationText.None;

        public bool IsValid { get; private set; }

        public IObservable<IValidationState> ValidationStatusChange => _states.AsObservable();

        public void Dispose() => _subscription.Dispose();
    }
}

namespace ReactiveUI.Validation.Contexts
{
    public class ValidationContext : ReactiveObject, IDisposable
    {
        private readonly object _gate = new();
        private readonly Dictionary<IValidationComponent, IDisposable> _components = new();
        private readonly BehaviorSubject<bool> _valid = new(true);
        private readonly Subject<IValidationState> _statusChange = new();

        /// <summary>
        /// The scheduler argument is ignored in this stub, so state changes are raised on whatever
        /// thread the rule's stream reports them; the library's ValidationContext uses the given
        /// scheduler to deliver its validation updates.
        /// </summary>
        public ValidationContext(System.Reactive.Concurrency.IScheduler scheduler = null)
        {
        }

        public IObservable<bool> Valid => _valid.DistinctUntilChanged();

        public bool IsValid => _valid.Value;

        public IValidationText Text { get; private set; } = ValidationText.None;

        public IObservable<IValidationState> ValidationStatusChange => _statusChange.AsObservable();

        public IReadOnlyList<IValidationComponent> Validations
        {
            get
            {
                lock (_gate)
                {
                    return _components.Keys.ToList();
                }
            }
        }

        public void Add(IValidationComponent validation)
        {
            lock (_gate)
            {
                _components[validation] = null;
            }
            var subscription = validation.ValidationStatusChange.Subscribe(_ => Refresh());
            lock (_gate)
            {
                if (_components.ContainsKey(validation))
                {
                    _components[validation] = subscription;
                    subscription = null;
                }
            }
            subscription?.Dispose();
            Refresh();
        }

        public bool Remove(IValidationComponent validation)
        {
            IDisposable subscription;
            lock (_gate)
            {
                if (!_components.Remove(validation, out subscription))
                {
                    return false;
                }
            }
            subscription?.Dispose();
            Refresh();
            return true;
        }

        private void Refresh()
        {
            var validations = Validations;
            var isValid = validations.All(v => v.IsValid);
            Text = ValidationText.Create(validations.Where(v => !v.IsValid).SelectMany(v => v.Text));
            var changed = isValid != _valid.Value;
            _valid.OnNext(isValid);
            this.RaisePropertyChanged(nameof(Text));
            if (changed)
            {
                this.RaisePropertyChanged(nameof(IsValid));
            }
            _statusChange.OnNext(new ValidationState(isValid, Text));
        }

        public void Dispose()
        {
            lock (_gate)
            {
                foreach (var subscription in _components.Values)
                {
                    subscription?.Dispose();
                }
                _components.Clear();
            }
            _valid.OnCompleted();
            _statusChange.OnCompleted();
        }
    }
}
