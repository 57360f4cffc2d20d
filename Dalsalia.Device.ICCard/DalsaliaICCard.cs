/*
 * Holds the card serial and the device handle that OpenCard assigns after it detects a card.
 */
using System;

namespace Dalsalia.Device.ICCard
{
    /// <summary>
    /// IC卡对象（每张IC卡对象例化出来时只记录IC卡序列号）
    /// </summary>
    public class DalsaliaICCard
    {
        private long mICCardSN;
        /// <summary>
        /// Stays zero until OpenCard copies the shared reader handle into it.
        /// </summary>
        private IntPtr mDevId = IntPtr.Zero;

        /// <summary>
        /// USB设备编号
        /// </summary>
        public IntPtr DevId { get { return mDevId; } set { mDevId = value; } }

        /// <summary>
        /// IC卡卡序列号
        /// </summary>
        public long ICCardSN { get { return mICCardSN; } set { mICCardSN = value; } }
    }
}
