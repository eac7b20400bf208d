/*
 * Describes one e-filing and fills in its details from a filing catalogue fetched once from the
 * web service. One constructor matches by catalogue ID, and the other matches by jurisdiction and
 * type, using the payment frequency to choose among several entries. A match sets IsValid and
 * derives the Crm values from a JurType. Without a match, only the passed values are kept and
 * IsValid stays false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syvetix.EFP.EFPCore;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;
using Syvetix.EFP.EFPCommon;
using Syvetix.EFP;
using System.Xml.Serialization;
using Syvetix.GSUtils;

namespace Syvetix.StandAloneFiler
{
	/// <summary>
	/// Holds the filing parameters that the web service mandates, as well as other stuff that doesn't.
	/// </summary>
	[Serializable]
	public class AtlasEFiling
	{
		static List<FilingInfo> _atlasEFilingInfoFromWS;
		internal static List<FilingInfo> AtlasEFilingInfoFromWS
		{
			get
			{
				// The web service is called on the first read only; every later read, from any
				// instance, returns the same static list.
				if (_atlasEFilingInfoFromWS == null)
				{
					_atlasEFilingInfoFromWS = new List<FilingInfo>();
					_atlasEFilingInfoFromWS.AddRange(EFPWebService.Client.GetAllEFilingsForOnPremTFC());
				}
				return _atlasEFilingInfoFromWS;
			}
		}

		private AtlasEFiling() { }
		public AtlasEFiling(int atlasID, SubmissionType submissionType, DateTime startDate, DateTime endDate)
		{
			AtlasID = atlasID;
			SubmissionType = submissionType;
			ReportingPeriodBeginDate = startDate;
			ReportingPeriodEndDate = endDate;

			// SingleOrDefault throws if two catalogue entries share this ID; no entry gives null
			// and an invalid filing.
			var info = AtlasEFilingInfoFromWS.Where(a => a.EFilingID == atlasID).SingleOrDefault();
			if (info == null)
			{
				IsValid = false;
				return;
			}
			Jurisdiction = info.Jurisdiction;
			JurisdictionName = info.JurisdictionName;
			Type = info.Type;
			// Overrides the submission type passed in: a nonzero associated e-payment ID means
			// RegularFileWithEpayment.
			SubmissionType = info.AssociatedEPaymentID == 0 ? SubmissionType.RegularFile : SubmissionType.RegularFileWithEpayment;
			FormName = info.FormName;
			// Here the payment frequency comes from the catalogue entry, while the other
			// constructor keeps the caller's value.
			PaymentFrequency = info.OnlyNeededIfPaymentFrequencyIs;
			ZeroWageFilingRequired = info.ZeroWageFilingRequired;
			DefaultSubmissionMethod = info.DefaultSubmissioinMethod;
			DefaultFrequency = info.DefaultFrequency;
			AgencyName = info.Agency;
			FriendlyName = info.FriendlyName;
			HasSpec = info.HasSpec;

			IsValid = true;

			var jt = new JurType(Jurisdiction, Type);
			this.CrmJurisdiction = jt.CrmJurisdiction;
			this.CrmMagMediaType = jt.CrmMagMediaType;
			this.CrmSubType = jt.CrmSubType;
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			var eFiling = obj as AtlasEFiling;
			if (eFiling == null) return false;

			// Two filings are equal when jurisdiction, type, Crm subtype and payment frequency
			// match, with a null frequency counting as empty; dates, ID and validity are ignored.
			return Jurisdiction == eFiling.Jurisdiction && Type == eFiling.Type
				&& CrmSubType == eFiling.CrmSubType && (PaymentFrequency ?? "") == (eFiling.PaymentFrequency ?? "");
		}

		public AtlasEFiling(string jurisdiction, string type, string paymentFrequency, DateTime startDate, DateTime endDate)
		{
			Jurisdiction = jurisdiction;
			Type = type;
			PaymentFrequency = paymentFrequency;
			ReportingPeriodBeginDate = startDate;
			ReportingPeriodEndDate = endDate;

			var infos =
				from a in AtlasEFilingInfoFromWS
				where a.Jurisdiction == Jurisdiction && a.Type == Type
				select a;
			if (infos.Count() == 0)
			{
				IsValid = false;
				return;
			}
			// A single entry for the jurisdiction and type is taken whatever the payment
			// frequency.
			if (infos.Count() == 1)
			{
				AtlasID = infos.Single().EFilingID;
				SubmissionType = infos.Single().AssociatedEPaymentID == 0 ? SubmissionType.RegularFile : SubmissionType.RegularFileWithEpayment;
				FormName = infos.Single().FormName;
				ZeroWageFilingRequired = infos.Single().ZeroWageFilingRequired;
				DefaultSubmissionMethod = infos.Single().DefaultSubmissioinMethod;
				DefaultFrequency = infos.Single().DefaultFrequency;
				AgencyName = infos.Single().Agency;
				JurisdictionName = infos.Single().JurisdictionName;
				FriendlyName = infos.Single().FriendlyName;
				HasSpec = infos.Single().HasSpec;
				IsValid = true;
			}
			else
			{
				IsValid = false;
				foreach (var info in infos)
				{
					// With several entries, one applies if it is marked "any" or if its frequency
					// text contains the given one. The loop never breaks, so the last such entry
					// wins, and no such entry leaves the filing invalid.
					if (info.OnlyNeededIfPaymentFrequencyIs == "any" || (paymentFrequency != null && info.OnlyNeededIfPaymentFrequencyIs.Contains(paymentFrequency)))
					{
						AtlasID = info.EFilingID;
						SubmissionType = info.AssociatedEPaymentID == 0 ? SubmissionType.RegularFile : SubmissionType.RegularFileWithEpayment;
						FormName = info.FormName;
						ZeroWageFilingRequired = info.ZeroWageFilingRequired;
						DefaultSubmissionMethod = info.DefaultSubmissioinMethod;
						DefaultFrequency = info.DefaultFrequency;
						AgencyName = info.Agency;
						JurisdictionName = info.JurisdictionName;
						FriendlyName = info.FriendlyName;
						HasSpec = info.HasSpec;
						IsValid = true;
					}
				}
			}

			// Crm values are set only for a matched filing; an invalid one keeps them null.
			if (IsValid)
			{
				var jt = new JurType(Jurisdiction, Type);
				this.CrmJurisdiction = jt.CrmJurisdiction;
				this.CrmMagMediaType = jt.CrmMagMediaType;
				this.CrmSubType = jt.CrmSubType;
			}
		}
		public int AtlasID { get; set; }
		public SubmissionType SubmissionType { get; set; }
		public string Jurisdiction { get; set; }
		public string JurisdictionName { get; set; }
		public string Type { get; set; }
		public string FormName { get; set; }
		public string PaymentFrequency { get; set; }
		public DateTime ReportingPeriodBeginDate { get; set; }
		public DateTime ReportingPeriodEndDate { get; set; }
		public bool ZeroWageFilingRequired { get; set; }
		public string DefaultSubmissionMethod { get; set; }
		public string DefaultFrequency { get; set; }
		public string AgencyName { get; set; }
		public string FriendlyName { get; set; }

		public bool HasSpec { get; set; }

		public string ReturnName
		{
			get
			{
				return FriendlyName;
			}
		}

		public string CrmJurisdiction { get; set; }
		public string CrmMagMediaType { get; set; }
		public string CrmSubType { get; set; }

		/// <summary>
		/// Determines whether this AtlasEFiling object is valid or not
		/// </summary>
		public bool IsValid { get; set; }

		public string SubmissionID { get; set; }
		public string ContactName { get; set; }
		public string ContactPhone { get; set; }
		public string ContactPhoneExt { get; set; }
		public string ContactEmail { get; set; }

		public string InputXml { get; set; }
	
		
	public string FriendlyDisplayName
        {

            get
            {
				try
				{
					// Cases are tried in order. The regional agency gets a RITA prefix, and
					// jurisdiction codes over six characters show the name. New Hire drops the
					// code's first three characters ("US-AB" gives "AB - New Hire"), and 1099
					// media types get a form label.
					if (JurisdictionName == "Regional Income Tax Agency")
					{
						return string.Format("RITA {0}", FriendlyName);
					}
					else if(Jurisdiction.Length > 6)
					{
						return string.Format("{0} {1}", JurisdictionName, FriendlyName);
					}
					else if (Type == "New Hire")
					{
						return string.Format("{0} - {1}", Jurisdiction.Substring(3), Type);
					}
					else if (CrmMagMediaType == "1099")
					{
						// With no Crm subtype, Type "1099-R" yields characters 0 to 3 and the one
						// at index 5, so jurisdiction "AB" shows as "AB - 1099(R)".
						if (CrmSubType == null && Type.Length > 5)
						{
							return string.Format("{0} - {1}({2})", Jurisdiction, Type.Substring(0, 4), Type.Substring(5, 1));
						}
						else
						{
							// Otherwise a Type containing "1099" shows the media type plus the
							// subtype in parentheses, and any other Type shows the Crm subtype
							// alone.
							var typeIs1099 = Type.Contains("1099");
							var mediaType = typeIs1099 ? CrmMagMediaType : CrmSubType;
							var subType = "";
							if (typeIs1099)
							{
								subType = (CrmSubType ?? "").Length > 0 ? "(" + CrmSubType + ")" : "";
							}
							return string.Format("{0} - {1}{2}", CrmJurisdiction, mediaType, subType);
						}
					}
					// Default label: Crm jurisdiction and media type, with the subtype in
					// parentheses when it is non-empty.
					return string.Format("{0} - {1}{2}", this.CrmJurisdiction, this.CrmMagMediaType, (CrmSubType ?? "").Length > 0 ? "(" + this.CrmSubType + ")" : "");
				}
				catch(Exception ex)
				{
					// Any failure, such as a null Jurisdiction or Type, is logged and the ToString
					// text is shown instead.
					Logger.WriteToLog("Error displaying friendly atlas filing name", ex);
					return this.ToString();
				}
            }
        }
        public override string ToString()
		{
			// An invalid filing is prefixed, for example "INVALID: AB 1099-R".
			return string.Format("{2}{0} {1}", Jurisdiction, Type, IsValid ? string.Empty : "INVALID: ");
		}
	}
}
