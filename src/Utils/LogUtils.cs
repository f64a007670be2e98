/*
 * Provides helpers that turn collections and dictionaries into single-line text for logs, plus
 * small formatting pieces for titles and key-value items.
 */
using System.Text;

namespace IdentityApiModel.Utils
{
    public static class LogUtils
    {
        /// <summary>
        /// Appends each item followed by one space, so [1, 2] gives "1 2 " with a trailing space. A
        /// null item adds only the space, and a null collection yields an empty string.
        /// </summary>
        public static string ToLogString<T>(this System.Collections.Generic.IEnumerable<T> enumerable)
        {
            var sb = new StringBuilder();

            if (enumerable != null)
            {
                foreach (var item in enumerable)
                {
                    sb.Append($"{item}");
                    sb.Append(" ");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Writes each pair as key, dash, value, so {a:1} gives "a-1 ". A Dictionary variable picks
        /// this overload, but one typed as IDictionary uses the IEnumerable overload and prints
        /// "[a, 1] " instead.
        /// </summary>
        public static string ToLogString<TKey, TVal>(this System.Collections.Generic.Dictionary<TKey, TVal> dict)
        {
            var sb = new StringBuilder();

            if (dict != null)
            {
                foreach (var item in dict)
                {
                    sb.Append(item.Key);
                    sb.Append("-");
                    sb.Append(item.Value);
                    sb.Append(" ");
                }
            }

            return sb.ToString();
        }

        public static string GetGroupTitle(string itemGropName)
        {
            return itemGropName + "\n";
        }

        /// <summary>
        /// For example, ("Id", 5) gives "\tId: 5\n", and with newLine false the trailing newline is
        /// dropped.
        /// </summary>
        public static string GetItemInfo<T>(string key, T value, bool newLine = true)
        {
            var newlineText = newLine ? "\n" : "";

            return string.Format("\t{0}: {1}{2}", key, value, newlineText);
        }
    }
}
