/*
 * Checks two input controls: a combo box that lists an enum's texts in a chosen language and maps
 * between values and texts, and a pressure box whose Value is its Text divided by Rate, rounded to
 * four decimals.
 */
using System.Linq;
using System.Windows.Forms;
using UniLib.DataDef;
using Xunit;

namespace UniForm.Tests
{
    public class InputBoxTests
    {
        [Fact]
        public void UniComboBox_ListsEnumTextsInTheLanguage_AndMapsBothWays()
        {
            TestHelp.Write("Locale/Chinese/UniLib.DataDef.PresUnitDef.txt", "kPa=千帕\nMPa=兆帕\n");
            var box = new UniComboBox();

            box.Init<PresUnitDef>(LanguageDef.Chinese);

            // kPa and MPa take their texts from the Chinese locale file; bar and psi have no entry
            // there, so they are listed under their own names.
            Assert.Equal(new[] { "千帕", "兆帕", "bar", "psi" }, box.Items.Cast<string>());
            Assert.Equal("兆帕", box.GetDesc("MPa"));
            Assert.Equal("MPa", box.GetValue("兆帕"));
            // Neither mmHg nor torr is among the listed items, and each is expected to come back
            // unchanged in both directions.
            Assert.Equal("mmHg", box.GetDesc("mmHg"));
            Assert.Equal("torr", box.GetValue("torr"));
        }

        [Fact]
        public void UniPresBox_ValueIsTextOverRate_RoundedToFourDecimals()
        {
            var box = new UniPresBox { Rate = 1000 };

            box.Value = 1.234567891;
            // 1.234567891 × 1000 = 1234.567891, shown as 1234.5679; reading back, 2345.67891 /
            // 1000 = 2.345679, which rounds to 2.3457.
            Assert.Equal((1234.5679).ToString(), box.Text);

            box.Text = (2345.67891).ToString();
            Assert.Equal(2.3457, box.Value);

            box.Text = "not a number";
            // Text that does not parse gives a Value of 0.
            Assert.Equal(0, box.Value);
        }
    }
}
