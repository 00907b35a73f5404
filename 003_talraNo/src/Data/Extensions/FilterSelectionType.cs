/*
 * Three selection states, with None as 0, the default.
 */
namespace _talraNo.Data.Extensions;
public enum FilterSelectionType
{
    None,
    Fallback,
    UserChoice,
}
