/*
 * Fills a format-string template with values read out of task parameters. Each dictionary key is a
 * dot-separated property path. The matching parameter's Value is walked through that path one
 * segment at a time with ReflectionHelper. The results are then passed to String.Format, so the
 * i-th key enumerated supplies placeholder {i}.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Reflection;

namespace Calnorex.Commons.Tasks
{
    public class TaskResourceResolver
    {
        private string resource;
        private Dictionary<string, ITaskParameter> parametersRef;
        
        public TaskResourceResolver(string resource, Dictionary<string, ITaskParameter> parametersRef)
        {
            this.resource = resource;
            this.parametersRef = parametersRef;
        }

        public string Resolve()
        {
            var parameters = new List<object>();
            foreach (var parameterKey in parametersRef.Keys)
            {
                // The cast requires every entry to be a TaskParameterRef; any other ITaskParameter
                // throws InvalidCastException here.
                var parameter = (TaskParameterRef)parametersRef[parameterKey];
                var properties = parameterKey.Split('.');
                var parameterValue = parameter.Value;        
                // The whole key, including its first segment, is applied to the parameter's value:
                // for key "item.name" the code reads property "item" of Value and then "name" of
                // that result.
                foreach (var property in properties)
                {
                    parameterValue = ReflectionHelper.GetProperty(parameterValue, property);
                }
                
                parameters.Add(parameterValue);
            }

            return String.Format(resource, parameters.ToArray());
        }
    }
}
