// Stand-in for the Helpshift SDK's inbox (a service, not rebuilt).
namespace Helpshift
{
	public class HelpshiftInbox
	{
		private static readonly HelpshiftInbox instance = new HelpshiftInbox();

		public static HelpshiftInbox getInstance()
		{
			return instance;
		}
	}
}
