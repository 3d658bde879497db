/*
 * Static helpers used across the UI. One group resolves paths against the folder of this assembly
 * and tests whether a path lies under that folder. Another returns the index of a single selected
 * ListView row. CheckInput scans Hex or Dec input token by token and reports where the first bad
 * token starts and how long it is.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CommOp.Data;

namespace CommOp
{
    public static class HelpFunction
    {
        /// <summary>
        /// Where the first bad token of an input starts and how long it is.
        /// </summary>
        public class ValidateResult
        {
            /// <summary>
            /// Starts as valid; StartPosition and Length mean something only after CheckInput sets
            /// IsValid to false.
            /// </summary>
            public bool IsValid = true;
            public int StartPosition;
            public int Length;
        }

        public static string GetBuildVersion()
        {
            return typeof(HelpFunction).Assembly.GetName().Version.ToString();
        }

        public static string GetCurrentPath()
        {
            // The Cop and SendDataList folders and the help file are all resolved against this
            // directory.
            return Path.GetDirectoryName(typeof(HelpFunction).Assembly.Location);
        }

        public static string GetHelpPath()
        {
            return Path.Combine(GetCurrentPath(), ProductInfo.HELP_FILENAME);
        }

        public static string GetDefaultCopFolder()
        {
            return Path.Combine(GetCurrentPath(), "Cop");
        }

        public static string GetDefaultSdsFolder()
        {
            return Path.Combine(GetCurrentPath(), "SendDataList");
        }

        public static bool IsUnderCommOpFolder(string path)
        {
            // The trailing separator stops a sibling folder with the same leading name from
            // matching: a root of C:\App\ does not match C:\AppData\x. The comparison ignores
            // case.
            string root = Path.GetFullPath(GetCurrentPath()).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        public static string GetRelativePath(string basePath, string path)
        {
            // Without a trailing separator, MakeRelativeUri would treat the last folder of the
            // base as a file. Example: a base of C:\a\b and a path of C:\a\b\c\d.txt give c\d.txt.
            Uri baseUri = new Uri(Path.GetFullPath(basePath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
            Uri pathUri = new Uri(Path.GetFullPath(path));
            // Unescaping turns %20 and similar codes back into characters, and URI slashes become
            // the platform's separator.
            return Uri.UnescapeDataString(baseUri.MakeRelativeUri(pathUri).ToString()).Replace('/', Path.DirectorySeparatorChar);
        }

        public static int GetSingleSelectId(ListView listView)
        {
            // Both no selection and a multiple selection give -1.
            if (listView.SelectedIndices.Count != 1)
                return -1;
            return listView.SelectedIndices[0];
        }

        /// <summary>
        /// Hex input takes tokens of one or two hex digits, Dec input numbers 0..255, both split
        /// by white space; every other format is free text.
        /// </summary>
        public static ValidateResult CheckInput(string text, emViewFormat format)
        {
            ValidateResult result = new ValidateResult();
            // Every format other than Hex and Dec is accepted as it is.
            if (format != emViewFormat.Hex && format != emViewFormat.Dec)
                return result;
            int i = 0;
            while (i < text.Length)
            {
                if (char.IsWhiteSpace(text[i]))
                {
                    i++;
                    continue;
                }
                int start = i;
                // A token is the longest run of characters that are not white space, so it is
                // never empty.
                while (i < text.Length && !char.IsWhiteSpace(text[i]))
                    i++;
                string token = text.Substring(start, i - start);
                // Checking stops at the first bad token. Example: in Hex, "0A 1G 33" fails at
                // "1G", with StartPosition 3 and Length 2.
                if (!IsValidToken(token, format))
                {
                    result.IsValid = false;
                    result.StartPosition = start;
                    result.Length = token.Length;
                    return result;
                }
            }
            return result;
        }

        private static bool IsValidToken(string token, emViewFormat format)
        {
            if (format == emViewFormat.Hex)
            {
                // Hex tokens longer than two digits, such as "100", are rejected.
                if (token.Length > 2)
                    return false;
                foreach (char c in token)
                    if (!Uri.IsHexDigit(c))
                        return false;
                return true;
            }
            int value;
            // NumberStyles.None rejects signs and inner spaces. "256" fails the 255 limit and
            // "0255" fails the length limit, while "007" passes.
            return token.Length <= 3 && int.TryParse(token, System.Globalization.NumberStyles.None, null, out value) && value <= 255;
        }
    }
}
