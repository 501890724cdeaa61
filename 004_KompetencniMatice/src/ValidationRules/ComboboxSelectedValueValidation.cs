/*
 * Validation rule for a combobox selection: it fails with the message "Vyberte pole" only for null
 * or an empty string, and any other value passes, including objects that are not strings.
 */
using System.Globalization;
using System.Windows.Controls;

namespace KompetencniMatice.ValidationRules
{
    class ComboboxSelectedValueValidation : System.Windows.Controls.ValidationRule
    {
        public override System.Windows.Controls.ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            if (value != null && (value as string) != "")
            {
                return System.Windows.Controls.ValidationResult.ValidResult;
            }
            else
            {
                return new System.Windows.Controls.ValidationResult(false, "Vyberte pole");
            }
        }
    }
}
