/*
 * Checks NamingRulesMacroManager against the macro lists that NamingRulesMacro gives per server
 * model. Validate accepts or refuses a rule, Convert expands the macros of a rule into a file name
 * using a CCU number, and IncrementMacroNumber steps the numeric macro. Expansion is checked by
 * pattern, since the date and time macros take the clock at the moment of the call.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Ingest.Core.Utility;
using Ingest.Device;
using Xunit;

namespace RecControl.Tests.IngestRules
{
    /// <summary>
    /// The custom naming rules, as the port setting dialogs check them and the Rec/Rp panels expand them.
    /// </summary>
    public class NamingRulesMacroTests
    {
        [Fact]
        public void Rule_WithEveryCcuMacro_IsValidAndExpands()
        {
            var macros = NamingRulesMacro.GetAllMacros(ServerModel.HDCU5500).Select(x => x.NameWithPercent);
            string rule = "A" + string.Join("_", macros);
            Assert.Equal("A%date%_%time%_%0001%_%ccu%", rule);
            Assert.True(NamingRulesMacroManager.Validate(rule, ServerModel.HDCU5500));

            // The stamp is parsed to whole seconds, so it can fall up to a second before a start
            // taken with fractions. For example, a call at 10:00:00.600 stamps 10:00:00, which is
            // earlier than a start of 10:00:00.500 unless the one-second margin is taken off.
            DateTime before = DateTime.Now.AddSeconds(-1);
            string name = NamingRulesMacroManager.Convert(rule, ServerModel.HDCU5500, "12");
            DateTime after = DateTime.Now;

            // %0001% expands to its digits as written, and %ccu% expands to the CCU number passed
            // in, here 12.
            Match m = Regex.Match(name, @"^A(\d{6})_(\d{6})_0001_12$");
            Assert.True(m.Success, name);
            DateTime stamped = DateTime.ParseExact(m.Groups[1].Value + m.Groups[2].Value, "yyMMddHHmmss", CultureInfo.InvariantCulture);
            Assert.InRange(stamped, before, after);
        }

        [Fact]
        public void CcuMacro_OnlyForCcuModels_AndLeftInPlaceElsewhere()
        {
            Assert.DoesNotContain(NamingRulesMacro.GetAllMacros(ServerModel.PWS4400), x => x.NameWithPercent == "%ccu%");
            Assert.False(NamingRulesMacroManager.Validate("A%ccu%", ServerModel.PWS4400));
            // The Rec panel strips a "%ccu%" left by Convert for models without a CCU number.
            Assert.Equal("A%ccu%", NamingRulesMacroManager.Convert("A%ccu%", ServerModel.PWS4400, "12"));
        }

        [Theory]
        [InlineData("")]
        [InlineData("A%reel%")]
        [InlineData("A%date")]
        public void Rule_Refused(string rule)
        {
            // An empty rule, a macro unknown to the model and a macro without its closing percent
            // sign are each refused.
            Assert.False(NamingRulesMacroManager.Validate(rule, ServerModel.HDCU3500));
        }

        [Fact]
        public void DefaultRule_IsValidAndGivesAFileName()
        {
            string rule = "A" + NamingRulesMacroManager.GetDefaultSuffix();
            Assert.True(NamingRulesMacroManager.Validate(rule, ServerModel.PWS4400));
            string name = NamingRulesMacroManager.Convert(rule, ServerModel.PWS4400, "");
            // The default suffix yields the number 0001 followed by an underscore and six digits,
            // with no CCU number given.
            Assert.Matches(@"^A0001_\d{6}$", name);
        }

        [Theory]
        [InlineData("A%0009%_%date%", "A%0010%_%date%")]
        [InlineData("A%9999%", "A%0001%")]
        public void IncrementMacroNumber_CountsUpKeepingWidth(string rule, string expected)
        {
            // %0009% becomes %0010% with four digits kept, and %9999% wraps to %0001% rather than
            // %0000% or %10000%; other macros are left as they are.
            Assert.Equal(expected, NamingRulesMacroManager.IncrementMacroNumber(rule));
        }
    }
}
