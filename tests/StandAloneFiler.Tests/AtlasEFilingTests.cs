/*
 * Pins how an AtlasEFiling is resolved against the filing list, either by ID or by jurisdiction,
 * type and payment frequency. It also checks how the Crm fields, equality and display name come
 * out. The expected values rely on the list holding entries 101 to 104. An ID or combination not
 * on that list yields an invalid filing rather than an exception.
 */
using System;
using Syvetix.EFP.EFPCommon;
using Xunit;

namespace Syvetix.StandAloneFiler.Tests
{
	public class AtlasEFilingTests
	{
		static readonly DateTime Start = new DateTime(2026, 1, 1), End = new DateTime(2026, 3, 31);

		[Fact]
		public void ByAtlasIDTakesItsFieldsFromTheList()
		{
			var eFiling = new AtlasEFiling(101, SubmissionType.RegularFile, Start, End);

			Assert.True(eFiling.IsValid);
			Assert.Equal("US-CA", eFiling.Jurisdiction);
			Assert.Equal("DE 9", eFiling.Type);
			Assert.Equal("any", eFiling.PaymentFrequency);
			Assert.Equal("Employment Development Department", eFiling.AgencyName);
			// The type passed in is not kept: entry 101 comes back as RegularFileWithEpayment,
			// while 104 in the next test stays RegularFile.
			Assert.Equal(SubmissionType.RegularFileWithEpayment, eFiling.SubmissionType);
			Assert.Equal("CA", eFiling.CrmJurisdiction);
			Assert.Equal("DE 9", eFiling.CrmMagMediaType);
			Assert.Null(eFiling.CrmSubType);
			Assert.False(new AtlasEFiling(999, SubmissionType.RegularFile, Start, End).IsValid);
		}

		[Fact]
		public void ByJurisdictionTypeAndFrequencyFindsTheOneThatMatches()
		{
			// A null frequency still finds FED 1099-NEC. For NY NYS-1, Monthly gives 102,
			// Quarterly gives 103 and Annual gives none.
			var single = new AtlasEFiling("US-FED", "1099-NEC", null, Start, End);
			var monthly = new AtlasEFiling("US-NY", "NYS-1", "Monthly", Start, End);
			var quarterly = new AtlasEFiling("US-NY", "NYS-1", "Quarterly", Start, End);

			Assert.True(single.IsValid);
			Assert.Equal(104, single.AtlasID);
			Assert.Equal(SubmissionType.RegularFile, single.SubmissionType);
			Assert.Equal("FED", single.CrmJurisdiction);
			Assert.Equal("1099", single.CrmMagMediaType);
			Assert.Equal("NEC", single.CrmSubType);
			Assert.Equal(102, monthly.AtlasID);
			Assert.Equal(103, quarterly.AtlasID);
			Assert.True(monthly.IsValid && quarterly.IsValid);
			Assert.False(new AtlasEFiling("US-NY", "NYS-1", "Annual", Start, End).IsValid);
			Assert.False(new AtlasEFiling("US-ZZ", "NYS-1", "Monthly", Start, End).IsValid);
		}

		[Fact]
		public void EqualsComparesJurisdictionTypeSubTypeAndFrequency()
		{
			var byID = new AtlasEFiling(102, SubmissionType.RegularFile, Start, End);

			// A filing built from ID 102 equals one looked up as NY NYS-1 Monthly; 103, the
			// quarterly entry, is not equal to it.
			Assert.True(byID.Equals(new AtlasEFiling("US-NY", "NYS-1", "Monthly", Start, End)));
			Assert.False(byID.Equals(new AtlasEFiling(103, SubmissionType.RegularFile, Start, End)));
		}

		/// <summary>
		/// The rows pin the display rules by example. US-OH-RITA gives RITA Return, and FED with
		/// subtype NEC gives FED - 1099(NEC). 1099-MISC with no subtype gives US-FED - 1099(M).
		/// </summary>
		[Theory]
		[InlineData("US-OH-RITA", "Regional Income Tax Agency", "Form 11", "OH-RITA", "Form 11", null, "RITA Return")]
		[InlineData("US-PA-PHL", "Philadelphia", "Wage Tax", "PA-PHL", "Wage Tax", null, "Philadelphia Return")]
		[InlineData("US-CA", "California", "New Hire", "CA", "New Hire", null, "CA - New Hire")]
		[InlineData("US-FED", null, "1099-NEC", "FED", "1099", "NEC", "FED - 1099(NEC)")]
		[InlineData("US-FED", null, "1099-MISC", "FED", "1099", null, "US-FED - 1099(M)")]
		[InlineData("US-FED", null, "W-2G", "FED", "1099", "W2G", "FED - W2G")]
		[InlineData("US-CA", "California", "DE 9", "CA", "DE 9", null, "CA - DE 9")]
		public void FriendlyDisplayNameFollowsTheFilingsKind(string jurisdiction, string jurisdictionName, string type, string crmJurisdiction, string crmMagMediaType, string crmSubType, string expected)
		{
			// ID 0 matches no entry, so every field the display name reads is set here. IsValid is
			// forced true because an invalid filing shows its ToString instead.
			var eFiling = new AtlasEFiling(0, SubmissionType.RegularFile, Start, End)
			{
				Jurisdiction = jurisdiction,
				JurisdictionName = jurisdictionName,
				Type = type,
				FriendlyName = "Return",
				CrmJurisdiction = crmJurisdiction,
				CrmMagMediaType = crmMagMediaType,
				CrmSubType = crmSubType,
				IsValid = true
			};

			Assert.Equal(expected, eFiling.FriendlyDisplayName);
		}

		[Fact]
		public void FriendlyDisplayNameOfAnInvalidFilingIsItsToString()
		{
			Assert.Equal("INVALID:  ", new AtlasEFiling(999, SubmissionType.RegularFile, Start, End).FriendlyDisplayName);
		}
	}
}
