/*
 * Keeps a static result code, CSHRESULT, that lies inside one of two randomly placed number ranges
 * when CSH accepts its argument, and in the gap between them otherwise. The static constructor
 * picks both ranges once per process and starts CSHRESULT in the gap. Each later call to CSH
 * overwrites it through mBuildNo or mBuildYes. CSH accepts only an ArrayList whose middle item is
 * an index to a GUID-formatted string and whose second-to-last item matches a fixed GUID. Its
 * checks must also finish within a random limit of 2.5 to 7.8 seconds.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
//以下特殊处理
namespace Dalsalia.UI.WinForms4DXperience
{
    /// <summary>
    /// 构建内容
    /// </summary>
    public static class ALALEI_asdf
    {
        internal static int AREA_ONE_START;
        internal static int AREA_ONE_END;
        internal static int AREA_TWO_START;
        internal static int AREA_TWO_END;
        internal static int CSHRESULT;

        /// <summary>
        /// Range one lies within 0 to 19997, and range two starts at 21000 or more, so the gap
        /// between AREA_ONE_END and AREA_TWO_START is never empty. Example: starts of 5000 and
        /// 25000 give ends of at most 14998 and 33887.
        /// </summary>
        static ALALEI_asdf()
        {
            Random seed = new Random(DateTime.Now.Millisecond);
            ALALEI_asdf.AREA_ONE_START = seed.Next(10000);
            ALALEI_asdf.AREA_ONE_END = seed.Next(ALALEI_asdf.AREA_ONE_START + 1, ALALEI_asdf.AREA_ONE_START + 9999);
            ALALEI_asdf.AREA_TWO_START = seed.Next(21000, 32840);
            ALALEI_asdf.AREA_TWO_END = seed.Next(ALALEI_asdf.AREA_TWO_START + 1, ALALEI_asdf.AREA_TWO_START + 8888);
            mBuildNo();
        }

        public static void CSH(object parameter)
        {

            if (parameter == null)
            {
                mBuildNo();
                return;
            }

            ArrayList list = parameter as ArrayList;

            if (list == null)
            {
                mBuildNo();
                return;
            }

            // A non-numeric or out-of-range middle item, a bad index, a non-GUID string or a list
            // shorter than two items throws here, and the catch records a rejection.
            try
            {
                //获取当前时间中毫秒数
                DateTime d1 = DateTime.Now;

                //已经使用随机数定位中间项
                int indexOfList = Convert.ToInt16(list[(list.Count - 1) / 2]);

                //从定位项中查找字符串
                string strFinded = list[indexOfList].ToString();

                //尝试将查找到的字符串转换为GUID，如果格式不符，会抛出异常
                Guid guidTry = new Guid(strFinded);

                //向后推一位为最后一个数据
                if (list[list.Count - 2].ToString().ToUpper() != "25EFC4E5-593B-4DEE-89F7-9370FBECB047")
                {
                    mBuildNo();
                    return;
                }

                //获取当前时间中毫秒数
                DateTime d2 = DateTime.Now;

                // The limit is drawn anew on each call, from 2500 to 7799 ms. If the checks took
                // longer than that, the call is rejected.
                if (d1.AddMilliseconds((Double)(new Random().Next(2500, 7800))) < d2)
                {
                    mBuildNo();
                    return;
                }

                mBuildYes();
            }
            catch
            {
                mBuildNo();
            }
        }


        private static void mBuildNo()
        {
            // Example: with AREA_ONE_END 14000 and AREA_TWO_START 25000, the value lies from 14010
            // to 24989, never inside either range.
            CSHRESULT = new Random(DateTime.Now.Millisecond).Next(AREA_ONE_END + 10, AREA_TWO_START - 10);
        }

        private static void mBuildYes()
        {
            Random seed = new Random(DateTime.Now.Millisecond);
            // Next(1, 100) yields 1 to 99, so 49 of the 99 values choose range one. Upper bounds
            // are exclusive, so neither range's end value itself is ever produced.
            if (seed.Next(1, 100) > 50)
            {
                CSHRESULT = seed.Next(AREA_ONE_START, AREA_ONE_END);
                return;
            }
            CSHRESULT = seed.Next(AREA_TWO_START, AREA_TWO_END);
        }
    }
}
