// Stand-in for ReactiveUI.Fody (not served): marks an auto-property whose setter the weaver
// (stubs/ReactiveUI.Fody/Weaver) rewrites to raise change notification through ReactiveObject.
namespace ReactiveUI.Fody.Helpers;

[AttributeUsage(AttributeTargets.Property)]
public sealed class ReactiveAttribute : Attribute
{
}
