// Stand-in for the maker's Syvetix.EFP.EFPCommon library: submission types and the Atlas to CRM code mapping.
namespace Syvetix.EFP.EFPCommon
{
	public enum SubmissionType { RegularFile, RegularFileWithEpayment }

	public class JurType
	{
		public JurType(string jurisdiction, string type)
		{
			CrmJurisdiction = jurisdiction.StartsWith("US-") ? jurisdiction.Substring(3) : jurisdiction;
			var is1099 = type == "1099" || type.StartsWith("1099-");
			CrmMagMediaType = is1099 ? "1099" : type;
			CrmSubType = is1099 && type.Length > 5 ? type.Substring(5) : null;
		}

		public string CrmJurisdiction { get; set; }
		public string CrmMagMediaType { get; set; }
		public string CrmSubType { get; set; }
	}
}
