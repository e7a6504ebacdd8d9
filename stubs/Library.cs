// Stand-in for the maker's own Library assembly, which no registry serves: only the members that
// src/ calls.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Library
{
    public class Point
    {
        public Point(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Point(Point other) : this(other.X, other.Y, other.Z)
        {
        }

        public double X { get; }

        public double Y { get; }

        public double Z { get; }
    }

    public class Config
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public Config(string name)
        {
        }

        public void Set(string key, string text)
        {
            _values[key] = text;
        }

        /// <summary>
        /// A missing key or a text that is not an invariant-culture number gives defaultValue.
        /// </summary>
        public double AsDouble(string key, double defaultValue)
        {
            string text;
            double value;
            return _values.TryGetValue(key, out text) && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }
    }

    public class Logger
    {
        public void Print(string message)
        {
            Console.WriteLine(message);
        }
    }
}

namespace Library.Interfaces
{
    public interface ISettingsReader
    {
        Config Settings { get; }
    }
}
