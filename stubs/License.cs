// Stand-in for the maker's licence assemblies (License, UserPC) and its licence server, which no
// registry serves. It always refuses: no check ever ends in an ActiveState.
namespace License
{
    public abstract class ILicense
    {
        public abstract bool IsActive();
    }

    public abstract class AppVer
    {
    }

    public class Ver2025 : AppVer
    {
    }

    public class Ver2026 : AppVer
    {
    }

    public class Ver2027 : AppVer
    {
    }

    /// <summary>The product whose licence is checked.</summary>
    public class ZWTraffic
    {
    }
}

namespace UserPC
{
    using License;

    public class Apka
    {
        public Apka(ZWTraffic product, AppVer version)
        {
        }
    }

    public class LicenseState
    {
    }

    public class ActiveState : LicenseState
    {
    }

    public class LicenseReader
    {
        private LicenseState _state;

        public LicenseReader(Apka application)
        {
        }

        /// <summary>There is no licence server to ask, so every check is refused.</summary>
        public void Check()
        {
            _state = new LicenseState();
        }

        public LicenseState GetState()
        {
            return _state;
        }
    }
}
