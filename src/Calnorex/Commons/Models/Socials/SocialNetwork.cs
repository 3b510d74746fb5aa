/*
 * Defines a fixed set of social networks, each with a numeric code, display name and alias. Every
 * instance adds itself to a shared static dictionary keyed by code, which the code and alias
 * lookups then search.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Calnorex.Commons.Models.Socials {
	public class SocialNetwork {
		protected SocialNetwork (int code, string name, string alias) {
			Code = code;
			Name = name;
			Alias = alias;

			// A repeated code makes Add throw, so codes must stay unique.
			register.Add (code, this);
			}
		/// <summary>
		/// Must stay above the static instances, since static initializers run in text order and
		/// each constructor adds to it.
		/// </summary>
		protected static Dictionary<int, SocialNetwork> register = new Dictionary<int, SocialNetwork> ();

		public static readonly SocialNetwork Anonymous		= new SocialNetwork (0x1, "Anonymous", "vgn_anonymous");
		public static readonly SocialNetwork Facebook		= new SocialNetwork (0x2, "Facebook", "facebook");
		public static readonly SocialNetwork GooglePlus		= new SocialNetwork (0x3, "GooglePlus", "gplus");

		public int Code {get; private set;}
		public string Name {get; private set;}
		public string Alias {get; private set;}

		public static SocialNetwork GetByCode (int code) {
			return register.ContainsKey (code) ? register [code] : null;
			}

		public static SocialNetwork GetByAlias (string alias) {
			// Alias matching ignores case, so "GPLUS" finds GooglePlus. An unknown alias returns
			// null.
			foreach (var socialNetwork in Values)
				if (string.Equals (socialNetwork.Alias, alias, StringComparison.OrdinalIgnoreCase))
					return socialNetwork;
			return null;
			}
		public static IEnumerable<SocialNetwork> Values {
			get { return register.Values; }
			}

		public override string ToString () {
			return Name;
			}
		}

	}
