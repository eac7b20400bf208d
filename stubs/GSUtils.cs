// Stand-in for the maker's Syvetix.GSUtils library: its logger writes to standard error.
using System;

namespace Syvetix.GSUtils
{
	public static class Logger
	{
		public static void WriteToLog(string message, Exception ex)
		{
			Console.Error.WriteLine(message);
			Console.Error.WriteLine(ex);
		}
	}
}
