/*
 * Checks the length calculators, the area derived from a length and the rate per metre, and how
 * MeasureFormatter turns numbers and decimal masks into text. The selected-range calculator
 * divides the range length by the scale, and it falls back to the line values when there is no
 * range.
 */
using Xunit;
using ZWTraffic.Base.Measures;

namespace ZWTraffic.Base.Tests
{
    public class MeasuresTests
    {
        [Fact]
        public void LengthAndAreaOfMarking()
        {
            MarkingMeasure measure = new MarkingMeasure(new[] { 2000d, 2200 }, new FixedRange(1000, 13500), 1000, 0.12);
            double length = new SelectedRangeLengthCalculator().Length(measure);
            // (13500 - 1000) / 1000 gives 12.5.
            Assert.Equal(12.5, length, 9);
            Assert.Equal(2.1, new PolylineLengthCalculator().Length(measure), 9);
            MeasureFormatter formatter = new MeasureFormatter(MeasureFormatter.DecimalsFromMask("0.0"), MeasureFormatter.DecimalsFromMask("0,00"));
            Assert.Equal("12.5", formatter.Length(length));
            // 12.5 times 0.12 gives 1.5, formatted with the two decimals taken from the "0,00"
            // mask.
            Assert.Equal("1.50m2", formatter.Area(new AreaByLengthCalculator().Area(measure, length)));
            Assert.Equal("0.12m2/mb", MeasureFormatter.AreaPerMeter(0.12));
        }

        [Fact]
        public void LengthFallsBackToLinesAndScaleDefaultsToOne()
        {
            Assert.Equal(2.1, new SelectedRangeLengthCalculator().Length(new MarkingMeasure(new[] { 2000d, 2200 }, null, 1000, 0)), 9);
            // With neither a range nor lines, the length is 0.
            Assert.Equal(0, new SelectedRangeLengthCalculator().Length(new MarkingMeasure(null, null, 1000, 0)));
            // A scale of 0 acts as 1, so the single line value 4 is returned unchanged.
            Assert.Equal(4, new PolylineLengthCalculator().Length(new MarkingMeasure(new[] { 4d }, null, 0, 0)));
        }

        [Fact]
        public void AreaNearZeroIsEmptyAndMaskDecimals()
        {
            MeasureFormatter formatter = new MeasureFormatter(-1, 2);
            // A near-zero area prints as empty, while a negative area still prints with its sign.
            Assert.Equal(string.Empty, formatter.Area(0.000001));
            Assert.Equal("-0.50m2", formatter.Area(-0.5));
            // Negative decimals round the length to a whole number, so 2.6 becomes 3.
            Assert.Equal("3", formatter.Length(2.6));
            Assert.Equal(0, MeasureFormatter.DecimalsFromMask("000"));
            Assert.Equal(3, MeasureFormatter.DecimalsFromMask("0.000"));
        }
    }
}
