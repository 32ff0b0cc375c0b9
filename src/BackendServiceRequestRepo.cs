/*
 * Holds backend requests waiting to be sent and the results of those already handled, all keyed by
 * an integer id handed out when a request is queued. A caller queues a request and keeps the id. A
 * consumer takes the oldest pending entry with GetNextPendingBackendServiceRequest, runs it, and
 * reports the outcome through CompleteBackendServiceRequest. The caller then polls by id for
 * completion, success, error code and payload. BackendServiceRequestSettings carries the
 * per-request options that travel with each queued entry.
 */
using System.Collections.Generic;
using System.Linq;
using PRIDEREN.Service;
using UnityEngine;

public class BackendServiceRequestSettings
{
    /// <summary>
    /// Every option is optional. A null error-code list becomes an empty list, so
    /// TreatErrorsAsSuccess is never null after construction and readers can iterate it without a
    /// null check.
    /// </summary>
    public BackendServiceRequestSettings(bool showWaitingPopup = true, bool allowCancelOnError = false,
        int treatErrorAsSuccess = -1,
        List<int> treatErrorsAsSuccess = null,
        bool destroyLoadingOnError = false,
        bool destroyLoadingOnErrorAsSuccess = false)
    {
        ShowWaitingPopup = showWaitingPopup;
        AllowCancelOnError = allowCancelOnError;
        TreatErrorAsSuccess = treatErrorAsSuccess;
        TreatErrorsAsSuccess = treatErrorsAsSuccess != null ? treatErrorsAsSuccess : new List<int>();
        DestroyLoadingOnError = destroyLoadingOnError;
        DestroyLoadingOnErrorAsSuccess = destroyLoadingOnErrorAsSuccess;
    }

    public bool ShowWaitingPopup { get; set; }
    public bool AllowCancelOnError { get; set; }
    /// <summary>
    /// Defaults to -1 when no single error code is given.
    /// </summary>
    public int TreatErrorAsSuccess { get; set; }
    public List<int> TreatErrorsAsSuccess { get; set; }
    public bool DestroyLoadingOnError { get; set; }
    public bool DestroyLoadingOnErrorAsSuccess { get; set; }
}

[System.Serializable]
public class BackendServiceRequestRepo
{
    private class Item
    {
        public readonly string Text;
        public readonly IServiceRequestFactory ServiceRequestFactory;
        public readonly BackendServiceRequestSettings Settings;

        public Item(string text, IServiceRequestFactory serviceRequestFactory, BackendServiceRequestSettings settings)
        {
            Text = text;
            ServiceRequestFactory = serviceRequestFactory;
            Settings = settings;
        }
    }

    /// <summary>
    /// Incremented on every queue call and never reset, so ids start at 0 and are not reused within
    /// one repo instance.
    /// </summary>
    private int _nextId = 0;

    [SerializeField]
    private Dictionary<int, Item> _queue = new Dictionary<int, Item>();

    private Dictionary<int, IServiceRequestStatus> _completed = new Dictionary<int, IServiceRequestStatus>();

    public BackendServiceRequestRepo()
    {
    }

    /// <summary>
    /// When no settings are passed, a default instance is used, which shows the waiting popup and
    /// turns every other option off, so a stored item always has settings.
    /// </summary>
    public int QueueBackendServiceRequest(string text, IServiceRequestFactory serviceRequestFactory,
        BackendServiceRequestSettings settings = null)
    {
        int id = _nextId++;
        Item item = new Item(text, serviceRequestFactory,
            settings != null ? settings : new BackendServiceRequestSettings());
        _queue.Add(id, item);

        return id;
    }

    /// <summary>
    /// Returns false, id -1 and null outputs when nothing is queued. Otherwise the oldest entry is
    /// removed from the queue before it is returned, so each request is handed out once.
    /// </summary>
    public bool GetNextPendingBackendServiceRequest(out int id, out string text, out IServiceRequestFactory serviceRequestFactory, out BackendServiceRequestSettings settings)
    {
        if (_queue.Count == 0)
        {
            id = -1;
            text = null;
            serviceRequestFactory = null;
            settings = null;

            return false;
        }

        // Ids grow with each request, so the smallest key is the oldest entry; Dictionary does not
        // keep insertion order once entries have been removed.
        var item = _queue.OrderBy(entry => entry.Key).First();
        _queue.Remove(item.Key);

        id = item.Key;
        text = item.Value.Text;
        serviceRequestFactory = item.Value.ServiceRequestFactory;
        settings = item.Value.Settings;

        return true;
    }

    public bool HasPendingBackendServiceRequest()
    {
        return _queue.Count > 0;
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException if the same id is completed twice.
    /// </summary>
    public void CompleteBackendServiceRequest(int id, IServiceRequestStatus serviceRequestStatus)
    {
        _completed.Add(id, serviceRequestStatus);
    }

    public bool IsBackendServiceRequestCompleted(int id)
    {
        return _completed.ContainsKey(id);
    }

    /// <summary>
    /// Returns false both for a failed request and for one that has not completed yet; call
    /// IsBackendServiceRequestCompleted first to tell the two apart.
    /// </summary>
    public bool IsBackendServiceRequestSuccessful(int id)
    {
        IServiceRequestStatus status = null;
        if(_completed.TryGetValue(id, out status))
        {
            return status.State == ServiceRequestStatusState.Success;
        }

        return false;
    }

    /// <summary>
    /// Returns -1 when the id is unknown, not yet completed, or completed without an Error object.
    /// </summary>
    public int GetBackendServiceRequestErrorCode(int id)
    {
        IServiceRequestStatus status = null;
        if(_completed.TryGetValue(id, out status) && status.Error != null)
        {
            return status.Error.StatusCode;
        }

        return -1;
    }

    /// <summary>
    /// Returns null when the id has no result, or when the payload is not a T, because the as-cast
    /// yields null on a type mismatch.
    /// </summary>
    public T GetBackendServiceRequestPayload<T>(int id) where T : class
    {
        IServiceRequestStatus status = null;
        if(_completed.TryGetValue(id, out status))
        {
            return ((ServiceRequestStatus)status).Payload as T;
        }

        return null;
    }
}
