// Stand-in for DevExpress (not served here): the validation provider and its condition rule,
// written from the planner's calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ConditionOperator { Between }

    public abstract class ValidationRuleBase
    {
        public string ErrorText { get; set; }

        public abstract bool Validate(Control control);
    }

    /// <summary>
    /// Between: the control's number lies from Value1 to Value2, both ends included.
    /// </summary>
    public class ConditionValidationRule : ValidationRuleBase
    {
        public ConditionOperator ConditionOperator { get; set; }
        public object Value1 { get; set; }
        public object Value2 { get; set; }

        public override bool Validate(Control control)
        {
            if (!double.TryParse(control.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out double value)) return false;
            return value >= Convert.ToDouble(Value1, CultureInfo.CurrentCulture) && value <= Convert.ToDouble(Value2, CultureInfo.CurrentCulture);
        }
    }

    /// <summary>
    /// Checks each control's rule and shows the rule's ErrorText beside a failing control.
    /// </summary>
    public class DXValidationProvider : Component, ISupportInitialize
    {
        readonly Dictionary<Control, ValidationRuleBase> rules = new Dictionary<Control, ValidationRuleBase>();
        readonly ErrorProvider errors = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };

        public DXValidationProvider() { }
        public DXValidationProvider(IContainer container) { container?.Add(this); }

        public void SetValidationRule(Control control, ValidationRuleBase rule) { rules[control] = rule; }

        public bool Validate()
        {
            bool valid = true;
            foreach (var pair in rules)
            {
                bool ok = pair.Value.Validate(pair.Key);
                errors.SetError(pair.Key, ok ? "" : pair.Value.ErrorText);
                valid &= ok;
            }
            return valid;
        }

        public void BeginInit() { }
        public void EndInit() { }

        protected override void Dispose(bool disposing)
        {
            if (disposing) errors.Dispose();
            base.Dispose(disposing);
        }
    }
}
