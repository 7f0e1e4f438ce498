// Stand-in for DevExpress (not served here): the editors, buttons, labels and form the planner's
// files use, written from those calls on System.Windows.Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, Numeric, DateTime, TimeSpan, RegEx, Simple }

    public class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; } = "";
        public bool UseMaskAsDisplayFormat { get; set; }
    }

    public class MaskSettings
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public void Set(string name, object value) { Values[name] = value; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple }
    public enum ButtonPredefines { Combo, DropDown, Ellipsis }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; }
    }

    public class RadioGroupItem
    {
        public RadioGroupItem(object value, string description, bool enabled, object tag)
        {
            Value = value; Description = description; Enabled = enabled; Tag = tag;
        }
        public object Value { get; }
        public string Description { get; }
        public bool Enabled { get; }
        public object Tag { get; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// Editor settings; ReadOnly and MaxLength reach the editor at once, the rest on EndInit.
    /// </summary>
    public class RepositoryItemTextEdit : ISupportInitialize
    {
        readonly TextBox owner;
        internal RepositoryItemTextEdit(TextBox owner) { this.owner = owner; Appearance = new AppearanceObject(a => a.ApplyTo(owner)); }

        public AppearanceObject Appearance { get; }
        public MaskProperties Mask { get; } = new MaskProperties();
        public MaskSettings MaskSettings { get; } = new MaskSettings();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
        public bool ValidateOnEnterKey { get; set; }
        public bool AllowEditSeconds { get; set; } = true;
        public bool ReadOnly { get { return owner.ReadOnly; } set { owner.ReadOnly = value; } }
        /// <summary>
        /// A MaxLength of 0 becomes a limit of 32767 characters in this stub, whereas DevExpress
        /// reads 0 as no limit at all.
        /// </summary>
        public int MaxLength { get { return owner.MaxLength; } set { owner.MaxLength = value == 0 ? 32767 : value; } }

        public void BeginInit() { }

        public void EndInit()
        {
            if (owner is TimeSpanEdit edit) edit.TimeSpan = edit.TimeSpan;
            if (Appearance.TextOptions.HAlignment == HorzAlignment.Far) owner.TextAlign = HorizontalAlignment.Right;
            else if (Appearance.TextOptions.HAlignment == HorzAlignment.Center) owner.TextAlign = HorizontalAlignment.Center;
        }
    }

    public class RepositoryItemCheckEdit : ISupportInitialize
    {
        readonly CheckBox owner;
        internal RepositoryItemCheckEdit(CheckBox owner) { this.owner = owner; }
        public string Caption { get { return owner.Text; } set { owner.Text = value; } }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemRadioGroup : ISupportInitialize
    {
        readonly RadioGroup owner;
        internal RepositoryItemRadioGroup(RadioGroup owner) { this.owner = owner; Appearance = new AppearanceObject(a => a.ApplyTo(owner)); }

        public AppearanceObject Appearance { get; }
        public BorderStyles BorderStyle { get; set; }
        public int Columns { get; set; } = 1;
        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
        public void BeginInit() { }
        public void EndInit() { owner.CreateButtons(); }
    }
}

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }
    public enum ImageAlignToText { None, LeftCenter, TopCenter }

    /// <summary>
    /// A label with its own appearance; LineVisible draws a line through the free space after the text.
    /// </summary>
    public class LabelControl : Label
    {
        LabelAutoSizeMode autoSizeMode;

        public LabelControl() { Appearance = new AppearanceObject(a => a.ApplyTo(this)); AutoSize = true; }

        public AppearanceObject Appearance { get; }
        public object StyleController { get; set; }
        public ImageAlignToText ImageAlignToText { get; set; }
        public LabelAutoSizeMode AutoSizeMode { get { return autoSizeMode; } set { autoSizeMode = value; AutoSize = value != LabelAutoSizeMode.None; } }

        bool lineVisible;
        public bool LineVisible { get { return lineVisible; } set { lineVisible = value; Invalidate(); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!LineVisible) return;
            int x = string.IsNullOrEmpty(Text) ? 0 : TextRenderer.MeasureText(Text, Font).Width + 2;
            int y = Height / 2;
            e.Graphics.DrawLine(SystemPens.ControlDark, x, y, Width, y);
        }
    }

    /// <summary>
    /// A text box; a Numeric mask takes digits only (and the decimal separator unless the mask is
    /// integral, as "d" or "n0").
    /// </summary>
    public class TextEdit : TextBox
    {
        public TextEdit() { Properties = new RepositoryItemTextEdit(this); }

        public RepositoryItemTextEdit Properties { get; }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !Accepts(e.KeyChar)) e.Handled = true;
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Only typed keys are filtered here, not text set from code or pasted. No minus sign or
        /// group separator gets through, so a negative number cannot be typed, unlike a DevExpress
        /// numeric mask. For example, "n2" allows the decimal separator, while "n0" and "d" allow
        /// digits only.
        /// </summary>
        protected virtual bool Accepts(char c)
        {
            if (Properties.Mask.MaskType != MaskType.Numeric) return true;
            string mask = Properties.Mask.EditMask ?? "";
            bool integral = mask.StartsWith("d", StringComparison.OrdinalIgnoreCase) || mask.EndsWith("0");
            return char.IsDigit(c) || (!integral && NumberFormatInfo.CurrentInfo.NumberDecimalSeparator.IndexOf(c) >= 0);
        }
    }

    /// <summary>
    /// Edits a duration in the format of its "mask" setting (as "hh:mm"), else hours, minutes and,
    /// when AllowEditSeconds, seconds.
    /// </summary>
    public class TimeSpanEdit : TextEdit
    {
        public TimeSpan TimeSpan
        {
            get { return TimeSpan.TryParse(Text, CultureInfo.InvariantCulture, out TimeSpan t) ? t : TimeSpan.Zero; }
            set
            {
                string mask = Properties.MaskSettings.Values.TryGetValue("mask", out object m) ? (string)m : Properties.AllowEditSeconds ? "hh:mm:ss" : "hh:mm";
                Text = value.ToString(mask.Replace(":", "\\:"), CultureInfo.InvariantCulture);
            }
        }

        public object EditValue { get { return TimeSpan; } set { TimeSpan = value is TimeSpan t ? t : TimeSpan.Zero; } }

        protected override bool Accepts(char c) { return char.IsDigit(c) || c == ':'; }
    }

    public class XtraForm : Form
    {
        public XtraForm() { IconOptions = new FormIconOptions(this); }

        public FormIconOptions IconOptions { get; }
    }

    public class FormIconOptions
    {
        readonly Form form;
        internal FormIconOptions(Form form) { this.form = form; }
        public bool ShowIcon { get { return form.ShowIcon; } set { form.ShowIcon = value; } }
    }

    public class SimpleButton : Button
    {
        /// <summary>
        /// The style controller is only stored in this stub and no style reaches the button or
        /// label, whereas DevExpress applies the controller's appearance to the control.
        /// </summary>
        public object StyleController { get; set; }
    }

    public class CheckEdit : CheckBox
    {
        public CheckEdit() { Properties = new RepositoryItemCheckEdit(this); }
        public RepositoryItemCheckEdit Properties { get; }
    }

    public class RadioGroupItemCollection : List<RadioGroupItem> { }

    /// <summary>
    /// One radio button per item, laid out in Properties.Columns columns.
    /// </summary>
    public class RadioGroup : Panel
    {
        readonly List<RadioButton> buttons = new List<RadioButton>();
        int selectedIndex = -1;

        public RadioGroup() { SetStyle(ControlStyles.SupportsTransparentBackColor, true); Properties = new RepositoryItemRadioGroup(this); }

        public RepositoryItemRadioGroup Properties { get; }

        public int SelectedIndex
        {
            get { return buttons.Count == 0 ? selectedIndex : buttons.FindIndex(b => b.Checked); }
            set
            {
                selectedIndex = value;
                for (int i = 0; i < buttons.Count; i++) buttons[i].Checked = i == value;
            }
        }

        internal void CreateButtons()
        {
            Controls.Clear();
            buttons.Clear();
            int columns = Math.Max(1, Properties.Columns), width = Width / columns, rows = (Properties.Items.Count + columns - 1) / columns;
            for (int i = 0; i < Properties.Items.Count; i++)
            {
                var item = Properties.Items[i];
                var button = new RadioButton { Text = item.Description, Enabled = item.Enabled, AutoCheck = true };
                button.SetBounds((i % columns) * width, (i / columns) * Height / Math.Max(1, rows), width, Height / Math.Max(1, rows));
                buttons.Add(button);
                Controls.Add(button);
            }
            SelectedIndex = selectedIndex;
        }
    }
}

namespace DevExpress.XtraWaitForm
{
    /// <summary>
    /// Shows a caption (Text) and, under it, its Description.
    /// </summary>
    public class ProgressPanel : Control
    {
        string description = "";

        public ProgressPanel() { Appearance = new AppearanceObject(a => a.ApplyTo(this)); SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw, true); }

        public AppearanceObject Appearance { get; }
        public string Description { get { return description; } set { description = value ?? ""; Invalidate(); } }

        /// <summary>
        /// Only the caption and description are drawn in this stub. DevExpress also shows an
        /// animated wait indicator beside them.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var bold = new Font(Font, FontStyle.Bold))
            {
                TextRenderer.DrawText(e.Graphics, Text, bold, new Point(4, 4), ForeColor);
                TextRenderer.DrawText(e.Graphics, Description, Font, new Rectangle(4, 8 + bold.Height, Width - 8, Height - 12 - bold.Height), ForeColor, TextFormatFlags.WordBreak);
            }
        }
    }
}
