/*
 * Measures distances along a straight segment between two points. Points are projected onto the
 * segment's direction and clamped to [0, Length], and GetPointAtDist inverts that by linear
 * interpolation, so the two agree for points on the segment. A segment shorter than 1e-12 is
 * treated as a single point.
 */
using System;
using Library;

namespace ZWTraffic.Base.Geometry
{
    /// <summary>Os, wzdluz ktorej mierzone sa dystanse.</summary>
    public interface ICurveAxis
    {
        double Length { get; }

        double GetDistAtPoint(Point point);
    }

    /// <summary>
    /// Oś prostoliniowa między dwoma punktami.
    /// </summary>
    public class LineAxis : ICurveAxis
    {
        public LineAxis(Point start, Point end)
        {
            Start = start ?? throw new ArgumentNullException("start");
            End = end ?? throw new ArgumentNullException("end");
        }

        public Point Start { get; }

        public Point End { get; }

        public double Length
        {
            get
            {
                double dx = End.X - Start.X;
                double dy = End.Y - Start.Y;
                return Math.Sqrt(dx * dx + dy * dy);
            }
        }

        public double GetDistAtPoint(Point point)
        {
            double length = Length;
            if (length < 1e-12)
            {
                return 0;
            }

            double dx = (End.X - Start.X) / length;
            double dy = (End.Y - Start.Y) / length;
            // Example: Start (0,0), End (10,0) and point (12,3) project to 12, clamped to 10; a
            // point behind Start gives 0. Only X and Y are used.
            double dist = (point.X - Start.X) * dx + (point.Y - Start.Y) * dy;
            return Math.Max(0, Math.Min(length, dist));
        }

        public Point GetPointAtDist(double dist)
        {
            double length = Length;
            if (length < 1e-12)
            {
                return new Point(Start);
            }

            // The distance is clamped the same way before becoming a 0 to 1 ratio; Z is
            // interpolated too.
            double ratio = Math.Max(0, Math.Min(length, dist)) / length;
            return new Point(
                Start.X + (End.X - Start.X) * ratio,
                Start.Y + (End.Y - Start.Y) * ratio,
                Start.Z + (End.Z - Start.Z) * ratio);
        }

        public double GetAngleAtDist(double dist)
        {
            // The direction is constant along a line, so dist is not used.
            return Math.Atan2(End.Y - Start.Y, End.X - Start.X);
        }
    }
}
