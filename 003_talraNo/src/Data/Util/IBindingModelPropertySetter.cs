/*
 * Contravariant value in, covariant key out: exposes a key and accepts value updates.
 */
namespace _talraNo.Data.Util;

public interface IBindingModelPropertySetter<in TValue, out TKey>
{
    TKey Key { get; }

    void UpdateValue(TValue value);
}
