/*
 * Reads INI-style and flat key=value configuration text into in-memory lookups. IniFile.Parse
 * walks the lines, opens an IniSection at each bracketed header and adds key/value pairs to the
 * current section. IniSection keeps its pairs in file order and looks keys up ignoring case. Typed
 * getters pass the raw string to IniValues, which falls back to the caller's default on blank or
 * unrecognised text. KeyValueFile ignores sections and collects every key=value line into one
 * case-insensitive dictionary, where a later key overwrites an earlier one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace ZWTraffic.Base.Configuration
{
    public class IniSection
    {
        /// <summary>
        /// A list rather than a dictionary, so duplicate keys survive in file order; Get and Has
        /// only ever see the first of them.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> _entries = new List<KeyValuePair<string, string>>();

        public IniSection(string name)
        {
            Name = name ?? string.Empty;
        }

        public string Name { get; }

        public IReadOnlyList<KeyValuePair<string, string>> Entries => _entries;

        public void Add(string key, string value)
        {
            _entries.Add(new KeyValuePair<string, string>(key, value));
        }

        public bool Has(string key)
        {
            return _entries.Any(e => string.Equals(e.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        public string Get(string key, string defaultValue = "")
        {
            foreach (var entry in _entries)
            {
                if (string.Equals(entry.Key, key, StringComparison.OrdinalIgnoreCase))
                {
                    return entry.Value;
                }
            }
            return defaultValue;
        }

        public double GetDouble(string key, double defaultValue = 0)
        {
            // A missing key reaches ParseDouble as the empty string, so the caller's default is
            // returned.
            return IniValues.ParseDouble(Get(key), defaultValue);
        }

        public bool GetBool(string key, bool defaultValue = false)
        {
            return IniValues.ParseBool(Get(key), defaultValue);
        }
    }

    public static class IniValues
    {
        public static double ParseDouble(string text, double defaultValue = 0)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return defaultValue;
            }

            double value;
            // A comma becomes a dot before invariant parsing, so "1,5" yields 1.5; text with both,
            // such as "1,000.5", turns into "1.000.5" and falls back to the default.
            if (double.TryParse(text.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }

            return defaultValue;
        }

        public static bool ParseBool(string text, bool defaultValue = false)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return defaultValue;
            }

            // Matching is case-insensitive after trimming, so " yes " is true; any text outside
            // the two lists gives the default.
            switch (text.Trim().ToUpperInvariant())
            {
                case "T": case "TRUE": case "TAK": case "Y": case "YES": case "1": case "+": return true;
                case "F": case "FALSE": case "NIE": case "N": case "NO": case "0": case "-": return false;
                default: return defaultValue;
            }
        }
    }

    public class IniFile
    {
        private readonly List<IniSection> _sections = new List<IniSection>();

        public IReadOnlyList<IniSection> Sections => _sections;

        public static IniFile Load(string path)
        {
            // Unlike KeyValueFile.Load, a missing file is an error here rather than an empty
            // result.
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Brak pliku konfiguracji", path);
            }
            return Parse(File.ReadAllText(path, Encoding.UTF8));
        }

        public static IniFile Parse(string content)
        {
            IniFile file = new IniFile();
            IniSection current = null;

            // Null content gives a file with no sections.
            foreach (var raw in (content ?? string.Empty).Replace("\r\n", "\n").Split('\n'))
            {
                // A leading U+FEFF mark is stripped so a first line such as a header is still
                // recognised; lines starting with ';' or '#' are comments.
                string line = raw.Trim().TrimStart('\uFEFF');
                if (line.Length == 0 || line.StartsWith(";") || line.StartsWith("#"))
                {
                    continue;
                }

                // A header needs both brackets on the trimmed line; its inner name is trimmed, and
                // a repeated name opens a second section that Get never returns.
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = new IniSection(line.Substring(1, line.Length - 2).Trim());
                    file._sections.Add(current);
                    continue;
                }

                int idx = line.IndexOf('=');
                // Lines with no '=' or with '=' first, which would give an empty key, are skipped.
                if (idx <= 0)
                {
                    continue;
                }

                // Pairs before any header go into a section with an empty name, created on first
                // use.
                if (current == null)
                {
                    current = new IniSection(string.Empty);
                    file._sections.Add(current);
                }

                // Only the first '=' splits, so "a=b=c" stores key "a" with value "b=c".
                current.Add(line.Substring(0, idx).Trim(), line.Substring(idx + 1).Trim());
            }

            return file;
        }

        public IniSection Get(string sectionName)
        {
            // Null when no section has that name; names compare ignoring case.
            return _sections.FirstOrDefault(s => string.Equals(s.Name, sectionName, StringComparison.OrdinalIgnoreCase));
        }

        public bool Has(string sectionName)
        {
            return Get(sectionName) != null;
        }
    }

    public static class KeyValueFile
    {
        public static Dictionary<string, string> Parse(IEnumerable<string> lines)
        {
            Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var raw in lines ?? Enumerable.Empty<string>())
            {
                string line = (raw ?? string.Empty).Trim().TrimStart('\uFEFF');
                int idx = line.IndexOf('=');
                if (idx > 0)
                {
                    // Indexer assignment lets a later duplicate key overwrite an earlier one; null
                    // lines count as empty and are skipped like lines without a key.
                    values[line.Substring(0, idx).Trim()] = line.Substring(idx + 1).Trim();
                }
            }
            return values;
        }

        public static Dictionary<string, string> Load(string path)
        {
            // A missing file yields an empty case-insensitive dictionary instead of an exception.
            if (!File.Exists(path))
            {
                return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            }
            return Parse(File.ReadAllLines(path, Encoding.UTF8));
        }
    }
}
