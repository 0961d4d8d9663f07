// Stand-in for the MathParser library (namespace MathFunctions) that the lab table uses for its
// cell formulas: the arithmetic of an expression such as "2.5*(3-1)/4" is handed on to .NET's own
// System.Data.DataTable.Compute, and the result comes back as a decimal.
using System;
using System.Data;
using System.Globalization;

namespace MathFunctions
{
    public class MathParser
    {
        public decimal Calculate(string expression)
        {
            object result = new DataTable().Compute(expression, null);
            return Convert.ToDecimal(result, CultureInfo.InvariantCulture);
        }
    }
}
