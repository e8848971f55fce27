/*
 * Regex patterns for identifier formats: exactly 24 hex characters, or a hyphenated UUID made of
 * 8-4-4-4-12 hex groups.
 */
namespace Tapsell.Mediation
{
    public static class TapsellConstants
    {
        public const string REGEX_STR_TAPSELL_ID = "^[a-fA-F0-9]{24}$";
        public const string REGEX_STR_UUID = "^[a-fA-F0-9]{8}-[a-fA-F0-9]{4}-[a-fA-F0-9]{4}-[a-fA-F0-9]{4}-[a-fA-F0-9]{12}$";
    }
}
