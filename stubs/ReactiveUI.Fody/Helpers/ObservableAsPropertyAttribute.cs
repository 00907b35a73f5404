// Stand-in for ReactiveUI.Fody (not served): marks a read-only auto-property whose getter the weaver
// (stubs/ReactiveUI.Fody/Weaver) rewrites to read the ObservableAsPropertyHelper that ToPropertyEx stored.
namespace ReactiveUI.Fody.Helpers;

[AttributeUsage(AttributeTargets.Property)]
public sealed class ObservableAsPropertyAttribute : Attribute
{
}
