/*
 * Keeps one static registry that maps lower-cased command names to delegates and help text, and
 * runs text input against it. Commands come from three sources: direct RegisterCommand calls,
 * Init's reflection over attributed static members of Assembly-CSharp, and
 * RegisterObjectCLICommands' reflection over one object's instance members. Property attributes
 * become get and set commands, and CLIAutoCommands builds their delegates. A second map records
 * the names each object registered, so UnregisterObjectCommands can remove them together;
 * RegisterCommand and UnregisterCommand keep both maps in step. Execute splits input on ';' and
 * each piece on spaces, then logs the delegate's output line by line.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Reflection;
using Lorrorio.Unity.Debugger.Logging;

namespace Lorrorio.Unity.Debugger
{
    /// <summary>
    /// Command line interface
    /// </summary>
    public static class CLI
    {
        /// <summary>
        /// Generic function to process a CLI command.
        /// </summary>
        /// <param name="argv">The command line parameters. The first one (ARGV[0]) is the command itself.</param>
        public delegate string CommandDelegate(string[] argv);
        
        /// <summary>
        /// Internal helper class to store information about a single named command.
        /// You never need to manage instances of this class
        /// </summary>
        private class CommandInfo
        {
            private string _command;
            private string _help;
            private CommandDelegate _function;
            /// <summary>
            /// Owner instance for instance-bound commands, or null for static ones; RegisterCommand
            /// and UnregisterCommand use it as the key into _registeredCommandObjRefs.
            /// </summary>
            private System.Object _objRef;
            
            public CommandInfo(string command, CommandDelegate function, string help, System.Object objRef)
            {
                _command = command;
                _function = function;
                _help = help;
                _objRef = objRef;
            }
            
            public string Command { get { return _command; } }
            public string Help { get { return _help; } }
            /// <summary>
            /// First line of the help text, used by the 'help' listing; for example "Sets
            /// speed\nUsage: speed &lt;float&gt;" gives "Sets speed".
            /// </summary>
            public string HelpShort { get { return _help.Split('\n')[0]; } }
            public CommandDelegate Function { get { return _function; } }
            public System.Object ObjRef { get { return _objRef; } }
        }

        private const string _kLoggerName = "CLI";
        /// <summary>
        /// RegisterCommand lower-cases the keys, so every lookup must lower-case its input first,
        /// as ExecuteInternal and UnregisterCommand do.
        /// </summary>
        private static Dictionary<string, CommandInfo> _commands = new Dictionary<string, CommandInfo>();
        /// <summary>
        /// Reverse index from an owning object to the command names it registered; static commands,
        /// whose owner is null, never appear here.
        /// </summary>
        private static Dictionary<object, List<string>> _registeredCommandObjRefs = new Dictionary<object, List<string>>();

        public static List<string> Commands
        {
            get
            {
                // Returns a copy of the keys, so callers cannot add or remove commands through it;
                // the order follows the dictionary and is not sorted.
                return new List<string>(_commands.Keys);
            }
        }

        /// <summary>
        /// Static attribute commands, including 'help', exist only after this runs; calling it
        /// twice re-registers every one of them and logs an update warning for each.
        /// </summary>
        public static void Init()
        {
            RegisterStaticCLIAttributes();
        }

        /// <summary>
        /// Registers all static CLIPropertyAttributes and CLICommandAttributes from the Assembly-CSharp
        /// </summary>
        private static void RegisterStaticCLIAttributes()
        {
            // Assembly-CSharp is Unity's default assembly for project scripts; types in other
            // assemblies are not scanned, and the 'help' command below is found only when this
            // class is compiled into that assembly.
            Assembly assembly = Assembly.Load("Assembly-CSharp");

            foreach (Type type in assembly.GetTypes())
            {
                // With a null object only static members are scanned, and base types are not
                // walked separately.
                RegisterCLIPropertyAttributesInType(type, null, false);
                RegisterCLICommandAttributesInType(type, null, false);
            }
        }

        public static List<string> RegisterCLIPropertyAttributesInType(Type type, object objRef, bool recursive)
        {
            // Public and non-public members are both picked up; objRef selects static or instance
            // members, so registering an object does not bind its static members a second time.
            var flags = BindingFlags.Public | BindingFlags.NonPublic;
            if (objRef == null)
            {
                // Only get static types if object ref is nulls
                flags |= BindingFlags.Static;
            }
            else
            {
                // Get only instance if there's an object reference
                flags |= BindingFlags.Instance;
            }
            List<string> registeredCommands = new List<string>();
            foreach (PropertyInfo propertyInfo in type.GetProperties(flags))
            {
                // The true argument includes inherited attributes; the first CLIPropertyAttribute
                // found, or an instance of a subclass of it, is the one used.
                var customAtts = propertyInfo.GetCustomAttributes(true);
                CLIPropertyAttribute cliPropertyAttribute = null;
                foreach (var attr in customAtts)
                {
                    if (attr is CLIPropertyAttribute)
                    {
                        cliPropertyAttribute = attr as CLIPropertyAttribute;
                        break;
                    }
                }

                if (cliPropertyAttribute != null) // Property has a custom attribute
                {
                    // Equal names would let the getter replace the setter in the registry, for
                    // example CLIPropertyAttribute("speed", "speed"); the one-sided subclasses
                    // skip this check because one of the Has flags is false.
                    if (cliPropertyAttribute.HasSetter && cliPropertyAttribute.HasGetter && cliPropertyAttribute.GetInvocation == cliPropertyAttribute.SetInvocation)
                    {
                        DebuggerLogging.LogError("[CLI] A command cannot have the same invocation for the get and set commands. SKIPPING");
                        continue;
                    }
                    // The setter is registered before the getter; each name is added to the
                    // returned list even when CreateSetCommand or CreateGetCommand logs an error
                    // and registers nothing.
                    if (cliPropertyAttribute.HasSetter)
                    {
                        CreateSetCommand(propertyInfo, cliPropertyAttribute.SetInvocation, objRef, cliPropertyAttribute.SetterHelp);
                        registeredCommands.Add(cliPropertyAttribute.SetInvocation);
                    }
                    if (cliPropertyAttribute.HasGetter)
                    {
                        CreateGetCommand(propertyInfo, cliPropertyAttribute.GetInvocation, objRef, cliPropertyAttribute.GetterHelp);
                        registeredCommands.Add(cliPropertyAttribute.GetInvocation);
                    }
                }
            }

            // Check if we need to recursively register the parent type
            if (recursive && type.BaseType != null)
            {
                // Recursing with the same objRef reaches members declared on base types, including
                // private ones that reflection on the derived type does not return.
                registeredCommands.AddRange(RegisterCLIPropertyAttributesInType(type.BaseType, objRef, true));
            }
            return registeredCommands;
        }

        public static List<string> RegisterCLICommandAttributesInType(Type type, object objRef, bool recursive)
        {
            var flags = BindingFlags.Public | BindingFlags.NonPublic;
            if (objRef == null)
            {
                // Only get static types if object ref is nulls
                flags |= BindingFlags.Static;
            }
            else
            {
                // Get only instance if there's an object reference
                flags |= BindingFlags.Instance;
            }
            List<string> registeredCommands = new List<string>();
            foreach (MethodInfo methodInfo in type.GetMethods(flags))
            {
                var customAtts = methodInfo.GetCustomAttributes(true);
                CLICommandAttribute cliCommandAttribute = null;
                foreach (var attr in customAtts)
                {
                    if (attr is CLICommandAttribute)
                    {
                        cliCommandAttribute = attr as CLICommandAttribute;
                        break;
                    }
                }

                if (cliCommandAttribute != null) // Method has a custom attribute
                {
                    // Validate method signature
                    if (!methodInfo.ReturnType.Equals(typeof(string)) ||
                        methodInfo.GetParameters().Length != 1 ||
                        !methodInfo.GetParameters()[0].ParameterType.Equals(typeof(string[])))
                    {
                        // Only 'string Name(string[] argv)' matches CommandDelegate; any other
                        // signature would make Delegate.CreateDelegate throw, so the method is
                        // logged and skipped.
                        DebuggerLogging.LogError(string.Format("Error trying to register command '{0}' from method '{1}'. Method signature must be 'string func(string[])'", 
                            cliCommandAttribute.Name, 
                            string.Format("{0}.{1}", type.FullName, methodInfo.Name)));
                        continue;
                    }
                    
                    // A null objRef gives a delegate over a static method; a non-null objRef binds
                    // the instance method to that object.
                    CommandDelegate del = Delegate.CreateDelegate(typeof(CLI.CommandDelegate), objRef, methodInfo) as CommandDelegate;
                    // RegisterCommand lower-cases the attribute's Name, so [CLICommand("Spawn")]
                    // is invoked as 'spawn'.
                    RegisterCommand(cliCommandAttribute.Name, del, cliCommandAttribute.Help, objRef);
                }
            }

            // Check if we need to recursively register the parent type
            if (recursive && type.BaseType != null)
            {
                registeredCommands.AddRange(RegisterCLICommandAttributesInType(type.BaseType, objRef, true));
            }
            return registeredCommands;
        }

        public static void CreateGetCommand(PropertyInfo property, string invocation, object objRef, string help = "")
        {
            if (string.IsNullOrEmpty(help))
            {
                help = string.Format("Prints out the value of {0}", property.Name);
            }
            // A write-only property gets no getter command; the error is logged and nothing is
            // registered.
            if (!property.CanRead)
            {
                DebuggerLogging.LogError(string.Format("[CLI] Property '{0}' cannot be read", property.Name));
                return;
            }
            RegisterCommand(invocation, CLIAutoCommands.DefaultGetterCommand(property, objRef), help, objRef);
        }

        /// <summary>
        /// Fields are always readable, so unlike the property overload there is no readability
        /// check; help has no default value in this overload.
        /// </summary>
        public static void CreateGetCommand(FieldInfo field, string invocation, object objRef, string help)
        {
            if (string.IsNullOrEmpty(help))
            {
                help = string.Format("Prints out the value of {0}", field.Name);
            }
            RegisterCommand(invocation, CLIAutoCommands.DefaultGetterCommand(field, objRef), help, objRef);
        }

        public static void CreateSetCommand(PropertyInfo property, string invocation, object objRef, string help)
        {
            if (string.IsNullOrEmpty(help))
            {
                help = string.Format("Sets the value of {0}", property.Name);
            }

            if (!property.CanWrite)
            {
                DebuggerLogging.LogError(string.Format("[CLI] Property '{0}' cannot be written to", property.Name));
                return;
            }

            // Types are matched exactly, so only bool, string, int, long, double and float get a
            // setter; enums, short, Vector3 and the like reach the error at the end. The bool
            // setter toggles the value when no argument is given.
            if (property.PropertyType == typeof(bool))
            {
                RegisterCommand(invocation, CLIAutoCommands.BoolSetterCommand(property, objRef), help, objRef);
                return;
            }

            if (property.PropertyType == typeof(string))
            {
                RegisterCommand(invocation, CLIAutoCommands.StringSetterCommand(property, objRef), help, objRef);
                return;
            }

            if (property.PropertyType == typeof(int))
            {
                RegisterCommand(invocation, CLIAutoCommands.IntSetterCommand(property, objRef), help, objRef);
                return;
            }

            if (property.PropertyType == typeof(long))
            {
                RegisterCommand(invocation, CLIAutoCommands.LongSetterCommand(property, objRef), help, objRef);
                return;
            }

            if (property.PropertyType == typeof(double))
            {
                RegisterCommand(invocation, CLIAutoCommands.DoubleSetterCommand(property, objRef), help, objRef);
                return;
            }

            if (property.PropertyType == typeof(float))
            {
                RegisterCommand(invocation, CLIAutoCommands.FloatSetterCommand(property, objRef), help, objRef);
                return;
            }

            DebuggerLogging.LogError(string.Format("[CLI] Type '{0}' setter not supported by auto-commands.", property.PropertyType.ToString()));
        }

        public static void CreateSetCommand(FieldInfo field, string invocation, object objRef, string help)
        {
            if (string.IsNullOrEmpty(help))
            {
                help = string.Format("Sets the value of {0}", field.Name);
            }
            // Uses the same exact-type dispatch as the property overload; fields have no CanWrite
            // equivalent, so nothing like it is checked.
            if (field.FieldType == typeof(bool))
            {
                RegisterCommand(invocation, CLIAutoCommands.BoolSetterCommand(field, objRef), help, objRef);
                return;
            }

            if (field.FieldType == typeof(string))
            {
                RegisterCommand(invocation, CLIAutoCommands.StringSetterCommand(field, objRef), help, objRef);
                return;
            }

            if (field.FieldType == typeof(int))
            {
                RegisterCommand(invocation, CLIAutoCommands.IntSetterCommand(field, objRef), help, objRef);
                return;
            }

            if (field.FieldType == typeof(long))
            {
                RegisterCommand(invocation, CLIAutoCommands.LongSetterCommand(field, objRef), help, objRef);
                return;
            }

            if (field.FieldType == typeof(double))
            {
                RegisterCommand(invocation, CLIAutoCommands.DoubleSetterCommand(field, objRef), help, objRef);
                return;
            }

            if (field.FieldType == typeof(float))
            {
                RegisterCommand(invocation, CLIAutoCommands.FloatSetterCommand(field, objRef), help, objRef);
                return;
            }

            DebuggerLogging.LogError(string.Format("[CLI] Type '{0}' setter not supported by auto-commands.", field.FieldType.ToString()));
        }

        /// <summary>
        /// Registers a single CLI command with a given name
        /// </summary>
        public static void RegisterCommand(string command, CommandDelegate function, string help = "", object objRef = null)
        {
            // Ensure command non null and not empty
            if (string.IsNullOrEmpty(command))
            {
                // A null or empty name is rejected with a warning and nothing is stored.
                DebuggerLogging.LogWarn(_kLoggerName, "Attempting to register a NULL command");
                return;
            }

            // Names are case-insensitive: 'GodMode' and 'godmode' map to the same entry.
            command = command.ToLower();

            // Check for existing aliases
            if (_commands.ContainsKey(command))
            {
                DebuggerLogging.LogWarn(_kLoggerName, string.Format("There is already a command '{0}' registered. Updating it.", command));

                // Before the entry is replaced, its name is removed from the previous owner's
                // list, so UnregisterObjectCommands on that owner will not remove the new command.
                // For example, object A registers 'fly', then B registers 'fly': A's list loses
                // 'fly' and B's list gains it.
                var previousObj = _commands[command].ObjRef;
                if (previousObj != null && _registeredCommandObjRefs.ContainsKey(previousObj))
                {
                    _registeredCommandObjRefs[previousObj].Remove(command);
                }

                _commands[command] = new CommandInfo(command, function, help, objRef);
            }
            else
            {
                _commands.Add(command, new CommandInfo(command, function, help, objRef));
            }

            // Static commands are tracked only in _commands. When the same object registers the
            // same name again, the name is removed above and added here, so the list holds one
            // copy.
            if (objRef != null)
            {
                if (_registeredCommandObjRefs.ContainsKey(objRef))
                {
                    _registeredCommandObjRefs[objRef].Add(command);
                }
                else
                {
                    _registeredCommandObjRefs[objRef] = new List<string>() { command };
                }
            }
        }

        /// <summary>
        /// Unregister a command from the CLI
        /// </summary>
        /// <param name="command">The command name used for the registration</param>
        public static void UnregisterCommand(string command)
        {
            // Ensure command non null and not empty
            if (string.IsNullOrEmpty(command))
            {
                DebuggerLogging.LogWarn(_kLoggerName, "Attempting to register a NULL command");
                return;
            }

            // Lower-cased to match the keys stored by RegisterCommand.
            command = command.ToLower();

            // Check for existing aliases
            if (!_commands.ContainsKey(command))
            {
                DebuggerLogging.LogWarn(_kLoggerName, string.Format("There was no command '{0}' registered, could not unregister", command));
                return;
            }

            // The name is removed from the owner's list before the entry itself is removed, so the
            // two maps stay consistent.
            if (_commands[command].ObjRef != null)
            {
                _registeredCommandObjRefs[_commands[command].ObjRef].Remove(command);
            }
            _commands.Remove(command);
        }

        public static void UnregisterObjectCommands(object objRef)
        {
            // Ensure command non null and not empty
            if (_registeredCommandObjRefs.ContainsKey(objRef))
            {
                List<string> registeredCommandsForObjRef = _registeredCommandObjRefs[objRef];
                // Iterates from the end because each UnregisterCommand call removes that name from
                // this same list; a forward loop would skip entries.
                for (int i = registeredCommandsForObjRef.Count - 1; i >= 0; --i)
                {
                    UnregisterCommand(registeredCommandsForObjRef[i]);
                }
                // The now-empty list's key is dropped as well, so the registry no longer
                // references the object.
                _registeredCommandObjRefs.Remove(objRef);
            }
        }

        /// <summary>
        /// Executes a command passed as a parameter.
        /// 
        /// You can pass multiple commands separated by ';' in this method.
        /// </summary>
        public static void Execute(string arguments)
        {
            // 'god;speed 5' runs 'god' and then 'speed 5'; ExecuteInternal ignores empty pieces
            // such as the one after a trailing ';'. There is no quoting, so an argument cannot
            // contain ';'.
            string[] commands = arguments.Split(';');
            for (int i = 0, cnt = commands.Length; i < cnt; ++i)
            {
                ExecuteInternal(commands[i]);
            }
        }

        /// <summary>
        /// Executes a command passed as a parameter.
        /// </summary>
        private static void ExecuteInternal(string arguments)
        {
            // Don't process empty commands
            if (string.IsNullOrEmpty(arguments))
            {
                return;
            }

            // Split command into arguments
            string[] argv = arguments.Split(' ');

            // Try to find alias
            argv[0] = argv[0].ToLower();
            // Splitting on single spaces keeps empty entries, so 'speed  5' gives argv {"speed",
            // "", "5"}, and a leading space leaves argv[0] empty, which no command matches. Only
            // the command name is lower-cased; arguments keep their case.
            string command = argv[0];

            // Every input is logged before the lookup, including unknown commands.
            DebuggerLogging.LogCmdIn(_kLoggerName, arguments);

            if (!_commands.ContainsKey(command))
            {
                DebuggerLogging.LogWarn(_kLoggerName, string.Format("The command '{0}' has not been registered", command));
                return;
            }

            CommandInfo info = _commands[command];

            // Print help ?
            if ((argv.Length > 1) && (string.Compare(argv[1], "help") == 0))
            {
                // '<cmd> help' prints the full help with each line tab-indented and never calls
                // the delegate, so a command cannot receive a literal 'help' as its first
                // argument; the comparison is case-sensitive, so 'HELP' is passed through to the
                // delegate.
                DebuggerLogging.LogInfo(_kLoggerName, string.Format("Help for '{0}' command \n\n\t{1}\n", command, info.Help.Replace("\n", "\n\t")));
                return;
            }

            // Execute command
            string output = info.Function(argv);
            // A null or empty return logs nothing; a multi-line result is logged one line at a
            // time.
            if (!string.IsNullOrEmpty(output))
            {
                string[] lines = output.Split('\n');
                for (int i = 0, cnt = lines.Length; i < cnt; ++i)
                {
                    DebuggerLogging.LogCmdOut(_kLoggerName, lines[i]);
                }
            }
        }

        /// <summary>
        /// Registers object custom made methods for CLI use
        /// The method needs to be of the form string Method (string[])
        /// where Method is the name of the CLI commands
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public static void RegisterObjectCLICommands(this object objRef, bool recursive = false)
        {
            // When DEBUG is not defined at the call site, the compiler drops calls to this method,
            // so such builds register no instance commands; recursive=true also scans base types.
            RegisterCLIPropertyAttributesInType(objRef.GetType(), objRef, recursive);
            RegisterCLICommandAttributesInType(objRef.GetType(), objRef, recursive);
        }

        [System.Diagnostics.Conditional("DEBUG")]
        public static void UnregisterObjectCLICommands(this object objRef)
        {
            // Also conditional on DEBUG, so registration and unregistration calls are dropped
            // together.
            UnregisterObjectCommands(objRef);
        }

        /// <summary>
        /// Processes the 'help' CLI command.
        /// </summary>
        [CLICommand("help", "Lists all registered commands.")]
        private static string CommandHelp(string[] argv)
        {
            // 'help sp' lists only names starting with 'sp'; StartsWith is case-sensitive against
            // lower-cased keys, so 'help SP' lists nothing.
            string startWithString = null;
            if (argv.Length >= 2)
            {
                // The first value of the array is the command itself, 
                // and the second is the argument passed to 'help'
                startWithString = argv[1];
            }

            List<string> cmds = new List<string>(_commands.Keys);
            // Sorted alphabetically so the listing order is stable.
            cmds.Sort();
            DebuggerLogging.LogCmdOut(_kLoggerName,"Listing commands.");
            for (int i = 0; i < cmds.Count; ++i)
            {
                string help = _commands[cmds[i]].HelpShort;

                if (startWithString != null && !cmds[i].StartsWith(startWithString))
                {
                    continue;
                }

                if (!string.IsNullOrEmpty(help))
                {
                    // The name plus a space is padded with dots to 30 characters, so 'help'
                    // becomes 'help ' followed by 25 dots; names of 29 or more characters get no
                    // dots.
                    DebuggerLogging.LogCmdOut(_kLoggerName, string.Format("  {0} {1}", (cmds[i] + " ").PadRight(30, '.'), help));
                }
                else
                {
                    DebuggerLogging.LogCmdOut(_kLoggerName, string.Format("  {0}", cmds[i]));
                }
            }
            // The listing is already logged above, so returning null leaves ExecuteInternal
            // nothing more to print.
            return null;
        }
    }
}
