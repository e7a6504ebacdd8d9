using System;
using ZWTraffic.Base.Linetypes;

namespace ZWTraffic.Base
{
    /// <summary>
    /// Zakres realizacji linii przerywanej. StartDist/EndDist wyznaczane sa
    /// przy tworzeniu tak, by w zakresie miescila sie calkowita liczba kresek wzorca.
    /// </summary>
    public class LinetypeRange : IRangeProvider
    {
        /// <summary>
        /// Shorthand for a single dash/gap pattern with both ends free, so there is no leading gap
        /// and the leftover length is centred.
        /// </summary>
        public LinetypeRange(IRangeProvider baseRange, double lineDist, double spaceDist)
            : this(baseRange, LinePattern.Dashed(lineDist, spaceDist), EndKind.Free, EndKind.Free)
        {
        }

        public LinetypeRange(IRangeProvider baseRange, LinePattern pattern, EndKind startKind, EndKind endKind)
        {
            BaseRange = baseRange ?? throw new ArgumentNullException("baseRange");
            Pattern = pattern ?? throw new ArgumentNullException("pattern");
            StartKind = startKind;
            EndKind = endKind;
            Evaluate();
        }

        private const double Eps = 1e-9;

        public IRangeProvider BaseRange { get; }

        public LinePattern Pattern { get; }

        /// <summary>Rodzaj konca linii na poczatku zakresu.</summary>
        public EndKind StartKind { get; }

        /// <summary>Rodzaj konca linii na koncu zakresu.</summary>
        public EndKind EndKind { get; }

        public double StartDist { get; private set; }

        public double EndDist { get; private set; }

        /// <summary>Start pierwszej kreski z realizacji.</summary>
        public double FirstDashStart { get; private set; }

        /// <summary>Koniec ostatniej kreski z realizacji.</summary>
        public double LastDashEnd { get; private set; }

        /// <summary>Liczba kresek zmiesczonych w zakresie.</summary>
        public int DashCount { get; private set; }

        /// <summary>Nadmiar zakresu na poczatku, gdy poczatek jest zwiazany z sasiadem.</summary>
        public double StartExtension { get; private set; }

        /// <summary>Nadmiar zakresu na koncu, gdy koniec jest zwiazany z sasiadem.</summary>
        public double EndExtension { get; private set; }

        /// <summary>Czy zakres miesci co najmniej jedna kreske.</summary>
        public bool IsFitted { get; private set; }

        /// <summary>Czy base range jest za krotki na wzorzec.</summary>
        public bool IsTooShort { get; private set; }

        /// <summary>
        /// Fits a whole number of dashes into the base range and centres them. Bound ends keep one
        /// full gap to their neighbour, and the start also keeps the pattern's DashOffset.
        /// </summary>
        private void Evaluate()
        {
            double a = BaseRange.StartDist;
            double b = BaseRange.EndDist;
            double length = b - a;

            // Start from the base range so that a pattern that cannot be fitted, or a range that
            // is too short, reports the base range unchanged.
            StartDist = a;
            EndDist = b;
            FirstDashStart = a;
            LastDashEnd = b;

            if (!Pattern.IsFittable)
            {
                return;
            }

            double dash = Pattern.Dash;
            double gap = Pattern.Gap;
            double dashOffset = Pattern.DashOffset;

            // luka na poczatku nigdy mniejsza niz dashOffset wzorca
            double startGap = Math.Max(StartKind == EndKind.Bound ? gap : 0, dashOffset);
            double endGap = EndKind == EndKind.Bound ? gap : 0;

            // n dashes need only n-1 gaps, hence the added gap. Eps stops an exact fit from
            // rounding down. Example: length 10, dash 1, gap 1, free ends, no offset gives
            // floor(11/2) = 5 dashes.
            int n = (int)Math.Floor((length - startGap - endGap + gap) / (dash + gap) + Eps);
            if (n < 1)
            {
                IsTooShort = true;
                return;
            }

            double span = n * dash + (n - 1) * gap + startGap + endGap;
            // In the example above the span is 5+4 = 9, so the extra is 1 and 0.5 goes to each
            // end.
            double extra = Math.Max(0, length - span);

            DashCount = n;
            FirstDashStart = a + extra / 2 + startGap;
            LastDashEnd = FirstDashStart + n * dash + (n - 1) * gap;
            // StartDist is moved back by DashOffset so that the pattern's leading gap begins
            // exactly there.
            StartDist = FirstDashStart - dashOffset;
            EndDist = LastDashEnd;
            // Only bound ends report the half of the extra that they absorb.
            StartExtension = StartKind == EndKind.Bound ? extra / 2 : 0;
            EndExtension = EndKind == EndKind.Bound ? extra / 2 : 0;
            IsFitted = true;
        }
    }
}
