namespace Calnorex.Commons.Extractors
{
	/// <summary>
	/// A path into an object's values ("stats.attack"), split once so that an extractor can use
	/// it again and again.
	/// </summary>
	public class ValuePath
	{
		public ValuePath(string path)
		{
			Path = path;
			Parts = path.Split('.');
		}

		public string Path { get; private set; }

		public string[] Parts { get; private set; }

		public override string ToString()
		{
			return Path;
		}
	}
}
