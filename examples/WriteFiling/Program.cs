/*
 * Runs the filing library end to end into the folder named by the first argument. It resolves one
 * filing by ID and one by jurisdiction, type and frequency, and prints each one's display name and
 * validity. It writes the filing XML and the zipped provider XML, fills a build result by hand and
 * writes it out. It then lists the folder, so a run shows what each call produced.
 */
using System;
using System.IO;
using System.Text;
using Syvetix.EFP.EFPCommon;
using Syvetix.EFP.EFPCore;

namespace Syvetix.StandAloneFiler.Examples
{
	public class Employer : IDataProvider
	{
		public string Name { get; set; }
		public decimal Wages { get; set; }
	}

	public class Program
	{
		public static void Main(string[] args)
		{
			// CreateDirectory returns the folder if it already exists, so reruns write into it.
			// With no argument, args[0] throws before anything is written.
			var outputDirectory = Directory.CreateDirectory(args[0]).FullName;
			var start = new DateTime(2026, 1, 1);
			var end = new DateTime(2026, 3, 31);

			var eFiling = new AtlasEFiling(101, SubmissionType.RegularFile, start, end);
			var byFrequency = new AtlasEFiling("US-NY", "NYS-1", "Quarterly", start, end);
			foreach (var filing in new[] { eFiling, byFrequency })
			{
				Console.WriteLine("{0} (valid: {1})", filing.FriendlyDisplayName, filing.IsValid);
			}

			EFPBuilder.WriteAtlasEFilingXmlFile(eFiling, outputDirectory);
			EFPBuilder.ZipAndWriteXmlFile(eFiling, new Employer { Name = "Acme Corp", Wages = 125000m }, outputDirectory);

			var buildResult = new BuildResult();
			buildResult.Files.Add(new EFPFile { FileName = "DE9.txt", FileBytes = Encoding.ASCII.GetBytes("Acme Corp\t125000.00"), FileType = "DetailFile", IsPrimary = true });
			// A warning still lets the build's files, parameters and totals be written; the
			// builder tests show that only a fatal error cuts the output down to Errors.txt.
			buildResult.Errors.Add(new EFPError { Severity = EFPErrorSeverity.Warning, ErrorID = "W1", Message = "Contact phone is missing" });
			buildResult.SubmissionParameters.Add(new SubmissionParameter { Name = "EmployerAccount", Value = "123-4567-8" });
			buildResult.Totals.Add(new Total { TotalName = "Wages", FormattedString = "$125,000.00", UnformattedString = "125000.00" });
			EFPBuilder.WriteBuildResultXmlFile(buildResult, outputDirectory);
			EFPBuilder.WriteErrorsFilesParametersAndTotalsFromNewBuild(buildResult, outputDirectory);
			EFPBuilder.LogBuildToVoyeur(eFiling, false, true, false, false, null);

			var files = Directory.GetFiles(outputDirectory);
			// Ordinal sorting gives a fixed listing order whatever the file system returns;
			// capitals sort before lower case.
			Array.Sort(files, StringComparer.Ordinal);
			foreach (var file in files)
			{
				Console.WriteLine(Path.GetFileName(file));
			}
		}
	}
}
