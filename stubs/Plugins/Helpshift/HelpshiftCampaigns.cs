// Stand-in for the Helpshift SDK's campaigns (a service, not rebuilt).
namespace Helpshift.Campaigns
{
	public class HelpshiftCampaigns
	{
		private static readonly HelpshiftCampaigns instance = new HelpshiftCampaigns();

		public static HelpshiftCampaigns getInstance()
		{
			return instance;
		}
	}
}
