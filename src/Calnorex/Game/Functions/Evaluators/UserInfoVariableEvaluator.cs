/*
 * Maps variables of the form "GC:<key>" through the Keys dictionary to a user-info key. It returns
 * the stored value parsed as a double, or 0 when the value does not parse. It returns null when
 * the prefix does not match or Keys has no entry for the key.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Functions.Evaluators;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Services.Items;
using Calnorex.Game.Services.Users;

namespace Calnorex.Game.Functions.Evaluators
{
    public class UserInfoVariableEvaluator : IVariableEvaluator
    {
        protected const string Prefix = "GC:";

        private IUserInfoService UserInfoService
        {
            get;
            set;
        }
        
        private Dictionary<string, string> Keys
        {
            get;
            set;
        }

        public double? Eval(string variable, IOperationContext context)
        {
            if (variable.StartsWith(Prefix))
            {
                // Everything after "GC:" is the lookup key, so a variable such as
                // "GC:BUILDING_LEVEL:x" is looked up as "BUILDING_LEVEL:x" and yields null unless
                // Keys holds it.
                var key = variable.Substring(Prefix.Length);
                string remoteKey;
                if (Keys.TryGetValue(key, out remoteKey))
                {                                        
                    var valStr = UserInfoService.GetValue(remoteKey);
                    double valDbl;
                    // A missing or non-numeric value makes TryParse fail, and the result becomes
                    // 0, never null.
                    return double.TryParse(valStr, out valDbl) ? valDbl : 0;
                }
            }

            return null;
        }
    }
}
