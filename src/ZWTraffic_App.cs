/*
 * Builds folder paths from the directory holding the executing assembly, joining the Configuration
 * and Templates subfolders with a backslash.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace ZWTraffic.Base
{
	public class ZWTraffic_App
	{
		public static string Path=> System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        public static string ConfigsPath=> ZWTraffic_App.Path + @"\Configuration";
        public static string TemplatesPath=> ZWTraffic_App.Path + @"\Templates";
        
        


    } 
}
