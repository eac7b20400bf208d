/*
 * Defines the contract for builders that turn a filing and its data into a BuildResult, report
 * progress as ticks out of a total, and say which filings they handle.
 */
using Syvetix.EFP;
using Syvetix.EFP.EFPCore;

namespace Syvetix.StandAloneFiler
{
	public delegate void FilingInfoDelegate(int ticks, int total);
	public interface IEFPBuilder
	{
		BuildResult Build(AtlasEFiling eFiling, IDataProvider dataProvider, FilingInfoDelegate callback, string outputDirectory);
		BuildResult EditAndBuild(AtlasEFiling eFiling, IDataProvider dataProvider, FilingInfoDelegate callback, string outputDirectory, string editorCacheDirectory, bool isFirstParty = true);
		bool ClaimResponsibility(AtlasEFiling eFiling);
	}
}
