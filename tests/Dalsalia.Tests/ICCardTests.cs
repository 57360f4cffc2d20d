/*
 * Tests CardOperator's static card operations against a card put on the reader through MWIC. Open
 * places a card with a known serial and opens it, so each test starts from an open card. The tests
 * then write and read back 16-byte blocks as raw bytes, text, dates and decimals. They also check
 * out-of-range block indices, a sector whose key has been changed, value-block increments and
 * decrements, closing the card, and DeviceVerifier's rejection of bad parameters. The card and
 * CardOperator state are shared, so the steps within each test depend on their order.
 */
using System;
using System.Collections;
using System.Reflection;
using Dalsalia.Device.ICCard;
using Xunit;

namespace Dalsalia.Tests
{
    public class ICCardTests
    {
        private static DalsaliaICCard Open()
        {
            MWIC.PutCard(0x1A2B3C4D);
            DalsaliaICCard card = new DalsaliaICCard();
            // OpenCard reports success with an empty message; the card struct is filled in through
            // ref.
            Assert.Equal(string.Empty, CardOperator.OpenCard(ref card));
            return card;
        }

        [Fact]
        public void OpenCard_FillsSerialAndDevice_OrSaysNoCard()
        {
            MWIC.RemoveCard();
            DalsaliaICCard card = new DalsaliaICCard();
            // With no card present, OpenCard returns a message instead of throwing, and the struct
            // is left unfilled.
            Assert.Equal("读卡器上无IC卡", CardOperator.OpenCard(ref card));
            card = Open();
            Assert.Equal(0x1A2B3C4D, card.ICCardSN);
            Assert.NotEqual(IntPtr.Zero, card.DevId);
        }

        [Fact]
        public void Blocks_ReadBackAsBytesTextDateAndDecimal()
        {
            Open();
            byte[] raw = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 };
            Assert.True(CardOperator.WriteValue(raw, 4, true));
            // Each block holds 16 bytes, so the 16-byte array reads back unchanged.
            Assert.Equal(raw, CardOperator.ReadValue(4, false));
            Assert.True(CardOperator.WriteValueInASCIIString("ABC123", 5, false));
            Assert.Equal("ABC123", CardOperator.ReadValueAsASCIIString(5, true));
            Assert.True(CardOperator.WriteValueInUnicodeString("张三", 6, false));
            Assert.Equal("张三", CardOperator.ReadValueAsUnicodeString(6, false));
            // The date is written as text and comes back as a DateTime at midnight.
            Assert.True(CardOperator.WriteValueInSmallDateString("2024-05-06", 8, true));
            Assert.Equal(new DateTime(2024, 5, 6), CardOperator.ReadValueAsDateTime(8, false));
            Assert.True(CardOperator.WriteValueInASCIIString("123.45", 9, false));
            // The ASCII text "123.45" read as a decimal gives 123.45m.
            Assert.Equal(123.45m, CardOperator.ReadValueAsDecimal(9, false));
        }

        [Fact]
        public void WriteWithAuthentication_FailsOnBadIndexAndWrongKey()
        {
            Open();
            // Index 63 is writable but 64 and -1 throw, so indices just outside 0–63 are rejected
            // with CardOperateException.
            Assert.Throws<CardOperateException>(() => CardOperator.WriteValue(new byte[16], 64, true));
            Assert.Throws<CardOperateException>(() => CardOperator.ReadValue(-1, false));
            byte[] trailer = { 1, 2, 3, 4, 5, 6, 0xFF, 0x07, 0x80, 0x69, 255, 255, 255, 255, 255, 255 };
            Assert.True(CardOperator.WriteValue(trailer, 63, true));//卡上第15扇区换了密码
            Assert.Throws<CardOperateException>(() => CardOperator.WriteValue(new byte[16], 60, true));
            // The same write to block 60, now with a key the reader lacks, throws when the last
            // argument is true but only returns false when it is false.
            Assert.False(CardOperator.WriteValue(new byte[16], 60, false));
            Assert.Throws<CardOperateException>(() => CardOperator.ReadValue(60, false));//未认证，读失败
        }

        [Fact]
        public void AdjustAmount_RaisesAndLowersValueBlock_ThenCloseCard()
        {
            Open();
            byte[] block = new byte[16];
            // The value block holds 100, then its bitwise complement, then 100 again. The last
            // four bytes hold the block address 12 and its complement, alternating.
            BitConverter.GetBytes(100).CopyTo(block, 0); BitConverter.GetBytes(~100).CopyTo(block, 4); BitConverter.GetBytes(100).CopyTo(block, 8);
            block[12] = block[14] = 12; block[13] = block[15] = unchecked((byte)~12);
            Assert.True(CardOperator.WriteValue(block, 12, true));
            // 50.9m adds 50 to the value, 100 + 50 = 150. A second call with -30m then gives 150 -
            // 30 = 120.
            Assert.True(CardOperator.WriteValueInAdjustAmount(50.9m, 12, false));
            Assert.Equal(150, BitConverter.ToInt32(CardOperator.ReadValue(12, false), 0));
            Assert.True(CardOperator.WriteValueInAdjustAmount(-30m, 12, true));
            Assert.Equal(120, BitConverter.ToInt32(CardOperator.ReadValue(12, false), 0));
            Assert.False(CardOperator.WriteValueInAdjustAmount(1m, 13, false));//不是值块
            CardOperator.CloseCard();
            // Once CloseCard has run, an adjustment on a valid value block returns false.
            Assert.False(CardOperator.WriteValueInAdjustAmount(1m, 12, false));
        }

        [Fact]
        public void Verify_RejectsNullNonListAndWrongKey()
        {
            // Reads private static int fields of DeviceVerifier by name through reflection.
            Func<string, int> field = n => (int)typeof(DeviceVerifier).GetField(n, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            foreach (object parameter in new object[] { null, "x", new ArrayList { Guid.NewGuid().ToString(), 0, "x" } })
            {
                DeviceVerifier.Verify(parameter);
                int result = field("CSHRESULT");
                // Each bad parameter, whether null, a plain string or a list whose first entry is
                // a new random GUID, must leave CSHRESULT outside both the AREA_ONE and AREA_TWO
                // ranges.
                Assert.False(result >= field("AREA_ONE_START") && result <= field("AREA_ONE_END"));
                Assert.False(result >= field("AREA_TWO_START") && result <= field("AREA_TWO_END"));
            }
        }
    }
}
