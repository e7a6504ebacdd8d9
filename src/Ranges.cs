/*
 * Describes stretches of an axis as start and end distances. Each provider computes its pair once
 * in the constructor: fixed values, the whole axis, the projections of two picked points, or one
 * picked point extended by a length. FixedRange, ProjectedRange and LengthRange order the pair
 * with min and max so StartDist does not exceed EndDist.
 */
using System;
using ZWTraffic.Base.Geometry;
using Library;

namespace ZWTraffic.Base
{
    /// <summary>Zakres wzdluz osi: dystans poczatku i konca.</summary>
    public interface IRangeProvider
    {
        double StartDist { get; }

        double EndDist { get; }
    }

    public static class RangeProviderExtensions
    {
        public static double Length(this IRangeProvider range)
        {
            // Negative only if a provider returns EndDist before StartDist.
            return range.EndDist - range.StartDist;
        }
    }

    /// <summary>Zakres o gotowych, stałych dystansach wzdłuż osi.</summary>
    public class FixedRange : IRangeProvider
    {
        public FixedRange(double startDist, double endDist)
        {
            StartDist = Math.Min(startDist, endDist);
            EndDist = Math.Max(startDist, endDist);
        }

        public double StartDist { get; }

        public double EndDist { get; }
    }

    public class FullAxisRange : IRangeProvider
    {
        public FullAxisRange(ICurveAxis axis)
        {
            if (axis == null) throw new ArgumentNullException("axis");
            EndDist = axis.Length;
        }

        public double StartDist => 0;

        public double EndDist { get; }
    }

    public class ProjectedRange : IRangeProvider
    {
        public ProjectedRange(ICurveAxis axis, Point first, Point second)
        {
            if (axis == null) throw new ArgumentNullException("axis");

            double firstDist = axis.GetDistAtPoint(first);
            double secondDist = axis.GetDistAtPoint(second);

            StartDist = Math.Min(firstDist, secondDist);
            EndDist = Math.Max(firstDist, secondDist);
            // Records that the second point lay before the first, since the min/max ordering above
            // drops the picking direction.
            IsReversed = secondDist < firstDist;
        }

        public double StartDist { get; }

        public double EndDist { get; }

        public bool IsReversed { get; }
    }

    /// <summary>Startuje z trafionego punktu i rozszerza się o żądaną długość wzdłuż osi.</summary>
    public class LengthRange : IRangeProvider
    {
        public LengthRange(ICurveAxis axis, Point start, double length)
        {
            if (axis == null) throw new ArgumentNullException("axis");

            double startDist = axis.GetDistAtPoint(start);
            // The end is clamped to the axis and a negative length extends backwards: on a 10-long
            // axis a start at 8 with length 5 gives 8 to 10, with length -3 gives 5 to 8.
            double endDist = Math.Max(0, Math.Min(axis.Length, startDist + length));

            StartDist = Math.Min(startDist, endDist);
            EndDist = Math.Max(startDist, endDist);
        }

        public double StartDist { get; }

        public double EndDist { get; }
    }
}
