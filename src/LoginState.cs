/*
 * Decides how the user reaches a logged-in state. Resolve loads default systems and initializes
 * the profile on first use, starts the help-desk manager on device builds when configuration
 * enables it, and hides the loading screen. CheckTransition returns to the parent if the user is
 * logged in. Otherwise it tries at most one configured automatic login and falls back to the login
 * menu state if the user is still logged out. Before either return to the parent, a user who has
 * not accepted the agreement is first sent through the agreement sub-presentation.
 */
using UnityEngine;

using Lorrorio.Core;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;

using PRIDEREN.Service;
using PRIDEREN.Utilities;

public class LoginState : PresentationStateImplementation
{
    [SerializeField]
    PresentationHostComponent   _facebookLoginPresentation = null;
    [SerializeField]
    PresentationHostComponent   _guestLoginPresentation = null;
    [SerializeField]
    PresentationHostComponent   _loadDefaultSystemPresentation = null;
    [SerializeField]
    PresentationHostComponent   m_pAcceptAgreementPresentation = null;

    public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> Resolve()
    {
        FlowExecutionStatus status = new FlowExecutionStatus();

        while (true)
        {
            yield return status.SetReady();

            if (ApplicationContextProxy.UserProfile.Initialized == false)
            {
                yield return status.SetWait(RunSubPresentation.Create(_loadDefaultSystemPresentation).Run(new[] { "LoadDefaultSystemState" }));
                ApplicationContextProxy.UserProfile.Initialize();
            }

            bool bHelpshiftEnabled = GameUtility.GetConfigurationValueBool(PRIDEREN.Constants.kHelpshiftEnabledKey, false);
            // The configuration default is false, so a missing key leaves the manager off; editor
            // runs always skip it.
            if (Application.isEditor == false && bHelpshiftEnabled == true)
                HelpshiftkManager.Instance.Initialize();

            ApplicationContextProxy.ShowLoadingScreen( false );

            yield return status.SetBreak();
        }
    }

    public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> CheckTransition()
    {
        FlowExecutionStatus     status = new FlowExecutionStatus();

        while (true)
        {
            yield return status.SetReady();

            if (ApplicationContextProxy.UserProfile.IsLoggedIn())
            {
                bool bAccepted = ApplicationContextProxy.UserProfile.HasAcceptedAgreement();
                // The agreement sub-presentation is awaited, but its result is not rechecked; the
                // return to the parent follows in every case.
                if (bAccepted == false)
                    yield return status.SetWait( RunSubPresentation.Create( m_pAcceptAgreementPresentation ).Run( new[] {"AcceptAgreementState"}));

                RelativeTarget      relativeTarget = new RelativeTarget();
                relativeTarget.SetPath(false, Presentation.StatesGuid, new[] { ".." });
                yield return status.SetReturn(relativeTarget);
            }
            else
            {
                // The first automatic-login flag takes priority over the guest flag, so only one
                // automatic login runs per pass.
                if (ApplicationContextProxy.UserProfile.FacebookAutoLogin)
                    yield return status.SetWait(RunSubPresentation.Create(_facebookLoginPresentation).Run(new[] { "FacebookLoginState" }));
                else if (ApplicationContextProxy.UserProfile.GuestAutoLogin)
                    yield return status.SetWait(RunSubPresentation.Create(_guestLoginPresentation).Run(new[] { "GuestLoginState" }));

                // The automatic login may have succeeded, so check the login state again before falling back to the login menu
                if( ApplicationContextProxy.UserProfile.IsLoggedIn() )
                {
                    bool bAccepted = ApplicationContextProxy.UserProfile.HasAcceptedAgreement();
                    if (bAccepted == false)
                        yield return status.SetWait( RunSubPresentation.Create( m_pAcceptAgreementPresentation ).Run( new[] {"AcceptAgreementState"}));

                    RelativeTarget      relativeTarget = new RelativeTarget();
                    relativeTarget.SetPath(false, Presentation.StatesGuid, new[] { ".." });
                    yield return status.SetReturn(relativeTarget);                    
                }
                else
                {
                    RelativeTarget      relativeTarget = new RelativeTarget();
                    // When logged out, the path names the LoginMenuState instead of the parent, so
                    // the user picks a login method by hand.
                    relativeTarget.SetPath(false, Presentation.StatesGuid, new[] { "LoginMenuState" });
                    yield return status.SetReturn(relativeTarget);
                }
            }

            yield return status.SetRestart();
        }
    }
}
