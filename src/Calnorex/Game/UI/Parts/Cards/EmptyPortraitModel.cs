/*
 * UI part model for an empty portrait slot that lets callers fetch decorators by type. The only
 * registered decorator is the empty mesh portrait one, which is built with a reference back to
 * this model.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Locale;
using Calnorex.Commons.UI.Parts;
using Calnorex.Game.UI.Parts.Cards;
using Calnorex.Game.UI.Parts.Cards.Decorators;

namespace Calnorex.Game.UI.Parts.Cards
{
	public class EmptyPortraitModel : IUIPartModel
	{
		protected Dictionary<Type, object> decorators;
		
		public EmptyPortraitModel(SinglePortraitManager portraitManager)
		{
			this.PortraitManager = portraitManager;

			this.decorators = new Dictionary<Type, object>
			{		
				{ typeof(EmptyMeshPortraitCardModelDecorator), new EmptyMeshPortraitCardModelDecorator(this) },

			};
		}

		public SinglePortraitManager PortraitManager { get; private set; }

		public bool HasModel<T>()
		{
			return decorators.ContainsKey(typeof(T));
		}

		public virtual T GetModel<T>()
		{
			// Throws KeyNotFoundException for a type that isn't registered; use HasModel or
			// TryGetModel when the type may be absent.
			return (T)decorators[typeof(T)];
		}

		public bool TryGetModel<T>(out T model)
		{
			object decorator;
			model = default(T);

			if(decorators.TryGetValue(typeof(T), out decorator))
			{
				model = (T)decorator;
				return true;
			}

			return false;
		}
	}
}
