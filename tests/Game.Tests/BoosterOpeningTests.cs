using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.ScreensTests;

namespace Game.Tests
{
    // Booster opening.
    public class BoosterOpeningTests
    {
        // The first booster claimed, then the same booster bought in the vault (README's commands): the card both give (the
        // booster's guaranteed U05) opens as new from the claim and, held then, as not new from the purchase (the log's LootCard).
        [Fact]
        public void CardHeldBeforeOpensAsNotNew()
        {
            System.Net.HttpListener server = StartServer(world => { });
            string persistent = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "booster-opening-" + System.Guid.NewGuid());
            try
            {
                string log = AtTheMenu(server, persistent, "wait 1000\nclick General_OkButton\nclick TutorialPopupBoosterApprove\nwait 300\nclick _button\nwait 600\n"
                    + "click NextButton\nwait 200\nclick NextButton\nwait 200\nclick CloseButton\nwait 400\nclick _button\nwait 200\nclick _confirmButton\nwait 600\nquit\n");

                Assert.Equal(new[] { "true", "false" }, Regex.Matches(log, @"Card_ID\[U05\].*Card_IsNew\[(\w+)\]").Cast<Match>().Select(m => m.Groups[1].Value));
            }
            finally
            {
                Finish(server, persistent);
            }
        }
    }
}
