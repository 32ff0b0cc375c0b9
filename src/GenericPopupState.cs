/*
 * Drives a reusable popup in four steps. Preload loads or activates the popup scene. Resolve waits
 * for the popup context and configures the chosen layout's view from the presentation parameters.
 * CheckTransition polls button events on each pass and returns to the parent with the event's name
 * as the target name, which calling states read back through ActiveTargetName. Exit hides the
 * layout, deactivates the scene and runs the callbacks. Option events only record a choice that a
 * later Confirm event passes on, and a Timeout parameter closes the popup once its deadline
 * passes.
 */
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using Lorrorio.Unity.Variables;
using PRIDEREN.Events;
using PRIDEREN.View;
using System;
using Solmevio.Utils;
using PRIDEREN.Model;
using PRIDEREN.Data;

public class GenericPopupState : PresentationStateImplementation
{
    [UnityEngine.SerializeField]
    private PresentationStateContextRepo _contextRepo;
	[UnityEngine.SerializeField]
	private GenericPopupEventDispatcher _eventDispatcher;
    [UnityEngine.SerializeField]
    private string _sceneName = "scene_UI_GenericPopup";

	/// <summary>
	/// Deadline taken from the Timeout parameter; for example, Timeout 10 gives DateTime.Now plus
	/// ten seconds. Null means the popup never closes by itself, and Resolve clears it before
	/// setting it again.
	/// </summary>
	private DateTime? _expires;
	private GenericPopupContext _context;
	/// <summary>
	/// Last option pressed, either Option0 or Option1; Confirm uses it as the target name.
	/// </summary>
	private string m_sSelectedOption = null;
	private System.Action _onClose = null;
	/// <summary>
	/// m_pOnConfirm runs in Exit only when m_bConfirmed is set, which CheckTransition does when
	/// Button0 is pressed.
	/// </summary>
	private System.Action m_pOnConfirm = null;
	private bool m_bConfirmed = false;

	public override IEnumerator<FlowExecutionStatus> Preload()
	{
		var status = new FlowExecutionStatus();
		while(true)
		{
			yield return status.SetReady();
            var pSceneLoadCO = SceneCache.LoadOrActivate(_sceneName);
            yield return status.SetWaitCoroutine(StartCoroutine(pSceneLoadCO));
			yield return status.SetBreak();
		}
	}

	public override IEnumerator<FlowExecutionStatus> Resolve()
	{
		var status = new FlowExecutionStatus();
		while(true)
		{
			yield return status.SetReady();

			// If Current is still null after the wait, one frame is skipped and no view setup
			// happens on this pass.
			var waitContext = _contextRepo.WaitContext<GenericPopupContext>();
			yield return status.SetWait(waitContext);
			_context = waitContext.Current;

			string layout = Presentation.GetParameter<string> ("Layout");

			if(_context == null)
			{
				yield return status.SetWaitFrame();
			}
			
			if (_context != null)
			{
				// For a WaitingPopup layout the boot loading spinner keeps running and shows the
				// Desc text; any other layout stops it.
				var bootScript = UnityEngine.Object.FindObjectOfType<BootLoadingController>();

				if (bootScript != null)
				{
					if (layout != "WaitingPopup")
					{
						bootScript.StopLoading ();
					}
					else
					{
						if (Presentation.HasParameter ("Desc"))
						{
							bootScript.LoadingSpinner.Text.text = Lorrorio.Localization.Localization.GetString(Presentation.GetParameter<string> ("Desc"));
						}
					}
				}
	
				// Selecting the named child shows that layout; Exit selects an empty name to hide
				// it.
				_context.Layouts.SelectChild (layout);
	
	            _expires = null;
	
				var layout_context = _contextRepo.GetContext<GenericPopupLayoutContext>();
				var genericLayoutView = layout_context.GetComponent<UGUIGenericPopupView> ();
	
				//Set popup headers
				if (Presentation.HasParameter ("Title"))
					genericLayoutView.UpdateTitleKey (Presentation.GetParameter<string> ("Title"));
	
				if (Presentation.HasParameter ("Desc"))
					genericLayoutView.UpdateDescKey (Presentation.GetParameter<string> ("Desc"));
	
				// Each GenericPopupEvents value takes its button label from the parameter with the
				// same name, or null when that parameter is absent. This is how the Button0 and
				// Button1 labels set by the error states reach the view.
				var e = OktGeneralUtility.GetEnumValues<GenericPopupEvents>();
				for(int i=0; i<e.Length; ++i)
				{
					BindEventToButton(Presentation, genericLayoutView, e[i]);
				}
	
				if (Presentation.HasParameter ("ShowTimer"))
				{
					// ShowTimer is a Unix timestamp, converted to a DateTime for the countdown.
					DateTime expirationUTc = NetworkTime.UnixTimeStampToDateTime (Presentation.GetParameter<long> ("ShowTimer"));// serverTimeToUTC
					genericLayoutView.ShowExpirationTimer (expirationUTc);
				}
	
				//Timeout view
				if (Presentation.HasParameter ("Timeout"))
					_expires = DateTime.Now.AddSeconds(Presentation.GetParameter<int> ("Timeout"));
	
				if (Presentation.HasParameter ("Image"))
				{
					string z = "image " + Presentation.GetParameter<string> ("Image");
					genericLayoutView.SetImage(z);
				}
				else
				{
                    genericLayoutView.SetImage(null);
				}
	
	            if (Presentation.HasParameter ("GameEvent"))
	            {
	                // GameEvent is applied only when the layout's view is an EventRulesPopupView;
	                // otherwise it is ignored.
	                var eventLayoutView = genericLayoutView as EventRulesPopupView;
	                if (eventLayoutView != null)
	                {
	                    eventLayoutView.Setup(Presentation.GetParameter<GameEvent>("GameEvent"));
	                }
	            }
				if (Presentation.HasParameter ("OnClose"))
				{
					_onClose = Presentation.GetParameter<System.Action>("OnClose");
				}
				else
				{
					_onClose = null;
				}
				
				// Button0 is also passed to SetTextButton, in addition to the key binding done in
				// the loop above.
				if (Presentation.HasParameter ("Button0"))
				{
					string button_key = Presentation.GetParameter<string> ("Button0");
					genericLayoutView.SetTextButton (0, button_key);
				}
	
				//Booster crafting params
				if (Presentation.HasParameter ("ExtraParameter")
					&& layout == "BoosterCraftConfirmation"
				)
				{	
					var gameFormatSelectedID = Presentation.GetParameter<FormatType> ("ExtraParameter");
					genericLayoutView.SetFormatType (gameFormatSelectedID);
				}
				// Reset on every showing so that a confirm from an earlier showing cannot trigger
				// this showing's OnConfirm.
				m_bConfirmed = false;
				if (Presentation.HasParameter ("OnConfirm"))
				{
					m_pOnConfirm = Presentation.GetParameter<System.Action>("OnConfirm");
				}
				else
				{
					m_pOnConfirm = null;
				}
			}
			yield return status.SetBreak();
		}
	}

    /// <summary>
    /// The button index is the event's integer value, so each view button is addressed by the
    /// position of its GenericPopupEvents member.
    /// </summary>
    private void BindEventToButton(Lorrorio.Unity.PresentationManager.Presentation presentation, UGUIGenericPopupView view, GenericPopupEvents type)
    {
        var name = type.ToString();
        
        if (presentation.HasParameter(name))
        {
            view.UpdateButtonKey(Presentation.GetParameter<string>(name), (int)type);
        }
        else
        {
            view.UpdateButtonKey(null, (int)type);
        }
    }

	public override IEnumerator<FlowExecutionStatus> CheckTransition()
	{
		var status = new FlowExecutionStatus();
		var target = new RelativeTarget();
		// Created once, outside the loop, so gate state survives between passes; ResetGates clears
		// it after each poll.
		var eventGates = new EventGates(_eventDispatcher);
		while(true)
		{
			yield return status.SetReady();

			target.Reset();

			var gateId = -1;
			{
				// Only the first raised gate is handled per pass; -1 means no gate was raised and
				// leaves the target unset.
				gateId = eventGates.FirstGateId();
				if (gateId != -1)
				{
					GenericPopupEvents gateEvent = (GenericPopupEvents)gateId;
					switch (gateEvent)
					{
						case GenericPopupEvents.Close:
							target.SetPath(PathReferenceMode.Relative, Presentation.StatesGuid, "..");
							break;
						// Option events set no path, so the target stays unset and the popup
						// remains open.
						case GenericPopupEvents.Option0:
							m_sSelectedOption = GenericPopupEvents.Option0.ToString();
							break;
						case GenericPopupEvents.Option1:
							m_sSelectedOption = GenericPopupEvents.Option1.ToString();
							break;
						case GenericPopupEvents.Confirm:
							// saving the selected option
							target.SetName(m_sSelectedOption);
							target.SetPath(PathReferenceMode.Relative, Presentation.StatesGuid, "..");
							break;
						default:
							// Every other event, such as Button0 or Button1, returns to the parent
							// with the event name as the target name; only Button0 marks the popup
							// as confirmed.
							if (gateEvent == GenericPopupEvents.Button0)
							{
								m_bConfirmed = true;
							}
							target.SetName(gateEvent.ToString())
								.SetPath(PathReferenceMode.Relative, Presentation.StatesGuid, "..");
							break;
					}
				}
			}

			// Gates are cleared whether or not an event was handled, so events raised up to this
			// point are not seen again.
			eventGates.ResetGates();
			
			if(target.IsSet)
			{
				yield return status.SetReturn(target);
			}
			else if (_expires.HasValue)
            {
				// Checked only when no event fired on this pass; for example, Timeout 5 closes the
				// popup on the first pass after five seconds.
				if (_expires.Value < DateTime.Now)
				{
					target.SetPath (PathReferenceMode.Relative, Presentation.StatesGuid, "..");
					yield return status.SetReturn (target);
				}
			}
			
			// Yielded after each poll so that events and the deadline are checked again.
			yield return status.SetRestart();
		}
	}

	public override IEnumerator<FlowExecutionStatus> Exit()
	{
		var status = new FlowExecutionStatus();
		while(true)
		{
			yield return status.SetReady();
            
			if(_context != null)
			{
				_context.Layouts.SelectChild(string.Empty);
			}

			SceneCache.Deactivate(_sceneName);

			// OnConfirm runs before OnClose, and both run only after the scene is deactivated.
			if(m_bConfirmed && m_pOnConfirm != null)
			{
				m_pOnConfirm();
			}

			if(_onClose != null)
				_onClose();
			
			yield return status.SetBreak();
		}
	}
}
