/*
 * Turns marking measurements into lengths, areas and display strings. A MarkingMeasure carries
 * drawing-unit line lengths or a selected range plus a scale factor. Length calculators divide by
 * that factor to get metres, AreaByLengthCalculator multiplies a length by area per metre, and
 * MeasureFormatter prints results with invariant decimals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Library;

namespace ZWTraffic.Base.Measures
{
    /// <summary>
    /// Dane pomiaru oznaczenia: dlugosci linii, wybrany zakres, skala rysunku i powierzchnia na metr.
    /// </summary>
    public class MarkingMeasure
    {
        public MarkingMeasure(IEnumerable<double> lineLengths, IRangeProvider selectedRange, double scaleFactor, double areaPerMeter)
        {
            LineLengths = (lineLengths ?? Enumerable.Empty<double>()).ToList().AsReadOnly();
            SelectedRange = selectedRange;
            // A zero or negative scale becomes 1, so later divisions never divide by zero.
            ScaleFactor = scaleFactor <= 0 ? 1 : scaleFactor;
            AreaPerMeter = areaPerMeter;
        }

        public IReadOnlyList<double> LineLengths { get; }

        public IRangeProvider SelectedRange { get; }

        public double ScaleFactor { get; }

        public double AreaPerMeter { get; }
    }

    public interface ILengthCalculator
    {
        double Length(MarkingMeasure measure);
    }

    public interface IAreaCalculator
    {
        double Area(MarkingMeasure measure, double length);
    }

    public class PolylineLengthCalculator : ILengthCalculator
    {
        public double Length(MarkingMeasure measure)
        {
            if (measure.LineLengths.Count == 0)
            {
                return 0;
            }
            // Mean of all line lengths in metres: lengths 2000 and 3000 at factor 1000 give 2.5.
            return measure.LineLengths.Average() / measure.ScaleFactor;
        }
    }

    public class SelectedRangeLengthCalculator : ILengthCalculator
    {
        private readonly ILengthCalculator _fallback = new PolylineLengthCalculator();

        public double Length(MarkingMeasure measure)
        {
            // Without a selected range the averaged polyline length is used; otherwise only the
            // range's EndDist minus StartDist counts.
            if (measure.SelectedRange == null)
            {
                return _fallback.Length(measure);
            }
            return measure.SelectedRange.Length() / measure.ScaleFactor;
        }
    }

    public class AreaByLengthCalculator : IAreaCalculator
    {
        public double Area(MarkingMeasure measure, double length)
        {
            // Example: 12 m at 0.15 m2 per metre gives 1.8.
            return length * measure.AreaPerMeter;
        }
    }

    public class MeasureFormatter
    {
        public MeasureFormatter(int lengthDecimals, int areaDecimals)
        {
            LengthDecimals = Math.Max(0, lengthDecimals);
            AreaDecimals = Math.Max(0, areaDecimals);
        }

        public int LengthDecimals { get; }

        public int AreaDecimals { get; }

        public static int DecimalsFromMask(string mask)
        {
            if (string.IsNullOrWhiteSpace(mask))
            {
                return 0;
            }

            // Counts characters after the first '.' or ',': "0.00" gives 2, and a mask without a
            // separator gives 0.
            int separator = mask.IndexOfAny(new char[] { '.', ',' });
            return separator < 0 ? 0 : mask.Length - separator - 1;
        }

        public static string Number(double value, int decimals)
        {
            // Fixed-point with invariant culture, so the separator is always a dot.
            return value.ToString("F" + Math.Max(0, decimals), System.Globalization.CultureInfo.InvariantCulture);
        }

        public string Length(double meters)
        {
            return Number(meters, LengthDecimals);
        }

        public string Area(double squareMeters)
        {
            // Values under 0.00001 in magnitude print as an empty string rather than "0m2".
            if (Math.Abs(squareMeters) < 0.00001)
            {
                return string.Empty;
            }
            return Number(squareMeters, AreaDecimals) + "m2";
        }

        public static string AreaPerMeter(double value)
        {
            return Number(value, 2) + "m2/mb";
        }

        public static string AreaMultiplier(double value)
        {
            return Number(value, 4);
        }
    }
}
