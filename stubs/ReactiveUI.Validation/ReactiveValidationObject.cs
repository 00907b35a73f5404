// Stand-in for ReactiveUI.Validation (not served): a ReactiveObject with a ValidationContext, whose rules'
// failures show as INotifyDataErrorInfo errors of the properties they check.
using System.Collections;
using System.ComponentModel;
using System.Reactive.Concurrency;
using ReactiveUI.Validation.Abstractions;
using ReactiveUI.Validation.Collections;
using ReactiveUI.Validation.Components;
using ReactiveUI.Validation.Contexts;

namespace ReactiveUI.Validation.Abstractions
{
    public interface IValidatableViewModel
    {
        ValidationContext ValidationContext { get; }
    }
}

namespace ReactiveUI.Validation.Helpers
{
    public abstract class ReactiveValidationObject : ReactiveObject, IValidatableViewModel, INotifyDataErrorInfo, IDisposable
    {
        private readonly IDisposable _subscription;

        protected ReactiveValidationObject(IScheduler scheduler = null)
        {
            ValidationContext = new ValidationContext(scheduler);
            _subscription = ValidationContext.ValidationStatusChange.Subscribe(_ =>
            {
                this.RaisePropertyChanged(nameof(HasErrors));
                foreach (var name in ValidationContext.Validations.Select(v => v.PropertyName).Where(n => n != null).Distinct())
                {
                    ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(name));
                }
            });
        }

        public ValidationContext ValidationContext { get; }

        public bool HasErrors => !ValidationContext.IsValid;

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public virtual IEnumerable GetErrors(string propertyName) =>
            ValidationContext.Validations
                .Where(v => !v.IsValid && (string.IsNullOrEmpty(propertyName) || v.PropertyName == propertyName))
                .SelectMany(v => v.Text)
                .ToList();

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _subscription.Dispose();
                ValidationContext.Dispose();
            }
        }
    }

    /// <summary>One rule as added to a view model; disposing it removes the rule.</summary>
    public class ValidationHelper : ReactiveObject, IDisposable
    {
        private readonly IValidationComponent _validation;
        private readonly IDisposable _cleanup;
        private readonly IDisposable _subscription;

        public ValidationHelper(IValidationComponent validation, IDisposable cleanup = null)
        {
            _validation = validation;
            _cleanup = cleanup;
            _subscription = validation.ValidationStatusChange.Subscribe(_ =>
            {
                this.RaisePropertyChanged(nameof(IsValid));
                this.RaisePropertyChanged(nameof(Message));
            });
        }

        public bool IsValid => _validation.IsValid;

        public IValidationText Message => _validation.Text;

        public IObservable<States.IValidationState> ValidationChanged => _validation.ValidationStatusChange;

        public void Dispose()
        {
            _subscription.Dispose();
            _cleanup?.Dispose();
        }
    }
}
