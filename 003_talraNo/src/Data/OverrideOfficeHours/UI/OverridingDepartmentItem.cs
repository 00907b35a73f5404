/*
 * Selector item that passes the department's Name and IsMainGroup to its base and keeps the
 * department itself.
 */
using _talraNo.Controls.Selectors;

namespace _talraNo.Data.OverrideOfficeHours.UI;

public class OverridingDepartmentItem(Department department) : DynamicSelectorItem(department.Name, department.IsMainGroup)
{
    public Department Department { get; } = department;
}
