using System;
using System.Collections;
using System.IO;
using Library;

namespace ZWTraffic.Base
{
	public class ZWTraffic_HelpCFG
	{
		/// <summary>
		/// The cache is static and shared by every instance. It stays empty, and is reloaded, until
		/// a read succeeds.
		/// </summary>
		private static Hashtable _cfg = new Hashtable();
		
		public static Logger Log;
		public static string Path;
		
		public ZWTraffic_HelpCFG() {}
		
		protected void load()
		{
			try {
				String[] fileContent = File.ReadAllLines(path());
				foreach (String currentLine in fileContent)
				{
					String[] column = currentLine.Split(new char[]{'\t'});
					// Only lines with exactly two tab-separated columns are kept. A repeated key
					// takes the value of its last line.
					if (column.Length == 2) _cfg[column[0]] = column[1];
				}
			} catch (Exception e) {if (Log != null) Log.Print(e.Message);}
		}
		
		private string path() { return Path + @"\help.cfg"; }
		
		public string Get(string cfgname)
		{
			if (_cfg.Count == 0) load();
			object o = _cfg[cfgname];
			// An unknown key gives an empty string, never null.
			if (o == null) return "";
			return o.ToString();
		}
	}
}
