using System;
using System.Globalization;
using Calnorex.Commons.Functions;
using Calnorex.Commons.Functions.Steps;
using Calnorex.Commons.Settings.Parsers.Dtos.Functions;
using Calnorex.Commons.Utils.Csv;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Functions
{
	/// <summary>
	/// Maps a function element to the function it holds: a constant, a step ("x:value,..."), a
	/// linear, a polynomial ("c0,c1,..."), a piecewise (entries from an x on) or a postfix
	/// expression. Null for an empty element.
	/// </summary>
	public class FunctionMapper : IMapper<IFunction<double, double>, FunctionDto>
	{
		public IFunction<double, double> Map(FunctionDto dto)
		{
			if (dto == null)
			{
				return null;
			}
			if (dto.Constant != null)
			{
				return new ConstantFunction(dto.Constant.Var, dto.Constant.Value);
			}
			if (dto.Step != null)
			{
				var step = new StepFunction(dto.Step.Var);
				foreach (string point in CsvHelper.GetStrings(dto.Step.Points))
				{
					string[] parts = point.Split(':');
					step.AddStep(Parse(parts[0]), Parse(parts[1]));
				}
				return step;
			}
			if (dto.Linear != null)
			{
				return new LinearFunction(dto.Linear.Var, dto.Linear.M, dto.Linear.B);
			}
			if (dto.Polynomial != null)
			{
				return new PolynomialFunction(dto.Polynomial.Var, CsvHelper.Split(dto.Polynomial.Coefficients, Parse));
			}
			if (dto.Piecewise != null)
			{
				var piecewise = new PiecewiseFunction(dto.Piecewise.Var);
				foreach (EntryDto entry in dto.Piecewise.Entries)
				{
					piecewise.AddPiece(entry.X, Map(entry));
				}
				return piecewise;
			}
			if (dto.Postfix != null)
			{
				return new PostfixFunction(dto.Postfix.Var, dto.Postfix.Expression);
			}
			return null;
		}

		private static double Parse(string value)
		{
			return double.Parse(value.Trim(), CultureInfo.InvariantCulture);
		}
	}
}
