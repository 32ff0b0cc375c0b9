/*
 * Collects client errors and forwards them to Mixpanel. The first instance to Start creates and
 * loads an ErrorDataCollector, survives scene loads, hooks Unity's log callback and records any
 * crash reports. Each Update, SendStored moves the collector's stored entries into a queue when
 * its send rule allows, and clears the saved data. On the following Update, PushLogs sends the
 * queued entries once Mixpanel is initialized. Any later instance sees the static flag already set
 * and keeps a null collector, so its tracking and sending return early.
 */
using System.Collections.Generic;
using UnityEngine;

using Solmevio.DataCollection;
using Solmevio.DataCollection.Data;

using PRIDEREN.Service;
using PRIDEREN.Utilities;
public class ErrorController : MonoBehaviour
{
	/// <summary>
	/// Substrings that suppress a log message; ShouldLog drops any message that contains one of
	/// them anywhere.
	/// </summary>
	public static string [] m_BlackList = new string[] {
		"ServiceRequestError: Route="
	};
	public static bool m_bInitialized = false;

	private bool m_bUpdate = false;
	/// <summary>
	/// Each queued event is a dictionary keyed by the five fields that PushLogs reads back by name.
	/// </summary>
	private List<Dictionary<string, string>> m_vQueue = new List<Dictionary<string, string>>();

	protected ErrorDataCollector m_pCollector = null;

	void Start()
	{
		// The flag is static, so only the first ErrorController sets up a collector and hooks the
		// log callback.
		if (!m_bInitialized)
		{
			m_pCollector = new ErrorDataCollector();
			m_pCollector.Load();

			DontDestroyOnLoad(gameObject);
			StartTrackUnityErrors();
			CheckCrashReport();

			m_bInitialized = true;
		}
	}

	void Update()
	{
		if (m_bUpdate)
		{
			// PushLogs runs before SendStored in the same frame, so entries moved into the queue
			// this frame go out on the next Update.
			PushLogs();
		}
		
		SendStored();
	}
	
	void StartTrackUnityErrors()
    {
        Application.logMessageReceived += new Application.LogCallback (Application_logMessageReceived);
    }
	
	/// <summary>
	/// Only Error, Exception and Assert messages are tracked; warnings and plain logs are ignored.
	/// The title records which of the three it was.
	/// </summary>
	void Application_logMessageReceived (string condition, string stackTrace, LogType type) 
        {
			// Log only errors
			if (type == LogType.Error) 
			{
				if (ShouldLog(condition))
				{
					TrackError("Client", "UnityError", condition, stackTrace, type.ToString());
				}
			}
			else if (type == LogType.Exception) 
			{
				if (ShouldLog(condition))
				{
					TrackError("Client", "UnityException", condition, stackTrace, type.ToString());
				}
			}
			else if (type == LogType.Assert) 
			{
				if (ShouldLog(condition))
				{
					TrackError("Client", "UnityAssert", condition, stackTrace, type.ToString());
				}
			}
						
        }
	private bool ShouldLog(string sLog)
	{
		for (int i = 0; i < m_BlackList.Length; ++i)
		{
			if (sLog.Contains(m_BlackList[i]))
			{
				return false;
			}
		}
		
		return true;
	}
	
	public void CheckCrashReport()
        {
			foreach (UnityEngine.CrashReport report in UnityEngine.CrashReport.reports)
			{
				// The report text becomes the error message, and the code and action fields are
				// both set to "Crash".
				TrackError("Client", "Crash", report.text, "Crash", "Crash");
			}
				
            // remove loaded reports
           UnityEngine.CrashReport.RemoveAll();
        }
	
	public void SendStored()
	{
		// Nothing moves while the collector is missing or its send rule refuses; the stored
		// entries stay in the collector until a later frame.
		if (m_pCollector == null || !m_pCollector.SendRule.CanSend) return;
		
			foreach (var pair in m_pCollector.RequestStatList)
			{
				var reqInfo = pair.Value;
				Dictionary<string, string> vEvent = new Dictionary<string, string>();
				vEvent["ErrorType"] = reqInfo.ErrorType;
				vEvent["ErrorTitle"] = reqInfo.ErrorTitle;
				vEvent["ErrorMessage"] = reqInfo.ErrorMessage;
				vEvent["ErrorCode"] = reqInfo.ErrorCode;
				vEvent["ErrorAction"] = reqInfo.ErrorAction;
				m_vQueue.Add(vEvent);
				
				m_bUpdate = true;
			}

			// The collector's save is cleared after every entry has been copied into the queue.
			m_pCollector.ClearSave();
	}
	public void TrackError(string sErrorType, string sErrorTitle, string sErrorMessage, string sErrorCode, string sErrorAction)
	{
		// This is a no-op until Start has created the collector, and it stays one on every
		// instance after the first.
		if (m_pCollector == null ) 
			return;
		
		if (m_pCollector != null )
		{
			m_pCollector.TrackError(sErrorType, sErrorTitle, sErrorMessage, sErrorCode, sErrorAction);
		}
	}
	
	private void PushLogs()
	{
		// If Mixpanel is not ready, the queue and the m_bUpdate flag are both kept, so the send is
		// retried every frame.
		if (!MixpanelManager.Initialized) return;
		for (int i = 0; i < m_vQueue.Count; ++i)
		{
			MixpanelManager.Instance.TrackError(m_vQueue[i]["ErrorType"], m_vQueue[i]["ErrorTitle"], m_vQueue[i]["ErrorMessage"], m_vQueue[i]["ErrorCode"], m_vQueue[i]["ErrorAction"]);
		}
		m_vQueue.Clear();
		m_bUpdate = false;
	}
}
