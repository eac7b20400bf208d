// Stand-in for the maker's Syvetix.Utils library: zipping, and the Voyeur usage-logging service, which sends nothing here.
using System;
using System.IO;
using System.IO.Compression;

namespace Syvetix.Utils
{
	public static class ZipUtils
	{
		public static byte[] ZipFile(byte[] fileBytes, string fileName)
		{
			using (var ms = new MemoryStream())
			{
				using (var zip = new ZipArchive(ms, ZipArchiveMode.Create))
				using (var entry = zip.CreateEntry(fileName).Open())
				{
					entry.Write(fileBytes, 0, fileBytes.Length);
				}
				return ms.ToArray();
			}
		}
	}

	public static class VoyeurUtils
	{
		public static string RetrieveVoyeurInformation()
		{
			return Environment.MachineName + "\\" + Environment.UserName;
		}
	}
}
