namespace Lorrorio.Unity.PresentationManager
{
    using System;
    using System.Collections.Generic;

    /// Run a sub presentation
    public class RunSubPresentation
    {
        private PresentationHostComponent _presentationHostComponent;

        /// <summary>
        /// A list, not a dictionary, so duplicate keys are kept and passed on in the order added.
        /// </summary>
        private readonly List<KeyValuePair<string, object>> _parameters = new List<KeyValuePair<string, object>>();

        /// This event fires when Presentation::Run is executed
        /// This is static event, fired once for all subpresentation instances
        public static event Action<string[]> OnRunEvent;

        /// Create a RunSubPresentation instance
        /// \param presentationHostComponent A component with connected Presentation instance
        public static RunSubPresentation Create(PresentationHostComponent presentationHostComponent)
        {
            return new RunSubPresentation
            {
                _presentationHostComponent = presentationHostComponent,
            };
        }

        /// Set parameter
        public RunSubPresentation AddParameter(string key, object obj)
        {
            _parameters.Add(new KeyValuePair<string, object>(key, obj));
            return this;
        }

        /// Execute
        public IEnumerator<Target> Run(params string[] states)
        {
            var absoluteTarget = new AbsoluteTarget();
            // Names are mapped to state GUIDs; a name missing from StatesGuid throws.
            absoluteTarget.Init(_presentationHostComponent.Presentation.StatesGuid, states);

            // Raised before Run, on every instance, with the raw names including any leading '~'.
            if (OnRunEvent != null)
            {
                OnRunEvent(states);
            }

            return _presentationHostComponent.Presentation.Run(
                absoluteTarget,
                _parameters.ToArray());
        }
    }
}
