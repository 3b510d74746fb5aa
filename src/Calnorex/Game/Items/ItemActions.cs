/*
 * Defines the string keys for item actions and helpers that join or split a parameterised key. A
 * parameterised key is an action name and a parameter joined by '-'. The constants include the
 * "fill" key that TownInteractionStrategy passes to the item facade's TryInteract.
 */
using System;
using Calnorex.Commons.Contexts;

namespace Calnorex.Game.Items
{
    public class ItemActions
    {
        public const String Press = "press";

        public const String Accelerate = "accelerate";

        public const String LimitedAction = "limitedAction";

        public const String Upgrade = "upgrade";

        public const String Marketpurchase = "marketpurchase";

        public const String Build = "build";

        public const String Purchase = "purchase"; 
        
        public const String Fill = "fill";

        public const String Select = "select";

        public const String Like = "like";
        
        public const String Reset = "reset";
        
        public const String Discover = "discover";
        
        public const String Unblock = "unblock";

        public const String PrepareAttack = "prepare_attack";
        
        public const String Conquer = "conquer";

        public const String BuyCombat = "buyCombat";

        public const String Defend = "defend";
        
        public const String Ambush = "ambush";
        
        public const String Lose = "lose";

        public const String Win = "win";

        public const String WinCastle = "win_castle";

        public const String ScheduleAttack = "scheduleAttack";
       

        /// <summary>
        /// Joins the name and the parameter with a dash, so ("upgrade", "3") gives "upgrade-3". The
        /// parameter is not checked, so a null parameter yields "upgrade-".
        /// </summary>
        public static string GetAction(string name, string param)
        {
            return string.Format("{0}-{1}", name, param);
        }

        /// <summary>
        /// Splits on '-' and takes only the second segment: "upgrade-3" gives "3" and returns true,
        /// while "upgrade" gives null and returns false. "a-b-c" yields "b", and "fill-" yields an
        /// empty string, which still returns true.
        /// </summary>
        public static bool TryGetActionParam(string name, out string param)
        {
            var actionArray = name.Split('-');
             
			param = actionArray.Length <= 1 ? null : actionArray[1];

            return param != null;       
        }
    }
}
