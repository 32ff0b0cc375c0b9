/*
 * Downloads Unity asset bundles, loads them through UnityWebRequest and hands assets to callers
 * through GenericPromise objects. Init resolves the remote locations from BuildInfo and fetches
 * the manifest, and it must succeed before any bundle loads. LoadAsset asks LoadBundle for a
 * bundle. Concurrent requests for one name share a single LoadJob, whose coroutine writes the
 * bytes under persistentDataPath, loads that file and deletes it. Finished bundles live in
 * _loadedBundles and pending ones in _bundleLoadJobs; aborted requests stay in _abortingRequests
 * so that a later load of the same file waits for their teardown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using BestHTTP;
using Lorrorio.Core;
using Lorrorio.Unity.AssetBundleManager.Promises;
using Lorrorio.Unity.BuildTools;
using PRIDEREN.Service;
using PRIDEREN.Service.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Lorrorio.Unity.AssetBundleManager
{
    public class AssetBundleManager : CoreMonoBehaviour
    {
        public const string DIRECTORY_ROOT = "file://";

        private bool _initialized;
        private string _manifestUrl;
        private string _url;
        private string _path;
        private string _manifestName;

        private AssetBundleManifest _manifest;

        /// <summary>
        /// Finished bundles keyed by the name passed to LoadBundle; UnloadBundle removes an entry
        /// once its count falls to zero, and Reset clears them all.
        /// </summary>
        private readonly Dictionary<string, LoadedAssetBundle> _loadedBundles =
            new Dictionary<string, LoadedAssetBundle>();
        /// <summary>
        /// One pending job per bundle name; handlers attached to the job remove the entry when it
        /// is fulfilled, fails or is cancelled.
        /// </summary>
        private readonly Dictionary<string, LoadJob> _bundleLoadJobs = new Dictionary<string, LoadJob>();
        private readonly Dictionary<string, UnityWebRequest> _abortingRequests =
            new Dictionary<string, UnityWebRequest>();

        public bool IsInitialized
        {
            get { return _initialized; }
        }

        public override String ToString()
        {
            return
                "\n" +
                "_initialized: " + _initialized + "\n" +
                "_manifestUrl: " + _manifestUrl + "\n" +
                "_url: " + _url + "\n" +
                "_path: " + _path + "\n" +
                "_manifestName: " + _manifestName;
        }

        /// <summary>
        /// Raised with each finished bundle request before the last cancellation check and before
        /// the request is disposed.
        /// </summary>
        public static event Action<UnityWebRequest> OnDownloadAssetBundle;

        /// <summary>
        /// Resolves the URLs, signing path and manifest name for the connect id "default", where
        /// First throws if no id matches. It then runs LoadMainManifest, yielding Active until that
        /// is done. On failure it yields a localized error and stays uninitialized.
        /// </summary>
        public IEnumerator<ServiceRequestStatus> Init()
        {
            _initialized = false;
            ServiceId serviceId = ServiceId.AmazonS3Pull;
            ConfiguredItem configuredItem = ConfiguredItem.bundle;
            var connectIdList = BuildInfo.ServiceConnectIdList(serviceId, configuredItem);
            const string regionId = "default";
            var connectId = connectIdList.Where(c => c.Equals(regionId)).First();

            _manifestUrl = BuildInfo.ServiceFileBasedConnectRootManifestUrl(serviceId, configuredItem, connectId);
            _url = BuildInfo.ServiceFileBasedConnectRootUrl(serviceId, configuredItem, connectId);
            _path = BuildInfo.ServiceFileBasedConnectRootPath(serviceId, configuredItem, connectId);
            _manifestName = BuildInfo.ConfiguredItemManifestFileName(configuredItem);

            // The manifest loader runs as a coroutine only when Prime returns true; the outcome is
            // then read from the task's Current.
            var task = CoreTask.Wrap(LoadMainManifest());
            if (task.Prime())
            {
                StartCoroutine(task);
                while (!task.Done)
                {
                    yield return ServiceRequestStatus.Active;
                }
            }

            var status = task.Current as ServiceRequestStatus<AssetBundleManifest>;
            if (status.State != ServiceRequestStatusState.Success)
            {
                yield return ServiceRequestStatus.CreateError(Localization.Localization.GetString("Service_AssetBundle_Error"));
                yield break;
            }

            // A successful status with a null payload keeps the earlier manifest but still marks
            // the manager initialized.
            if (status.Payload != null)
            {
                _manifest = status.Payload;
            }

            _initialized = true;

            yield return ServiceRequestStatus.Success;
        }

        /// <summary>
        /// Fetches the manifest bundle with BestHTTP, signing the request when UseS3SecurityKey is
        /// set. It yields the same status each frame until the response callback replaces it, then
        /// yields the final Success or Error once more.
        /// </summary>
        public IEnumerator<ServiceRequestStatus<AssetBundleManifest>> LoadMainManifest()
        {
            Debug.Log(_manifestUrl);
            ServiceRequestStatus<AssetBundleManifest> result = ServiceRequestStatus<AssetBundleManifest>.Active;
            var httpRequest = new HTTPRequest(new Uri(_manifestUrl), HTTPMethods.Get,
                (request, response) =>
                {
                    if (response != null && response.IsSuccess)
                    {
                        var bundle = AssetBundle.LoadFromMemory(response.Data);
                        if (bundle != null)
                        {
                            var payload = bundle.LoadAsset("AssetBundleManifest") as AssetBundleManifest;
                            // Unloading with false frees the bundle but keeps the manifest object
                            // already read from it usable.
                            bundle.Unload(false);

                            result =
                                ServiceRequestStatus<AssetBundleManifest>.CreateSuccess(payload);
                        }
                        else
                        {
                            Debug.LogError("AssetBundle was null");
                            result =
                                ServiceRequestStatus<AssetBundleManifest>.CreateError(
                                    new ServiceRequestError("assetbundle_remote_loadmainmainfest_error"));
                        }
                    }
                    else
                    {
                        if (response != null) Debug.LogError(response.Message + " : " + response.DataAsText);
                        result =
                            ServiceRequestStatus<AssetBundleManifest>.CreateError(
                                new ServiceRequestError("assetbundle_remote_loadmainmainfest_error"));
                    }
                });
            if (BuildInfo.UseS3SecurityKey)
            {
                AddS3AuthorizationHeaders(httpRequest, _manifestName);
            }
            httpRequest.Send();

            while (result.IsActive)
            {
                yield return result;
            }

            yield return result;
        }

        /// <summary>
        /// Builds an AWS-style Authorization header by signing "GET", empty content-MD5 and
        /// content-type lines, the RFC1123 date and the resource path with HMAC-SHA1 over the
        /// secret key, then Base64-encoding the result. The same date string goes into the Date
        /// header so that both agree.
        /// </summary>
        private void AddS3AuthorizationHeaders(HTTPRequest httpRequest, string resourceRelativePath)
        {
            var accessKey = BuildInfo.ApiAccessKey;
            var encodingUtf8 = new UTF8Encoding();
            var signature = new HMACSHA1(encodingUtf8.GetBytes(BuildInfo.ApiSecretKey));
            string dateNow = DateTime.UtcNow.ToString("R");
            // For example, _path "bucket/root" and "ui" give "bucket/root/ui".
            string resourcePath = string.Join("/", new[] { _path, resourceRelativePath });
            string toSign = "GET\n\n\n" + dateNow + "\n" + resourcePath;
            var signBytes = encodingUtf8.GetBytes(toSign);
            var signBytesHash = signature.ComputeHash(signBytes);
            var signature64 = Convert.ToBase64String(signBytesHash);
            var authorization = string.Format("AWS {0}:{1}", accessKey, signature64);
            httpRequest.AddHeader("Authorization", authorization);
            httpRequest.AddHeader("Date", dateNow);
        }

        /// <summary>
        /// Names are lowercased so that each bundle has one key. A failed bundle load fails the
        /// returned promise, and cancelling that promise cancels the bundle promise, which detaches
        /// this caller from the shared job.
        /// </summary>
        public GenericPromise<T> LoadAsset<T>(string bundleName, string assetName) where T : UnityEngine.Object
        {
            bundleName = bundleName.ToLower();
            var newPromise = new GenericPromise<T>();

            var promise = LoadBundle(bundleName)
                .AddFulfilled(payload =>
                {
                    OnBundleLoadFulfilled(payload, newPromise, assetName);
                })
                .AddFailed(newPromise.FailPromise);
            newPromise
                .AddCancel(promise.Cancel);

            return newPromise;
        }

        private void OnBundleLoadFulfilled<T>(AssetBundle bundle, GenericPromise<T> promise, string assetName)
            where T : UnityEngine.Object
        {
            StartCoroutine(
                AsyncLoadAsset(bundle, promise, assetName));
        }

        /// <summary>
        /// Loads the asset over several frames, then releases the bundle through UnloadBundle
        /// before the cancellation check, so a cancelled caller still releases it. The "as T" cast
        /// means a missing asset or a wrong type is delivered as null.
        /// </summary>
        private IEnumerator AsyncLoadAsset<T>(AssetBundle bundle, GenericPromise<T> promise, string assetName)
            where T : UnityEngine.Object
        {
            var loadAsset = bundle.LoadAssetAsync<T>(assetName);
            var bundleName = bundle.name.ToLower();

            while (!loadAsset.isDone)
            {
                yield return null;
            }
            UnloadBundle(bundleName);

            if (promise.Cancelled)
            {
                yield break;
            }

            promise.FulfilPromise(loadAsset.asset as T);
        }

        /// <summary>
        /// Drops one reference to a tracked bundle. Decrement unloads it at zero or below, and the
        /// entry is then removed; unknown names are ignored.
        /// </summary>
        private void UnloadBundle(string bundleName)
        {
            LoadedAssetBundle value = null;
            if (_loadedBundles.TryGetValue(bundleName, out value))
            {
                value.Decrement();
                if (!value.Loaded())
                {
                    _loadedBundles.Remove(bundleName);
                }
            }
        }

        /// <summary>
        /// Returns a promise for one caller. A loaded bundle with no pending job is handed back at
        /// once; otherwise the caller attaches to the existing job or to a new one. Each cancel
        /// removes only that caller's handlers.
        /// </summary>
        private GenericPromise<AssetBundle> LoadBundle(string bundleName)
        {
            var newPromise = new GenericPromise<AssetBundle>();
            LoadJob job;
            if (!_bundleLoadJobs.TryGetValue(bundleName, out job))
            {
                LoadedAssetBundle bundle;
                if (_loadedBundles.TryGetValue(bundleName, out bundle))
                {
                    newPromise.FulfilPromise(bundle.AssetBundle);
                    return newPromise;
                }

                job = CreateNewLoadJob(bundleName);
            }

            if (job != null)
            {
                Action<LoadedAssetBundle> promiseFulfilled = payload => OnLoadBundleFulfilled(payload, newPromise);
                Action<string> promiseFailed = reason => OnLoadBundleFailed(newPromise);

                // If the job already failed synchronously while its coroutine started, AddFailed
                // runs the handler at once, so this caller still fails.
                ++job.LoadCount;
                job.Job.AddFulfilled(promiseFulfilled);
                job.Job.AddFailed(promiseFailed);
                newPromise.AddCancel(() => OnLoadBundleCancelled(job, promiseFulfilled, promiseFailed));
            }
            return newPromise;
        }

        /// <summary>
        /// The job is registered and its bookkeeping handlers are attached before any caller's
        /// handlers. On fulfilment, the name therefore moves from _bundleLoadJobs to _loadedBundles
        /// before callers run. StartCoroutine runs the loader up to its first yield immediately.
        /// </summary>
        private LoadJob CreateNewLoadJob(string bundleName)
        {
            var newJob = new LoadJob
            {
                Job = new GenericPromise<LoadedAssetBundle>()
            };

            _bundleLoadJobs.Add(bundleName, newJob);
            newJob.Job.AddCancel(() =>
            {
                _bundleLoadJobs.Remove(bundleName);
            });
            newJob.Job.AddFailed(reason =>
            {
                _bundleLoadJobs.Remove(bundleName);
            });
            newJob.Job.AddFulfilled(payload =>
            {
                _bundleLoadJobs.Remove(bundleName);
                _loadedBundles.Add(bundleName, payload);
            });

            StartCoroutine(LoadBundleEnumerator(newJob.Job, bundleName));
            return newJob;
        }

        private static void OnLoadBundleFailed(GenericPromise<AssetBundle> promise)
        {
            promise.FailPromise("Failed to load bundle");
        }

        private static void OnLoadBundleFulfilled(LoadedAssetBundle bundle, GenericPromise<AssetBundle> promise)
        {
            promise.FulfilPromise(bundle.AssetBundle);
        }

        /// <summary>
        /// With LoadCount 2, one cancel leaves 1 and the load continues for the other caller; the
        /// second cancel reaches 0 and cancels the job.
        /// </summary>
        private static void OnLoadBundleCancelled(LoadJob job, Action<LoadedAssetBundle> promiseFulfilled,
            Action<string> promiseFailed)
        {
            --job.LoadCount;
            job.Job.RemoveFulfilled(promiseFulfilled);
            job.Job.RemoveFailed(promiseFailed);
            if (job.LoadCount <= 0)
            {
                job.Job.Cancel();
            }
        }

        /// <summary>
        /// Needs a successful Init and a valid manifest hash for the bundle. It downloads the bytes
        /// unless they are cached, waits out any aborted request on the same file, then loads the
        /// file. From the download step on, every exit deletes the local file; on success the job
        /// gets a LoadedAssetBundle with the hash and _url.
        /// </summary>
        private IEnumerator LoadBundleEnumerator(GenericPromise<LoadedAssetBundle> promise, string bundleName)
        {
            if(bundleName == null || !IsInitialized)
            {
                promise.FailPromise("Bundle name is null or the bundle manager is not initialized");
                yield break;
            }

            var version = _manifest.GetAssetBundleHash(bundleName);
            if (!version.isValid)
            {
                promise.FailPromise("Bundle version is invalid");
                yield break;
            }

            var url = string.Format("{0}/{1}", _url, bundleName);
            var localPath = string.Join("/", new[] { Application.persistentDataPath, bundleName });
            // The download is skipped only when disk caching is on and Unity's cache already holds
            // this hash for the path.
            if (!BuildInfo.CacheBundleOnDisk || !Caching.IsVersionCached(localPath, version))
            {
                // Null while the download is pending, true once it has succeeded, false on failure
                // or cancellation.
                bool? canContinue = null;
                if(ApplicationContextProxy.UserProfile.LogDebug)
                    Debug.Log("url: " + url);

                var bytePromise = HttpDownload(url, bundleName);
                bytePromise
                    .AddFailed(promise.FailPromise)
                    .AddFailed(reason => canContinue = false);
                bytePromise.AddFulfilled(payload =>
                {
                    // An empty or null payload writes nothing, but the load still continues.
                    if (payload != null && payload.Length > 0)
                    {
                        var dirPath = Path.GetDirectoryName(localPath);
                        if (!Directory.Exists(dirPath))
                        {
                            Directory.CreateDirectory(dirPath);
                        }
                        File.WriteAllBytes(localPath, payload);
                    }
                    canContinue = true;
                });

                promise
                    .AddCancel(bytePromise.Cancel)
                    .AddCancel(() => canContinue = false);

                while (!canContinue.HasValue)
                {
                    yield return null;
                }

                if (!canContinue.Value || promise.Cancelled)
                {
                    if (File.Exists(localPath))
                    {
                        File.Delete(localPath);
                    }
                    yield break;
                }
            }

            // Waits while WaitForAbort still holds an earlier request for this path, so that the
            // aborted request cannot still be producing its bundle when a new one starts.
            while (_abortingRequests.ContainsKey(localPath))
            {
                if (promise.Cancelled)
                {
                    if (File.Exists(localPath))
                    {
                        File.Delete(localPath);
                    }
                    yield break;
                }
                yield return null;
            }

            if (promise.Cancelled)
            {
                if (File.Exists(localPath))
                {
                    File.Delete(localPath);
                }
                yield break;
            }

            UnityWebRequest bundleRequest;
            // With caching on, the hash lets Unity store the bundle in its cache and check it
            // there; otherwise the CRC 0 argument skips the CRC check.
            if (BuildInfo.CacheBundleOnDisk)
            {
                bundleRequest = UnityWebRequest.GetAssetBundle(DIRECTORY_ROOT + localPath, version, 0);
            }
            else
            {
                bundleRequest = UnityWebRequest.GetAssetBundle(DIRECTORY_ROOT + localPath, 0);
            }
            // Disposing the request also disposes its handler, so the bundle is read from the
            // handler before Dispose.
            bundleRequest.disposeDownloadHandlerOnDispose = true;

            bundleRequest.Send();
            var bundleRequestDownloader = bundleRequest.downloadHandler as DownloadHandlerAssetBundle;

            // A cancel aborts the request. WaitForAbort's first step runs here so the path is
            // registered at once, and a coroutine continues it only if it has not finished.
            do
            {
                if (promise.Cancelled)
                {
                    bundleRequest.Abort();
                    var waitForAbortCoroutine = WaitForAbort(localPath, bundleRequest);
                    if (waitForAbortCoroutine.MoveNext())
                        StartCoroutine(waitForAbortCoroutine);
                    if (File.Exists(localPath))
                    {
                        File.Delete(localPath);
                    }
                    yield break;
                }
                yield return null;
            } while (!bundleRequestDownloader.isDone);

            if (OnDownloadAssetBundle != null)
            {
                OnDownloadAssetBundle(bundleRequest);
            }

            // A cancel during the final frame is handled here: the bundle is unloaded and the
            // request disposed.
            if (promise.Cancelled)
            {
                var cancelledBundle = bundleRequestDownloader.assetBundle;
                if (cancelledBundle != null)
                {
                    cancelledBundle.Unload(false);
                }
                bundleRequest.Dispose();
                if (File.Exists(localPath))
                {
                    File.Delete(localPath);
                }
                yield break;
            }

            // The file only feeds the request, so it is deleted whether or not a bundle was
            // produced.
            var assetBundle = bundleRequestDownloader.assetBundle;
            if (File.Exists(localPath))
            {
                File.Delete(localPath);
            }

            bundleRequest.Dispose();
            if (assetBundle != null)
            {
                promise.FulfilPromise(new LoadedAssetBundle(version, assetBundle, bundleName, _url));
            }
            else
            {
                promise.FailPromise("The asset bundle was null");
            }
        }

        /// <summary>
        /// Keeps the path registered until the aborted request and its handler finish, unloads any
        /// bundle it still produced and disposes it, so waiting loads resume only after teardown.
        /// </summary>
        private IEnumerator WaitForAbort(string url, UnityWebRequest request)
        {
            _abortingRequests.Add(url, request);
            while (!request.isDone && !request.isError)
            {
                yield return null;
            }

            var requestDownloader = request.downloadHandler as DownloadHandlerAssetBundle;
            if (requestDownloader != null)
            {
                while (!requestDownloader.isDone)
                {
                    yield return null;
                }
                var bundle = requestDownloader.assetBundle;
                if (bundle != null)
                {
                    bundle.Unload(false);
                    yield return null;
                }
                yield return null;
            }

            if (request != null)
            {
                request.Dispose();
                yield return null;
            }

            _abortingRequests.Remove(url);
        }

        /// <summary>
        /// Returns a promise that is fulfilled with the response bytes or failed with a message;
        /// cancelling the promise aborts the HTTP request.
        /// </summary>
        private GenericPromise<byte[]> HttpDownload(string url, string bundleName)
        {
            var promise = new GenericPromise<byte[]>();

            if (ApplicationContextProxy.UserProfile.LogDebug) Debug.Log("HttpDownload url: " + url);
            var httpRequest = new HTTPRequest(new Uri(url), HTTPMethods.Get, (request, response) =>
            {
                if (response != null && response.IsSuccess)
                {
                    promise.FulfilPromise(response.Data);
                }
                else
                {
                    if (response != null)
                        Debug.LogErrorFormat("Url: {0}\n{1} : {2}", url, response.Message, response.DataAsText);
                    promise.FailPromise(string.Format("Request to '{0} failed", url));
                }
            });

            if (BuildInfo.UseS3SecurityKey)
            {
                AddS3AuthorizationHeaders(httpRequest, bundleName);
            }

            httpRequest.Send();
            promise.AddCancel(httpRequest.Abort);

            return promise;
        }

        public IEnumerable<LoadedAssetBundle> GetLoadedAssetBundles()
        {
            return _loadedBundles.Values;
        }

        /// <summary>
        /// The values are copied first because UnloadBundle removes entries, which would break
        /// enumeration of the live view. Entries still referenced after one release are dropped by
        /// Clear without being unloaded.
        /// </summary>
        public void Reset()
        {
            _initialized = false;
            var loadedBundles = new List<LoadedAssetBundle>(GetLoadedAssetBundles());
            for (var i = 0; i < loadedBundles.Count; ++i)
            {
                UnloadBundle(loadedBundles[i].BundleName);
            }

            _loadedBundles.Clear();
        }

        /// <summary>
        /// The shared promise for one bundle name, and how many caller promises are attached to it.
        /// </summary>
        private class LoadJob
        {
            public GenericPromise<LoadedAssetBundle> Job { get; set; }
            public int LoadCount { get; set; }
        }
    }
}
