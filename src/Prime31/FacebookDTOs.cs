/*
 * Data classes for Facebook friend results and game-request content. The result types share a base
 * whose ToString prints the object as formatted JSON.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Prime31
{
	public class FacebookBaseDTO
	{
		public override string ToString()
		{
			// The ?? turns a null from the formatter into an empty string.
			return JsonFormatter.prettyPrint( Json.encode( this ) ) ?? string.Empty;
		}
	}


	public class FacebookFriendsResult : FacebookBaseDTO
	{
		/// <summary>
		/// Starts as an empty list, so a result without friends can be iterated without a null
		/// check.
		/// </summary>
		public List<FacebookFriend> data = new List<FacebookFriend>();
		public FacebookResultsPaging paging;
	}


	public class FacebookResultsPaging : FacebookBaseDTO
	{
		public string next;
		public string previous;
	}


	public class FacebookFriend : FacebookBaseDTO
	{
		public string name;
		public string id;
	}


	/// <summary>
	/// Does not derive from FacebookBaseDTO, so it has no JSON ToString. Its strings and lists
	/// start empty rather than null.
	/// </summary>
	public class FacebookGameRequestContent
	{
		public bool frictionlessRequestsEnabled;
		public string title = string.Empty;
		public string message = string.Empty;
		public string data = string.Empty;
		public string objectId = string.Empty;
		public List<string> recipients = new List<string>();
		public List<string> recipientSuggestions = new List<string>();
	}
}
