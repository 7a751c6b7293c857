/*
 * Runs the entry point of the assembly holding JalvoDor.ModCDKey, presses OK on its dialog, and
 * expects the dialog to show -1.
 */
using Xunit;

namespace BackEnd.Tests
{
    public class RegistrationAppTests
    {
        [Fact]
        public void StartRefusesTheKeyAndShowsMinusOne()
        {
            string[] shown = null;
            Dialogs.Press("OK", () => typeof(JalvoDor.ModCDKey).Assembly.EntryPoint.Invoke(null, null), form => shown = Dialogs.Texts(form));
            Assert.Contains("-1", shown);
        }
    }
}
