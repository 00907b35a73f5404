/*
 * Holds either a value or an exception and offers chainable callbacks and accessors over it.
 * Success means only that the error is null, so a success may carry a null value.
 */
using System;

namespace _talraNo.Data.Util
{
    public class Result<T>
    {
        private readonly Exception? _error;
        private readonly T? _value;
        
        private Result(Exception error) => _error = error;
        private Result(T? value) => _value = value;

        public static Result<T> Success(T value)
        {
            return new Result<T>(value);
        }

        public static Result<T> Failure(Exception e)
        {
            return new Result<T>(e);
        }

        /// <summary>
        /// Returns the same instance so calls chain; of OnError and OnSuccess, exactly one runs its
        /// action for a given result.
        /// </summary>
        public Result<T> OnError(Action<Exception> onError)
        {
            if (this._error != null)
            {
                onError(this._error);
            }
            return this;
        }
        
        public Result<T> OnSuccess(Action<T?> onSuccess)
        {
            if (this._error == null)
            {
                onSuccess(this._value);
            }
            return this;
        }

        public bool IsSuccess()
        {
            return this._error == null;
        }

        public bool IsFailure()
        {
            return this._error != null;
        }

        /// <summary>
        /// Does not check for failure; a failed result returns default(T).
        /// </summary>
        public T? GetValue()
        {
            return this._value;
        }

        public T GetValueOr(T defaultValue)
        {
            // A successful null value also falls back to the default, and so does a failure,
            // whatever the value's type.
            return this._error != null ? defaultValue : this._value ?? defaultValue;
        }

        public Exception? GetError()
        {
            return this._error;
        }

        /// <summary>
        /// Only a success holding null prints as unknown.
        /// </summary>
        public override string ToString()
        {
            if (_error != null)
            {
                return $"{{ Result - error: {_error}}}";
            }
            if (_value != null)
            {
                return $"{{ Result - success: {_value}}}";
            }
            return "{ Result - unknown }";
        }
    }
}
