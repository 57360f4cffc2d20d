/*
 * Drives the WinForms form and dialog layer with xUnit tests that open real windows on the test
 * thread. Answer starts a 50 ms WinForms timer before making a blocking call, so the timer's ticks
 * run inside the modal dialog's message loop. Each tick finds newly visible forms and hands them
 * to the answers in order. ShowAndWait shows a non-modal form and pumps messages until its
 * after-shown hook has run and any animation has ended. Reflection reads private fields, such as a
 * form's tooltip or a static result, where the public surface cannot show an outcome.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dalsalia.UI.Tools;
using Dalsalia.UI.WinForms4DXperience;
using Dalsalia.UI.WinForms4DXperience.MiniBlink;
using Microsoft.Win32;
using Xunit;

namespace Dalsalia.Tests
{
    public class UIFormsTests
    {
        /// <summary>
        /// Smallest DXFrm subclass the tests need. Prepared lets ShowAndWait poll for the
        /// after-shown hook. EndUserResize raises OnResizeEnd as if the user had just finished
        /// dragging an edge, which is the step the bounds test relies on before closing the first
        /// form.
        /// </summary>
        public class TestFrm : DXFrm
        {
            public bool Prepared;
            protected override void OnPrepareAfterShown() { Prepared = true; }
            public void EndUserResize() { OnResizeEnd(EventArgs.Empty); }
        }

        // A calling program sets the run-time flag when it starts.
        public UIFormsTests() { DXUIStyle.LeonpiRunTime = true; }

        /// <summary>
        /// Per-user registry key that holds remembered form sizes and locations. The clearing test
        /// writes a value here first so the key surely exists before it asks for it to be removed.
        /// </summary>
        const string BoundsKey = "SOFTWARE\\Galraria\\Wellario\\Wellario.Common.WinForms";

        // Runs call; each form it shows is handed, in order, to the next answer (which must close it).
        static void Answer(Action call, params Action<Form>[] answers)
        {
            // Forms already open before the call go into seen, so only forms the call itself opens
            // are matched to answers.
            HashSet<Form> seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            int next = 0;
            // After 20 seconds, any modal form that is still open and was already handled gets
            // closed. A dialog that the answer failed to close then cannot block the test run
            // forever, and the final count check still reports the mismatch.
            DateTime deadline = DateTime.Now.AddSeconds(20);
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // The snapshot with ToList is needed because an answer usually closes its
                    // form, which changes OpenForms while the loop is walking it.
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        // seen.Add is true only the first time a form appears, so each form is
                        // handled once. Forms beyond the supplied answers are closed without being
                        // counted.
                        if (f.Visible && seen.Add(f))
                        {
                            if (next < answers.Length) { answers[next++](f); } else { f.Close(); }
                        }
                        else if (DateTime.Now > deadline && f.Modal) { f.Close(); }
                    }
                };
                // The timer must be running before call(), because call blocks in the dialog's
                // modal loop and only that loop delivers the ticks.
                timer.Start();
                call();
            }
            // Every answer must have been used. For example, two answers with only one dialog
            // shown leaves next at 1, and the test fails.
            Assert.Equal(answers.Length, next);
        }

        static void ShowAndWait(TestFrm frm)
        {
            // Show returns before the form has finished its after-shown work and its animation, so
            // the next line pumps messages until both are done.
            DXFrm.Show(frm);
            PumpUntil(() => frm.Prepared && !frm.IsAnimationing);
        }

        static void PumpUntil(Func<bool> done)
        {
            DateTime deadline = DateTime.Now.AddSeconds(10);
            // Pumps messages in 10 ms steps for up to about 10 seconds.
            while (!done() && DateTime.Now < deadline) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
            // done is evaluated once more so that reaching the deadline fails the test instead of
            // passing silently.
            Assert.True(done());
        }

        // The painted text shows as dark pixels right of the icon, where the light form is otherwise blank.
        static void AssertTextPainted(Form f)
        {
            // The bitmap matches the client area, so the scan coordinates below are client
            // coordinates.
            using (Bitmap bmp = new Bitmap(f.ClientSize.Width, f.ClientSize.Height))
            {
                f.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                bool found = false;
                // Scans x from 60 and y from 5 to 44. A pixel counts as text when its red channel
                // is below 128, so white (255) never counts, and the scan stops at the first hit.
                for (int x = 60; x < bmp.Width && !found; x++)
                    for (int y = 5; y < 45 && !found; y++)
                        found = bmp.GetPixel(x, y).R < 128;
                Assert.True(found, f.Text);
            }
        }

        static Control Find(Control parent, string text)
        {
            // Searches only direct children, matching by substring. First throws when nothing
            // matches, which fails the calling test.
            return parent.Controls.Cast<Control>().First(c => c.Text.Contains(text));
        }

        [Fact]
        public void MessageBoxes_ShowTheirTextAndClose()
        {
            // Each message box must carry its fixed title, paint its message, and close through
            // its accept button.
            Answer(() => DXMsgSucceed.Show("Saved"), f => { Assert.Equal("操作成功", f.Text); AssertTextPainted(f); ((Button)f.AcceptButton).PerformClick(); });
            Answer(() => DXMsgWarning.Show("Stopped"), f => { Assert.Equal("警告终止", f.Text); AssertTextPainted(f); ((Button)f.AcceptButton).PerformClick(); });

            int chosen = 0;
            // Clicking Mail, the second option, yields 2, so the result counts options from 1.
            Answer(() => chosen = DXMsgOptions.Show("Next", "Print", "Mail", "Keep", 1), f => { Assert.NotNull(Find(f, "Next")); ((Button)Find(f, "Mail")).PerformClick(); });
            Assert.Equal(2, chosen);
            // Closing without a choice returns the last argument, 1 here.
            Answer(() => chosen = DXMsgOptions.Show("Next", "Print", "Mail", 1), f => f.Close());
            Assert.Equal(1, chosen);

            bool confirmed = false;
            Answer(() => confirmed = DXMsgConfirm.Show("Delete all?"), f => { AssertTextPainted(f); ((Button)f.AcceptButton).PerformClick(); });
            Assert.True(confirmed);
            Answer(() => confirmed = DXMsgConfirm.Show("Delete all?"), f => f.Close());
            Assert.False(confirmed);
        }

        [Fact]
        public void Frm_PreparesAfterShownAndRestoresItsBoundsPerType()
        {
            using (TestFrm first = new TestFrm())
            {
                ShowAndWait(first);
                // The new bounds are stored only once the end of a user resize is signalled, and
                // the next form of the same type restores them when shown.
                first.Bounds = new Rectangle(40, 30, 520, 360);
                first.EndUserResize();
                first.Close();
            }
            using (TestFrm second = new TestFrm())
            {
                ShowAndWait(second);
                Assert.Equal(new Rectangle(40, 30, 520, 360), second.Bounds);
                second.Close();
            }
        }

        [Fact]
        public void Frm_KeepsLayingOutAfterKeepingItsAspectRatio()
        {
            // The flag is static and affects every form, so the finally block resets it for the
            // other tests.
            DXUIStyle.ApplyFixedAspectRatio = true;
            try
            {
                using (TestFrm frm = new TestFrm())
                {
                    Panel fill = new Panel { Dock = DockStyle.Fill };
                    frm.Controls.Add(fill);
                    // The user drags the window too wide: it snaps back to 4:3; then drags it taller.
                    frm.Size = new Size(600, 300);
                    // After the width snaps to 4:3, raising the height to 450 keeps the width at
                    // 600, because 600:450 is 4:3. The docked panel still matching ClientSize
                    // shows that layout ran after the correction.
                    frm.Height = 450;
                    Assert.Equal(600, frm.Width);
                    Assert.Equal(frm.ClientSize, fill.Size);
                }
            }
            finally { DXUIStyle.ApplyFixedAspectRatio = false; }
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void Frm_FindShowAndShutdownByEachIdKey(int index)
        {
            // A fresh GUID key ensures that no form left over from another test matches the
            // lookup.
            string type = typeof(TestFrm).ToString(), key = "k" + Guid.NewGuid();
            TestFrm frm = new TestFrm();
            // The theory index chooses which of the three id keys carries the value, and the same
            // index is passed to Find and Shutdown.
            if (index == 1) frm.IdKey1 = key; else if (index == 2) frm.IdKey2 = key; else frm.IdKey3 = key;
            Assert.Same(frm, DXFrm.Find(type, index, key));
            ShowAndWait(frm);
            Assert.True(frm.Visible);
            DXFrm.Shutdown(type, index, key, true);
            // Shutdown may either close or dispose the form, so either outcome is accepted.
            Assert.True(frm.IsDisposed || !frm.Visible);
            frm.Dispose();
            // Once the form is disposed, Find no longer returns it.
            Assert.Null(DXFrm.Find(type, index, key));
        }

        [Fact]
        public void Frm_ShowTipsSetTitleAndIcon()
        {
            using (TestFrm frm = new TestFrm())
            {
                TextBox box = new TextBox();
                frm.Controls.Add(box);
                ShowAndWait(frm);
                // The private TipInformer tooltip is read by reflection. The same instance is
                // checked after each call, so each call must reconfigure it.
                ToolTip tip = (ToolTip)typeof(DXFrm).GetField("TipInformer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm);
                frm.ShowTip(box, ToolTipIcon.Info, "T", "text");
                Assert.Equal(ToolTipIcon.Info, tip.ToolTipIcon);
                // ShowTipFailed uses the given text as the tooltip title.
                frm.ShowTipFailed(box, "text", "Failed");
                Assert.Equal("Failed", tip.ToolTipTitle);
                // ShowTipValidateFailed uses a warning icon and a fixed title.
                frm.ShowTipValidateFailed(box, "text");
                Assert.Equal(ToolTipIcon.Warning, tip.ToolTipIcon);
                Assert.Equal("数据验证失败", tip.ToolTipTitle);
                frm.Close();
            }
        }

        [Fact]
        public void ClearMemoriedSizeAndLocationDatas_AsksThenClears()
        {
            // Creates the key with one value so there is something to clear.
            Registry.CurrentUser.CreateSubKey(BoundsKey).SetValue("x_Width", 1);
            // Closing the confirmation declines it, so the key must survive.
            Answer(DXFrm.ClearMemoriedSizeAndLocationDatas, f => f.Close());
            Assert.NotNull(Registry.CurrentUser.OpenSubKey(BoundsKey));
            // Accepting the confirmation clears the key. The second answer closes the message that
            // follows, which Answer requires to be handled.
            Answer(DXFrm.ClearMemoriedSizeAndLocationDatas, f => ((Button)f.AcceptButton).PerformClick(), f => f.Close());
            Assert.Null(Registry.CurrentUser.OpenSubKey(BoundsKey));
        }

        [Fact]
        public void LicenceCheck_StaysOutsideBothRangesWithoutTheKey()
        {
            // Reads a private static int field of the checked class by its name.
            Func<string, int> field = name => (int)typeof(ALALEI_asdf).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            // A four-item list of the right shape but with random values.
            ArrayList wrongKey = new ArrayList { Guid.NewGuid().ToString(), 0, Guid.NewGuid().ToString(), "x" };
            // Tries null, a value that is not a list, and the wrong list.
            foreach (object parameter in new object[] { null, "not a list", wrongKey })
            {
                ALALEI_asdf.CSH(parameter);
                int result = field("CSHRESULT");
                // The result must lie in neither half-open range [START, END).
                Assert.False(result >= field("AREA_ONE_START") && result < field("AREA_ONE_END"));
                Assert.False(result >= field("AREA_TWO_START") && result < field("AREA_TWO_END"));
            }
        }

        [Fact]
        public void DrawHelper_FillsAGradientAndBuildsACornerPath()
        {
            using (Bitmap bmp = new Bitmap(100, 10))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // Across the 100-pixel width, the left edge stays nearly opaque (alpha above 230)
                // and the right edge fades (alpha below 80) while keeping the red colour.
                DXDrawHelper.DrawGradualRectangle(g, new Rectangle(0, 0, 100, 10), Color.Red, 5, LinearGradientMode.Horizontal);
                Assert.True(bmp.GetPixel(1, 5).A > 230);
                Assert.True(bmp.GetPixel(98, 5).A < 80);
                Assert.True(bmp.GetPixel(98, 5).R >= 250);
            }
            using (GraphicsPath path = DXDrawHelper.GetRoundCornerRectangle(new Rectangle(10, 10, 100, 40)))
            {
                // A rectangle placed at (10, 10) yields a path bounded at (0, 0) with the same
                // size, so the path uses only the rectangle's size.
                Assert.Equal(new RectangleF(0, 0, 100, 40), path.GetBounds());
            }
        }

        /// <summary>
        /// Each property starts with the opposite attribute value, so a change made by the helper
        /// can be observed.
        /// </summary>
        public class Sheet
        {
            [ReadOnly(false)] public string Code { get; set; }
            [Browsable(true)] public string Secret { get; set; }
        }

        [Fact]
        public void PropertyGridHelper_SetsAnAttributeOnAnObjectAndOnAGrid()
        {
            // Gets the name of the attribute type's single private instance field; the helper
            // takes that name and sets the field.
            Func<Type, string> field = t => t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Single().Name;
            Sheet sheet = new Sheet();
            // Turns the read-only flag on for Code on the object itself.
            PropertyGridHelper.SetPropertyValue<ReadOnlyAttribute>((object)sheet, "Code", field(typeof(ReadOnlyAttribute)), true);
            Assert.True(TypeDescriptor.GetProperties(sheet)["Code"].IsReadOnly);

            using (PropertyGrid grid = new PropertyGrid())
            {
                // A grid with no selected object is rejected with ArgumentException.
                Assert.Throws<ArgumentException>(() => PropertyGridHelper.SetPropertyValue<BrowsableAttribute>(grid, "Secret", field(typeof(BrowsableAttribute)), false));
                grid.SelectedObject = sheet;
                // Once the sheet is selected, the helper can hide Secret through the grid.
                PropertyGridHelper.SetPropertyValue<BrowsableAttribute>(grid, "Secret", field(typeof(BrowsableAttribute)), false);
                Assert.False(TypeDescriptor.GetProperties(sheet)["Secret"].IsBrowsable);
            }
        }

        [Fact]
        public void MiniBlinkEventArgs_ReadAndWriteEngineStrings()
        {
            // Creates an engine string from a managed string, passing its length in characters.
            Func<string, IntPtr> make = s => MBApi.wkeCreateStringW(s, s.Length);
            IntPtr title = make("页面标题"), url = make("http://127.0.0.1/a?b=1"), msg = make("注意"), def = make("默认"), result = make("");
            // A three-byte body with a zero byte in the middle.
            IntPtr body = MB_Common.ByteToUtf8Ptr(new byte[] { 7, 0, 9 });
            try
            {
                // A binary response body holds zero bytes: Len tells where it ends.
                Assert.Equal(new byte[] { 7, 0, 9 }, new LoadUrlEndEventArgs(IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, body, 3).Data);
                // Each event-args type reads its engine string back as a managed string, including
                // non-ASCII text.
                Assert.Equal("页面标题", new TitleChangeEventArgs(IntPtr.Zero, title).Title);
                Assert.Equal("http://127.0.0.1/a?b=1", new UrlChangeEventArgs(IntPtr.Zero, url, IntPtr.Zero).URL);
                Assert.Equal("注意", new AlertBoxEventArgs(IntPtr.Zero, msg).Msg);
                PromptBoxEventArgs prompt = new PromptBoxEventArgs(IntPtr.Zero, msg, def, result);
                Assert.Equal("默认", prompt.DefaultResultString);
                // Setting ResultString writes into the engine's result string, which is then read
                // back directly.
                prompt.ResultString = "已填写";
                Assert.Equal("已填写", MB_Common.UnicodePtrToStr(MBApi.wkeGetStringW(result)));
            }
            finally
            {
                // Runs in finally, so engine strings and the unmanaged body are released even when
                // an assertion fails.
                foreach (IntPtr p in new[] { title, url, msg, def, result }) MBApi.wkeDeleteString(p);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(body);
            }
        }
    }
}
