/*
 * Exercises LineAxis and the range providers built on it. LineAxis measures distances in plan (X
 * and Y) while interpolating Z. It clamps distances and projections to its ends, and it treats a
 * zero-length axis as a single point. Each range checked reports a StartDist no greater than its
 * EndDist.
 */
using System;
using Library;
using Xunit;
using ZWTraffic.Base.Geometry;

namespace ZWTraffic.Base.Tests
{
    public class GeometryTests
    {
        /// <summary>
        /// Z rises 2 over 10 in plan, yet the length is 10, because Z does not count toward
        /// distance.
        /// </summary>
        private readonly LineAxis _axis = new LineAxis(new Point(0, 0, 0), new Point(10, 0, 2));

        [Fact]
        public void LineAxisMeasuresInPlan()
        {
            Assert.Equal(10, _axis.Length, 9);
            // (3,4) projects onto the axis at x=3; its offset of 4 from the line is ignored.
            Assert.Equal(3, _axis.GetDistAtPoint(new Point(3, 4, 0)), 9);
            Point point = _axis.GetPointAtDist(5);
            // At half the length, Z is interpolated to 1.
            Assert.Equal(new[] { 5d, 0, 1 }, new[] { point.X, point.Y, point.Z });
            // The angle is taken in plan from the X axis, so an axis running along +Y gives pi/2.
            Assert.Equal(Math.PI / 2, new LineAxis(new Point(1, 1, 0), new Point(1, 5, 0)).GetAngleAtDist(2), 9);
        }

        [Fact]
        public void LineAxisClampsAndHandlesDegenerateAxis()
        {
            // Points beyond either end clamp to 10 or 0.
            Assert.Equal(10, _axis.GetDistAtPoint(new Point(15, 1, 0)), 9);
            Assert.Equal(0, _axis.GetDistAtPoint(new Point(-4, 0, 0)), 9);
            Assert.Equal(10, _axis.GetPointAtDist(20).X, 9);
            LineAxis point = new LineAxis(new Point(2, 2, 0), new Point(2, 2, 0));
            // A degenerate axis returns distance 0 for any point and its start point for any
            // distance.
            Assert.Equal(0, point.GetDistAtPoint(new Point(5, 5, 0)));
            Assert.Equal(2, point.GetPointAtDist(3).X);
        }

        [Fact]
        public void RangesAlongAxis()
        {
            // FixedRange orders its two values, so 7 and 2 become 2 to 7.
            Assert.Equal(new[] { 2d, 7 }, Dists(new FixedRange(7, 2)));
            Assert.Equal(new[] { 0d, 10 }, Dists(new FullAxisRange(_axis)));
            ProjectedRange picked = new ProjectedRange(_axis, new Point(2, 1, 0), new Point(6, -1, 0));
            Assert.Equal(new[] { 2d, 6 }, Dists(picked));
            Assert.False(picked.IsReversed);
            Assert.Equal(new[] { 3d, 8 }, Dists(new LengthRange(_axis, new Point(3, 0, 0), 5)));
            Assert.Equal(5, new FixedRange(2, 7).Length());
        }

        [Fact]
        public void ProjectedRangeReversalAndLengthRangeClamping()
        {
            ProjectedRange reversed = new ProjectedRange(_axis, new Point(6, 0, 0), new Point(2, 0, 0));
            // Picking the points in reverse order still yields 2 to 6 and sets IsReversed instead.
            Assert.Equal(new[] { 2d, 6 }, Dists(reversed));
            Assert.True(reversed.IsReversed);
            // 8 plus 5 would reach 13, so the range is clamped to the axis end at 10.
            Assert.Equal(new[] { 8d, 10 }, Dists(new LengthRange(_axis, new Point(8, 0, 0), 5)));
            // A negative length runs backwards from 3 and is clamped at 0.
            Assert.Equal(new[] { 0d, 3 }, Dists(new LengthRange(_axis, new Point(3, 0, 0), -5)));
        }

        private static double[] Dists(IRangeProvider range)
        {
            // Rounding to 9 decimals lets exact array equality pass despite floating-point error.
            return new[] { Math.Round(range.StartDist, 9), Math.Round(range.EndDist, 9) };
        }
    }
}
