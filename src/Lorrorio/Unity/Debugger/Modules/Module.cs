/*
 * Base class for debugger modules, plus the attributes that describe them to ModuleManager. The
 * manager creates one instance per subclass, fills Dependencies from ModuleDependency attributes
 * and sets InjectModule fields. It switches the Loaded flag through LoadModule and UnloadModule,
 * which then call the overridable hooks. Update, OnLoadedLevel and OnApplicationPause are called
 * by the manager only while the module is loaded.
 */
namespace Lorrorio.Unity.Debugger.Modules
{
    using System;
    using System.Collections.Generic;

    public abstract class Module
    {
        #region Members
        private bool _loaded;

        /// <summary>
        /// Holds names, not instances; each name is resolved through the manager's name lookup when
        /// this module loads.
        /// </summary>
        private List<string> _dependencies = new List<string>();
        #endregion

        #region Properties
        internal bool Loaded
        {
            get { return _loaded; }
        }

        internal List<string> Dependencies
        {
            get { return _dependencies; }
        }
        #endregion

        #region Internal
        /// <summary>
        /// The flag is set before OnLoad runs, so the hook already sees Loaded as true; the manager
        /// has loaded the dependencies by then.
        /// </summary>
        internal void LoadModule()
        {
            _loaded = true;
            OnLoad();
        }

        /// <summary>
        /// Clearing the flag first means OnUnload already sees Loaded as false.
        /// </summary>
        internal virtual void UnloadModule()
        {
            _loaded = false;
            OnUnload();
        }
        #endregion

        #region Public
        public virtual void OnLoad()
        {
        }

        public virtual void OnUnload()
        {
        }

        public virtual void Update()
        {
        }

        public virtual void OnLoadedLevel()
        {
        }

        public virtual void OnApplicationPause(bool paused)
        {
        }
        #endregion
    }

    #region Attributes
    [AttributeUsage(AttributeTargets.Class)]
    public class AutoLoadModuleAttribute : Attribute
    {
        // Tags a module to be automatically loaded
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ModuleNameAttribute : Attribute
    {
        // Replaces the starting friendly name for a module
        public ModuleNameAttribute(string name)
        {
            // Used verbatim as the registry key, without lower-casing.
            Name = name;
        }

        public string Name
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// Several can be stacked on one class; each adds one name that is loaded before this module.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ModuleDependencyAttribute : Attribute
    {
        // Adds a friendly name dependecy for modules to auto load

        public ModuleDependencyAttribute(string dependency)
        {
            Dependency = dependency;
        }

        public string Dependency
        {
            get;
            private set;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class InjectModuleAttribute : Attribute
    {
        // Autmatically inject a loaded module
    }
    #endregion
}
