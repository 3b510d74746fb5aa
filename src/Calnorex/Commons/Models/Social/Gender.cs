namespace Calnorex.Commons.Models.Social {
	/// <summary>
	/// User's gender.<p/>
	/// The possible values are 'Male', 'Female' and 'Unknown'.<p/>
	/// </summary>
	public enum Gender {
		/// <summary>
		/// Unknown is declared last, so adding a value before it shifts its ordinal.
		/// </summary>
		Male, Female, Unknown
	}
}
