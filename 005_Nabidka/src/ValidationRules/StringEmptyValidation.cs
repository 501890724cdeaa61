/*
 * A WPF validation rule that passes only a string with at least one character. Null, an empty
 * string or a non-string value fails with the Czech error message, since the cast yields null.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace Nabidka.ValidationRules
{
    class StringEmptyValidation : ValidationRule
    {
        // Ověřuje nevyplnění textu ve stringu
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string str = value as string;

            if (!String.IsNullOrEmpty(str))
                return ValidationResult.ValidResult;
            else
                return new ValidationResult(false, "Toto pole nesmí být prázdné");
        }
    }
}
