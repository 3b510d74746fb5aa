/*
 * Decides whether an interaction may reach an item. A lock-all flag rejects everything, a filter
 * with no entries accepts everything, and otherwise an item passes if its code, id or runtime type
 * (or a base of it) is listed. The list-taking factories keep the caller's list reference, so
 * later changes to that list change the filter. The single-value factories go through the Add
 * methods, which create each list on first use.
 */
namespace Calnorex.Commons.Interaction
{
    using System;
    using System.Collections.Generic;
    using Calnorex.Game.Facades.Items;

    public class InteractionFilter
    {
        private List<int> codesList;
        private List<int> idsList;
        private List<Type> typesList;
        protected bool lockAll;

        /// <summary>
        /// True when lock-all is set or any list holds at least one entry; null and empty lists
        /// both count as no restriction.
        /// </summary>
        public bool IsFiltering { get { return lockAll || (codesList != null && codesList.Count > 0) || (idsList != null && idsList.Count > 0) || (typesList != null && typesList.Count > 0); } }
        

        #region Static Methods

        public static InteractionFilter DefaultFilter()
        {
            return new InteractionFilter();
        }
        

        public static InteractionFilter LockAllFilter()
        {
            InteractionFilter filter = new InteractionFilter();
            filter.lockAll = true;
            
            return filter;
        }

        public static InteractionFilter CodesFilter(List<int> codes)
        {
            InteractionFilter filter = new InteractionFilter();
            filter.codesList = codes;
            
            return filter;
        }

        public static InteractionFilter CodeFilter(int code)
        {
            InteractionFilter filter = new InteractionFilter();
            filter.AddFilter(code);
            
            return filter;
        }

        public static InteractionFilter IdsFilter(List<int> ids)
        {
            InteractionFilter filter = new InteractionFilter();
            filter.idsList = ids;
            
            return filter;
        }

        public static InteractionFilter IdFilter(int id)
        {
            InteractionFilter filter = new InteractionFilter();
            filter.AddFilterId(id);
            
            return filter;
        }

        public static InteractionFilter TypesFilter(List<Type> types)
        {
            InteractionFilter filter = new InteractionFilter();
            filter.typesList = types;
            
            return filter;
        }

        public static InteractionFilter TypeFilter(Type type)
        {
            InteractionFilter filter = new InteractionFilter();
            filter.AddFilter(type);
            
            return filter;
        }

        #endregion
        /// <summary>
        /// Duplicates are kept as added, which is harmless because matching only uses Contains.
        /// </summary>
        public void AddFilter(int code)
        {
			if (codesList == null)
			{
				codesList = new List<int>();
			}
            
            codesList.Add(code);
        }

        public void AddFilterId(int id)
        {
			if (idsList == null)
			{
				idsList = new List<int>();
			}
            
            idsList.Add(id);
        }

        public void AddFilter(Type type)
        {
			if (typesList == null)
			{
				typesList = new List<Type>();
			}
            
            typesList.Add(type);
        }

		/// <summary>
		/// Lock-all wins over every list. The three lists are ORed, so a hit in any one passes.
		/// Example: with codes {5} and types {X}, a controller with Code 7 whose class derives from
		/// X is accepted through the type check.
		/// </summary>
		public bool MatchFilter(ItemController<GameItemFacade> controller)
        {
            if (lockAll)
            {
                return false;
            }
            if ((codesList == null || codesList.Count == 0)  && (idsList == null || idsList.Count == 0) && (typesList == null || typesList.Count == 0))
            {
                return true;
            }
            
            if (codesList != null && codesList.Contains(controller.Code))
            {
                return true;
            }

            if(idsList != null && idsList.Contains(controller.Id))
            {
                return true;
            }

            if (typesList != null)
            {
                // The controller's runtime subclass is compared, not its declared type. An exact
                // match is tried first, then IsSubclassOf against each listed type, so a listed
                // base class admits all its subclasses. IsSubclassOf ignores interfaces, so a
                // listed interface only matches by exact type.
                Type type = controller.GetType();

                if (typesList.Contains(type))
                {
                    return true;
                }
                else
                {
                    foreach (Type compareType in typesList)
                    {
                        if (type.IsSubclassOf(compareType))
                        {
                            return true;
                        }
                    }
                }
            }
            
            return false;
        }

        /// <summary>
        /// Only the codes list is consulted, so a filter holding just ids or types accepts every
        /// code here.
        /// </summary>
        public bool MatchFilter(int code)
        {
            if (lockAll)
            {
                return false;
            }
            if (codesList == null || codesList.Count == 0)
            {
                return true;
            }
            
            return codesList.Contains(code);
        }

        /// <summary>
        /// Ignores every list; only lock-all rejects.
        /// </summary>
        public bool MatchFilter()
        {
            return !lockAll;
        }
    }
}
