/*
 * Turns task-script text into a list of TaskDefinition objects by recursive descent over tokens
 * pulled one at a time from a TaskTokenizer. Parse runs a top-level loop that dispatches on the
 * typedef, task and include keywords. ParseTask descends into ParseParams/ParseParam and into
 * ParseGroup, which recurses into nested groups and into ParseSubTask, ParseKeyValue and
 * ParseValue. Each parse method expects tokenizer.LastToken to already be its first token and
 * returns with LastToken on its own last token, so the caller advances with GetNext. One alias
 * dictionary is shared by the whole parse, and include pushes another file's text into the same
 * tokenizer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Tasks;
using Calnorex.Commons.Models.Tasks.Definitions;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Collections;
using UnityEngine;
using System.Linq;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Tasks.Parse;
using Calnorex.Commons.Settings.Parsers.Mappers.Tasks.Resolver;

namespace Calnorex.Commons.Tasks.Parse
{
    public class TaskReader
    {
        /// <summary>
        /// Keywords are matched as exact, case-sensitive Identifier token values; the tokenizer
        /// does not set them apart from other identifiers, so 'Task' or 'TASK' is not the keyword.
        /// </summary>
        private static string KEYWORD_TYPEDEF = "typedef";
        private static string KEYWORD_TASK = "task";
        private static string KEYWORD_INCLUDE = "include";
        private static string KEYWORD_OVERRIDE = "override";
        private static string KEYWORD_GROUP = "group";
        private static string KEYWORD_PARAMS = "params";
        private static string KEYWORD_REQUIRED = "required";
        private static string KEYWORD_IF = "if";
        private static string KEYWORD_NOT = "not";
        private static string KEYWORD_TRUE = "true";
        private static string KEYWORD_FALSE = "false";

        public bool EOF { get; private set; }
        public bool HasError { get; private set; }

        private string text;
        private TaskTokenizer tokenizer;
        /// <summary>
        /// Maps typedef alias names to the type names they were defined with; filled by
        /// ParseTypedef and read by GetFullTaskName. It lives as long as the reader, so aliases
        /// defined inside an included file also apply to the including file's text that follows.
        /// </summary>
        private Dictionary<string, string> aliases = new Dictionary<string, string>();

        /// <summary>
        /// Line and column where the most recently read token started, taken from whichever buffer
        /// it came from, so after an include they refer to the included file.
        /// </summary>
        public int LineNumber
        {
            get
            {
                return this.tokenizer.LastTokenLine;
            }
        }

        public int ColNumber
        {
            get
            {
                return this.tokenizer.LastTokenCol;
            }
        }

        public TaskReader(string text, string filename)
        {
            this.text = text;
            this.tokenizer = new TaskTokenizer(text, filename);
            this.EOF = false;
        }
       
        /// <summary>
        /// Reads tokens until the tokenizer reports EOF, collecting one TaskDefinition per task
        /// block in source order. Tokens that are not one of the three keywords, including other
        /// identifiers and punctuation, are passed over without error; only an Error token aborts.
        /// Each branch leaves LastToken on the construct's final token, so the GetNext at the top
        /// of the next pass starts on a fresh token.
        /// </summary>
        public List<TaskDefinition> Parse()
        {
            List<TaskDefinition> ret = new List<TaskDefinition>();

            do
            {
                tokenizer.GetNext();
                if (tokenizer.LastToken.Type == TaskTokenType.Error)
                {
                    throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "parse error");
                }
                if (tokenizer.LastToken.Type == TaskTokenType.Identifier)
                {
                    if (tokenizer.LastToken.Value == TaskReader.KEYWORD_TYPEDEF)
                    {
                        ParseTypedef();
                    }
                    else if (tokenizer.LastToken.Value == KEYWORD_TASK)
                    {
                        ret.Add(ParseTask());
                    }
                    else if (tokenizer.LastToken.Value == KEYWORD_INCLUDE)
                    {
                        ParseInclude();
                    }
                }
            } while (tokenizer.LastToken.Type != TaskTokenType.EOF);

            return ret;
        }

        /// <summary>
        /// Handles 'include "path"': after the keyword the next token must be a String whose text
        /// names the file. The tokenizer splices the included text in, so its tokens come from the
        /// following GetNext calls, before the rest of this file.
        /// </summary>
        private void ParseInclude()
        {
            if (tokenizer.LastToken.Type != TaskTokenType.Identifier || tokenizer.LastToken.Value != KEYWORD_INCLUDE)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "'include' was expected");
            }
            if (tokenizer.GetNext().Type != TaskTokenType.String)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "string with path was expected");
            }
            ProcessIncludedFile(tokenizer.LastToken.Value);
        }

        /// <summary>
        /// Single lookup: an alias resolves to the name it was defined with, and any name without
        /// an alias is returned unchanged, so a full type name still works without a typedef. An
        /// alias equal to a real type name takes precedence over that type.
        /// </summary>
        private string GetFullTaskName(string id)
        {
            if (aliases.ContainsKey(id))
            {
                return aliases[id];
            }
            return id;
        }

        /// <summary>
        /// Parses 'task Name [override Base] { [params {...}] [group ...] }'; params and group are
        /// each optional, and params must come first when both are present. The override name is
        /// only stored as a string on the definition and is not looked up here.
        /// </summary>
        private TaskDefinition ParseTask()
        {
            if (tokenizer.LastToken.Type != TaskTokenType.Identifier || tokenizer.LastToken.Value != KEYWORD_TASK)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "'include' was expected");
            }
            if (tokenizer.GetNext().Type != TaskTokenType.Identifier)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "task identifier was expected");
            }
            String taskName = tokenizer.LastToken.Value;
          
            String overridenTaskName = null;
        
            // Read one token past the name: either 'override' or the opening brace.
            tokenizer.GetNext();
            if (tokenizer.LastToken.Type == TaskTokenType.Identifier && tokenizer.LastToken.Value == KEYWORD_OVERRIDE)
            {
                if (tokenizer.GetNext().Type != TaskTokenType.Identifier)
                {
                    throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "overriden task identifier was expected");
                }
                overridenTaskName = tokenizer.LastToken.Value;
                tokenizer.GetNext();
            }

            if (tokenizer.LastToken.Type != TaskTokenType.OpenBrace)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "'{' was expected");
            }
            // Step inside the brace; this token decides between params, group or an empty body.
            tokenizer.GetNext();

            TaskParameterListDefinition paramDefinition = null;

            if (tokenizer.LastToken.Type == TaskTokenType.Identifier && tokenizer.LastToken.Value == KEYWORD_PARAMS)
            {
                paramDefinition = ParseParams();
                // ParseParams stops on its own '}', so advance to reach what follows it.
                tokenizer.GetNext();
            }
            AbstractSubTaskDefinition subTaskGroupDefinition = null;

            if (tokenizer.LastToken.Type == TaskTokenType.Identifier && tokenizer.LastToken.Value == KEYWORD_GROUP)
            {
                subTaskGroupDefinition = ParseGroup();
            }
            if (tokenizer.LastToken.Type != TaskTokenType.CloseBrace)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, String.Format("'}}', 'params' or 'group' was expected instead of '{0}'", tokenizer.LastToken.Value));
            }
            TaskDefinition def = new TaskDefinition(taskName, TaskScope.CurrentScope, 0, paramDefinition, subTaskGroupDefinition, null);
            def.OverriddenTask = overridenTaskName;
            return def;
        }

        /// <summary>
        /// Parses 'params { decl; decl; ... }', each declaration handled by ParseParam. An empty
        /// 'params { }' is allowed: the first token after '{' is already '}', so nothing is added
        /// and the loop ends. EOF or any non-identifier other than '}' inside the block throws, so
        /// the loop cannot run past the end of input.
        /// </summary>
        private TaskParameterListDefinition ParseParams()
        {
            TaskParameterListDefinition def = new TaskParameterListDefinition();

            if (tokenizer.LastToken.Type != TaskTokenType.Identifier || tokenizer.LastToken.Value != KEYWORD_PARAMS)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "'params' keyword was expected");
            }
            if (tokenizer.GetNext().Type != TaskTokenType.OpenBrace)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "'{' was expected");
            }
            tokenizer.GetNext();

            do
            {
                if (tokenizer.LastToken.Type == TaskTokenType.Identifier)
                {
                    string name, type;
                    object val;
                    bool required;

                    ParseParam(out type, out name, out val, out required);
                    // The declared type name and the literal, turned back into a string, go to the
                    // TypeResolverMapper, and its result becomes the parameter's stored value.
                    // Example: 'int count = 3;' maps ("int", "3"); a parsed bool true is passed as
                    // "True"; with no '=' the string is null.
                    var m = MapperFactory.Get<TypeResolverMapper>();

                    var pval = m.Map(type, val != null ? val.ToString() : null);

                    def.AddParameter(new TaskParameterDefinition(name, pval, required));
                    // ParseParam left LastToken on ';', so move to the next declaration or the
                    // closing brace.
                    tokenizer.GetNext();
                }
                else if (tokenizer.LastToken.Type != TaskTokenType.CloseBrace)
                {
                    throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "parameter type identifier or '}' was expected");
                }
            }
            while (tokenizer.LastToken.Type != TaskTokenType.CloseBrace);

            return def;
        }

        /// <summary>
        /// Parses one declaration 'type name [= value] [required];' and leaves LastToken on the
        /// ';'. The order is fixed: a default value must come before 'required'. Example: 'float
        /// speed = 1.5 required;' gives type "float", name "speed", val 1.5f and required true;
        /// 'string label;' gives val null and required false.
        /// </summary>
        private void ParseParam(out string type, out string name, out object val, out bool required)
        {
            if (tokenizer.LastToken.Type != TaskTokenType.Identifier)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "parameter type was expected");
            }
            type = tokenizer.LastToken.Value;
            if (tokenizer.GetNext().Type != TaskTokenType.Identifier)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "parameter name was expected");
            }
            name = tokenizer.LastToken.Value;
            val = null;

            tokenizer.GetNext();

            if (tokenizer.LastToken.Type == TaskTokenType.Assign)
            {
                tokenizer.GetNext();
                val = ParseValue();
                // ParseValue does not advance, so step past the value token.
                tokenizer.GetNext();
            }

            required = false;
            if (tokenizer.LastToken.Type == TaskTokenType.Identifier && tokenizer.LastToken.Value == KEYWORD_REQUIRED)
            {
                required = true;
                tokenizer.GetNext();
            }

            if (tokenizer.LastToken.Type != TaskTokenType.Semicolon)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "';' was expected");
            }
        }

        /// <summary>
        /// Maps the group kind to its runtime group class with an exact, case-sensitive match. Any
        /// other name yields null, which ParseGroup hands on to SubTaskGroupDefinition without
        /// raising a parse error here.
        /// </summary>
        private Type GetGroupType(String typeName)
        {
            if (typeName == "consecutive")
            {
                return typeof(ConsecutiveSubTaskGroup);
            }
            else if (typeName == "concurrent")
            {
                return typeof(ConcurrentSubTaskGroup);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Parses 'group kind [if [not] param] { child ... }', each child being a nested group
        /// (parsed recursively) or a subtask call. Example: 'group consecutive if not skipIntro {
        /// Intro(); }' yields a consecutive group with ConditionalParamName "skipIntro" and
        /// ConditionalNegated true. Returns with LastToken on the group's own '}'.
        /// </summary>
        private AbstractSubTaskDefinition ParseGroup()
        {
            List<AbstractSubTaskDefinition> children = new List<AbstractSubTaskDefinition>();

            if (tokenizer.LastToken.Type != TaskTokenType.Identifier || tokenizer.LastToken.Value != KEYWORD_GROUP)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "'group' keyword was expected");
            }
            if (tokenizer.GetNext().Type != TaskTokenType.Identifier)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "group type identifier was expected");
            }

            String typeName = tokenizer.LastToken.Value;

            tokenizer.GetNext();

            bool negated = false;
            String condParamName = null;
            if (tokenizer.LastToken.Type == TaskTokenType.Identifier && tokenizer.LastToken.Value == KEYWORD_IF)
            {
                tokenizer.GetNext();
                if (tokenizer.LastToken.Type == TaskTokenType.Identifier && tokenizer.LastToken.Value == KEYWORD_NOT)
                {
                    negated = true;
                    tokenizer.GetNext();
                }
                if (tokenizer.LastToken.Type != TaskTokenType.Identifier)
                {
                    throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "conditional parameter identifier was expected");
                }
                condParamName = tokenizer.LastToken.Value;
                tokenizer.GetNext();
            }

            if (tokenizer.LastToken.Type != TaskTokenType.OpenBrace)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "'{' was expected");
            }

            tokenizer.GetNext();

            // Each child parser stops on its last token (';' for a subtask, '}' for a nested
            // group), so the GetNext after it moves to the next child or to the closing brace. An
            // empty body is accepted, and EOF inside the body throws.
            do
            {
                if (tokenizer.LastToken.Type == TaskTokenType.Identifier)
                {
                    if (tokenizer.LastToken.Value == KEYWORD_GROUP)
                    {
                        children.Add(ParseGroup());
                        tokenizer.GetNext();
                    }
                    else
                    {
                        children.Add(ParseSubTask());
                        tokenizer.GetNext();
                    }
                }
                else if (tokenizer.LastToken.Type != TaskTokenType.CloseBrace)
                {
                    throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "group or subtask identifier was expected");
                }
            }
            while (tokenizer.LastToken.Type != TaskTokenType.CloseBrace);

            SubTaskGroupDefinition group = new SubTaskGroupDefinition(GetGroupType(typeName), children);
            group.ConditionalParamName = condParamName;
            group.ConditionalNegated = negated;

            return group;
        }

        /// <summary>
        /// Parses a call 'Name(key: value, ...);' into a SubTaskDefinition holding the resolved
        /// Type and its arguments in source order. ParseKeyValue decides whether each argument is a
        /// literal (TaskParameterDefinition) or a reference to another parameter by name
        /// (SubTaskParameterRefDefinition). Returns with LastToken on the ';'.
        /// </summary>
        private AbstractSubTaskDefinition ParseSubTask()
        {
            List<AbstractTaskParameterDefinition> paramRefs = new List<AbstractTaskParameterDefinition>();
            SubTaskDefinition def = null;
            if (tokenizer.LastToken.Type != TaskTokenType.Identifier)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "subtask identifier was expected");
            }

            String subTaskName = tokenizer.LastToken.Value;

            if (tokenizer.GetNext().Type != TaskTokenType.OpenParentheses)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "'(' was expected");
            }

            tokenizer.GetNext();

            // An immediate ')' means no arguments; otherwise 'key: value' pairs are read,
            // separated by commas. A trailing comma, as in 'A(x: 1,)', throws because an
            // identifier must follow each comma.
            if (tokenizer.LastToken.Type != TaskTokenType.CloseParentheses)
            {
                do
                {
                    if (tokenizer.LastToken.Type != TaskTokenType.Identifier)
                    {
                        throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "parameter identifier was expected");
                    }
                    string name;
                    object val = null;
                    bool byRef = false;
                    ParseKeyValue(out name, out val, out byRef);
                    if (byRef)
                    {
                        // For a reference, val holds the referenced parameter's name as a string.
                        paramRefs.Add(new SubTaskParameterRefDefinition(name, val.ToString()));
                    }
                    else
                    {
                        paramRefs.Add(new TaskParameterDefinition(name, val));
                    }

                    // ParseKeyValue stops on the value token, so read the separator: a comma
                    // continues, and anything else ends the list and must then be ')'.
                    if (tokenizer.GetNext().Type == TaskTokenType.Comma)
                    {
                        tokenizer.GetNext();
                        continue;
                    }
                    break;
                }
                while (true);
            }

            if (tokenizer.LastToken.Type != TaskTokenType.CloseParentheses)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "')' was expected");
            }
            if (tokenizer.GetNext().Type != TaskTokenType.Semicolon)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, "';' was expected");
            }
            
            // The name is resolved through aliases and then Type.GetType; an unknown name is a
            // parse error, as for typedef.
            Type subTaskType = System.Type.GetType(GetFullTaskName(subTaskName));
            if (subTaskType == null)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "class not found: " + subTaskName);
            }
            def = new SubTaskDefinition(subTaskType, paramRefs);          
            return def;
        }
        
        /// <summary>
        /// Parses 'key: value' and leaves LastToken on the value. A bare identifier is a reference
        /// to a parameter of that name unless it is exactly 'true' or 'false', which become bool
        /// literals; strings and numbers go through ParseValue as literals. Example: 'show: false'
        /// gives ("show", false, byReference false), and 'target: popup' gives ("target", "popup",
        /// byReference true).
        /// </summary>
        private void ParseKeyValue(out string paramName, out object val, out bool byReference)
        {
            if (tokenizer.LastToken.Type != TaskTokenType.Identifier)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "subtask parameter was expected");
            }
            paramName = tokenizer.LastToken.Value;
            if (tokenizer.GetNext().Type != TaskTokenType.Colon)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "':' separator was expected");
            }
            tokenizer.GetNext();
            if (tokenizer.LastToken.Type == TaskTokenType.Identifier)
            {
                bool boolVal;
              
                if (TryGetAsBoolean(tokenizer.LastToken.Value, out boolVal))
                {     
                    val = boolVal;
                    byReference = false;
                }
                else
                {
                    val = tokenizer.LastToken.Value;
                    byReference = true;
                }
            }
            else
            {
                byReference = false;
                val = ParseValue();
            }
        }

        /// <summary>
        /// Recognises only the exact lowercase keywords; anything else, such as "True", returns
        /// false with result left false.
        /// </summary>
        private bool TryGetAsBoolean(String value, out bool result)
        {
            result = false;

            if (value == KEYWORD_TRUE)
            {
                result = true;
            }
            else if (value == KEYWORD_FALSE)
            {
                result = false;
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Converts the current token to a literal without advancing. An identifier may only be
        /// 'true' or 'false', and a string token returns its text without the quotes. A number
        /// tries int first, then float in the invariant culture: "42" gives int 42, while "-2.5"
        /// fails the int parse and gives -2.5f. If neither parse succeeds, as for a lone "-" token,
        /// the result stays null.
        /// </summary>
        private object ParseValue()
        {
            object ret = null;
            if (tokenizer.LastToken.Type == TaskTokenType.Identifier)
            {
                if (tokenizer.LastToken.Value == KEYWORD_TRUE)
                {
                    ret = true;
                }
                else if (tokenizer.LastToken.Value == KEYWORD_FALSE)
                {
                    ret = false;
                }
                else
                {
                    throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "invalid identifier used as value.");
                }
            }
            else if (tokenizer.LastToken.Type == TaskTokenType.String)
            {
                ret = tokenizer.LastToken.Value;
            }
            else if (tokenizer.LastToken.Type == TaskTokenType.Number)
            {
                String stringVal = tokenizer.LastToken.Value;
                int intVal = 0;
                if (Int32.TryParse(stringVal, out intVal))
                {
                    ret = intVal;
                }
                else
                {
                    float floatVal = 0;
                    if (Single.TryParse(stringVal, NumberStyles.Float, CultureInfo.InvariantCulture, out floatVal))
                    {
                        ret = floatVal;
                    }
                }
            }
            else
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "parameter value was expected.");
            }
            return ret;
        }

        /// <summary>
        /// Parses 'typedef Full.Type.Name Alias;' and records Alias -&gt; Full.Type.Name. Reusing
        /// an alias name that is already in the dictionary throws. The alias is added only after
        /// the closing ';' has been seen, so a malformed typedef leaves the dictionary unchanged.
        /// </summary>
        private void ParseTypedef()
        {
            if (tokenizer.LastToken.Type != TaskTokenType.Identifier || tokenizer.LastToken.Value != KEYWORD_TYPEDEF)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "'typedef' was expected");
            }
            if (tokenizer.GetNext().Type != TaskTokenType.Identifier)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "identifier was expected");
            }
            
            String fullTaskName = tokenizer.LastToken.Value;

            // The false argument makes Type.GetType return null instead of throwing. A name that
            // is not assembly-qualified is searched only in the calling assembly and mscorlib.
            if (Type.GetType(fullTaskName, false) == null)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "class not found: " + fullTaskName);
            }

            if (tokenizer.GetNext().Type != TaskTokenType.Identifier)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "identifier was expected");
            }

            String aliasName = tokenizer.LastToken.Value;

            if (aliases.ContainsKey(aliasName))
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, String.Format("alias name '{0}' already defined", aliasName));
            }

            if (tokenizer.GetNext().Type != TaskTokenType.Semicolon)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, "semicolon was expected.");
            }

            aliases.Add(aliasName, fullTaskName);
        }

        /// <summary>
        /// Loads the included script as a Unity TextAsset through AssetsManager.Load2, with ".txt"
        /// appended, so 'include "tasks/common"' loads "tasks/common.txt". A null result is
        /// reported as file not found at the include's string token. The text is pushed onto the
        /// tokenizer under the include name, so token positions and errors then refer to that file.
        /// </summary>
        private void ProcessIncludedFile(String filename)
        {
            TextAsset ta = AssetsManager.Load2<TextAsset>(filename + ".txt");
            if (ta == null)
            {
                throw new TaskParseException(tokenizer.LastTokenLine, tokenizer.LastTokenCol, tokenizer.LastTokenFileName, String.Format("file '{0}' not found.", filename));
            }

            tokenizer.Append(ta.text, filename);
        }
    }
}
