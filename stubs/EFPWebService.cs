// Stand-in for the EFP web service: serves the e-filing list from EFP_EFILINGS or EFilings.xml beside the program.
using System;
using System.IO;
using System.Xml.Serialization;

namespace Syvetix.EFP.EFPCommon.EFPWebServiceSpace
{
	public class FilingInfo
	{
		public int EFilingID { get; set; }
		public string Jurisdiction { get; set; }
		public string JurisdictionName { get; set; }
		public string Type { get; set; }
		public int AssociatedEPaymentID { get; set; }
		public string FormName { get; set; }
		public string OnlyNeededIfPaymentFrequencyIs { get; set; }
		public bool ZeroWageFilingRequired { get; set; }
		public string DefaultSubmissioinMethod { get; set; }
		public string DefaultFrequency { get; set; }
		public string Agency { get; set; }
		public string FriendlyName { get; set; }
		public bool HasSpec { get; set; }
	}

	public class EFPWebService
	{
		public static EFPWebService Client { get; } = new EFPWebService();

		public FilingInfo[] GetAllEFilingsForOnPremTFC()
		{
			var file = Environment.GetEnvironmentVariable("EFP_EFILINGS") ?? Path.Combine(AppContext.BaseDirectory, "EFilings.xml");
			using (var fs = File.OpenRead(file))
			{
				return (FilingInfo[])new XmlSerializer(typeof(FilingInfo[])).Deserialize(fs);
			}
		}
	}
}
