/*
 * Base for singleton backend components that keep serialized server, platform, version and salt
 * settings, plus two timestamps that start at the Unix epoch in UTC.
 */
using Lorrorio.Core;
using System;
using UnityEngine;

public abstract class EllarioBackendBase<Ty> : IndestructibleSingletonBehaviour<Ty> where Ty : EllarioBackendBase<Ty>
{
	[SerializeField]
	protected string BackendURI;
	[SerializeField]
	protected string Platform;
	[SerializeField]
	protected string Version;
	
	[SerializeField]
	protected string Salt1;
	[SerializeField]
	protected string Salt2;
	[SerializeField]
	protected string Salt3;

	protected DateTime _startTime = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	protected DateTime _lastSuccessfulRequest = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// An absolute URI is returned unchanged; otherwise BackendURI "B", Platform "P" and Version
	/// "V" turn "x/y.json" into "B/P/V/x/y.json".
	/// </summary>
	private string PrepareStaticFileRequestURL(string filePath)
	{
	    if (Uri.IsWellFormedUriString(filePath, UriKind.Absolute))
	    {
	        return filePath;
	    }

		return BackendURI + '/' + Platform + '/' + Version + '/' + filePath;
	}

}
