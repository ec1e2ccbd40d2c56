/*
 * Argument checks that throw ArgumentNullException for null and ArgumentException for an empty
 * string or array, and otherwise hand the same value back so a call can wrap an argument inline.
 */
using System;

namespace Foundation.Annotations
{
    /// <summary>
    /// Argument checks that return the checked value, so they can be used inline.
    /// </summary>
    internal static class Check
    {
        public static T NotNull<T>([ValidatedNotNull] this T value, string parameterName)
        {
            if (value is null)
                throw new ArgumentNullException(parameterName);

            return value;
        }

        public static string NotEmpty([ValidatedNotNull] this string value, string parameterName)
        {
            // Checking for null first means a null string gives ArgumentNullException rather than
            // a NullReferenceException from Length.
            if (NotNull(value, parameterName).Length == 0)
                throw new ArgumentException("The value must not be empty.", parameterName);

            return value;
        }

        public static T[] NotEmpty<T>([ValidatedNotNull] this T[] value, string parameterName)
        {
            if (NotNull(value, parameterName).Length == 0)
                throw new ArgumentException("The array must not be empty.", parameterName);

            return value;
        }
    }
}
