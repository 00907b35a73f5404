using System.Reflection;

namespace _talraNo.Data.Util
{
    public static class LocalizeEnumHelper
    {
        /// <summary>
        /// Returns null when the member has no attribute.
        /// </summary>
        public static string? GetLocalizationKey<T>(T value)
            where T : Enum
        {
            // First throws for values with no named member, such as an undeclared number, whose
            // ToString gives a number; combined flags give a comma list, which also matches no
            // member and throws.
            var memberInfo = value
                .GetType()
                .GetMember(value.ToString())
                .First();

            return memberInfo.GetCustomAttribute<LocalizeEnumAttribute>()?.Key;
        }
    }
}
