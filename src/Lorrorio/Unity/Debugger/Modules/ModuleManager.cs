/*
 * Discovers every non-abstract Module subclass in the Assembly-CSharp assembly by reflection and
 * creates one instance of each. It records their dependency names, injects module references into
 * marked fields, then loads the ones tagged for autoload. Modules live in static collections keyed
 * by name, so GetModule and the CLI commands reach them without a manager instance. The
 * MonoBehaviour forwards Update, scene-load and pause callbacks to loaded modules only. Loading
 * pulls in named dependencies first, and unloading first unloads loaded modules that list the
 * target as a dependency.
 */
namespace Lorrorio.Unity.Debugger.Modules
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using Lorrorio.Unity.Debugger.Logging;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public class ModuleManager : MonoBehaviour
    {
        #region Constants
        private const string _kLoggerName = "Module Manager";
        #endregion

        #region Static members
        /// <summary>
        /// Keyed by the name GetModuleName yields. Being static, it outlives any single manager
        /// until OnDestroy clears it, and Add throws if two module types produce the same name.
        /// </summary>
        private static readonly Dictionary<string, Module> _moduleMapping = new Dictionary<string, Module>();

        /// <summary>
        /// The same instances in registration order, which gives the callback loops a fixed order.
        /// </summary>
        private static readonly List<Module> _moduleList = new List<Module>();
        #endregion

        #region Core
        public void Initialize()
        {
            // Only types compiled into Unity's default script assembly are discovered; modules in
            // other assemblies are never registered.
            RegisterModules("Assembly-CSharp");
        }

        private void Awake()
        {
            // Subscribed here and removed in OnDestroy, so loaded modules get OnLoadedLevel after
            // each scene load.
            SceneManager.sceneLoaded += OnSceneWasLoaded;
        }

        private void OnSceneWasLoaded(Scene scene, LoadSceneMode mode)
        {
            OnLoadLevel();
        }

        private void Update()
        {
            for (int i = 0; i < _moduleList.Count; i++)
            {
                // Unloaded modules stay registered but receive no Update calls.
                if (_moduleList[i].Loaded)
                {
                    _moduleList[i].Update();
                }
            }
        }

        private void OnLoadLevel()
        {
            for (int i = 0; i < _moduleList.Count; i++)
            {
                if (_moduleList[i].Loaded)
                {
                    _moduleList[i].OnLoadedLevel();
                }
            }
        }

        private void OnApplicationPause(bool paused)
        {
            for (int i = 0; i < _moduleList.Count; i++)
            {
                if (_moduleList[i].Loaded)
                {
                    _moduleList[i].OnApplicationPause(paused);
                }
            }
        }

        private void OnDestroy()
        {
            SceneManager.sceneLoaded -= OnSceneWasLoaded;

            // OnUnload is called directly rather than through UnloadModule, so dependents are not
            // cascaded and nothing is logged. Both collections are then emptied, after which
            // GetModule returns null.
            for (int i = 0; i < _moduleList.Count; i++)
            {
                if (_moduleList[i].Loaded)
                {
                    _moduleList[i].OnUnload();
                }
            }

            _moduleMapping.Clear();
            _moduleList.Clear();
        }
        #endregion

        #region Public static
        /// <summary>
        /// Resolves T to a name by the same rule as registration, so a ModuleName attribute on T is
        /// honoured. Returns the module whether or not it is loaded, and returns null when no
        /// module is registered under that name.
        /// </summary>
        public static T GetModule<T>() where T : Module
        {
            Module module = null;
            if (_moduleMapping.TryGetValue(GetModuleName(typeof(T)), out module))
            {
                return (T)module;
            }

            return null;
        }
        #endregion

        #region Private static
        /// <summary>
        /// Runs four passes in order: collect module types, create and register one instance each,
        /// inject module references into fields, then autoload. Injection comes after every
        /// instance exists, so any registered module can be referenced, loaded or not.
        /// </summary>
        private static void RegisterModules(string assemblyName)
        {
            var types = new List<Type>();
            var autoloadedModules = new List<Module>();

            // -- Get all modules and cache
            var assembly = Assembly.Load(assemblyName);
            var assemblyTypes = assembly.GetTypes();

            for (int i = 0, c = assemblyTypes.Length; i < c; i++)
            {
                var type = assemblyTypes[i];
                // IsSubclassOf also covers indirect subclasses; abstract ones are skipped because
                // they cannot be instantiated.
                if (type.IsSubclassOf(typeof(Module)) && !type.IsAbstract)
                {
                    types.Add(type);
                }
            }

            // -- Perform initial module cache
            for (int i = 0, c = types.Count; i < c; i++)
            {
                var type = types[i];
                var moduleName = GetModuleName(type);

                // Needs a public parameterless constructor. A type without one throws here, and
                // the remaining types are not registered.
                var module = (Module)Activator.CreateInstance(type);
                // Inherited attributes are included, so a subclass of an autoloaded module is
                // autoloaded too and also inherits its dependency names.
                var attributes = type.GetCustomAttributes(true);

                for (int j = 0, jc = attributes.Length; j < jc; j++)
                {
                    var attribute = attributes[j];
                    if (attribute is AutoLoadModuleAttribute)
                    {
                        autoloadedModules.Add(module);
                    }
                    else if (attribute is ModuleDependencyAttribute)
                    {
                        module.Dependencies.Add(((ModuleDependencyAttribute)attribute).Dependency);
                    }
                }

                _moduleMapping.Add(moduleName, module);
                _moduleList.Add(module);
                // For example, module "fps" gets a "module/load/fps" button that runs "module.load
                // fps".
                CommandPanel.RegisterButton("module/load/" + moduleName, "module.load " + moduleName);
                CommandPanel.RegisterButton("module/unload/" + moduleName, "module.unload " + moduleName);
            }

            // -- Handle module injection and dependencies
            for (int i = 0, c = types.Count; i < c; i++)
            {
                var type = types[i];
                var moduleName = GetModuleName(type);
                var module = _moduleMapping[moduleName];

                // Private fields declared on base classes are not returned by this lookup, so only
                // this type's own fields and inherited non-private fields can be injected.
                var fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

                for (int j = 0, jc = fields.Length; j < jc; j++)
                {
                    var field = fields[j];
                    var attributes = field.GetCustomAttributes(true);
                    for (int k = 0, kc = attributes.Length; k < kc; k++)
                    {
                        var attribute = attributes[k];
                        if (attribute is InjectModuleAttribute)
                        {
                            // The field's declared type decides which module is injected. An
                            // unknown name is logged, and the field is left unset.
                            var injectedModuleName = GetModuleName(field.FieldType);
                            if (!_moduleMapping.ContainsKey(injectedModuleName))
                            {
                                DebuggerLogging.LogError(_kLoggerName,
                                    string.Format("Failed to inject module. Unknown module '{0}'", injectedModuleName));
                            }
                            else
                            {
                                field.SetValue(module, _moduleMapping[injectedModuleName]);
                            }
                        }
                    }
                }
            }

            // -- Autoload indicated modules
            for (int i = 0; i < autoloadedModules.Count; i++)
            {
                // An earlier autoload may already have loaded this module as a dependency; without
                // this check, LoadModule would log it as already loaded.
                if (!autoloadedModules[i].Loaded)
                {
                    LoadModule(autoloadedModules[i]);
                }
            }
        }

        private static void LoadModule(string name)
        {
            // Only the string path lower-cases the name, and only when the name as given is
            // not registered.
            if (!_moduleMapping.ContainsKey(name))
            {
                // For example, "FPS" is not a key, so "fps" is tried and found. A ModuleName
                // containing capitals has to be typed exactly.
                name = name.ToLower();
            }
            if (_moduleMapping.ContainsKey(name))
            {
                LoadModule(_moduleMapping[name]);
            }
            else
            {
                DebuggerLogging.LogError(_kLoggerName, string.Format("Failed to load module. Unknown module '{0}'", name));
            }
        }

        private static void LoadModule(Module module)
        {
            var name = GetModuleName(module.GetType());

            if (!module.Loaded)
            {
                DebuggerLogging.LogInfo(_kLoggerName, string.Format("Loading module '{0}'", name));

                // -- Check and load dependencies first
                if (module.Dependencies != null && module.Dependencies.Count > 0)
                {
                    // Dependencies load recursively by name before the module itself, so each
                    // dependency's OnLoad runs first. A dependency that is already loaded just
                    // logs the already-loaded error, and the load carries on.
                    for (int j = 0; j < module.Dependencies.Count; j++)
                    {
                        LoadModule(module.Dependencies[j]);
                    }
                }

                module.LoadModule();
            }
            else
            {
                DebuggerLogging.LogError(_kLoggerName, string.Format("Failed to load module. Module '{0}' is already loaded", name));
            }
        }

        private static void UnloadModule(string name)
        {
            // Unlike loading, the name must match a key exactly; no lower-case retry is made.
            if (_moduleMapping.ContainsKey(name))
            {
                UnloadModule(_moduleMapping[name]);
            }
            else
            {
                DebuggerLogging.LogError(_kLoggerName, string.Format("Failed to unload module. Unknown module '{0}'", name));
            }
        }

        private static void UnloadModule(Module module)
        {
            var name = GetModuleName(module.GetType());

            if (module.Loaded)
            {
                DebuggerLogging.LogInfo(_kLoggerName, string.Format("Unloading module '{0}'", name));

                // -- Find and unload any module that this module depends on
                foreach (var kvp in _moduleMapping)
                {
                    // Loaded modules that list this name as a dependency are unloaded first,
                    // recursively, so anything built on this module stops before it does.
                    if (kvp.Value.Loaded && kvp.Value.Dependencies != null && kvp.Value.Dependencies.Count > 0)
                    {
                        for (int j = 0; j < kvp.Value.Dependencies.Count; j++)
                        {
                            // Exact, case-sensitive comparison against the computed name.
                            if (kvp.Value.Dependencies[j].Equals(name))
                            {
                                UnloadModule(kvp.Value);
                            }
                        }
                    }
                }

                // This module's own flag clears only after its dependents have been unloaded.
                module.UnloadModule();
            }
            else
            {
                DebuggerLogging.LogError(_kLoggerName, string.Format("Failed to unload module. Module '{0}' is already unloaded", name));
            }
        }

        private static string GetModuleName(Type type)
        {
            // Inherited ModuleName attributes count too, so a subclass without its own attribute
            // gets its base class's name.
            var attributes = type.GetCustomAttributes(true);

            for (int i = 0, c = attributes.Length; i < c; i++)
            {
                var attribute = attributes[i];
                if (attribute is ModuleNameAttribute)
                {
                    return ((ModuleNameAttribute)attribute).Name;
                }
            }

            // A namespace-qualified type name yields its last segment in lower case, e.g.
            // "Lorrorio.Unity.Debugger.Modules.Fps.FPS" gives "fps".
            return type.ToString().Split('.').Last().ToLower();
        }
        #endregion

        #region Commands
        [CLICommand("module.load", "Load a debugger module")]
        public static string CommandModuleLoad(string[] argv)
        {
            // argv[0] is the command itself, so argv[1] holds the module name and any further
            // arguments are ignored. Failures go to the log, and null is returned either way.
            if (argv.Length < 2)
            {
                DebuggerLogging.LogError(_kLoggerName, @"Failed to load module. No module was specified");
                return null;
            }

            LoadModule(argv[1]);
            return null;
        }

        [CLICommand("module.unload", "Unload a debugger module")]
        public static string CommandModuleUnload(string[] argv)
        {
            if (argv.Length < 2)
            {
                DebuggerLogging.LogError(_kLoggerName, @"Failed to unload module. No module was specified");
                return null;
            }

            UnloadModule(argv[1]);
            return null;
        }

        [CLICommand("module.list", "Prints the status of all debugger modules")]
        [CommandButton("module/list", "module.list")]
        public static string CommandModuleList(string[] argv)
        {
            var modules = new List<Module>(_moduleMapping.Values);
            // Sorting descending on a bool puts loaded modules first. The sort is stable, so each
            // group keeps the dictionary's enumeration order.
            modules = modules.OrderByDescending(module => module.Loaded).ToList();

            if (modules.Count == 0)
            {
                DebuggerLogging.LogCmdOut(_kLoggerName, @"No modules found.");
            }
            else
            {
                DebuggerLogging.LogCmdOut(_kLoggerName, @"Listing modules.");
                for (int i = 0; i < modules.Count; i++)
                {
                    // Padding to 12 characters aligns names after "[LOADED]" (8 characters) and
                    // "[UNLOADED]" (10 characters), for example "  [LOADED]     fps".
                    DebuggerLogging.LogCmdOut(_kLoggerName, string.Format(@"  {0} {1}", (modules[i].Loaded ? "[LOADED]" : "[UNLOADED]").PadRight(12),
                        GetModuleName(modules[i].GetType())));
                }
            }

            return null;
        }
        #endregion
    }
}
