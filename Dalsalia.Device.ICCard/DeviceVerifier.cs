/*
 * Publishes a check result as a random number in CSHRESULT: a passing check draws it from one of
 * two randomly placed areas, and a failing check draws it from the gap between them. The static
 * constructor places the areas and starts CSHRESULT in the gap. Verify examines an ArrayList and a
 * time limit, and any failed check or exception draws a new gap value.
 */
using System;
using System.Collections;
using System.Security.Cryptography;

namespace Dalsalia.Device.ICCard
{
    public static class DeviceVerifier
    {
        private static readonly RandomNumberGenerator mRng = new RNGCryptoServiceProvider();

        static DeviceVerifier()
        {
            // Area one ends at 19997 or below and area two starts at 21000 or above, so mBuildNo's
            // gap never overlaps either area.
            AREA_ONE_START = mNext(0, 10000); AREA_ONE_END = mNext(AREA_ONE_START + 1, AREA_ONE_START + 9999);
            AREA_TWO_START = mNext(21000, 32840); AREA_TWO_END = mNext(AREA_TWO_START + 1, AREA_TWO_START + 8888);

            mBuildNo();
        }

        /// <summary>
        /// Returns a value in [minValue, maxValue) taken modulo the range, so (5, 8) gives 5, 6 or
        /// 7; an empty range returns minValue.
        /// </summary>
        private static int mNext(int minValue, int maxValue)
        {
            long range = (long)maxValue - minValue;
            if (range <= 0) { return minValue; }
            byte[] buffer = new byte[8];
            lock (mRng) { mRng.GetBytes(buffer); }
            ulong value = BitConverter.ToUInt64(buffer, 0);
            return (int)(minValue + (long)(value % (ulong)range));
        }

        internal static int AREA_ONE_START;
        internal static int AREA_ONE_END;
        internal static int AREA_TWO_START;
        internal static int AREA_TWO_END;
        internal static int CSHRESULT;

        public static void Verify(object parameter)
        {
            if (parameter == null) { mBuildNo(); return; }
            System.Collections.ArrayList items = parameter as System.Collections.ArrayList; if (items == null) { mBuildNo(); return; }
            try
            {
                DateTime startTime = DateTime.Now;
                // The middle item holds the index of a GUID-parsable item; with five items that is
                // items[2], and items[3] must match the fixed text.
                int guidIndex = Convert.ToInt16(items[(items.Count - 1) / 2]);
                string guidText = items[guidIndex].ToString();
                new Guid(guidText);
                if (items[items.Count - 2].ToString().ToUpper() != "00000000-0000-0000-0000-000000000000")
                { mBuildNo(); return; }
                DateTime endTime = DateTime.Now;
                if (startTime.AddMilliseconds((double)mNext(2145, 6578)) < endTime)
                { mBuildNo(); return; }

                mBuildYes();
            }
            catch (Exception) { mBuildNo(); }
        }

        private static void mBuildNo()
        {
            CSHRESULT = mNext(AREA_ONE_END + 10, AREA_TWO_START - 10);
        }

        private static void mBuildYes()
        {
            // mNext(1, 100) yields 1–99, so values 51–99 choose area one.
            if (mNext(1, 100) > 50) { CSHRESULT = mNext(AREA_ONE_START, AREA_ONE_END); return; }
            CSHRESULT = mNext(AREA_TWO_START, AREA_TWO_END);
        }

    }
}
