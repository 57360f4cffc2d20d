// Stands in for the USB IC-card reader and its driver: one reader and at most one Mifare-style card
// (16 sectors x 4 blocks x 16 bytes; KEY A in bytes 0-5 of each sector's last block), held in memory.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dalsalia.Device.ICCard
{
    public static class MWIC
    {
        private static readonly IntPtr mHandle = new IntPtr(1);
        private static readonly Dictionary<int, byte[]> mKeys = new Dictionary<int, byte[]>();
        private static bool mOpen, mSelected, mHalted;
        private static byte[][] mBlocks;
        private static long mSerial;
        private static int mAuthSector = -1;

        /// <summary>
        /// 把一张新卡（出厂密码 FF×6）放到读卡器上
        /// </summary>
        public static void PutCard(long serial)
        {
            mBlocks = new byte[64][];
            for (int i = 0; i < 64; i++) { mBlocks[i] = new byte[16]; }
            for (int i = 3; i < 64; i += 4) { mBlocks[i] = new byte[] { 255, 255, 255, 255, 255, 255, 0xFF, 0x07, 0x80, 0x69, 255, 255, 255, 255, 255, 255 }; }
            BitConverter.GetBytes((uint)serial).CopyTo(mBlocks[0], 0);
            mBlocks[0][4] = (byte)(mBlocks[0][0] ^ mBlocks[0][1] ^ mBlocks[0][2] ^ mBlocks[0][3]);
            mSerial = serial; mSelected = mHalted = false; mAuthSector = -1;
        }

        /// <summary>
        /// 从读卡器上拿走卡
        /// </summary>
        public static void RemoveCard() { mBlocks = null; mSelected = false; mAuthSector = -1; }

        public static IntPtr usb_init()
        {
            if (mOpen) { return new IntPtr(-1); }
            mOpen = true;
            return mHandle;
        }

        public static int rf_exit(IntPtr icdev)
        {
            if (icdev != mHandle || !mOpen) { return 1; }
            mOpen = false; mSelected = false; mAuthSector = -1; mKeys.Clear();
            return 0;
        }

        /// <summary>
        /// 各扇区的 KEY A
        /// </summary>
        public static ArrayList GetKeyAs()
        {
            ArrayList list = new ArrayList();
            for (int i = 0; i < 16; i++) { list.Add(new byte[] { 255, 255, 255, 255, 255, 255 }); }
            return list;
        }

        public static int rf_load_key(IntPtr icdev, int mode, int secnr, byte[] key)
        {
            if (icdev != mHandle || !mOpen || secnr < 0 || secnr > 15 || key == null || key.Length != 6) { return 1; }
            mKeys[mode * 16 + secnr] = (byte[])key.Clone();
            return 0;
        }

        public static int rf_card(IntPtr icdev, int mode, ref long snr)
        {
            snr = 0; mAuthSector = -1;
            if (icdev != mHandle || !mOpen || mBlocks == null || (mHalted && mode == 0)) { return 1; }//0：只找未休眠的卡；1：所有卡
            mSelected = true; mHalted = false; snr = mSerial;
            return 0;
        }

        public static int rf_authentication(IntPtr icdev, int mode, int secnr)
        {
            mAuthSector = -1;
            byte[] key;
            if (icdev != mHandle || !mOpen || !mSelected || !mKeys.TryGetValue(mode * 16 + secnr, out key)) { return 1; }
            byte[] trailer = mBlocks[secnr * 4 + 3];
            for (int i = 0; i < 6; i++) { if (trailer[(mode & 4) == 0 ? i : i + 10] != key[i]) { return 4; } }
            mAuthSector = secnr;
            return 0;
        }

        public static int rf_read(IntPtr icdev, int adr, byte[] data)
        {
            if (!mCanUse(icdev, adr) || data == null || data.Length < 16) { return 1; }
            mBlocks[adr].CopyTo(data, 0);
            if (adr % 4 == 3) { Array.Clear(data, 0, 6); }//KEY A 读不出
            return 0;
        }

        public static int rf_write(IntPtr icdev, int adr, byte[] data)
        {
            if (!mCanUse(icdev, adr) || adr == 0 || data == null || data.Length < 16) { return 1; }
            byte[] block = new byte[16];
            Array.Copy(data, block, 16);
            mBlocks[adr] = block;
            return 0;
        }

        public static int rf_increment(IntPtr icdev, int adr, long value) { return mAdjust(icdev, adr, value); }

        public static int rf_decrement(IntPtr icdev, int adr, long value) { return mAdjust(icdev, adr, -value); }

        public static int rf_halt(IntPtr icdev)
        {
            if (icdev != mHandle || !mOpen || !mSelected) { return 1; }
            mSelected = false; mHalted = true; mAuthSector = -1;
            return 0;
        }

        public static void Beep_Succeed(IntPtr icdev) { }

        public static void Beep_Error(IntPtr icdev) { }

        private static bool mCanUse(IntPtr icdev, int adr)
        {
            // Only the authenticated sector is checked here. The trailer's access bits are never
            // read, so reads and writes ignore them, unlike a Mifare Classic card, which applies
            // them.
            return icdev == mHandle && mOpen && mSelected && adr >= 0 && adr < 64 && adr / 4 == mAuthSector;
        }

        //值块：4字节值、4字节反码、4字节值、地址、地址反码、地址、地址反码
        private static int mAdjust(IntPtr icdev, int adr, long delta)
        {
            if (!mCanUse(icdev, adr) || adr % 4 == 3) { return 1; }
            byte[] b = mBlocks[adr];
            int value = BitConverter.ToInt32(b, 0);
            if (value != BitConverter.ToInt32(b, 8) || value != ~BitConverter.ToInt32(b, 4) || b[12] != b[14] || b[13] != b[15] || b[12] != (byte)~b[13]) { return 2; }
            long sum = value + delta;
            if (sum < int.MinValue || sum > int.MaxValue) { return 3; }
            BitConverter.GetBytes((int)sum).CopyTo(b, 0);
            BitConverter.GetBytes(~(int)sum).CopyTo(b, 4);
            BitConverter.GetBytes((int)sum).CopyTo(b, 8);
            return 0;
        }
    }
}
