/*
 * Reads one task definition text, parses it into task definitions, resolves the tasks that
 * override other tasks in that same text, and registers the result with the shared settings model.
 * Parse runs the steps in a fixed order. Load fills the text field, TaskReader turns the text into
 * a list, and the list becomes a dictionary keyed by name. Overrides are then merged, and
 * AddSettings either creates the TaskSettings or merges into one that already exists, so several
 * parsers can feed one store.
 */
namespace Calnorex.Commons.Settings.Parsers
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;
    using Calnorex.Commons.Models.Preferences;
    using Calnorex.Commons.Models.Tasks.Definitions;
    using Calnorex.Commons.Profiles;
    using Calnorex.Commons.Settings.Parsers.Mappers;
    using Calnorex.Commons.Settings.Parsers.Mappers.Tasks;
    using Calnorex.Commons.Settings.Tasks;
    using Calnorex.Commons.Tasks.Parse;
    using Calnorex.Commons.Unity;

    public class TaskSettingsParser : ISettingsParser
    {
        public TaskSettingsParser(string path)
        {
            this.path = path;
        }

        protected string text;
        protected string path;

        public IEnumerator Parse(ParserContext context)
        {
            Load();
            // Both counters are set to one because the whole file is handled as a single unit
            // before the only yield.
            NumObjects = TotalObjects = 1;

            var reader = new TaskReader(text, path);
            // Overrides are resolved on this file's dictionary before it reaches the settings, so
            // a derived task can only name a base task from the same text.
            var definitions = CreateTaskDictionary(reader.Parse());
            CreateOverriddenTasks(definitions);
            AddSettings(definitions, context);
            yield return null;
        }

        private Dictionary<string, TaskDefinition> CreateTaskDictionary(List<TaskDefinition> definitions)
        {
            var result = new Dictionary<string, TaskDefinition>();
            foreach(var definition in definitions)
            {
                // Dictionary.Add throws ArgumentException when two definitions share a name, so
                // names must be unique within one file.
                result.Add(definition.Name, definition);
            }
            return result;
        }

        public int NumObjects { get; set; }
        public int TotalObjects { get; set; }

        /// <summary>
        /// Sources are tried in priority order: an update copy, then an upgrade copy, then the
        /// bundled resource, each file being used only if it exists. For path "Tasks/main" and
        /// update version 3, the first candidate is UpdatesPath combined with "3/main.txt".
        /// </summary>
        protected virtual void Load()
        {
            if (AppPrefs.UpdateVersion > 0)
            {
                var filename = Path.GetFileName(path) + ".txt";
                var file = Path.Combine(ProfileSettings.UpdatesPath, AppPrefs.UpdateVersion + "/" + filename);
                if (File.Exists(file))
                {
                    LoadFromFileSystem(file);
                    return;
                }
            }

            // The upgrade folder is consulted only when the stored actual version is newer than
            // the bundled version.
            if (AppPrefs.ActualVersion > ProfileSettings.BundleVersion)
            {
                var filename = Path.GetFileName(path) + ".txt";
                var file = Path.Combine(ProfileSettings.UpgradesPath, AppPrefs.ActualVersion + "/" + filename);
                if (File.Exists(file))
                {
                    LoadFromFileSystem(file);
                    return;
                }
            }

            LoadFromResources(path);
        }

        protected void LoadFromResources(string path)
        {
            // The resource is looked up under the full path with a .txt suffix, not under the bare
            // file name.
            var asset = AssetsManager.Load2<TextAsset>(path + ".txt");
            if (asset == null)
            {
                throw new Exception("Resource " + path + " not found");
            }
            text = asset.text;
        }

        protected void LoadFromFileSystem(string path)
        {
            if (File.Exists(path))
            {
                text = File.OpenText(path).ReadToEnd();
                return;
            }
            throw new Exception("File " + path + " not found");
        }

        private void AddSettings(Dictionary<string, TaskDefinition> definitions, ParserContext context)
        {
            // The first task parser to run creates the TaskSettings from this dictionary; later
            // parsers merge into it, and Merge throws if a name is already present.
            var settings = context.SettingsModel.GetSettings<TaskSettings>();
            if (settings == null)
            {
                settings = new TaskSettings(definitions);
                context.SettingsModel.AddSettings(settings);
            }
            else
            {
                settings.Merge(definitions);
            }
        }

        /// <summary>
        /// Definitions without an OverriddenTask are left untouched. For the others, the base task
        /// must exist in the same dictionary, and the derived task must declare neither resources
        /// nor a main subtask. The base and the derived task are then passed to the mapper in that
        /// order.
        /// </summary>
        public void CreateOverriddenTasks(Dictionary<string, TaskDefinition> definitions)
        {
            var mapper = MapperFactory.Get<TaskParameterDefinitionMapper>();
            foreach (var def in definitions.Values)
            {
                if (string.IsNullOrEmpty(def.OverriddenTask))
                    continue;

                TaskDefinition overriddenDef;
                if (!definitions.TryGetValue(def.OverriddenTask, out overriddenDef))
                {
                    throw new Exception("Overridden task '" + def.OverriddenTask + "' does not exist.");
                }

                if (def.TaskResourceDefinition != null)
                {
                    throw new Exception("Derived task '" + def.Name + "' mustn't have defined resources.");
                }

                if (def.SubTaskDefinition != null)
                {
                    throw new Exception("Derived task '" + def.Name + "' mustn't have defined a main subtask.");
                }

                mapper.Merge(definitions[def.OverriddenTask], def);
            }
        }
    }
}
