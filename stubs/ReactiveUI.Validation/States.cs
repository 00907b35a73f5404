// Stand-in for ReactiveUI.Validation (not served): the state a validation rule reports, and its text.
using System.Collections;

namespace ReactiveUI.Validation.Collections
{
    public interface IValidationText : IEnumerable<string>
    {
        int Count { get; }

        string this[int index] { get; }

        string ToSingleLine(string separator = ",");
    }

    public sealed class ValidationText : IValidationText
    {
        public static readonly IValidationText None = new ValidationText(Array.Empty<string>());

        private readonly string[] _texts;

        private ValidationText(string[] texts) => _texts = texts;

        public static IValidationText Create(string text) => text == null ? None : new ValidationText([text]);

        public static IValidationText Create(IEnumerable<string> texts) => new ValidationText(texts.Where(t => !string.IsNullOrEmpty(t)).ToArray());

        public int Count => _texts.Length;

        public string this[int index] => _texts[index];

        public string ToSingleLine(string separator = ",") => string.Join(separator, _texts);

        public IEnumerator<string> GetEnumerator() => ((IEnumerable<string>)_texts).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace ReactiveUI.Validation.States
{
    using ReactiveUI.Validation.Collections;

    public interface IValidationState
    {
        IValidationText Text { get; }

        bool IsValid { get; }
    }

    public class ValidationState : IValidationState
    {
        public static readonly ValidationState Valid = new(true, ValidationText.None);

        public ValidationState(bool isValid, string message)
            : this(isValid, ValidationText.Create(message))
        {
        }

        public ValidationState(bool isValid, IValidationText text)
        {
            IsValid = isValid;
            Text = text ?? ValidationText.None;
        }

        public IValidationText Text { get; }

        public bool IsValid { get; }
    }
}
