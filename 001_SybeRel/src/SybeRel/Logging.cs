using System;
using System.IO;


namespace SybeRel
{
	public class Logging
	{
		public static void Log(string text)
		{
			try
			{
				// Opens, appends and closes the file on every call, so each line reaches the disk
				// even if the process dies. AppName tells apart the programs that share the file.
				using (StreamWriter w = new StreamWriter(Path(),true))
				{
					
					String AppName=AppDomain.CurrentDomain.FriendlyName;

                    string date = DateTime.Now.ToString("dd MMM yyyy HH:mm:ss");
					
					w.WriteLine(AppName + "\t" + date + "\t" + text);
					w.Flush();
				}
			}
			catch
			{
				//don't allow a logging class (at least, this logging class)
				//to raise its own exceptions; can you imagine the whole thing
				//raising its own exception and causing an infinite loop, which
				//kills off the entire log?
			}
		}
		
		public static void ClearLog()
		{
			try
			{
				File.Delete(Path());
			}
			catch
			{

			}
			
		}


		private static string Path()
		{
			return System.IO.Path.GetTempPath() + @"TalsatecLog.log";
			
		}
	}
}
