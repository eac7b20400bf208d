// Stand-in for the maker's Syvetix.EFP.EFPCore library: the build's data provider, results and XML export.
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Syvetix.EFP.EFPCore
{
	public interface IDataProvider
	{
	}

	public enum EFPErrorSeverity { Warning, Fatal }

	public class EFPFile
	{
		public string FileName { get; set; }
		public byte[] FileBytes { get; set; }
		public string FileType { get; set; }
		public string SubType { get; set; }
		public string SpecID { get; set; }
		public bool IsPrimary { get; set; }
	}

	public class EFPError
	{
		public EFPErrorSeverity Severity { get; set; }
		public string ErrorType { get; set; }
		public string ErrorID { get; set; }
		public string Message { get; set; }
		public string CompanyID { get; set; }
		public string EmployeeID { get; set; }
		public string DataColumn { get; set; }
		public string AgencyErrorID { get; set; }
	}

	public class SubmissionParameter
	{
		public string Name { get; set; }
		public string Value { get; set; }
		public string EncryptionKeyType { get; set; }
	}

	public class Total
	{
		public string TotalName { get; set; }
		public string FormattedString { get; set; }
		public string UnformattedString { get; set; }
	}

	public class BuildResult
	{
		public List<EFPFile> Files { get; set; } = new List<EFPFile>();
		public List<EFPError> Errors { get; set; } = new List<EFPError>();
		public List<SubmissionParameter> SubmissionParameters { get; set; } = new List<SubmissionParameter>();
		public List<Total> Totals { get; set; } = new List<Total>();
	}

	public static class DataProviderToXml
	{
		public static byte[] GetXmlFile(IDataProvider dataProvider, string jurisdiction, string type)
		{
			var doc = new XDocument();
			using (var writer = doc.CreateWriter())
			{
				new XmlSerializer(dataProvider.GetType()).Serialize(writer, dataProvider);
			}
			doc.Root.SetAttributeValue("Jurisdiction", jurisdiction);
			doc.Root.SetAttributeValue("Type", type);
			using (var ms = new MemoryStream())
			{
				doc.Save(ms);
				return ms.ToArray();
			}
		}
	}
}
