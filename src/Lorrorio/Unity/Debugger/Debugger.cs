/*
 * Keeps one persistent debugger object alive: the first instance initializes the module manager,
 * the shared GUI skin, the command line and the command panel, then survives scene loads. Later
 * copies destroy their whole GameObject, and so does every copy in non-debug builds while
 * stripping is on.
 */
namespace Lorrorio.Unity.Debugger
{
    using Lorrorio.Unity.Debugger.Modules;
    using UnityEngine;

    [RequireComponent(typeof(ModuleManager))]
    public class Debugger : MonoBehaviour
    {
        [SerializeField]
        private GUISkin _sharedSkin;

        [SerializeField]
        private bool _stripInRelease = true;

        private static Debugger _instance = null;

        [RuntimeInitializeOnLoadMethod]
        private static void InitializeDebugger()
        {
            if (null != _instance)
            {
                return;
            }
        }

        #region Unity methods
        private void Awake()
        {
            // Make sure there is only ever one instance of the debugger
            if (null != _instance)
            {
                DestroyImmediate(gameObject);
                return;
            }

            // Remove the debugger from release builds when stripping is enabled
            if (_stripInRelease && !UnityEngine.Debug.isDebugBuild)
            {
                DestroyImmediate(gameObject);
                return;
            }

            GetComponent<ModuleManager>().Initialize();

            DebuggerSharedGUI.SetSharedSkin(_sharedSkin);

            DontDestroyOnLoad(gameObject);
            CLI.Init();
            CommandPanel.Init();

            // The instance is stored only after every setup step has run, so a setup call that
            // throws leaves no instance registered.
            _instance = this;
        }

        private void OnDestroy()
        {
            // A destroyed duplicate never held the slot, so only the registered instance clears
            // it.
            if (_instance == this)
            {
                _instance = null;
            }
        }
        #endregion
    }
}
