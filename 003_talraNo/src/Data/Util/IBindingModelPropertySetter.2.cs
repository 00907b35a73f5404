namespace _talraNo.Data.Util;

/// <summary>
/// Represents interface to allow independently updating and querying
/// specific ui-bound properties of a shell model element.
/// </summary>
/// <typeparam name="TValue">the value of the accessed property</typeparam>
/// <typeparam name="TKey">the key of the model element in its parent collection</typeparam>
public interface IBindingModelPropertySetter<TValue, TKey> where TKey : notnull
{
    TKey Key { get; }

    /// <summary>
    /// Key is read-only. Only the value changes through UpdateValue.
    /// </summary>
    void UpdateValue(TValue value);
}
