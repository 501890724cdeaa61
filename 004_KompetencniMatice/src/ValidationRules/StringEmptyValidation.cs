/*
 * Validation rule that passes only a string that is not empty; null, "" and any value that is not
 * a string (for which the as cast gives null) fail with the field-required message.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace KompetencniMatice.ValidationRules
{
    class StringEmptyValidation : System.Windows.Controls.ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            String str = value as string;
            if (!String.IsNullOrEmpty(str))
            {
                return ValidationResult.ValidResult;
            }
            else
            {
                return new ValidationResult(false, "Toto pole nesmí být prázdné");
            }
        }
    }
}
