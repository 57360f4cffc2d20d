using System;

namespace Dalsalia.China
{
    public class CNCurrenciesHelper
    {


        public static string GetCNMoneyString(decimal num)
        {
            string sign = string.Empty;

            if (Math.Round(num, 2, MidpointRounding.AwayFromZero) < 0)
            {
                sign = "负";
                num = 0 - num;
            }

            string _CN = "零壹贰叁肆伍陆柒捌玖";
            string conx = "万仟佰拾亿仟佰拾万仟佰拾元角分";

            string tstr = "";
            string dsx = "";
            string chs = "";
            int j, jest;
            string un = "";
            string ln = "";
            int uw = 0;
            num = Math.Round(num, 2, MidpointRounding.AwayFromZero);//四舍五入保留两位小数  
            // The value is scaled to whole cents, so the last two digits are always 角 and 分.
            dsx = ((long)(num * 100)).ToString();
            jest = dsx.Length;
            // Cents need at most 15 digits, since the unit table holds 15 units; anything longer
            // has no unit left to name it.
            if (jest > 15)
            {
                return "溢出";
            }
            // Right-aligns the unit table to the digit string: with 5 digits (123.45 → "12345")
            // this keeps "佰拾元角分", so conx[j] is always the unit of digit j.
            conx = conx.Substring(15 - jest);
            int _num;
            for (j = 0; j < jest; j++)
            {
                tstr = dsx.Substring(j, 1);
                _num = Convert.ToInt32(tstr);
                // Positions jest-3, -7, -11 and -15 are the 元, 万, 亿 and 万亿 digits, which are
                // handled in the else branch below.
                if (j != (jest - 3) && j != (jest - 7) && j != (jest - 11) && j != (jest - 15))
                {
                    if (tstr == "0")
                    {
                        un = "";
                        ln = "";
                        // uw counts the zeros in a row since the last non-zero digit, so the next
                        // non-zero digit gets a single leading 零.
                        uw++;
                    }
                    else
                    {
                        if (tstr != "0" && uw != 0)
                        {
                            un = "零" + _CN.Substring(_num, 1);
                            ln = conx.Substring(j, 1);
                            uw = 0;
                        }
                        else
                        {
                            un = _CN.Substring(_num, 1);
                            ln = conx.Substring(j, 1);
                            uw = 0;
                        }
                    }
                }
                else
                {                                 //该位是万亿，亿，万，元位等关键位  
                    if (tstr != "0" && uw != 0)
                    {                              //符合条件就加“零”  
                        un = "零" + _CN.Substring(_num, 1);
                        ln = conx.Substring(j, 1);
                        uw = 0;
                    }
                    else if (tstr != "0" && uw == 0)
                    {          //不符合条件就不加“零”  
                        un = _CN.Substring(_num, 1);
                        ln = conx.Substring(j, 1);
                        uw = 0;
                    }
                    else if (tstr == "0" && uw >= 3)
                    {
                        un = "";
                        ln = "";
                        uw++;
                    }
                    else
                    {
                        un = "";
                        ln = conx.Substring(j, 1);
                        uw++;
                    }
                    if (j == (jest - 11) || j == (jest - 3))
                    {        //如果该位是亿位或元位，则必须写上  
                        ln = conx.Substring(j, 1);
                    }
                }
                chs = chs + un + ln;
                if (j == jest - 1 && tstr == "0")
                {                         //最后一位（分）为0时，加上“整”
                    chs = chs + '整';
                }
            }
            // A zero amount yields an empty string from the loop, so it is replaced as a whole.
            if (num == 0)
            {
                chs = "零元整";
            }
            return sign + chs;
        }
    }
}
