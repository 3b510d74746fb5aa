namespace Calnorex.Commons.UI.Parts
{
	/// <summary>
	/// Init receives the part's model; Clear undoes it.
	/// </summary>
	public interface IUIPartController
	{
		void Init (IUIPartModel model);

		void Clear ();

		/// <summary>
		/// Get or set if part is enabled
		/// </summary>
		bool PartEnabled { get; set; }

		string Id { get; }

		string Name { get; }
	}
}
