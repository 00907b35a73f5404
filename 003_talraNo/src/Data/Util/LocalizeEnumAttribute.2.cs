namespace _talraNo.Data.Util
{
    [AttributeUsage(AttributeTargets.Field)]
    public class LocalizeEnumAttribute : Attribute
    {
        /// <summary>
        /// Empty by default, so an attribute left without a Key yields an empty key rather than
        /// null.
        /// </summary>
        public string Key { get; set; } = string.Empty;
    }
}
