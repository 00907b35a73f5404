// Stand-in for ReactiveUI.Validation (not served): the ValidationRule forms 003_talraNo calls and IsValid().
using System.Linq.Expressions;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI.Validation.Abstractions;
using ReactiveUI.Validation.Collections;
using ReactiveUI.Validation.Components;
using ReactiveUI.Validation.Helpers;
using ReactiveUI.Validation.States;

namespace ReactiveUI.Validation.Extensions
{
    public static class ValidatableViewModelExtensions
    {
        public static ValidationHelper ValidationRule<TViewModel, TViewModelProp>(this TViewModel viewModel, Expression<Func<TViewModel, TViewModelProp>> viewModelProperty, Func<TViewModelProp, bool> isPropertyValid, string message)
            where TViewModel : IReactiveObject, IValidatableViewModel =>
            viewModel.ValidationRule(viewModelProperty, isPropertyValid, _ => message);

        public static ValidationHelper ValidationRule<TViewModel, TViewModelProp>(this TViewModel viewModel, Expression<Func<TViewModel, TViewModelProp>> viewModelProperty, Func<TViewModelProp, bool> isPropertyValid, Func<TViewModelProp, string> message)
            where TViewModel : IReactiveObject, IValidatableViewModel =>
            viewModel.ValidationRule(viewModelProperty, viewModel.WhenAnyValue(viewModelProperty), isPropertyValid, message);

        public static ValidationHelper ValidationRule<TViewModel, TViewModelProp>(this TViewModel viewModel, Expression<Func<TViewModel, TViewModelProp>> viewModelProperty, IObservable<bool> viewModelObservable, string message)
            where TViewModel : IReactiveObject, IValidatableViewModel =>
            viewModel.ValidationRule(viewModelProperty, viewModelObservable, valid => valid, _ => message);

        public static ValidationHelper ValidationRule<TViewModel, TViewModelProp, TValue>(this TViewModel viewModel, Expression<Func<TViewModel, TViewModelProp>> viewModelProperty, IObservable<TValue> viewModelObservable, Func<TValue, bool> isValidFunc, Func<TValue, string> messageFunc)
            where TViewModel : IReactiveObject, IValidatableViewModel =>
            viewModel.ValidationRule(viewModelProperty, viewModelObservable.Select(value => isValidFunc(value)
                ? (IValidationState)ValidationState.Valid
                : new ValidationState(false, messageFunc(value))));

        public static ValidationHelper ValidationRule<TViewModel, TViewModelProp>(this TViewModel viewModel, Expression<Func<TViewModel, TViewModelProp>> viewModelProperty, IObservable<IValidationState> validationObservable)
            where TViewModel : IReactiveObject, IValidatableViewModel =>
            Add(viewModel, new ObservableValidation(PropertyName(viewModelProperty), validationObservable));

        public static ValidationHelper ValidationRule<TViewModel>(this TViewModel viewModel, IObservable<bool> viewModelObservable, string message)
            where TViewModel : IReactiveObject, IValidatableViewModel =>
            viewModel.ValidationRule(viewModelObservable.Select(valid => valid ? (IValidationState)ValidationState.Valid : new ValidationState(false, message)));

        public static ValidationHelper ValidationRule<TViewModel>(this TViewModel viewModel, IObservable<IValidationState> validationObservable)
            where TViewModel : IReactiveObject, IValidatableViewModel =>
            Add(viewModel, new ObservableValidation(null, validationObservable));

        public static IObservable<bool> IsValid<TViewModel>(this TViewModel viewModel)
            where TViewModel : IReactiveObject, IValidatableViewModel =>
            viewModel.ValidationContext.Valid;

        private static ValidationHelper Add(IValidatableViewModel viewModel, ObservableValidation validation)
        {
            viewModel.ValidationContext.Add(validation);
            return new ValidationHelper(validation, Disposable.Create(() =>
            {
                viewModel.ValidationContext.Remove(validation);
                validation.Dispose();
            }));
        }

        private static string PropertyName(LambdaExpression property)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            return body is MemberExpression member ? member.Member.Name : body.ToString();
        }
    }

}
