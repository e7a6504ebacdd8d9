/*
 * Models dash patterns and end-neighbour detection for drawn lines. LinePattern stores signed
 * elements and derives dash, gap and leading offset for single-dash patterns. NeighborClassifier
 * filters candidate neighbours by distance and folded angle difference and turns the result into
 * an EndKind of Free or Bound.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZWTraffic.Base.Linetypes
{
    /// <summary>Rodzaj konca linii: wolny lub zwiazany z sasiadem.</summary>
    public enum EndKind
    {
        Free,
        Bound
    }

    /// <summary>
    /// Kandydat na sasiada konca linii: odleglosc i roznica kata.
    /// </summary>
    public class NeighborCandidate
    {
        public NeighborCandidate(object id, double distance, double angleDifference)
        {
            Id = id;
            Distance = distance;
            AngleDifference = angleDifference;
        }

        public object Id { get; }

        public double Distance { get; }

        public double AngleDifference { get; }
    }

    /// <summary>
    /// Rozpoznaje, czy koniec linii ma sasiada w zadanej tolerancji odleglosci i kata.
    /// Domyslna tolerancja to 10 cm w skali rysunku.
    /// </summary>
    public class NeighborClassifier
    {
        public NeighborClassifier(double toleranceInDrawingUnits, double maxAngle)
        {
            Tolerance = toleranceInDrawingUnits;
            MaxAngle = maxAngle;
        }

        public const double DefaultToleranceMeters = 0.1;

        public static readonly double DefaultMaxAngle = Math.PI * 15d / 180d;

        public static NeighborClassifier ForScale(double scaleFactor)
        {
            // Tolerance is 0.1 times the scale factor, so a factor of 1000 gives 100 drawing
            // units; the angle limit is 15 degrees in radians.
            return new NeighborClassifier(DefaultToleranceMeters * scaleFactor, DefaultMaxAngle);
        }

        public double Tolerance { get; }

        public double MaxAngle { get; }

        public NeighborCandidate FindNeighbor(IEnumerable<NeighborCandidate> candidates)
        {
            // Among candidates passing IsNeighbor the nearest wins; null or empty input, or no
            // passing candidate, gives null and hence Free in Classify.
            return (candidates ?? Enumerable.Empty<NeighborCandidate>())
                .Where(IsNeighbor)
                .OrderBy(c => c.Distance)
                .FirstOrDefault();
        }

        public EndKind Classify(IEnumerable<NeighborCandidate> candidates)
        {
            return FindNeighbor(candidates) == null ? EndKind.Free : EndKind.Bound;
        }

        public bool IsNeighbor(NeighborCandidate candidate)
        {
            // Both limits get a 1e-9 slack so a value exactly at the limit still counts.
            if (candidate == null || candidate.Distance > Tolerance + 1e-9)
            {
                return false;
            }
            return NormalizeAngle(candidate.AngleDifference) <= MaxAngle + 1e-9;
        }

        public static double NormalizeAngle(double angle)
        {
            // 180 stopni to ten sam kierunek - normalizacja do [0; 90]
            double reduced = Math.Abs(angle) % Math.PI;
            // Example: 170 degrees stays 170 after the modulo and folds to 10; -200 becomes 20.
            return reduced > Math.PI / 2 ? Math.PI - reduced : reduced;
        }
    }

    /// <summary>
    /// Wzorzec linii: elementy dodatnie to kreski, ujemne to luki.
    /// </summary>
    public class LinePattern
    {
        private const double Eps = 1e-9;

        public LinePattern(IEnumerable<double> elements, bool hasShapes = false)
        {
            // Elements are copied to a new list, so later changes to the source do not alter the
            // pattern.
            Elements = (elements ?? Enumerable.Empty<double>()).ToList().AsReadOnly();
            HasShapes = hasShapes;
        }

        /// <summary>
        /// A new empty pattern on each access; with no negative elements it counts as continuous.
        /// </summary>
        public static LinePattern Continuous => new LinePattern(new double[0], false);

        public static LinePattern Dashed(double dash, double gap)
        {
            // Signs are forced, so Dashed(3, 1) and Dashed(-3, -1) both give {3, -1}.
            return new LinePattern(new double[] { Math.Abs(dash), -Math.Abs(gap) }, false);
        }

        public IReadOnlyList<double> Elements { get; }

        public bool HasShapes { get; }

        public double PatternLength => Elements.Sum(e => Math.Abs(e));

        /// <summary>
        /// Any element below -1e-9 is a gap; an empty pattern or one of only dashes is continuous.
        /// </summary>
        public bool IsContinuous => !Elements.Any(e => e < -Eps);

        /// <summary>Czy wzorzec ma dokladnie jedna kreske i co najmniej jedna luke, bez ksztaltow.</summary>
        public bool IsFittable => !HasShapes && !IsContinuous && Elements.Count(e => e > Eps) == 1;

        /// <summary>
        /// First positive element, or 0 when there is none.
        /// </summary>
        public double Dash => Elements.FirstOrDefault(e => e > Eps);

        /// <summary>
        /// Everything that is not the dash: for {-0.5, 2, -1} the length is 3.5 and the dash 2, so
        /// the gap is 1.5.
        /// </summary>
        public double Gap => PatternLength - Dash;

        /// <summary>Suma elementow poprzedzajacych pierwsza kreske.</summary>
        public double DashOffset
        {
            get
            {
                // Sums absolute values up to the first dash, so {-0.5, 2, -1} gives 0.5; a pattern
                // with no dash gives 0, not its summed length.
                double offset = 0;
                foreach (double element in Elements)
                {
                    if (element > Eps)
                    {
                        return offset;
                    }
                    offset += Math.Abs(element);
                }
                return 0;
            }
        }

        public LinePattern Scaled(double factor)
        {
            // Each element is multiplied keeping its sign, so a positive factor keeps dashes and
            // gaps apart.
            return new LinePattern(Elements.Select(e => e * factor), HasShapes);
        }
    }
}
