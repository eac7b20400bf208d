/*
 * Checks the builder's writers against a temporary folder. xUnit makes a new instance per test, so
 * each test gets its own folder, and Dispose deletes it with its contents. Filing 104 supplies the
 * jurisdiction and type stamped on the zipped XML. Output is read back with XmlSerializer or
 * listed by name.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml.Serialization;
using Syvetix.EFP.EFPCommon;
using Syvetix.EFP.EFPCore;
using Xunit;

namespace Syvetix.StandAloneFiler.Tests
{
	public class Employer : IDataProvider
	{
		public string Name { get; set; }
	}

	public class EFPBuilderTests : IDisposable
	{
		readonly string folder = Directory.CreateTempSubdirectory().FullName;
		readonly AtlasEFiling eFiling = new AtlasEFiling(104, SubmissionType.RegularFile, new DateTime(2026, 1, 1), new DateTime(2026, 12, 31));

		public void Dispose()
		{
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// Builds one item in each list. Passing null leaves Errors empty, which is the case where
		/// no Errors.txt is expected.
		/// </summary>
		static BuildResult NewBuild(EFPErrorSeverity? severity)
		{
			var buildResult = new BuildResult();
			buildResult.Files.Add(new EFPFile { FileName = "detail.txt", FileBytes = Encoding.ASCII.GetBytes("detail"), FileType = "DetailFile" });
			buildResult.SubmissionParameters.Add(new SubmissionParameter { Name = "TIN", Value = "123456789" });
			buildResult.Totals.Add(new Total { TotalName = "Wages", FormattedString = "$1,000.00", UnformattedString = "1000" });
			if (severity != null)
			{
				buildResult.Errors.Add(new EFPError { Severity = severity.Value, Message = "Missing TIN" });
			}
			return buildResult;
		}

		T ReadXml<T>(string fileName)
		{
			using (var fs = File.OpenRead(Path.Combine(folder, fileName)))
			{
				return (T)new XmlSerializer(typeof(T)).Deserialize(fs);
			}
		}

		[Fact]
		public void ZipAndWriteXmlFileReplacesOutXmlZip()
		{
			// The stale text is not a valid zip, so ZipFile.OpenRead would throw unless the file
			// is replaced.
			File.WriteAllText(Path.Combine(folder, "out.xml.zip"), "old");

			EFPBuilder.ZipAndWriteXmlFile(eFiling, new Employer { Name = "Acme" }, folder);

			using (var zip = ZipFile.OpenRead(Path.Combine(folder, "out.xml.zip")))
			using (var xml = zip.GetEntry("out.xml").Open())
			{
				var root = XDocument.Load(xml).Root;
				Assert.Equal("Acme", root.Element("Name").Value);
				Assert.Equal("US-FED", root.Attribute("Jurisdiction").Value);
				Assert.Equal("1099-NEC", root.Attribute("Type").Value);
			}
		}

		[Fact]
		public void WriteAtlasEFilingXmlFileReadsBackEqual()
		{
			EFPBuilder.WriteAtlasEFilingXmlFile(eFiling, folder);

			// Assert.Equal falls back on AtlasEFiling's Equals, so the round trip is checked only
			// as far as that comparison goes.
			Assert.Equal(eFiling, ReadXml<AtlasEFiling>("AtlasEFiling.xml"));
		}

		[Fact]
		public void WriteBuildResultXmlFileReadsBackItsLists()
		{
			EFPBuilder.WriteBuildResultXmlFile(NewBuild(EFPErrorSeverity.Warning), folder);

			var buildResult = ReadXml<BuildResult>("BuildResult.xml");
			// XmlSerializer stores the byte array as base64, and it must decode back to the same
			// ASCII text.
			Assert.Equal("detail", Encoding.ASCII.GetString(buildResult.Files.Single().FileBytes));
			Assert.Equal("Missing TIN", buildResult.Errors.Single().Message);
			Assert.Equal("123456789", buildResult.SubmissionParameters.Single().Value);
			Assert.Equal("1000", buildResult.Totals.Single().UnformattedString);
		}

		[Fact]
		public void WriteFilesReplacesEachFileOfTheBuild()
		{
			// The old text is longer than "detail", so a write that did not truncate would leave a
			// tail and fail the exact match.
			File.WriteAllText(Path.Combine(folder, "detail.txt"), "older text");

			EFPBuilder.WriteFiles(NewBuild(null), folder);

			Assert.Equal("detail", File.ReadAllText(Path.Combine(folder, "detail.txt")));
		}

		/// <summary>
		/// With a warning every output appears, Errors.txt included. A fatal error leaves only
		/// Errors.txt, and no error leaves it out. Ordinal order puts capitals first, so detail.txt
		/// ends the list.
		/// </summary>
		[Theory]
		[InlineData(EFPErrorSeverity.Warning, "BuiltFiles.txt,Errors.txt,Excel Output.xls,SubmissionParameters.txt,Totals.txt,detail.txt")]
		[InlineData(EFPErrorSeverity.Fatal, "Errors.txt")]
		[InlineData(null, "BuiltFiles.txt,Excel Output.xls,SubmissionParameters.txt,Totals.txt,detail.txt")]
		public void WriteErrorsFilesParametersAndTotalsSkipsAllButErrorsOnAFatalError(EFPErrorSeverity? severity, string expected)
		{
			EFPBuilder.WriteErrorsFilesParametersAndTotalsFromNewBuild(NewBuild(severity), folder);

			var files = Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal);
			Assert.Equal(expected, string.Join(",", files));
			// Each list holds one item, and every text file except the build's own detail.txt must
			// have exactly two lines.
			foreach (var text in Directory.GetFiles(folder, "*.txt").Where(f => !f.EndsWith("detail.txt")))
			{
				Assert.Equal(2, File.ReadAllLines(text).Length);
			}
		}
	}
}
