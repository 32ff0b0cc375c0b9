/*
 * Holds the server version response once Initialize stores and logs it, and exposes its
 * forced-update flag and version strings. The response getters read _versionResponse directly, so
 * they depend on Initialize or on serialized data being set first. The overridden data version is
 * a separate value that starts at 0.
 */
using System;
using UnityEngine;

[Serializable]
public class VersionModel
{
	[SerializeField]
	private PRIDEREN.Service.VersionResponse _versionResponse;

	private bool _initialized;

	private int m_iOverridedDataVersion;

	public PRIDEREN.Service.VersionResponse VersionResponse => _versionResponse;

	public void Initialize(PRIDEREN.Service.VersionResponse versionResponse)
	{
		_versionResponse = versionResponse;
		_initialized = true;
		UnityEngine.Debug.Log("Version Info: " + _versionResponse);
	}

	public bool IsInitialized => _initialized;

	public bool NeedForceUpdate => _versionResponse.Mandatory_update;

	public string LatestDataVersion => _versionResponse.Latest_data_version;

	public string LatestClientVersion => _versionResponse.Latest_client_version;

	public string LatestServerVersion => _versionResponse.Current_server_version;
	
	public int OverridedDataVersion 
	{
		get
		{
			return m_iOverridedDataVersion;
		}

		set
		{
			m_iOverridedDataVersion = value;
		}
	}
}
