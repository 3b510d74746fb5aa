using System;
using Calnorex.Commons.Settings;

namespace Calnorex.Game.Models.Items {

    //! Class for storing the index analysis of the items
    public class ItemSortDefinition {
        public ItemSortDefinition(int code, int index) {
            this.Code = code;
            this.Index = index;
        }

        //! Code of the item
        public int Code { get; private set; }
        //! Index of the item
        public int Index { get; private set; }

        /// <summary>
        /// Default sort index 0 for an item that has no entry of its own.
        /// </summary>
        public static ItemSortDefinition Empty(int code) {
            return new ItemSortDefinition(code, 0);
        }

    }

}
