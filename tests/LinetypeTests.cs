/*
 * Covers LinePattern normalisation and fittability, the NeighborClassifier that marks a line end
 * Bound or Free, and LinetypeRange, which fits whole dashes into a range. With Free ends the
 * leftover length is split between the two ends. Bound ends keep a full gap before the boundary
 * and report the leftover as an extension.
 */
using System;
using Xunit;
using ZWTraffic.Base.Linetypes;

namespace ZWTraffic.Base.Tests
{
    public class LinetypeTests
    {
        [Fact]
        public void PatternsAndNeighbourOfLineEnd()
        {
            LinePattern dashed = LinePattern.Dashed(-2, 3);
            // Signs are normalised so that dashes are positive and gaps negative.
            Assert.Equal(new[] { 2d, -3 }, dashed.Elements);
            Assert.True(dashed.IsFittable);
            Assert.True(LinePattern.Continuous.IsContinuous);
            LinePattern scaled = new LinePattern(new[] { -1d, 2, -3 }).Scaled(2);
            // Dash 2 and offset 1 double to 4 and 2. The expected gap of 8 is twice 1+3, the
            // leading and trailing gaps taken together.
            Assert.Equal(new[] { 4d, 8, 2 }, new[] { scaled.Dash, scaled.Gap, scaled.DashOffset });
            NeighborClassifier classifier = NeighborClassifier.ForScale(1000);
            Assert.Equal(EndKind.Bound, classifier.Classify(new[] { new NeighborCandidate("a", 50, 0) }));
            Assert.Equal(EndKind.Free, classifier.Classify(null));
        }

        [Fact]
        public void PatternFittability()
        {
            // The four-element pattern and the pattern built with the true flag are not fittable.
            // All-positive elements make the pattern continuous.
            Assert.False(new LinePattern(new[] { 1d, -1, 1, -1 }).IsFittable);
            Assert.False(new LinePattern(new[] { 1d, -1 }, true).IsFittable);
            Assert.True(new LinePattern(new[] { 1d, 2 }).IsContinuous);
            Assert.Equal(0, new LinePattern(new[] { -1d, -2 }).DashOffset);
        }

        [Fact]
        public void NeighbourWithinToleranceAndAngleNearestFirst()
        {
            NeighborClassifier classifier = NeighborClassifier.ForScale(1000);
            double degree = Math.PI / 180;
            // At scale 1000 the tolerance edge sits at distance 100 exactly: 100 counts as a
            // neighbour and 100.1 does not.
            Assert.True(classifier.IsNeighbor(new NeighborCandidate("edge", 100, 0)));
            Assert.False(classifier.IsNeighbor(new NeighborCandidate("far", 100.1, 0)));
            // A direction opposite the line within about 10 degrees counts, since 190 degrees
            // normalises to 10. A 30-degree skew does not count.
            Assert.True(classifier.IsNeighbor(new NeighborCandidate("opposite", 10, 170 * degree)));
            Assert.False(classifier.IsNeighbor(new NeighborCandidate("skew", 10, 30 * degree)));
            Assert.Equal(10 * degree, NeighborClassifier.NormalizeAngle(190 * degree), 9);
            // The skewed candidate is dropped despite being closest. The nearest remaining one
            // wins, and on a tie the earlier one is kept.
            NeighborCandidate found = classifier.FindNeighbor(new[]
            {
                new NeighborCandidate("skew", 1, 40 * degree),
                new NeighborCandidate("second", 20, 0),
                new NeighborCandidate("nearest", 5, 0),
                new NeighborCandidate("tie", 5, 0)
            });
            Assert.Equal("nearest", found.Id);
        }

        [Fact]
        public void FitsWholeDashesWithFreeEnds()
        {
            // Each dash-plus-gap needs 2, and 5 dashes with 4 gaps use 9 of 10. The spare 1 is
            // split 0.5 per free end, so the range shrinks to 0.5 to 9.5.
            LinetypeRange range = new LinetypeRange(new FixedRange(0, 10), 1, 1);
            Assert.True(range.IsFitted);
            Assert.Equal(5, range.DashCount);
            Assert.Equal(new[] { 0.5, 9.5, 0.5, 9.5 }, Values(range.FirstDashStart, range.LastDashEnd, range.StartDist, range.EndDist));
            Assert.Equal(0, range.StartExtension);
        }

        [Fact]
        public void BoundEndsKeepGapAndDashOffset()
        {
            // Bound ends need a gap before each end, so 4 dashes and 5 gaps use 9. The spare 0.5
            // per end becomes the extensions, which puts the first dash at 0.5+1.
            LinetypeRange bound = new LinetypeRange(new FixedRange(0, 10), LinePattern.Dashed(1, 1), EndKind.Bound, EndKind.Bound);
            Assert.Equal(4, bound.DashCount);
            Assert.Equal(new[] { 1.5, 8.5, 0.5, 0.5 }, Values(bound.FirstDashStart, bound.LastDashEnd, bound.StartExtension, bound.EndExtension));
            // The offset is 2 and the gap 3. 2+1+3+1+3 is 10 of 11, leaving 0.5 per end. The free
            // start moves StartDist to 0.5 and the first dash to 2.5, while the bound end keeps
            // its gap plus a 0.5 extension.
            LinetypeRange offset = new LinetypeRange(new FixedRange(0, 11), new LinePattern(new[] { -2d, 1, -1 }), EndKind.Free, EndKind.Bound);
            Assert.Equal(2, offset.DashCount);
            Assert.Equal(new[] { 2.5, 7.5, 0.5, 0, 0.5 }, Values(offset.FirstDashStart, offset.LastDashEnd, offset.StartDist, offset.StartExtension, offset.EndExtension));
        }

        [Fact]
        public void TooShortOrUnfittableKeepsBaseRange()
        {
            // A 0.5 range cannot hold a dash of 1, so the base range is kept unfitted.
            LinetypeRange tooShort = new LinetypeRange(new FixedRange(1, 1.5), 1, 1);
            Assert.True(tooShort.IsTooShort);
            Assert.False(tooShort.IsFitted);
            Assert.Equal(new[] { 1, 1.5 }, Values(tooShort.StartDist, tooShort.EndDist));
            // A continuous pattern is neither fitted nor too short, and it keeps the full range.
            LinetypeRange continuous = new LinetypeRange(new FixedRange(0, 10), LinePattern.Continuous, EndKind.Free, EndKind.Free);
            Assert.False(continuous.IsFitted || continuous.IsTooShort);
            Assert.Equal(new[] { 0d, 10 }, Values(continuous.StartDist, continuous.EndDist));
        }

        private static double[] Values(params double[] values)
        {
            return Array.ConvertAll(values, v => Math.Round(v, 9));
        }
    }
}
