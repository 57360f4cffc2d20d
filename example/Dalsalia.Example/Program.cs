// A short example of each Dalsalia library, run as: Dalsalia.Example.exe <part> [arguments]
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars.Localization;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraPivotGrid.Localization;
using Dalsalia.China;
using Dalsalia.Data;
using Dalsalia.Data.Attributes;
using Dalsalia.Data.Buffers;
using Dalsalia.Data.SQL;
using Dalsalia.Device.ICCard;
using Dalsalia.GTResult;
using Dalsalia.Net.HttpAccess;
using Dalsalia.Net.HttpAccess.Core;
using Dalsalia.Net.HttpAccess.Enums;
using Dalsalia.Net.WS;
using Dalsalia.Net.WS.Socket.Client.Config;
using Dalsalia.UI.WinForms4DXperience;
using Dalsalia.UI.WinForms4DXperience.Localizer;
using Dalsalia.Wellario.AES;
using Dalsalia.Wellario.Authorize;
using Dalsalia.Wellario.Token;

namespace Dalsalia.Example
{
    /// <summary>
    /// Runs one demonstration chosen by the first argument and returns its exit code: 1 where a
    /// demonstrated call reports failure, 2 after printing usage, and otherwise 0.
    /// </summary>
    public static class Program
    {
        const string Usage = @"usage: Dalsalia.Example.exe <part> [arguments]
  ui
  money <amount>
  http <url>
  sso <uri> <clientId> <aesKey> <aesVector>
  ws <host> <port> <myId> <peerId> <text>
  card
  data";

        [STAThread]
        public static int Main(string[] args)
        {
            // Uses UTF-8 without a byte order mark, so Chinese text reaches the console as UTF-8
            // and redirected output does not start with BOM bytes.
            Console.OutputEncoding = new UTF8Encoding(false);
            switch (args.Length == 0 ? "" : args[0])
            {
                case "ui": return Ui();
                // Each when clause checks the whole argument count, so money with no amount or
                // with extra words falls to default instead of failing on args[1].
                case "money" when args.Length == 2: return Money(args[1]);
                case "http" when args.Length == 2: return Http(args[1]);
                case "sso" when args.Length == 5: return Sso(args[1], args[2], args[3], args[4]);
                // The port is parsed before anything starts. Text that is not a number throws
                // FormatException, and 70000 throws OverflowException; both leave Main unhandled.
                case "ws" when args.Length == 6: return Ws(args[1], ushort.Parse(args[2]), args[3], args[4], args[5]);
                case "card": return Card();
                case "data": return Data();
                default: Console.WriteLine(Usage); return 2;
            }
        }

        // 002: what a calling program sets at start, then a window of its own
        static int Ui()
        {
            // The two style flags and the four localizers are set before Application.Run builds
            // the form. DevExpress controls read their texts through each localizer's static
            // Active.
            DXUIStyle.DrarorelRunTime = true;
            DXUIStyle.LeonpiRunTime = true;
            DevExpress.XtraEditors.Controls.Localizer.Active = new CHXtraEditorsLocalizer();
            GridLocalizer.Active = new CHXtraGridLocalizer();
            BarLocalizer.Active = new CHXtraBarsLocalizer();
            PivotGridLocalizer.Active = new CHXtraPivotGridLocalizer();
            Application.Run(new GoodsForm());
            return 0;
        }

        /// <summary>
        /// A grid of three goods rows above a strip that holds an amount box, that amount as
        /// Chinese money text, and a save button showing a success message.
        /// </summary>
        public class GoodsForm : DXFrm
        {
            public GoodsForm()
            {
                Text = "Dalsalia";
                Size = new Size(520, 360);
                DataTable table = new DataTable();
                table.Columns.Add("Id", typeof(int));
                table.Columns.Add("名称", typeof(string));
                table.Columns.Add("金额", typeof(decimal));
                table.Rows.Add(1, "苹果", 12.5m);
                table.Rows.Add(2, "香蕉", 8m);
                table.Rows.Add(3, "橙子", 20.25m);
                DXDgvViewer grid = new DXDgvViewer { Dock = DockStyle.Fill };
                grid.AddColumnsHidden("Id");
                grid.AddColumnsComputeSum("金额");
                grid.DataSource = table;

                DXTextEdit amount = new DXTextEdit { Width = 120, Text = "1234.56" };
                DXLabTip tip = new DXLabTip { Width = 260 };
                amount.TextChanged += delegate
                {
                    decimal value;
                    // The invariant culture keeps '.' as the decimal point on any machine, and
                    // NumberStyles.Number also takes thousands separators, so "1,234.56" gives
                    // 1234.56. Text that does not parse, such as "12a", empties the tip instead of
                    // throwing.
                    tip.TipText = decimal.TryParse(amount.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? CNCurrenciesHelper.GetCNMoneyString(value) : "";
                };
                // The initializer set Text to 1234.56 before TextChanged was attached, so that
                // value never raised the event and the tip is filled here by hand.
                tip.TipText = CNCurrenciesHelper.GetCNMoneyString(1234.56m);
                DXButton save = new DXButton { Text = "保存" };
                save.Click += delegate { DXMsgSucceed.Show("已保存"); };
                FlowLayoutPanel bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34 };
                bottom.Controls.AddRange(new Control[] { amount, tip, save });
                // Docking order matters: WinForms lays out docked controls from the last added
                // back to the first. The bottom strip therefore takes its 34 pixels before the
                // grid fills the rest; added the other way round, the grid would cover the strip.
                Controls.Add(grid);
                Controls.Add(bottom);
            }
        }

        // 005: an amount in Chinese capital money text
        static int Money(string amount)
        {
            // The amount is parsed with the invariant culture, so it is written with a point, as
            // in 1234.56. Input that is not a number throws FormatException out of Main.
            Console.WriteLine(CNCurrenciesHelper.GetCNMoneyString(decimal.Parse(amount, CultureInfo.InvariantCulture)));
            return 0;
        }

        // 006: a GET, printing status and body
        static int Http(string url)
        {
            using (DalsaliaRequest request = new DalsaliaRequest())
            {
                DalsaliaRequestResult rst = request.Request(url, DalsaliaRequestMethod.GET, null);
                // On failure only the error fields are printed. Ex can be null, so its message is
                // read only when an exception was kept.
                if (!rst.IsCompleted)
                {
                    Console.WriteLine("{0}: {1} {2}", rst.ErrorType, rst.ErrorMsg, rst.Ex == null ? "" : rst.Ex.Message);
                    return 1;
                }
                Console.WriteLine("{0} {1}", (int)rst.StatusCode, rst.StatusDescription);
                Console.WriteLine(rst.Data);
                return 0;
            }
        }

        // 007: apply for an SSO token at the sign-in server
        static int Sso(string uri, string clientId, string aesKey, string aesVector)
        {
            ARKAuthorize.Init(clientId, uri);
            AESHelper.SetKeyAndVector(aesKey, aesVector);
            SSOTokenManagerInstance.Init("all", "client_credentials");
            string token = SSOTokenManagerInstance.SSOToken;
            if (token.Length == 0)
            {
                // SSOTokenManagerInstance keeps its error event to itself; a manager of our own tells why
                SSOTokenManager manager = new SSOTokenManager();
                manager.Init("all", "client_credentials");
                // The handler is attached after Init but before SSOToken is read. It reports
                // errors raised while the token is read, but any raised during Init come before it
                // is attached and are not printed.
                manager.OnSSOTokenUpdateError += (code, msg) => Console.WriteLine("error {0}: {1}", code, msg);
                token = manager.SSOToken;
            }
            Console.WriteLine(token.Length == 0 ? "no token" : "token: " + token);
            return token.Length == 0 ? 1 : 0;
        }

        // 004: log in to the message server, send the text to the peer, print what arrives for 8 seconds
        static int Ws(string host, ushort port, string myId, string peerId, string text)
        {
            GTHPSocketPackClientAsync client = new GTHPSocketPackClientAsync();
            client.OnMsgArrival += (s, e) => Console.WriteLine("{0} -> {1}: {2}", e.Msg.SendId, e.Msg.ReceiveId, e.Msg.Content);
            // ticks of 100 ms: connect after about 1 s, resend a message sent before that 1 s later
            client.Start(new ClientConfig4Async { ServerIP = host, ServerPort = port, IntervalMilSeconds = 100, Interval4ReSendMsg = 10 }, myId, peerId);
            client.SendMessage(text);
            Console.WriteLine("{0} -> {1}: {2} (sent)", myId, peerId, text);
            // This thread only waits 8000 ms while the arrival handler prints. Stop then ends the
            // client before 0 is returned.
            Thread.Sleep(8000);
            client.Stop();
            return 0;
        }

        // 001: put a blank card on the reader stand-in, then write, read and adjust an amount
        static int Card()
        {
            MWIC.PutCard(0x1A2B3C4D);
            DalsaliaICCard card = new DalsaliaICCard();
            // OpenCard fills card through ref. An empty error string means the card is open;
            // anything else is printed and the method returns 1 before any block is touched.
            string error = CardOperator.OpenCard(ref card);
            if (error.Length > 0)
            {
                Console.WriteLine(error);
                return 1;
            }
            Console.WriteLine("card {0:X8}", card.ICCardSN);
            CardOperator.WriteValueInUnicodeString("张三", 4, true);
            Console.WriteLine("block 4: {0}", CardOperator.ReadValueAsUnicodeString(4, false));

            // block 5 as a value block holding 100: value, ~value, value, address, ~address, address, ~address
            byte[] block = new byte[16];
            // On little-endian Windows, 100 becomes 64 00 00 00 and ~100, which is -101, becomes
            // 9B FF FF FF. Bytes 0 to 11 thus hold value, inverted value, value.
            BitConverter.GetBytes(100).CopyTo(block, 0); BitConverter.GetBytes(~100).CopyTo(block, 4); BitConverter.GetBytes(100).CopyTo(block, 8);
            // ~5 is the int -6, so the constant cast to byte needs unchecked to give 0xFA (250).
            // Bytes 12 to 15 become 05 FA 05 FA.
            block[12] = block[14] = 5; block[13] = block[15] = unchecked((byte)~5);
            CardOperator.WriteValue(block, 5, false);
            // The adjustments apply in order, 100 then 150 then 120. ToInt32 below reads only the
            // first four bytes, the value field, so 120 is the expected output.
            CardOperator.WriteValueInAdjustAmount(50m, 5, false);
            CardOperator.WriteValueInAdjustAmount(-30m, 5, false);
            Console.WriteLine("block 5: 100 + 50 - 30 = {0}", BitConverter.ToInt32(CardOperator.ReadValue(5, false), 0));
            CardOperator.CloseCard();
            return 0;
        }

        // 003: a model's edit snapshot report and validation; the model cache fed by a loader
        [ModelData(TableName = "T_Goods")]
        public class Goods : Model
        {
            public Goods() { }
            public Goods(bool isAutoSetPropertyDefaultValue) : base(isAutoSetPropertyDefaultValue) { }

            [ModelPropertyCommon(ChinaName = "代码")]
            [ModelPropertyData(DataLength = 10, IsAllowNull = false, DefaultValue = "A01")]
            public string Code { get; set; }

            [ModelPropertyCommon(ChinaName = "价格")]
            [ModelPropertyData(DefaultValue = 5)]
            public decimal Price { get; set; }
        }

        // a calling program's loader would read the table; this one makes the rows
        public class GoodsLoader : ModelBuffersLoader
        {
            /// <summary>
            /// Ignores the where and order conditions and returns a new list of the same three
            /// goods on every call, whatever model name is asked for.
            /// </summary>
            public override ArrayList LoadBuffers(string modelFullName, SQLWhereCondition wc, SQLOrderByCondition oc)
            {
                Console.WriteLine("loader: loading {0}", modelFullName);
                return new ArrayList { new Goods { Code = "A01", Price = 5 }, new Goods { Code = "A02", Price = 8 }, new Goods { Code = "B01", Price = 12 } };
            }
        }

        static int Data()
        {
            Goods goods = new Goods(true);
            goods.IsNew = false;
            goods.DataEditBegin();
            goods.Code = "B02";
            goods.Price = 7.5m;
            Console.WriteLine("edit report:\n" + goods.DataEditReport());
            Console.WriteLine("validate: {0}", goods.DataValidate(null).Succeed ? "ok" : "failed");
            // This is eleven characters, one more than the DataLength of 10 declared on Code, so
            // validating Code alone is expected to fail and print its error title and explanation.
            goods.Code = "B0123456789";
            Result result = goods.DataValidate("Code");
            Console.WriteLine("validate Code={0}: {1} {2}", goods.Code, result.ErrorTitle, result.ErrorExplanation);
            goods.DataEditCancel();
            Console.WriteLine("after cancel: Code={0} Price={1}", goods.Code, goods.Price);

            string name = typeof(Goods).FullName;
            ModelBuffersManager.RegistBufferLoader(new GoodsLoader());
            ModelBuffersManager.RegistBufferConfig(new ModelBufferConfig4Hashtable(name, "Code", null, null));
            Console.WriteLine("cache A02: Price={0}", ((Goods)ModelBuffersManager.GetObject(name, "A02")).Price);
            // Of the loader's three rows, A01 and A02 begin with A, so the expected line is 2 of
            // 3.
            Console.WriteLine("cache Code starting A: {0} of {1}", ModelBuffersManager.GetObjects(name, "Code", "A", 1).Count, ModelBuffersManager.GetObjects(name).Count);
            return 0;
        }
    }
}
