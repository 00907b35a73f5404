namespace _talraNo.Data.Settings
{
    /// <summary>
    /// Definitions and operations with app language settings.
    /// </summary>
    public class AppLanguage
    {
        /// <summary>
        /// The numeric id is the underlying value of the chosen language.
        /// </summary>
        public int Id => (int)SelectedLanguage;
        public SelectedLanguage SelectedLanguage { get; set; } = SelectedLanguage.En;
        public string Translation { get; set; } = @"LangEnglish";
    }
}
