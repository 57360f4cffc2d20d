/*
 * Tests the WinForms editor wrappers by hosting them in shown forms and acting as the user would.
 * Show, All, OnDialog and WaitFor do the hosting, search the control tree, drive modal dialogs
 * from a timer and pump messages while waiting. Nested subclasses expose the selection members and
 * key handlers the tests need, and Clicker raises Click as a mouse click does. Each test checks
 * one editor's behaviour: text and number clamping, date parsing, raising change events only for
 * user picks, popup typing, delayed text change, and path dialogs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dalsalia.UI.WinForms4DXperience;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Xunit;

namespace Dalsalia.Tests
{
    public class UIEditorsTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the flag is set before every test's
        /// controls are created.
        /// </summary>
        public UIEditorsTests() { DXUIStyle.DrarorelRunTime = true; }

        private static Form Show(Control c)
        {
            Form f = new Form();
            f.Controls.Add(c);
            f.Show();
            return f;
        }

        private static IEnumerable<Control> All(Control c)
        {
            // Depth-first, returning each descendant before its children; the root itself is not
            // included.
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }

        /// <summary>Acts on the next modal dialog once it is open, as a user would.</summary>
        private static void OnDialog(Action<Form> act)
        {
            // A WinForms Timer ticks on the UI thread, so it still runs while a modal dialog's
            // message loop blocks the test.
            Timer t = new Timer { Interval = 100 };
            int seen = 0;
            t.Tick += delegate
            {
                // Mono's dialogs fill their lists after they open: act once one has been up for a second.
                Form d = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Modal);
                // seen only counts ticks while a modal form is open, so act runs after ten ticks
                // of 100 ms with the dialog up.
                if (d == null || ++seen < 10) return;
                // The timer is disposed first, so act runs only once.
                t.Dispose();
                try { act(d); }
                catch { d.Close(); }
            };
            t.Start();
        }

        private static bool WaitFor(Func<bool> done, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            // DoEvents lets timers and posted messages run on this thread while it waits.
            while (!done() && DateTime.Now < end) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
            // done() is checked again, so a condition met right at the deadline still counts.
            return done();
        }

        private class Combo : DXComboBoxEdit
        {
            public Combo(params object[] items) { AddItems(new ArrayList(items)); }
            public object Data { get { return SelectedData; } set { SelectedData = value; } }
        }

        private class Radios : DXRadioList
        {
            public void Add(string text, object value) { AddItem(text, value); }
            public object Value { get { return SelectedValue; } set { SelectedValue = value; } }
        }

        private class Panel1 : DXPopupContainerPanel
        {
            public readonly List<string> Typed = new List<string>();
            /// <summary>
            /// Each call is recorded as "previous&gt;current"; the first entry has an empty
            /// previous text.
            /// </summary>
            public override void OnUseInputTextChanged(string textPre, string textCurrent) { Typed.Add(textPre + ">" + textCurrent); }
        }

        /// <summary>Keys reach an editor from the keyboard; here the test plays the user.</summary>
        private class TypingEdit : DXPopupContainerEdit
        {
            /// <summary>
            /// Text is set first, so the key-up handler sees the typed text.
            /// </summary>
            public void Type(string text, Keys key) { Text = text; OnKeyUp(new KeyEventArgs(key)); }
        }

        private class TypingDelayEdit : DXDelayPopupContainerEdit
        {
            /// <summary>
            /// The key press comes before the text change, in the same order as real typing.
            /// </summary>
            public void Type(char c) { OnKeyPress(new KeyPressEventArgs(c)); Text += c; }
        }

        [Fact]
        public void TextEdit_ShowsPromptAndLeavesTabOrderWhenReadOnly()
        {
            DXTextEdit e = new DXTextEdit { PromptString = "请输入姓名" };
            Assert.Equal("请输入姓名", e.Properties.NullValuePrompt);
            Assert.True(e.Properties.NullValuePromptShowForEmptyValue);
            e.PromptString = null;
            // Clearing the prompt also turns off showing it for empty values.
            Assert.False(e.Properties.NullValuePromptShowForEmptyValue);
            e.Properties.ReadOnly = true;
            // Read-only editors are removed from the tab order.
            Assert.False(e.TabStop);
            Assert.True(e.ReadOnly);
        }

        [Theory]
        [InlineData("1500000000", false, 999999999L)]
        [InlineData("-5", false, 0L)]
        [InlineData("-5", true, -5L)]
        [InlineData("abc", false, 0L)]
        public void TextEdit4BigInt_ClampsTypedNumberToRange(string typed, bool allowNegative, long expected)
        {
            // 1500000000 is clamped to 999999999. -5 becomes 0 unless negatives are allowed, and
            // "abc" gives Value 0.
            DXTextEdit4BigInt e = new DXTextEdit4BigInt { IsAllowNegative = allowNegative, Text = typed };
            Assert.Equal(expected, e.Value);
            // A clamped number is written back into Text, but unparsable text is left as typed.
            Assert.Equal(typed == "abc" ? typed : expected.ToString(), e.Text);
        }

        [Fact]
        public void DateEditors_RoundTripValueAndHandleBadText()
        {
            DateTime when = new DateTime(2021, 3, 4, 5, 6, 7);
            DXTextEdit4DateTime t = new DXTextEdit4DateTime { Value = when };
            Assert.Equal(when, t.Value);
            t.Text = "no date";
            // DXTextEdit4DateTime throws on bad text, whereas DXDateEdit below falls back to
            // today's date.
            Assert.Throws<FormatException>(() => t.Value);

            DXDateEdit d = new DXDateEdit { Value = when.Date };
            Assert.Equal(when.Date, d.Value);
            d.Text = "no date";
            Assert.Equal(DateTime.Now.Date, d.Value);
            Assert.Equal(DateTime.Now.Date, d.EditValue);
        }

        [Fact]
        public void ComboBoxEdit_RaisesSelectedItemChangedForUserPicksOnly()
        {
            Combo c = new Combo("甲", "乙", "丙");
            int raised = 0;
            c.OnSelectedItemChanged += delegate { raised++; };
            // Selecting in code changes the text but raises no event.
            c.Data = "乙";
            Assert.Equal(0, raised);
            Assert.Equal("乙", c.SelectedText);
            using (Show(c))
            {
                c.ShowPopup();
                // The popup list lives in its own form, so all open forms are searched; Single
                // requires exactly one ListBox.
                ListBox list = Application.OpenForms.Cast<Form>().SelectMany(All).OfType<ListBox>().Single();
                list.SelectedIndex = 2;
                // Clicking the list commits the pick and closes the popup, which raises the event
                // once.
                Clicker.Click(list);
                Assert.False(c.IsPopupOpen);
            }
            Assert.Equal(1, raised);
            Assert.Equal("丙", c.SelectedText);
        }

        [Fact]
        public void RadioList_AddsItemsAndReportsUserSelection()
        {
            Radios r = new Radios();
            r.Add("男", 1);
            r.Add("女", 2);
            int raised = 0;
            r.OnSelectedItemChanged += delegate { raised++; };
            Assert.Null(r.Value);
            r.Value = 2;
            Assert.Equal(2, r.Value);
            Assert.Equal(0, raised);
            Control group = r.Controls[0];
            // The group box is sized for two items at 60 pixels high.
            Assert.Equal(60, group.Height);
            ((RadioButton)group.Controls[0]).Checked = true;
            Assert.Equal(1, r.Value);
            Assert.Equal(1, raised);
        }

        [Fact]
        public void Numeric_FillsItselfWithACalcEdit()
        {
            DXNumeric n = new DXNumeric();
            CalcEdit edit = Assert.IsType<CalcEdit>(n.Controls.Cast<Control>().Single());
            Assert.Equal(DockStyle.Fill, edit.Dock);
        }

        [Fact]
        public void Button_CannotBeClickedAgainWhileItsHandlerRuns()
        {
            DXButton b = new DXButton();
            int clicks = 0;
            bool enabledInside = true;
            // The handler tries a nested click. Because the button is disabled while the handler
            // runs, the nested PerformClick does nothing.
            b.Click += delegate { clicks++; enabledInside = b.Enabled; b.PerformClick(); };
            using (Show(b))
            {
                b.PerformClick();
            }
            Assert.Equal(1, clicks);
            Assert.False(enabledInside);
            // The button is enabled again once the handler returns.
            Assert.True(b.Enabled);
        }

        [Fact]
        public void PathButtonEdits_PutTheChosenPathInEditValue()
        {
            string file = Path.GetTempFileName();
            DXButtonEdit4PathOfFile f = new DXButtonEdit4PathOfFile { OFDInitialDirectory = Path.GetTempPath() };
            DXButtonEdit4PathOfDirectory d = new DXButtonEdit4PathOfDirectory { EditValue = "" };
            FlowLayoutPanel host = new FlowLayoutPanel();
            host.Controls.AddRange(new Control[] { f, d });
            using (Show(host))
            {
                f.Properties.Buttons.Add(new EditorButton());
                d.Properties.Buttons.Add(new EditorButton());
                // The file editor gets an image on its button once a button is added.
                Assert.NotNull(f.Properties.Buttons[0].Image);
                // OnDialog must be armed before the click, because the click blocks inside the
                // modal dialog until that dialog closes.
                OnDialog(dlg =>
                {
                    // Types the path into the editable combo box and presses the dialog's "Open"
                    // button.
                    All(dlg).OfType<ComboBox>().First(x => x.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                    All(dlg).OfType<Button>().First(x => x.Text == "Open").PerformClick();
                });
                f.Controls.OfType<Button>().Single().PerformClick();
                Assert.Equal(file, f.EditValue);

                bool cancelled = false;
                OnDialog(dlg => { cancelled = true; dlg.Close(); });
                d.Controls.OfType<Button>().Single().PerformClick();
                Assert.True(cancelled);
                // Cancelling the directory dialog leaves EditValue at its previous "".
                Assert.Equal("", d.EditValue);
            }
            File.Delete(file);
        }

        [Fact]
        public void CommonAndQQButtonEdits_ShowGlyphAndCommonRaisesItsClick()
        {
            DXButtonEdit4Common common = new DXButtonEdit4Common();
            DXButtonEdit4QQNumber qq = new DXButtonEdit4QQNumber { Text = "10001" };
            FlowLayoutPanel host = new FlowLayoutPanel();
            host.Controls.AddRange(new Control[] { common, qq });
            using (Show(host))
            {
                common.Properties.Buttons.Add(new EditorButton());
                qq.Properties.Buttons.Add(new EditorButton());
                int clicks = 0;
                common.ButtonClick += delegate { clicks++; };
                Button shown = common.Controls.OfType<Button>().Single();
                // The added button becomes a Glyph button and is shown as a WinForms Button with
                // an image.
                Assert.Equal(ButtonPredefines.Glyph, common.Properties.Buttons[0].Kind);
                Assert.NotNull(shown.Image);
                shown.PerformClick();
                Assert.Equal(1, clicks);
                Assert.NotNull(qq.Controls.OfType<Button>().Single().Image);
            }
        }

        [Fact]
        public void PopupContainerEdit_ForwardsTypingAndTakesThePanelsValue()
        {
            Panel1 panel = new Panel1();
            DXDgvEditor grid = new DXDgvEditor();
            grid.Init_02_AddColumn_Popup(grid.Init_01_AddBand("科目", false), "Code", "科目", 80, panel, true, true, false);
            TypingEdit e = new TypingEdit();
            // Adding the popup column makes the panel's Parent a DXPopupContainerControl, which
            // the editor then uses as its popup.
            e.Properties.PopupControl = (DXPopupContainerControl)panel.Parent;
            using (Show(e))
            {
                // Typing into the editor opens the popup, and each change is forwarded to the
                // panel as previous and current text.
                e.Type("10", Keys.D0);
                Assert.True(e.IsPopupOpen);
                e.Type("102", Keys.D2);
                Assert.Equal(new[] { ">10", "10>102" }, panel.Typed);
                // Escape closes the popup without taking a value.
                e.Type("102", Keys.Escape);
                Assert.False(e.IsPopupOpen);

                e.ShowPopup();
                panel.SetEditValue("1002 银行存款");
                panel.CloseUpPopup();
                Assert.False(e.IsPopupOpen);
                // Closing up the popup after SetEditValue copies the panel's value into the
                // editor's Text.
                Assert.Equal("1002 银行存款", e.Text);
            }
        }

        [Fact]
        public void DelayPopupContainerEdit_RaisesTextChangedOnceAfterTheDelay()
        {
            TypingDelayEdit e = new TypingDelayEdit();
            // With a 2000 ms delay, no TextChanged should occur within 1 s of typing, and it
            // should occur within 10 s.
            e.DelayTime = 2000;
            int raised = 0;
            e.TextChanged += delegate { raised++; };
            using (Show(e))
            {
                foreach (char c in "abc") e.Type(c);
                Assert.False(WaitFor(() => raised > 0, 1));
                Assert.True(WaitFor(() => raised > 0, 10));
                // Waits one more second so that a second raise would be counted.
                WaitFor(() => raised > 1, 1);
            }
            // Three characters typed in a row produce exactly one TextChanged.
            Assert.Equal(1, raised);
        }

        [Fact]
        public void LabelList_FillsLinksAndSelectsTheClickedOne()
        {
            DXLabelList list = new DXLabelList();
            // The entry with a null key becomes a plain label, not a link, so the list still has
            // three controls.
            list.FillData(new object[] { 1, null, 3 }, new[] { "一", "标题", "三" }, new[] { "", "", "提示" });
            Assert.Equal(3, list.Controls.Count);
            Assert.IsNotType<DXLabLink>(list.Controls[1]);
            using (Show(list))
            {
                Clicker.Click(list.Controls[2]);
            }
            Assert.Equal(3, list.CurSelectedKey);
            Assert.Equal("三", list.CurSelectedText);
            list.FillData(new object[0], new string[0], new string[0]);
            // Filling with empty arrays clears the selection.
            Assert.Null(list.CurSelectedKey);
        }

        [Fact]
        public void LabTip_KeepsItsHeightAndTrimsText()
        {
            DXLabTip tip = new DXLabTip { TipText = "  基本信息 ", Width = 200 };
            tip.Height = 40;
            Assert.Equal("基本信息", tip.TipText);
            // The height stays at 18 whatever is set, and the tip text is trimmed.
            Assert.Equal(18, tip.Height);
        }

        /// <summary>Clicks a control the way WinForms does for a mouse click.</summary>
        private class Clicker : Control
        {
            /// <summary>
            /// InvokeOnClick is protected, so a Control subclass is used to reach it; it raises the
            /// target's Click as a mouse click would.
            /// </summary>
            public static void Click(Control c) { new Clicker().InvokeOnClick(c, EventArgs.Empty); }
        }
    }
}
