/*
 * Adds string helpers for culture-aware substring tests and for capitalising the first letter.
 */
using System;
using System.Text;

namespace DesktopPlayer.Core.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// True when toCheck occurs anywhere in source under comp. An empty toCheck gives true,
        /// since IndexOf returns 0 for it.
        /// </summary>
        public static bool Contains(this string source, string toCheck, StringComparison comp)
        {
            return source.IndexOf(toCheck, comp) >= 0;
        }

        /// <summary>
        /// Null or empty input is returned unchanged. Only the first character is uppercased, using
        /// the current culture, so "hello world" becomes "Hello world".
        /// </summary>
        public static string FirstLetterToUpper(this string source)
        {
            if (!string.IsNullOrEmpty(source))
            {
                var valueStringBuilder= new StringBuilder(source);
                valueStringBuilder[0] = char.ToUpper(valueStringBuilder[0]);
                source = valueStringBuilder.ToString();
            }

            return source;
        }
    }
}
