/*
 * Drives a USB IC-card reader through the MWIC native wrapper, keeping one device handle in a
 * static field that every method shares. OpenCard must run first: it opens the device once, loads
 * 16 keys and detects a card, then fills the caller's DalsaliaICCard. The read and write methods
 * address 16-byte blocks by index and can authenticate each block's group of four first. The typed
 * helpers convert those 16 bytes to and from strings, dates, decimals and balance adjustments.
 * OpenCard reports problems as a message string, and most other methods throw
 * CardOperateException.
 */
using System;
using System.Text;
using System.Collections;

namespace Dalsalia.Device.ICCard
{
    public static class CardOperator
    {
        #region 读卡相关
        /// <summary>
        /// 打开卡，得以查找卡中相关信息
        /// </summary>
        /// <param name="card">返回提供后续CARD操作的一些参数信息</param>
        /// <returns>空字符串为成功，其他为出现错误详情</returns>
        public static string OpenCard(ref DalsaliaICCard card)
        {
            try
            {
                // The device is opened and keyed only while the handle is zero; later calls reuse
                // it, and each failure path below resets it to zero so the next call starts over.
                if (_mDevId == IntPtr.Zero)
                {
                    _mDevId = MWIC.usb_init();
                    // A zero or negative handle from usb_init means the reader could not be
                    // opened.
                    if ((int)_mDevId <= 0)
                    {
                        _mDevId = IntPtr.Zero;
                        return @"连接读卡器设备失败。

1、请退出当前客户端程序。
2、将读卡器拔下来，重新插上去。
3、重新登录打开客户程序。

注意：同一台电脑登录多个客户端时，只会有一个客户端能够使用读卡器。";
                    }

                    // Loads key slots 0–15 under mode 0, the mode ShanQuAuthentication later uses;
                    // list[i] needs at least 16 entries, and a shorter list throws into the
                    // general catch below.
                    for (int i = 0; i < 16; i++)
                    {
                        ArrayList list = MWIC.GetKeyAs();
                        if (MWIC.rf_load_key(_mDevId, 0, i, list[i] as byte[]) != 0)
                        {
                            // A failed key load closes the device, so no partly keyed handle is
                            // kept.
                            MWIC.rf_exit(_mDevId); _mDevId = IntPtr.Zero;
                            return "加载读卡器密码失败。";
                        }
                    }
                }
            }
            catch (DllNotFoundException ex)
            {
                // A missing native library gets its own message, apart from other connection
                // errors.
                _mDevId = IntPtr.Zero;
                return "加载关键文件失败。\n" + ex.Message;
            }
            catch (Exception ex)
            {
                _mDevId = IntPtr.Zero;
                return @"连接读卡器设备失败。

1、请退出当前客户端程序。
2、将读卡器拔下来，重新插上去。
3、重新登录打开客户程序。

注意：同一台电脑登录多个客户端时，只会有一个客户端能够使用读卡器。

错误信息：" + Dalsalia.GTException.ExceptionHelper.GetRealException(ex).Message;
            }

            try
            {
                long ICKH = 0;
                // rf_card with mode 1 writes the card serial into ICKH, and a serial of zero is
                // treated as no card on the reader.
                MWIC.rf_card(_mDevId, 1, ref ICKH);
                if (ICKH != 0)
                {
                    // The caller's card object receives the serial and the shared handle only on
                    // success.
                    card.ICCardSN = ICKH;
                    card.DevId = _mDevId;
                    MWIC.Beep_Succeed(_mDevId);
                    return string.Empty;
                }
                else
                {
                    ICKH = 0;
                    MWIC.Beep_Error(_mDevId);
                    return "读卡器上无IC卡";
                }
            }
            catch (Exception ex)
            {
                // Unlike the no-card case, an exception here also closes the device and clears the
                // handle, so the next OpenCard reopens it and reloads keys.
                MWIC.Beep_Error(_mDevId); MWIC.rf_exit(_mDevId); _mDevId = IntPtr.Zero;
                return "读卡时发生未知错误。\n" + Dalsalia.GTException.ExceptionHelper.GetRealException(ex).Message;
            }
        }

        #region 按CSharp数据类型读取值
        /// <summary>
        /// 从卡中读取一个区的信息
        /// </summary>
        /// <param name="sectionIndex">要读取的区索引，区取值范围：0-63，共64区</param>
        /// <param name="isNeedAuthenticationValidate">读此区时是否需要先时行认证</param>
        /// <returns>成功时返回长度为16位的Byte[]数组，失败时抛出CardOperateException。</returns>
        public static byte[] ReadValue(int sectionIndex, bool isNeedAuthenticationValidate)
        {
            // Only indexes 0–63 are accepted here; the write methods do not repeat this check.
            if (sectionIndex < 0 || sectionIndex > 63)
            {
                throw new CardOperateException();
            }

            try
            {
                if (isNeedAuthenticationValidate)//读此区时是否需要先时行认证
                {
                    // Every four indexes share one authentication, so index 9 authenticates group
                    // 9 / 4 = 2.
                    if (!ShanQuAuthentication(sectionIndex / 4))//如果不能认证
                    {//抛出错误
                        throw new CardOperateException();
                    }
                }

                byte[] readDatas = new byte[16];
                // rf_read fills the 16-byte buffer, and any nonzero return code counts as failure.
                if (MWIC.rf_read(_mDevId, sectionIndex, readDatas) != 0)
                {//读失败
                    throw new CardOperateException();
                }
                return readDatas;//成功返回数据
            }
            catch//别的错误
            {
                // Any failure in the block, including the exceptions thrown above, leaves as a new
                // CardOperateException without the original cause.
                throw new CardOperateException();
            }
        }

        /// <summary>
        /// 读取指定区的值，将Byte数据转为ASCIIString
        /// </summary>
        public static string ReadValueAsASCIIString(int sectionIndex, bool isNeedAuthenticationValidate)
        {
            byte[] data = ReadValue(sectionIndex, isNeedAuthenticationValidate);
            try
            {
                if (data == null) { return string.Empty; }//值为空

                // The NUL padding written by the write helpers is stripped, so "ABC" stored in 16
                // bytes reads back as "ABC".
                return Encoding.ASCII.GetString(data).Replace("\0", "");//返回值
            }
            catch { throw new CardOperateException(); }
        }

        /// <summary>
        /// 读取指定区的值，将Byte数据转为UnicodeString
        /// </summary>
        public static string ReadValueAsUnicodeString(int sectionIndex, bool isNeedAuthenticationValidate)
        {
            byte[] data = ReadValue(sectionIndex, isNeedAuthenticationValidate);
            try
            {
                if (data == null) { return string.Empty; }//值为空
                // Unicode uses two bytes per character, so a full block holds at most eight
                // characters.
                return Encoding.Unicode.GetString(data).Replace("\0", "");//返回值
            }
            catch { throw new CardOperateException(); }
        }

        /// <summary>
        /// 读取指定区的值，将Byte数据转为DateTime数据类型
        /// </summary>
        public static DateTime ReadValueAsDateTime(int sectionIndex, bool isNeedAuthenticationValidate)
        {
            string DateTimeData = ReadValueAsASCIIString(sectionIndex, isNeedAuthenticationValidate);
            try
            {
                DateTime value = DateTime.MinValue;
                // When parsing fails, TryParse sets value to DateTime.MinValue, so an empty or
                // malformed block returns MinValue instead of throwing.
                DateTime.TryParse(DateTimeData, out value);
                return value;//返回值
            }
            catch { throw new CardOperateException(); }
        }

        /// <summary>
        /// 读取指定区的值，将Byte数据转为Decimal数据类型
        /// </summary>
        public static decimal ReadValueAsDecimal(int sectionIndex, bool isNeedAuthenticationValidate)
        {
            try
            {
                string dataString = ReadValueAsASCIIString(sectionIndex, isNeedAuthenticationValidate);
                decimal value = 0;
                // Text that does not parse, such as an empty block, yields zero instead of an
                // exception.
                if (decimal.TryParse(dataString, out value))
                {
                    return value;
                }
                return decimal.Zero;//返回值
            }
            catch { throw new CardOperateException(); }
        }
        #endregion

        #region 按CSharp数据类型写值
        /// <summary>
        /// 写数据，写到制定的区，按原始数据写入16位Byte数据。
        /// </summary>
        /// <param name="sectionIndex">写到哪个区</param>
        /// <returns>True为写入成功，False为写入失败</returns>
        public static bool WriteValue(byte[] datas, int sectionIndex, bool isNeedAuthenticationValidate)
        {
            try
            {
                if (isNeedAuthenticationValidate)//写此区时是否需要先时行认证
                {
                    if (!ShanQuAuthentication(sectionIndex / 4))//如果不能认证
                    { throw new CardOperateException(); }
                }//抛出错误

                // A device-level write failure returns false, but a failed authentication throws
                // CardOperateException.
                if (MWIC.rf_write(_mDevId, sectionIndex, datas) != 0)
                {//如果写失败
                    return false;
                }
                else { return true; }
            }
            catch { throw new CardOperateException(); }
        }

        /// <summary>
        /// 写值，因为每区有16位分区值，将string数据统一转为ASCII存储数据
        /// </summary>
        public static bool WriteValueInASCIIString(string data, int sectionIndex, bool isNeedAuthenticationValidate)
        {
            try
            {
                // The buffer starts as 16 zero bytes, so a shorter string is padded with NULs,
                // which the read side strips.
                byte[] asciiBytes = new byte[16];
                if (data.Length > 16)
                {
                    // ASCII encodes one byte per character, so the first 16 characters fill the
                    // block exactly; a null string throws and becomes CardOperateException.
                    asciiBytes = Encoding.ASCII.GetBytes(data.Substring(0, 16));
                }
                else
                {
                    byte[] oldascii = Encoding.ASCII.GetBytes(data);
                    for (int i = 0; i < oldascii.Length; i++)
                    {
                        asciiBytes[i] = oldascii[i];
                    }
                }
                return WriteValue(asciiBytes, sectionIndex, isNeedAuthenticationValidate);
            }
            catch { throw new CardOperateException(); }
        }

        /// <summary>
        /// 写值，因为每区有16位分区值，将string数据统一转为Unicode存储数据
        /// </summary>
        public static bool WriteValueInUnicodeString(string data, int sectionIndex, bool isNeedAuthenticationValidate)
        {
            try
            {
                byte[] unicodeBytes = new byte[16];
                if (Encoding.Unicode.GetByteCount(data) > 16)
                {
                    // Longer text keeps its first eight characters, which encode to exactly 16
                    // bytes; a 10-character string loses its last two.
                    unicodeBytes = Encoding.Unicode.GetBytes(data.ToCharArray(), 0, 8);
                }
                else
                {
                    // Shorter text is copied into the zero-filled buffer, which leaves NUL padding
                    // after it.
                    Encoding.Unicode.GetBytes(data, 0, data.Length, unicodeBytes, 0);
                }
                return WriteValue(unicodeBytes, sectionIndex, isNeedAuthenticationValidate);
            }
            catch { throw new CardOperateException(); }
        }

        /// <summary>
        /// 写ASCII格式的日期数据
        /// </summary>
        public static bool WriteValueInSmallDateString(string data, int sectionIndex, bool isNeedAuthenticationValidate)
        {
            try
            {
                DateTime value = DateTime.Now;
                if (!DateTime.TryParse(data, out value))
                { return false; }
                // The text is only checked as a date and then stored as written, so strings longer
                // than 16 characters are cut.
                return WriteValueInASCIIString(data, sectionIndex, isNeedAuthenticationValidate);
            }
            catch { throw new CardOperateException(); }
        }

        /// <summary>
        /// 写值，只用于调整卡中余额
        /// </summary>
        public static bool WriteValueInAdjustAmount(decimal amount, int sectionIndex, bool isNeedAuthenticationValidate)
        {
            try
            {
                if (isNeedAuthenticationValidate)
                {
                    if (!ShanQuAuthentication(sectionIndex / 4))
                    { throw new CardOperateException(); }
                }

                int result = 0;
                // Non-negative amounts increment the value and negative ones decrement it by the
                // absolute amount; the cast to long drops the fraction, so 12.7 adds 12 and -5.9
                // subtracts 5.
                if (amount >= decimal.Zero)
                {
                    result = MWIC.rf_increment(_mDevId, sectionIndex, (long)amount);
                }
                else
                {
                    result = MWIC.rf_decrement(_mDevId, sectionIndex, -1 * (long)amount);
                }

                if (result != 0) { return false; }
                return true;
            }
            catch { throw new CardOperateException(); }
        }
        #endregion

        /// <summary>
        /// 关闭本次操作卡进程
        /// </summary>
        public static void CloseCard() { try { MWIC.rf_halt(_mDevId); } catch { } }

        /// <summary>
        /// 扇区认证
        /// </summary>
        public static bool ShanQuAuthentication(int shanquIndex)
        {
            // Authenticates the group under key mode 0, and any nonzero result counts as failure.
            if (MWIC.rf_authentication(_mDevId, 0, shanquIndex) != 0)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region 成员变量
        //设备句柄值
        private static IntPtr _mDevId = IntPtr.Zero;
        #endregion
    }
}
