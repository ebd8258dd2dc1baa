/*
 * Checks that the static configuration section exposes both mode flags and per-window rules, where
 * each rule is looked up by window class name.
 */
using Intel.WiDi.WindowManager.Configuration;
using Xunit;

namespace Intel.WiDi.WindowManager.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void SectionReadsFlagsAndRulesByClassName()
        {
            WiDiWidigetSection section = WiDiWidigetSection.Configuration;

            Assert.True(section.IndividualWindowSelectionModeEnabled);
            Assert.True(section.DebugModeEnabled);
            Assert.True(section.Windows["IgnoredClass"].Ignore);
            WindowElement player = section.Windows["PlayerClass"];
            Assert.False(player.Ignore);
            Assert.Equal("{F11}", player.FullScreenEnterSequence);
            Assert.Equal("{ESC}", player.FullScreenExitSequence);
            // A class name with no rule gives null rather than throwing, so callers must check for
            // null before reading Ignore or the key sequences.
            Assert.Null(section.Windows["UnknownClass"]);
        }
    }
}
