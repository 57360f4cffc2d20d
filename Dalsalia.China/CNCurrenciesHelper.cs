/*
 * Converts a decimal amount into the uppercase Chinese numerals used for money, such as 壹佰元零伍分 for
 * 100.05, with a 负 prefix for negatives. The amount is rounded to cents and turned into a digit
 * string. Each digit is then paired with its unit from a right-aligned table, while a running zero
 * count decides where a single 零 goes and where group units are dropped.
 */
using System;

namespace Dalsalia.China
{
    public class CNCurrenciesHelper
    {


        public static string GetCNMoneyString(decimal num)
        {
            string sign = string.Empty;

            // Comparing the rounded value means an amount such as -0.004, which rounds to zero,
            // gets no 负 sign.
            if (Math.Round(num, 2, MidpointRounding.AwayFromZero) < 0)
            {
                sign = "负";
                num = 0 - num;
            }

            string numerals = "零壹贰叁肆伍陆柒捌玖";
            string units = "万仟佰拾亿仟佰拾万仟佰拾元角分";

            string digit = "";
            string digits = "";
            string moneyText = "";
            int j, length;
            string numeral = "";
            string unit = "";
            int zeroCount = 0;
            num = Math.Round(num, 2, MidpointRounding.AwayFromZero);//四舍五入保留两位小数  
            // Scaling the rounded value gives a whole number of cents with no leading zeros, e.g.
            // 100.05 becomes "10005". A value too large for long makes this cast throw
            // OverflowException before the length check.
            digits = ((long)(num * 100)).ToString();
            length = digits.Length;
            // The unit table has 15 entries, so a longer digit string has no unit for its first
            // digit; this return also drops any 负 sign.
            if (length > 15)
            {
                return "溢出";
            }
            // Right-aligns the unit table to the digit string: with 5 digits (123.45 → "12345")
            // this keeps "佰拾元角分", so units[j] is always the unit of digit j.
            units = units.Substring(15 - length);
            int digitValue;
            for (j = 0; j < length; j++)
            {
                digit = digits.Substring(j, 1);
                digitValue = Convert.ToInt32(digit);
                // Positions length-3, -7, -11 and -15 are the 元, 万, 亿 and 万亿 digits, which are
                // handled in the else branch below.
                if (j != (length - 3) && j != (length - 7) && j != (length - 11) && j != (length - 15))
                {
                    if (digit == "0")
                    {
                        numeral = "";
                        unit = "";
                        // zeroCount counts the zeros in a row since the last non-zero digit, so the next
                        // non-zero digit gets a single leading 零.
                        zeroCount++;
                    }
                    else
                    {
                        if (digit != "0" && zeroCount != 0)
                        {
                            numeral = "零" + numerals.Substring(digitValue, 1);
                            unit = units.Substring(j, 1);
                            zeroCount = 0;
                        }
                        else
                        {
                            numeral = numerals.Substring(digitValue, 1);
                            unit = units.Substring(j, 1);
                            zeroCount = 0;
                        }
                    }
                }
                else
                {                                 //该位是万亿，亿，万，元位等关键位  
                    if (digit != "0" && zeroCount != 0)
                    {                              //符合条件就加“零”  
                        numeral = "零" + numerals.Substring(digitValue, 1);
                        unit = units.Substring(j, 1);
                        zeroCount = 0;
                    }
                    else if (digit != "0" && zeroCount == 0)
                    {          //不符合条件就不加“零”  
                        numeral = numerals.Substring(digitValue, 1);
                        unit = units.Substring(j, 1);
                        zeroCount = 0;
                    }
                    else if (digit == "0" && zeroCount >= 3)
                    {
                        numeral = "";
                        unit = "";
                        zeroCount++;
                    }
                    else
                    {
                        numeral = "";
                        unit = units.Substring(j, 1);
                        zeroCount++;
                    }
                    // This overrides the suppression above, so 1000000000000 reads 壹万亿元整, with the
                    // empty 亿 group keeping its unit.
                    if (j == (length - 11) || j == (length - 3))
                    {        //如果该位是亿位或元位，则必须写上  
                        unit = units.Substring(j, 1);
                    }
                }
                moneyText = moneyText + numeral + unit;
                if (j == length - 1 && digit == "0")
                {                         //最后一位（分）为0时，加上“整”
                    moneyText = moneyText + '整';
                }
            }
            // Zero gives the digit string "0", which the loop alone would render as just 整.
            // Amounts below one yuan have no 元 position, e.g. 0.05 gives 伍分.
            if (num == 0)
            {
                moneyText = "零元整";
            }
            return sign + moneyText;
        }
    }
}
