// Stand-in for DevExpress (not served here): shared option types, written from the planner's calls.
using System;
using System.Drawing;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum FormatType { None, Numeric, DateTime, Custom }

    public class AppearanceOptions
    {
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        /// <summary>
        /// Setting this alone changes nothing on screen in this stub, and only
        /// RepositoryItemTextEdit.EndInit reads it. DevExpress applies it to the owning control's
        /// text when UseTextOptions is set.
        /// </summary>
        public HorzAlignment HAlignment { get; set; }
    }

    /// <summary>
    /// Colours and font of a control; each value set is applied to the control at once.
    /// </summary>
    public class AppearanceObject
    {
        readonly Action<AppearanceObject> apply;
        Color foreColor, backColor;
        Font font;

        public AppearanceObject(Action<AppearanceObject> apply = null) { this.apply = apply; }

        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
        public Color ForeColor { get { return foreColor; } set { foreColor = value; Options.UseForeColor = true; apply?.Invoke(this); } }
        public Color BackColor { get { return backColor; } set { backColor = value; Options.UseBackColor = true; apply?.Invoke(this); } }
        public Font Font { get { return font; } set { font = value; Options.UseFont = true; apply?.Invoke(this); } }

        internal void ApplyTo(System.Windows.Forms.Control control)
        {
            if (!foreColor.IsEmpty) control.ForeColor = foreColor;
            if (!backColor.IsEmpty) control.BackColor = backColor;
            if (font != null) control.Font = font;
        }
    }

    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
    }
}
