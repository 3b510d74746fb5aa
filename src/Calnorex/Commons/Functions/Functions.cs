#region

using System;
using System.Collections.Generic;
using System.Globalization;

#endregion

namespace Calnorex.Commons.Functions
{
    /// <summary>
    /// Base of the functions of one real variable, named by Var (what x stands for: a level, a
    /// count, ...).
    /// </summary>
    public abstract class AbstractFunction : IFunction<double, double>
    {
        protected AbstractFunction(string var)
        {
            Var = var;
        }

        public string Var { get; private set; }

        public abstract double Eval(double x);
    }

    /// <summary>
    /// The same value for every x (function "constant").
    /// </summary>
    public class ConstantFunction : AbstractFunction
    {
        private readonly double value;

        public ConstantFunction(string var, double value) : base(var)
        {
            this.value = value;
        }

        public override double Eval(double x)
        {
            return value;
        }
    }

    /// <summary>
    /// m * x + b (function "linear").
    /// </summary>
    public class LinearFunction : AbstractFunction
    {
        private readonly double m;
        private readonly double b;

        public LinearFunction(string var, double m, double b) : base(var)
        {
            this.m = m;
            this.b = b;
        }

        public override double Eval(double x)
        {
            return m * x + b;
        }
    }

    /// <summary>
    /// c0 + c1 * x + c2 * x^2 + ... (function "polynomial", coefficients from the constant up).
    /// </summary>
    public class PolynomialFunction : AbstractFunction
    {
        private readonly double[] coefficients;

        public PolynomialFunction(string var, double[] coefficients) : base(var)
        {
            this.coefficients = coefficients;
        }

        public override double Eval(double x)
        {
            double result = 0;
            for (int i = coefficients.Length - 1; i >= 0; i--)
            {
                result = result * x + coefficients[i];
            }
            return result;
        }
    }

    /// <summary>
    /// Another function from each x on (function "piecewise"): from the entry with the greatest
    /// x not above the value; 0 below the first.
    /// </summary>
    public class PiecewiseFunction : AbstractFunction
    {
        private readonly SortedList<double, IFunction<double, double>> pieces = new SortedList<double, IFunction<double, double>>();

        public PiecewiseFunction(string var) : base(var)
        {
        }

        public void AddPiece(double from, IFunction<double, double> function)
        {
            pieces[from] = function;
        }

        public override double Eval(double x)
        {
            IFunction<double, double> found = null;
            foreach (KeyValuePair<double, IFunction<double, double>> piece in pieces)
            {
                if (piece.Key > x)
                {
                    break;
                }
                found = piece.Value;
            }
            return found != null ? found.Eval(x) : 0;
        }
    }

    /// <summary>
    /// An expression in postfix notation (function "rpn"): numbers, "x", and the operators
    /// + - * / ^, "min" and "max", separated by spaces; "2 x * 1 +" is 2x + 1.
    /// </summary>
    public class PostfixFunction : AbstractFunction
    {
        private readonly string[] tokens;

        public PostfixFunction(string var, string expression) : base(var)
        {
            tokens = expression.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public override double Eval(double x)
        {
            var stack = new Stack<double>();
            foreach (string token in tokens)
            {
                double number;
                if (token == "x")
                {
                    stack.Push(x);
                }
                else if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    stack.Push(number);
                }
                else
                {
                    double right = stack.Pop();
                    double left = stack.Pop();
                    stack.Push(Operate(token, left, right));
                }
            }
            return stack.Pop();
        }

        private static double Operate(string token, double left, double right)
        {
            switch (token)
            {
                case "+": return left + right;
                case "-": return left - right;
                case "*": return left * right;
                case "/": return left / right;
                case "^": return Math.Pow(left, right);
                case "min": return Math.Min(left, right);
                case "max": return Math.Max(left, right);
                default: throw new FormatException("Unknown operator " + token);
            }
        }
    }
}
