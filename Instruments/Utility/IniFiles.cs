/*
 * Each call reads the whole file into a list of lines, searches or edits that list, and for a
 * write saves every line back, so nothing is cached between calls. A section is found by an exact,
 * trimmed header match and runs until the next line starting with '['. Keys are looked up only
 * inside that span, and the first matching key wins.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Utility
{
    /// <summary>
    /// Plain [section] and key=value lines in ApplicationSettings.iniPathInstrument.
    /// </summary>
    public static class IniFiles
    {
        /// <summary>
        /// Returns null when the file, the section or the key is absent.
        /// </summary>
        public static string ReadInstrumentIni(string section, string key)
        {
            List<string> lines = ReadLines();
            int start = FindSection(lines, section);
            int line = FindKey(lines, start, key);
            // Everything after the first '=' is the value, trimmed: "ScaleValue = 1.5" gives
            // "1.5", and "a=b=c" under key a gives "b=c".
            return line < 0 ? null : lines[line].Substring(lines[line].IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// A null key removes the whole section, a null value removes the key.
        /// </summary>
        public static void WriteInstrumentIni(string section, string key, string value)
        {
            List<string> lines = ReadLines();
            int start = FindSection(lines, section);
            if (key == null)
            {
                if (start >= 0)
                {
                    // Removes the header and every line up to the next header or the end of the
                    // file.
                    lines.RemoveRange(start, SectionEnd(lines, start) - start);
                }
            }
            else if (value == null)
            {
                int line = FindKey(lines, start, key);
                if (line >= 0)
                {
                    lines.RemoveAt(line);
                }
            }
            else
            {
                // A missing section is appended at the end of the file, so the new key lands right
                // after its header.
                if (start < 0)
                {
                    lines.Add("[" + section + "]");
                    start = lines.Count - 1;
                }
                int line = FindKey(lines, start, key);
                if (line >= 0)
                {
                    // The line is rewritten as key=value with no spaces, which drops any spacing
                    // the file had.
                    lines[line] = key + "=" + value;
                }
                else
                {
                    // SectionEnd places the new key after the section's last line, blank lines
                    // included, just before the next header.
                    lines.Insert(SectionEnd(lines, start), key + "=" + value);
                }
            }
            // The folder is created first so that a first save to a new location does not fail.
            // The whole file is then rewritten.
            Directory.CreateDirectory(Path.GetDirectoryName(IniPath()));
            File.WriteAllLines(IniPath(), lines);
        }

        // The forms join their paths with backslashes.
        private static string IniPath()
        {
            return ApplicationSettings.iniPathInstrument.Replace('\\', Path.DirectorySeparatorChar);
        }

        private static List<string> ReadLines()
        {
            return File.Exists(IniPath()) ? File.ReadAllLines(IniPath()).ToList() : new List<string>();
        }

        private static int FindSection(List<string> lines, string section)
        {
            // Matching is case-sensitive and ignores surrounding spaces; with duplicate headers,
            // the first one wins.
            return lines.FindIndex(l => l.Trim() == "[" + section + "]");
        }

        private static int SectionEnd(List<string> lines, int start)
        {
            int end = start + 1;
            // Any line whose first non-space character is '[' ends the section, even if it is not
            // a well-formed header.
            while (end < lines.Count && !lines[end].TrimStart().StartsWith("["))
            {
                end++;
            }
            return end;
        }

        private static int FindKey(List<string> lines, int start, string key)
        {
            if (start < 0)
            {
                return -1;
            }
            int end = SectionEnd(lines, start);
            for (int line = start + 1; line < end; line++)
            {
                int equals = lines[line].IndexOf('=');
                // equals > 0 skips lines that have no '=' and lines that start with '=', whose key
                // would be empty.
                if (equals > 0 && lines[line].Substring(0, equals).Trim() == key)
                {
                    return line;
                }
            }
            return -1;
        }
    }
}
