/*
 * Reads drawing settings from a Config supplied by an ISettingsReader, either parsed from a
 * key=value file or an empty default.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Library;
using Library.Interfaces;

namespace ZWTraffic.Base
{
	public class Settings
	{
		protected Config _config;
		
		public Settings(ISettingsReader reader)
		{
			_config = reader.Settings;
		}
		
		/// <summary>
		/// A DWG_Scale of 0.5 gives 500; a missing key uses the fallback 0 passed to AsDouble.
		/// </summary>
		public double DrawingScaleFactor => DWGScale * 1000;
		
		public double DWGScale => _config.AsDouble("DWG_Scale", 0);
	}
	
	public class FileSettingsReader: ISettingsReader
	{
		public FileSettingsReader(string path)
		{
			string[] lines = File.ReadAllLines(path);
		
			_config = new Config("_");
			foreach (var line in lines)
			{
				// Splits on every '=', so only lines with exactly one '=' are kept; keys and
				// values are not trimmed.
				List<string> param = line.Split("=".ToCharArray()).ToList();
				if (param.Count == 2) _config.Set(param[0], param[1]);
			}
		}
		
		private Config _config;
		
		public Config Settings => _config;
	}
	
	public class DefaultSettings: ISettingsReader
	{
		public Config Settings => new Config("Settings");
	}
}
