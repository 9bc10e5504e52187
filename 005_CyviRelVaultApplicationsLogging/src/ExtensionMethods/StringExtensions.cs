namespace CyviRel.VaultApplications.Logging.ExtensionMethods
{
    public static class StringExtensions
    {
        /// <summary>
        /// Checks if a string both starts and ends with a given character.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="character"></param>
        /// <returns></returns>
        public static bool IsWrappedWith(this string value, char character)
        {
            // Null throws here. A single-character string equal to the character counts as
            // wrapped, and so does "aba" for 'a', but not "aab", because the first and last
            // occurrence must be at the ends.
            if (value.IndexOf(character) == 0 && value.LastIndexOf(character) == value.Length - 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks is a string contains a given character.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="character"></param>
        /// <returns></returns>
        public static bool ContainsChar(this string value, char character)
        {
            // Null throws here; an empty string returns false.
            if (value.IndexOf(character) >= 0)
            {
                return true;
            }

            return false;
        }
    }
}
