/*
 * Checks product licences per year: each subclass only supplies its AppVer, and the shared
 * IsActive builds a reader for that version.
 */
using License;
using UserPC;

namespace ZWTraffic.Base
{
	public abstract class ZWTrafficLicense : ILicense
	{
		protected ZWTrafficLicense()
		{
		}
		
		public override bool IsActive()
		{
			LicenseReader reader = new LicenseReader(new Apka(new License.ZWTraffic(), ver));
			// Check runs before GetState, and only an ActiveState counts as active.
			reader.Check();
			return reader.GetState() is ActiveState;
		}
		
		protected abstract AppVer ver {get;}
	}
	
	public class ZWTraffic2025License : ZWTrafficLicense
	{
		private ZWTraffic2025License() {}
		
		protected override AppVer ver {
			get { return new Ver2025(); }
		}
	}
	
	public class ZWTraffic2026License : ZWTrafficLicense
	{
		public ZWTraffic2026License()
		{
		}
		
		protected override AppVer ver {
			get { return new Ver2026(); }
		}
	}
	
	public class ZWTraffic2027License : ZWTrafficLicense
	{
		private ZWTraffic2027License() {}

		protected override AppVer ver {
			get { return new Ver2027(); }
		}
	}
}
