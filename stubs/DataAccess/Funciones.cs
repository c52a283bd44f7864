// Stand-in for the platform's text helpers (LORVAVEX.PROCNASA.Funciones) that the SAT batch import
// uses on the values it puts into its DataTables.
namespace LORVAVEX.PROCNASA
{
    public static class Funciones
    {
        /// <summary>The text cut to at most <paramref name="length"/> characters, a cut text ending in <paramref name="ending"/>; empty when it is null.</summary>
        public static string StringLimit(string text, int length, string ending)
        {
            if (text == null) return string.Empty;
            return text.Length > length ? text.Substring(0, length - ending.Length) + ending : text;
        }

        /// <summary>The text with its single quotes doubled, as inside a SQL literal.</summary>
        public static string sqlEscape(string text)
        {
            return text == null ? null : text.Replace("'", "''");
        }
    }
}
