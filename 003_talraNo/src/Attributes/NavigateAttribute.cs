/*
 * Attribute for classes only, carrying a GoBack flag that defaults to false.
 */
namespace _talraNo.Attributes;
[AttributeUsage(AttributeTargets.Class)]
public class NavigateAttribute : Attribute
{
    public bool GoBack { get; set; }
}
