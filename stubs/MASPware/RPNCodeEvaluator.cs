// Stands in for MASPware.RPNCodeEvaluator of the MASPware library: evaluates a formula in
// reverse Polish notation over the owner's name. The program uses it for its licence check;
// this class only evaluates the formula it is given.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace MASPware
{
    /// <summary>
    /// Evaluator for formulas in reverse Polish notation, e.g. "c c * i +".
    /// </summary>
    public static class RPNCodeEvaluator
    {
        /// <summary>
        /// Evaluates <paramref name="rpn"/> and returns the result as text (invariant digits).
        /// Tokens are separated by spaces: whole numbers, the operators + - * / (whole-number
        /// division) and three variables, taken from the owner's name exactly as it is given
        /// (null counts as the empty name):
        ///   c   = the number of characters of the name
        ///   i   = the sum of the character codes of the name
        ///   key = the sum of each character code times its position (1, 2, 3, ...)
        /// An unknown token, a missing or leftover operand, a division by zero or an overflow
        /// throws an exception.
        /// </summary>
        /// <param name="owner">The owner's name.</param>
        /// <param name="rpn">The formula.</param>
        /// <returns>The value of the formula.</returns>
        public static string CalculateCode(string owner, string rpn)
        {
            if (rpn == null)
            {
                throw new ArgumentNullException("rpn");
            }
            if (owner == null)
            {
                owner = "";
            }

            long c = owner.Length;
            long i = 0;
            long key = 0;
            for (int n = 0; n < owner.Length; n++)
            {
                i += owner[n];
                key += (n + 1) * (long)owner[n];
            }

            Stack<long> stack = new Stack<long>();
            string[] tokens = rpn.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string token in tokens)
            {
                switch (token)
                {
                    case "+":
                    case "-":
                    case "*":
                    case "/":
                        if (stack.Count < 2)
                        {
                            throw new FormatException("Operator '" + token + "' is missing an operand.");
                        }
                        long b = stack.Pop();
                        long a = stack.Pop();
                        stack.Push(Apply(token, a, b));
                        break;
                    case "c":
                        stack.Push(c);
                        break;
                    case "i":
                        stack.Push(i);
                        break;
                    case "key":
                        stack.Push(key);
                        break;
                    default:
                        long number;
                        if (!long.TryParse(token, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out number))
                        {
                            throw new FormatException("Unknown token '" + token + "'.");
                        }
                        stack.Push(number);
                        break;
                }
            }
            if (stack.Count != 1)
            {
                throw new FormatException("The formula does not give exactly one value.");
            }
            return stack.Pop().ToString(CultureInfo.InvariantCulture);
        }

        private static long Apply(string op, long a, long b)
        {
            checked
            {
                switch (op)
                {
                    case "+":
                        return a + b;
                    case "-":
                        return a - b;
                    case "*":
                        return a * b;
                    default:
                        return a / b;
                }
            }
        }
    }
}
