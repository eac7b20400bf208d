/*
 * Writes the products of a filing build into an output directory: a zipped XML export of the data
 * provider, XML-serialized copies of the filing and the build result, the built files themselves,
 * and tab-separated reports of errors, files, submission parameters and totals. The single-target
 * writers delete any existing file first and wrap a failed delete in an exception naming the path.
 * A locked file therefore stops the write before anything new is produced.
 */
using Syvetix.EFP;
using Syvetix.EFP.EFPCore;
using Syvetix.StandAloneFiler;
using Syvetix.Utils;
using Syvetix.GSUtils;
using System;
using System.IO;
using System.Xml.Serialization;

namespace Syvetix.StandAloneFiler
{
	public class EFPBuilder
	{
		public static void ZipAndWriteXmlFile(AtlasEFiling eFiling, IDataProvider dataProvider, string outputDirectory)
		{
			var file = Path.Combine(outputDirectory, "out.xml.zip");

			if (File.Exists(file))
			{
				try
				{
					File.Delete(file);
				}
				catch (Exception ex)
				{
					throw new Exception(string.Format("Unable to delete an existing file while trying to save the file {0}.", file), ex);
				}
			}

			// The XML is taken for the filing's jurisdiction and type only, and is stored in the
			// archive under the entry name out.xml.
			var zipBytes = ZipUtils.ZipFile(DataProviderToXml.GetXmlFile(dataProvider, eFiling.Jurisdiction, eFiling.Type), "out.xml");

			File.WriteAllBytes(file, zipBytes);
		}

		public static void WriteAtlasEFilingXmlFile(AtlasEFiling eFiling, string outputDirectory)
		{
			var file = Path.Combine(outputDirectory, "AtlasEFiling.xml");

			if (File.Exists(file))
			{
				try
				{
					File.Delete(file);
				}
				catch (Exception ex)
				{
					throw new Exception(string.Format("Unable to delete an existing file while trying to save the file {0}.", file), ex);
				}
			}

			var xmlSerializer = new XmlSerializer(typeof(AtlasEFiling));
			// FileShare.ReadWrite lets other readers and writers open the file while it is being
			// serialized.
			using (var fs = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
			{
				xmlSerializer.Serialize(fs, eFiling);
				fs.Close();
			}
		}

		public static void WriteBuildResultXmlFile(BuildResult buildResult, string outputDirectory)
		{
			var file = Path.Combine(outputDirectory, "BuildResult.xml");

			if (File.Exists(file))
			{
				try
				{
					File.Delete(file);
				}
				catch (Exception ex)
				{
					throw new Exception(string.Format("Unable to delete an existing file while trying to save the file {0}.", file), ex);
				}
			}

			var xmlSerializer = new XmlSerializer(typeof(BuildResult));
			using (var fs = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
			{
				xmlSerializer.Serialize(fs, buildResult);
				fs.Close();
			}
		}

		public static void WriteFiles(BuildResult buildResult, string outputDirectory)
		{
			foreach (var efile in buildResult.Files)
			{
				// Each built file is saved under its own FileName, replacing any file already
				// there.
				var file = Path.Combine(outputDirectory, efile.FileName);

				if (File.Exists(file))
				{
					try
					{
						File.Delete(file);
					}
					catch (Exception ex)
					{
						throw new Exception(string.Format("Unable to delete an existing file while trying to save the file {0}.", file), ex);
					}
				}

				File.WriteAllBytes(file, efile.FileBytes);
			}
		}

		public static void WriteErrorsFilesParametersAndTotalsFromNewBuild(BuildResult buildResult, string outputDirectory)
		{
			var hasFatalError = false;
			// Errors.txt is written only when there are errors; one left from an earlier run is
			// not removed.
			if (buildResult.Errors.Count > 0)
			{
				using (var sw = new StreamWriter(Path.Combine(outputDirectory, "Errors.txt")))
				{
					sw.WriteLine("Severity\tErrorType\tErrorID\tMessage\tCompanyID\tEmployeeID\tDataColumn\tAgencyErrorID");
					foreach (var error in buildResult.Errors)
					{
						if (error.Severity == EFPErrorSeverity.Fatal)
						{
							hasFatalError = true;
						}
						sw.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}", error.Severity, error.ErrorType, error.ErrorID, error.Message, error.CompanyID, error.EmployeeID, error.DataColumn, error.AgencyErrorID);
					}
				}
			}

			// Any fatal error suppresses the file list, the built files, and the parameter and
			// totals reports; the errors are still written above.
			if (!hasFatalError)
			{
				using (var sw = new StreamWriter(Path.Combine(outputDirectory, "BuiltFiles.txt")))
				{
					sw.WriteLine("FileName\tFileType\tSubType\tSpecID\tIsPrimary");
					foreach (var efile in buildResult.Files)
					{
						sw.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}", efile.FileName, efile.FileType, efile.SubType, efile.SpecID, efile.IsPrimary);
						// There is no delete-first step here; WriteAllBytes overwrites an existing
						// file of the same name.
						File.WriteAllBytes(Path.Combine(outputDirectory, efile.FileName), efile.FileBytes);
						if (efile.FileType == "DetailFile")
						{
							// A detail file is also copied as Excel Output.xls; with several
							// detail files, the last one written wins.
							File.WriteAllBytes(Path.Combine(outputDirectory, "Excel Output.xls"), efile.FileBytes);
						}
					}
				}

				// StreamWriter on a path overwrites any earlier report rather than appending to
				// it.
				using (var sw = new StreamWriter(Path.Combine(outputDirectory, "SubmissionParameters.txt")))
				{
					sw.WriteLine("Name\tValue\tEncryptionKeyType");
					foreach (var param in buildResult.SubmissionParameters)
					{
						sw.WriteLine("{0}\t{1}\t{2}", param.Name, param.Value, param.EncryptionKeyType);
					}
				}

				using (var sw = new StreamWriter(Path.Combine(outputDirectory, "Totals.txt")))
				{
					sw.WriteLine("TotalName\tFormattedString\tUnformattedString");
					foreach (var total in buildResult.Totals)
					{
						sw.WriteLine("{0}\t{1}\t{2}", total.TotalName, total.FormattedString, total.UnformattedString);
					}
				}
			}
		}

		public static void LogBuildToVoyeur(AtlasEFiling eFiling, bool advancedMode, bool succeeded, bool is94x, bool fromTfc, string theirID)
		{
			VoyeurUtils.RetrieveVoyeurInformation();
		}
	}
}
