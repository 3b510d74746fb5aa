/*
 * Builds a list of subtasks of one type by walking several parameter collections in step. The
 * "iterators" parameter lists comma-separated keys of the "parameters" dictionary. The first key's
 * collection drives the loop, and each other collection advances once per step. Each step copies
 * every parameter into new TaskParameter objects, overwrites the iterator keys with their current
 * items, and creates the type named by "subTaskName" through reflection. Subclasses call
 * CreateSubTasks to fill the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Reflection;

namespace Calnorex.Commons.Tasks
{
    /// <summary>
    /// Abstract iterator sub task.
    /// 
    /// Cria várias subtasks de um mesmo tipo com as parametrizações definidas.
    /// Criar um subtipo que defina a factoryMethod.
    /// 
    /// Equivalente ao for: this.subTasks = for(var iterator : this.iterators) { new this.subTasks(this.taskParameters); }.
    /// </summary>
    public abstract class AbstractIteratorSubTask : AbstractSubTask
    {
        /// <summary>
        /// Null until CreateSubTasks runs; each call replaces it with a new list.
        /// </summary>
        protected List<ISubTask> subTasks = null;

        public AbstractIteratorSubTask(Dictionary<string, ITaskParameter> parameters)
            : base(parameters)
        {
        }

        #region implemented abstract members of AbstractSubTask

        public override bool AtOnce()
        {
            return false;
        }

        #endregion

        #region SubTasks Creations

        protected void CreateSubTasks()
        {
            subTasks = new List<ISubTask>();

            string subTaskName = GetParameterValue<string>("subTaskName");
            string iteratorNames = GetParameterValue<string>("iterators");

            var parameters = GetParameterValue<Dictionary<string, object>>("parameters");

            string[] names = iteratorNames.Split(',');
            if (names.Length < 0)
            {
                Debug.LogError("AbstractIteratorSubTask: no iterator defined.");
            }

            var enumerators = CreateEnumerators(names, parameters);

            var mainIterator = enumerators[names[0]];
            // With iterators "a,b", a = [1,2] and b = ["x","y"], this yields two subtasks: (a=1,
            // b="x") and (a=2, b="y").
            while (mainIterator.MoveNext())
            {
                var subTaskParameters = CreateSubTaskParameters(parameters);

                foreach (var iterator in enumerators)
                {
                    // The driving enumerator was already advanced by the while condition, so it
                    // must not be moved again here.
                    if (iterator.Key != names[0])
                    {
                        iterator.Value.MoveNext();
                    }

                    // Only enumerated keys are overwritten. The other keys keep the values copied
                    // from "parameters".
                    subTaskParameters[iterator.Key].Value = iterator.Value.Current;
                }

                subTasks.Add(
                    CreateSubTask(subTaskName, subTaskParameters));
            }
        }

        /// <summary>
        /// Names whose value is not IEnumerable get no enumerator. A name absent from the
        /// dictionary makes the indexer throw.
        /// </summary>
        Dictionary<string, IEnumerator> CreateEnumerators(string[] names, Dictionary<string, object> parameters)
        {
            var enumerators = new Dictionary<string, IEnumerator>();
            foreach (string name in names)
            {
                var enumerable = parameters[name] as IEnumerable;
                if (enumerable != null)
                {
                    enumerators[name] = enumerable.GetEnumerator();
                }
            }

            return enumerators;
        }

        /// <summary>
        /// Builds new TaskParameter objects on every step, so setting an iterator value for one
        /// subtask does not alter the parameters of earlier ones.
        /// </summary>
        Dictionary<string, ITaskParameter> CreateSubTaskParameters(Dictionary<string, object> parameters)
        {
            var subTaskParameters = new Dictionary<string, ITaskParameter>();
            foreach (var parameter in parameters)
            {//serão mudados os valores dos parâmetros iteradores
                subTaskParameters[parameter.Key] = new TaskParameter(parameter.Key, parameter.Value);
            }

            return subTaskParameters;
        }

        /// <summary>
        /// The resolved type needs a constructor that accepts the parameter dictionary, as this
        /// class's own constructor does. An unknown type name raises ArgumentException.
        /// </summary>
        ISubTask CreateSubTask(string subTaskName, Dictionary<string, ITaskParameter> parameters)
        {
            var type = ReflectionHelper.GetCustomType(subTaskName);
            if (type == null)
            {
                throw new ArgumentException("AbstractIteratorSubTask: type " + subTaskName + " not found.");
            }

            var subTask = (ISubTask)Activator.CreateInstance(type, parameters);
            return subTask;
        }

        #endregion
    }
}
