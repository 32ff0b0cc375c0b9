/*
 * Logs backend HTTP requests and responses to the Unity console when the user profile's debug flag
 * is set, and appends them to a log file when a path was given. Each request gets a sequential id
 * from a shared counter, and that id is returned so the caller can log the matching response under
 * it. Request data and response payloads are serialized to JSON before formatting. Console lines
 * are cut to a length limit, but file lines are written in full.
 */
using System;
using System.IO;
using BestHTTP;
using PRIDEREN;
using Newtonsoft.Json;
using UnityEngine;

public class BackendLogger
{
    /// <summary>
    /// Placeholder {4} is the data and {5} is its type name, so the type appears in parentheses
    /// before the data.
    /// </summary>
    private const string BaseLog = "<color=green>[BACKEND]</color> [{0}] {1} >> Method: {2} | Uri: {3}\nData: ({5}) {4}";
    /// <summary>
    /// Adds a timespan at {3}, which shifts the data to {5} and the type name to {6}.
    /// </summary>
    private const string FileLog = "[BACKEND] [{0}] {1} >> Method: {2} | timespan {3}| Uri: {4}\nData: ({6}) {5}";

    private readonly StreamWriter _writer;
    /// <summary>
    /// Starts at zero and is advanced only by the request overloads.
    /// </summary>
    private int _requestCount;

    public BackendLogger(string logFile = null)
    {
        if (!string.IsNullOrEmpty(logFile))
        {
            var dirName = Path.GetDirectoryName(logFile);
            // GetDirectoryName gives an empty string for a bare file name, so no directory is
            // created in that case.
            if (!string.IsNullOrEmpty(dirName))
            {
                Directory.CreateDirectory(dirName);
            }
            // Append mode keeps the lines from earlier sessions.
            _writer = new StreamWriter(logFile, true);
            Debug.LogFormat("Created backend log file at <{0}>", logFile);
            _writer.WriteLine("\n================================ NEW SESSION ================================\n");
        }
    }

    public int LogRequest(HTTPMethods method, string uri)
    {
        if (ApplicationContextProxy.UserProfile.LogDebug)
        {
            var log = string.Format(BaseLog, _requestCount, "<color=lime>Request</color>", method, uri,
            "\t<No Data>", GetObjectTypeName(null));
            // A line at or over the limit keeps limit minus one characters; with a limit of 100, a
            // 150-character line keeps 99.
            Debug.Log(log.Length < Constants.kDebugStringLength ?
                log : log.Substring(0, Constants.kDebugStringLength - 1));
        }
        // Requests have no duration yet, so the timespan slot is filled with 0.
        WriteToFile(string.Format(FileLog, _requestCount, "Request", method, 0, uri, "<No Data>", GetObjectTypeName(null)));
        // Post-increment returns the current id: the first call returns 0 and the next returns 1.
        return _requestCount++;
    }

    public int LogRequest<TRequest>(HTTPMethods method, string uri, TRequest data)
    {   
        // Serialized before the debug check because the file line needs the data either way.
        var dataString = JsonConvert.SerializeObject(data);
        if (ApplicationContextProxy.UserProfile.LogDebug)
        {
            var log = string.Format(BaseLog, _requestCount, "<color=lime>Request</color>", method, uri,
            dataString, GetObjectTypeName(data));
            Debug.Log(log.Length < Constants.kDebugStringLength ?
                log : log.Substring(0, Constants.kDebugStringLength - 1));
        }
        WriteToFile(string.Format(FileLog, _requestCount, "Request", method, 0, uri, dataString, GetObjectTypeName(data)));
        return _requestCount++;
    }

    public void LogResponse(int responseId, HTTPMethods method, string uri, TimeSpan timeSpan)
    {
        if (ApplicationContextProxy.UserProfile.LogDebug)
        {
            var log = string.Format(BaseLog, responseId, "<color=yellow>Response</color>", method, uri,
            "\t<No Payload>", GetObjectTypeName(null));
            Debug.Log(log.Length < Constants.kDebugStringLength ?
                log : log.Substring(0, Constants.kDebugStringLength - 1));
        }
        WriteToFile(string.Format(FileLog, responseId, "Response", method, timeSpan.ToString(), uri, "<No Payload>", GetObjectTypeName(null)));
    }

    public void LogResponse<TResponse>(int responseId, HTTPMethods method, string uri, TResponse payload, TimeSpan timeSpan)
    {
        var payloadString = JsonConvert.SerializeObject(payload);
        if (ApplicationContextProxy.UserProfile.LogDebug)
        {
            var log = string.Format(BaseLog, responseId, "<color=yellow>Response</color>", method, uri,
                payloadString, GetObjectTypeName(payload));
            Debug.Log(log.Length < Constants.kDebugStringLength ?
                log : log.Substring(0, Constants.kDebugStringLength - 1));
        }
        WriteToFile(string.Format(FileLog, responseId, "Response", method, timeSpan.ToString(),uri, payloadString, GetObjectTypeName(payload)));
    }

    private string GetObjectTypeName(object pObject)
    {
        string typeName;
        if (pObject == null)
        {
            typeName = "Empty";
        }
        else
        {
            typeName = pObject.GetType().Name;
            var lastIndex = typeName.LastIndexOf('.');
            // Requiring an index above zero leaves a name that starts with a dot unchanged.
            if (lastIndex > 0)
            {
                typeName = typeName.Substring(lastIndex + 1);
            }
        }
        return typeName;
    }

    private void WriteToFile(string content)
    {
        // Without a log path no writer exists, and file output is skipped.
        if (_writer != null)
        {
            _writer.WriteLine(content);
            // Flushing after each line puts entries on disk at once instead of holding them in the
            // buffer.
            _writer.Flush();
        }
    }
}
