/*
 * Checks that CNCurrenciesHelper.GetCNMoneyString turns decimal amounts into capital Chinese money
 * text: jiao and fen, the 整 ending, the 零 fills, the 亿 and 万 units, negatives, zero, and 溢出 for
 * 10000000000000.
 */
using Dalsalia.China;
using Xunit;

namespace Dalsalia.Tests
{
    public class ChinaTests
    {
        [Theory]
        [InlineData("123.45", "壹佰贰拾叁元肆角伍分")]
        [InlineData("100", "壹佰元整")]
        [InlineData("1001.5", "壹仟零壹元伍角整")]
        [InlineData("100000000", "壹亿元整")]
        [InlineData("150000000", "壹亿伍仟万元整")]
        [InlineData("120030000.07", "壹亿贰仟零叁万元零柒分")]
        [InlineData("-5", "负伍元整")]
        [InlineData("0", "零元整")]
        [InlineData("10000000000000", "溢出")]
        public void GetCNMoneyString_WritesCapitalMoneyText(string amount, string expected)
        {
            // Amounts are parsed with the invariant culture, so "123.45" reads its dot as the
            // decimal point on any machine.
            Assert.Equal(expected, CNCurrenciesHelper.GetCNMoneyString(decimal.Parse(amount, System.Globalization.CultureInfo.InvariantCulture)));
        }
    }
}
