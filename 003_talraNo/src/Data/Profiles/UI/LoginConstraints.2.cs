namespace _talraNo.Data.Profiles.UI
{
    /// <summary>
    /// Upper limits on input length for the login form.
    /// </summary>
    public static class LoginConstraints
    {
        public const int MaxUrlLength = 255;
        public const int MaxLoginLength = 255;
    }
}
