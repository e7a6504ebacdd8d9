/*
 * Reads an axis, a dash pattern and measure settings from an INI file, fits the dash pattern with
 * free ends along the whole straight axis, and prints the dash count, the first and last dash
 * positions, the length and the area. It then fills a two-field description template through the
 * attribute registry. The INI path is the first argument. If the file is missing, Main prints the
 * message and returns 1. Values pass from the INI sections into LineAxis, then FullAxisRange and
 * LinetypeRange, which MarkingMeasure carries to the length and area calculators; the formatted
 * strings then feed the registry providers.
 */
using System;
using System.IO;
using Library;
using ZWTraffic.Base.Configuration;
using ZWTraffic.Base.Descriptions;
using ZWTraffic.Base.Geometry;
using ZWTraffic.Base.Linetypes;
using ZWTraffic.Base.Measures;

namespace ZWTraffic.Base.Example
{
    // Fits a dashed line to the axis read from an INI file, measures it and fills a description.
    public static class Program
    {
        public static int Main(string[] args)
        {
            IniFile ini;
            try
            {
                // Only FileNotFoundException is caught here; any other exception from Load leaves
                // Main unhandled.
                ini = IniFile.Load(args.Length > 0 ? args[0] : string.Empty);
            }
            catch (FileNotFoundException e)
            {
                Console.Error.WriteLine(e.Message + ": " + e.FileName);
                return 1;
            }
            IniSection axisValues = ini.Get("Axis"), patternValues = ini.Get("Pattern"), measureValues = ini.Get("Measure");

            LineAxis axis = new LineAxis(
                new Point(axisValues.GetDouble("StartX"), axisValues.GetDouble("StartY"), 0),
                new Point(axisValues.GetDouble("EndX"), axisValues.GetDouble("EndY"), 0));
            LinePattern pattern = LinePattern.Dashed(patternValues.GetDouble("Dash"), patternValues.GetDouble("Gap"));
            LinetypeRange dashes = new LinetypeRange(new FullAxisRange(axis), pattern, EndKind.Free, EndKind.Free);
            // The first argument is null, so SelectedRangeLengthCalculator measures the dash
            // range. As MeasuresTests shows, a range of 1000 to 13500 at scale 1000 gives 12.5.
            MarkingMeasure measure = new MarkingMeasure(null, dashes, measureValues.GetDouble("Scale"), measureValues.GetDouble("AreaPerMeter"));
            double length = new SelectedRangeLengthCalculator().Length(measure);
            // The area comes from the measured length; in MeasuresTests, 12.5 at 0.12 per metre
            // gives 1.50 m2.
            double area = new AreaByLengthCalculator().Area(measure, length);
            // The first argument sets the decimals for lengths and the second sets them for areas.
            MeasureFormatter formatter = new MeasureFormatter(2, 2);

            Console.WriteLine("Dashes: " + dashes.DashCount);
            Console.WriteLine("First dash start: " + MeasureFormatter.Number(dashes.FirstDashStart, 2));
            Console.WriteLine("Last dash end: " + MeasureFormatter.Number(dashes.LastDashEnd, 2));
            Console.WriteLine("Length: " + formatter.Length(length));
            Console.WriteLine("Area: " + formatter.Area(area));

            // The providers capture the strings that are already formatted, so the description
            // shows exactly what was printed above.
            AttributeValuesRegistry registry = new AttributeValuesRegistry(AttributeRoleResolver.Horizontal());
            registry.Register(AttributeRole.Length, attribute => formatter.Length(length));
            registry.Register(AttributeRole.Area, attribute => formatter.Area(area));
            DescriptionTemplate template = new DescriptionTemplate("OPIS", new[]
            {
                new DescriptionField("DŁUGOŚĆ", "Długość", string.Empty),
                new DescriptionField("POWIERZCHNIA", "Powierzchnia", string.Empty)
            });
            // Passing null means there are no user-typed values. The resolver maps both tags to
            // the Length and Area roles, so each field gets its registered provider's value.
            foreach (var value in registry.Fill(template, null))
            {
                Console.WriteLine(value.Key + ": " + value.Value);
            }
            return 0;
        }
    }
}
