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
            AsReturningPlayer((url, persistent) =>
            {
                var log = new System.Text.StringBuilder();
                Play("wait 1000\nclick General_OkButton\nclick TutorialPopupBoosterApprove\nwait 300\nclick _button\nwait 600\nclick NextButton\nwait 200\n"
                    + "click NextButton\nwait 200\nclick CloseButton\nwait 400\nclick _button\nwait 200\nclick _confirmButton\nwait 600\nquit\n",
                    log, "--server", url, "--persistent", persistent);

                Assert.Equal(new[] { "true", "false" }, Regex.Matches(log.ToString(), @"Card_ID\[U05\].*Card_IsNew\[(\w+)\]").Cast<Match>().Select(m => m.Groups[1].Value));
            });
        }
    }
}
