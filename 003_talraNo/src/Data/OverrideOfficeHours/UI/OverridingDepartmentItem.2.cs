using _talraNo.Data.Network.MyPhone.State;
using _talraNo.FunctionTools.Monads;

namespace _talraNo.Data.OverrideOfficeHours.UI
{
    /// <summary>
    /// Wraps a department as a selector entry, showing its name and main-group flag.
    /// </summary>
    public class OverridingDepartmentItem : Controls.Selectors.DynamicSelectorItem
    {
        public Department Department { get; }

        public OverridingDepartmentItem(Department department) : base(department.Name, department.IsMainGroup)
        {
            Department = department;
        }
    }
}
