namespace Calnorex.Commons.Settings.Parsers.Mappers
{
	/// <summary>
	/// What every mapper is, whatever it maps; MapperFactory keeps mappers by this.
	/// </summary>
	public interface IMapper
	{
	}

	/// <summary>
	/// One interface per arity, up to four extra arguments; all share the non-generic IMapper base.
	/// </summary>
	public interface IMapper<out T, in S> : IMapper
	{
		T Map(S source);
	}
	public interface IMapper<out T, in S, in Arg> : IMapper
	{
		T Map(S source, Arg arg);
	}
	public interface IMapper<out T, in S, in Arg1, in Arg2> : IMapper
	{
		T Map(S source, Arg1 arg1, Arg2 arg2);
	}
	public interface IMapper<out T, in S, in Arg1, in Arg2, in Arg3> : IMapper
	{
		T Map(S source, Arg1 arg1, Arg2 arg2, Arg3 arg3);
	}
	public interface IMapper<out T, in S, in Arg1, in Arg2, in Arg3, in Arg4> : IMapper
	{
		T Map(S source, Arg1 arg1, Arg2 arg2, Arg3 arg3, Arg4 arg4);
	}
}
