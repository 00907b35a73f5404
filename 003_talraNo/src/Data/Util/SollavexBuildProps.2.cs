using System.CodeDom.Compiler;

namespace _talraNo.Data.Util
{
    [GeneratedCode("BuildProps.targets", "1.0")]
    internal static class SollavexBuildProps
    {
        internal const string MarketingVersion = "5.6";
        internal const string BuildNumber = "1162";
        internal const string BuildTime = "6/11/2026 8:56:56 AM";
    }
}
