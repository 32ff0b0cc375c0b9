/*
 * Loads textures by asset id and bundle name into RawImages and materials through one static cache
 * and one request manager. Each Texture2DRequest is an enumerator stepped by hand. The first live
 * request for a key becomes the root that loads the asset, trying an asset bundle, then Resources,
 * then the missing texture. Later requests for the same key become secondaries that wait and copy
 * the root's Asset. Initialize must run first so the missing texture is cached. Update must be
 * called repeatedly, because requests advance only inside UpdateRequests.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using PRIDEREN.Data;
namespace PRIDEREN
{
    public class ArtManager
    {
        private const string PlaneswalkerArtPath = "CardArt/{0}/{1}";
        private const string CardArtPath = "CardArt/{0}/{1}";
        /// <summary>
        /// Resources path of the fallback texture; it is cached by Initialize and again after each
        /// full clear triggered by the size cap.
        /// </summary>
        private const string MissingTexture = "tex_MissingTexture";
        public static readonly Color LoadingColor = new Color(0f, 0f, 0f, 1f);

        /// <summary>
        /// Keyed by asset id alone, while requests are keyed by asset id plus bundle name, so the
        /// same id from two bundles shares one cache entry.
        /// </summary>
        private static readonly ResourceCache<Texture2D> TextureCache = new ResourceCache<Texture2D>();
        private static readonly RequestManager requestManager = new RequestManager();

        private class RequestManager
        {
            /// <summary>
            /// Only this many keys from the front of the root queue are stepped per UpdateRequests
            /// call; later roots wait until earlier ones are removed.
            /// </summary>
            private const int ConcurrentRequests = 10;
            private readonly Dictionary<string, Texture2DRequest> _rootTexture2DRequests = new Dictionary<string, Texture2DRequest>();
            /// <summary>
            /// Requests waiting on the root of the same key; they are stepped only while that key
            /// is among the stepped queue entries.
            /// </summary>
            private readonly Dictionary<string, List<Texture2DRequest>> _secondaryTexture2DRequests = new Dictionary<string, List<Texture2DRequest>>();

            private readonly List<string> _rootRequestQueue = new List<string>();

            public bool HasSecondaryRequest(string key)
            {
                List<Texture2DRequest> secondaryList;
                return _secondaryTexture2DRequests.TryGetValue(key, out secondaryList) && secondaryList.Count > 0;
            }

            /// <summary>
            /// Returns true only for a root that is still running. A finished or cancelled root is
            /// purged together with its queue entry and its secondary list, and the false result
            /// tells the caller to become the new root for that key.
            /// </summary>
            public bool TryGetRootRequest(string key, out Texture2DRequest request)
            {
                if (!_rootTexture2DRequests.TryGetValue(key, out request))
                    return false;

                if (!request.DoneOrCancelled)
                    return true;

                _rootTexture2DRequests.Remove(key);
                _rootRequestQueue.Remove(key);
                _secondaryTexture2DRequests.Remove(key);
                return false;
            }

            public bool HasRootRequest(string key)
            {
                return _rootTexture2DRequests.ContainsKey(key);
            }

            /// <summary>
            /// A root registers in both the dictionary and the queue, and a second root for the
            /// same key throws. A secondary is appended to its key's list, which is created on
            /// first use.
            /// </summary>
            public void AddRequestToQueue(Texture2DRequest request)
            {
                if (_rootTexture2DRequests.ContainsKey(request.RequestKey) && request.IsRootRequest)
                    throw new Exception("Trying to add a root request when one is already present");

                if (request.IsRootRequest)
                {
                    _rootTexture2DRequests.Add(request.RequestKey, request);
                    _rootRequestQueue.Add(request.RequestKey);
                }
                else
                {

                    List<Texture2DRequest> secondaryList;
                    if (_secondaryTexture2DRequests.TryGetValue(request.RequestKey, out secondaryList))
                        secondaryList.Add(request);
                    else
                    {
                        secondaryList = new List<Texture2DRequest> { request };
                        _secondaryTexture2DRequests.Add(request.RequestKey, secondaryList);
                    }
                }
            }

            public void UpdateRequests()
            {
                // GetRange copies the keys, so removing entries from the queue inside the loop
                // does not shift the iteration.
                var currentRequestKeys = _rootRequestQueue.GetRange(0, Mathf.Min(ConcurrentRequests, _rootRequestQueue.Count));
                for (int i = 0; i < currentRequestKeys.Count; i++)
                {
                    var requestKey = currentRequestKeys[i];
                    Texture2DRequest currentMainRequest = null;
                    _rootTexture2DRequests.TryGetValue(requestKey, out currentMainRequest);
                    // The root is stepped even when cancelled, so a root kept alive for its
                    // secondaries keeps loading.
                    if (currentMainRequest != null)
                        currentMainRequest.MoveNext();

                    List<Texture2DRequest> secondaryList;
                    _secondaryTexture2DRequests.TryGetValue(requestKey, out secondaryList);

                    if (secondaryList != null && secondaryList.Count <= 0)
                    {
                        _secondaryTexture2DRequests.Remove(requestKey);
                        secondaryList = null;
                    }

                    if (secondaryList != null)
                    {
                        for (int j = 0; j < secondaryList.Count; j++)
                        {
                            if (secondaryList[j].DoneOrCancelled)
                            {
                                // j-- keeps the index on the element that shifted into the removed
                                // slot.
                                secondaryList.RemoveAt(j--);

                                if (secondaryList.Count <= 0)
                                {
                                    _secondaryTexture2DRequests.Remove(requestKey);
                                    break;
                                }
                                continue;
                            }

                            secondaryList[j].MoveNext();
                        }
                    }
                    else if (currentMainRequest != null && currentMainRequest.DoneOrCancelled)
                    {
                        //We have to remove this root request
                        currentMainRequest.CancelRoot();
                        // A root is released only when its key had no secondary list at the start
                        // of this step. Trace: the root finishes in one call and its secondaries
                        // copy the Asset in that same call; the next call removes the secondaries,
                        // and only the call after that removes the root. CancelRoot on a finished
                        // root only sets Cancelled, because DoCancel returns at once when IsDone.
                        _rootTexture2DRequests.Remove(requestKey);
                        _rootRequestQueue.Remove(requestKey);
                    }
                }
            }

            /// <summary>
            /// The combined list is walked from its end, so roots are cancelled before secondaries.
            /// A root whose key still has secondaries therefore keeps running. Nothing is removed
            /// from the collections here.
            /// </summary>
            public void CancelAllRequests()
            {
                var allRequests = new List<Texture2DRequest>();
                foreach (var keyRequests in _secondaryTexture2DRequests)
                {
                    allRequests.AddRange(keyRequests.Value);
                }
                allRequests.AddRange(_rootTexture2DRequests.Values);

                for (var i = allRequests.Count - 1; i >= 0; i--)
                {
                    allRequests[i].Cancel();
                }
            }
        }

        [Serializable]
        public class Texture2DRequest
        {
            /// <summary>
            /// Holds the ProcessRequest enumerator; null means finished, and a cancel that stops
            /// the request also sets it to null.
            /// </summary>
            private IEnumerator _routine;
            private Lorrorio.Unity.AssetBundleManager.Promises.GenericPromise<Texture2D> _assetPromise;
            /// <summary>
            /// Captured only in debug builds or the editor, and printed with load warnings to show
            /// where the request was made.
            /// </summary>
            private readonly string _stacktrace;

            /// <summary>
            /// Runs ProcessRequest up to its first yield. An empty id or a cached asset therefore
            /// completes here and fires onDone before the constructor returns. Any other request
            /// registers with the request manager and waits for UpdateRequests. bundleName must not
            /// be null. RequestKey is the asset id followed by the lowered bundle name.
            /// </summary>
            public Texture2DRequest(String assetId, String bundleName, bool loadMissing = true, Action<Texture2D> onDone = null)
            {
                bundleName = bundleName.ToLower();

                if (Debug.isDebugBuild || Application.isEditor)
                    _stacktrace = new System.Diagnostics.StackTrace().ToString();

                RequestKey = assetId + bundleName;
                OnRequestDone = onDone;
                _routine = ProcessRequest(assetId, bundleName, TextureCache, ArtManager.MissingTexture, loadMissing);
                _routine.MoveNext();
            }

            private event Action<Texture2D> OnRequestDone;

            public bool DoneOrCancelled { get { return Cancelled || IsDone; } }
            public string RequestKey { get; private set; }
            public bool IsRootRequest { get; set; }
            public bool IsDone { get { return _routine == null; } }
            public bool Cancelled { get; protected set; }
            public bool Persist { get; private set; }
            public Texture2D Asset { get; private set; }

            /// <summary>
            /// Has effect only before completion. A persisting request is never stopped by Cancel,
            /// though its callbacks are still suppressed.
            /// </summary>
            public void MakePersist()
            {
                if (DoneOrCancelled) return;

                Persist = true;
            }

            /// <summary>
            /// A finished request calls newCall at once unless it was cancelled; otherwise newCall
            /// is queued for the end of ProcessRequest. Returns this for chaining.
            /// </summary>
            public Texture2DRequest AddOnDone(Action<Texture2D> newCall)
            {
                if (IsDone)
                {
                    if (!Cancelled)
                        newCall(Asset);
                }
                else
                    OnRequestDone += newCall;
                return this;
            }

            private IEnumerator ProcessRequest(String assetId, String bundleName, ResourceCache<Texture2D> cache, String missingId, bool loadMissing)
            {
                if (String.IsNullOrEmpty(assetId))
                {
                    _routine = null;

                    if (!Cancelled && OnRequestDone != null)
                        OnRequestDone(Asset);

                    yield break;
                }

                // A cache hit never enters the request manager or its queue.
                if (cache.Contains(assetId))
                {
                    Asset = cache.Get(assetId);
                }
                else
                {
                    Texture2DRequest currentRequest;
                    // A live root for this key exists, so this request becomes a secondary. It
                    // waits until the root is done, then takes the root's Asset, which may be null
                    // if the root was cancelled.
                    if (requestManager.TryGetRootRequest(RequestKey, out currentRequest))
                    {
                        IsRootRequest = false;
                        requestManager.AddRequestToQueue(this);
                        yield return null;

                        while (!currentRequest.IsDone)
                            yield return null;

                        Asset = currentRequest.Asset;
                    }
                    else
                    {
                        // There is no live root, so this request registers as the root. The yield
                        // hands control back to the constructor, and loading starts on the next
                        // UpdateRequests.
                        IsRootRequest = true;
                        requestManager.AddRequestToQueue(this);
                        yield return null;

                        _assetPromise = ApplicationContextProxy.AssetBundleManager.LoadAsset<Texture2D>(bundleName, assetId);
                        while (!_assetPromise.IsDone)
                            yield return null;

                        Asset = _assetPromise.Payload;
                        _assetPromise = null;

                        bool bAddToCache = false;

                        if (Asset == null)
                        {
                            // The Resources fallback loads from the bundleName path, not from the
                            // asset id.
                            ResourceRequest req = Resources.LoadAsync<Texture2D>(bundleName);

                            while (!req.isDone)
                            {
                                yield return (null);
                            }
                            Asset = req.asset as Texture2D;

                            if (Asset == null)
                            {
                                if (loadMissing && !String.IsNullOrEmpty(missingId))
                                {
                                    // The missing texture is not cached under assetId, so later
                                    // requests for that id try loading again. cache.Get throws if
                                    // the missing texture is absent from the cache, which
                                    // Initialize prevents.
                                    Asset = cache.Get(missingId);
                                    Solmevio.Utils.DebugUtils.LogWarningFormatOnce("[ARTREQUEST] Could not load Texture asset for <{0} | {1}>. Loading missing", assetId, bundleName);
                                    if (_stacktrace != null)
                                        Solmevio.Utils.DebugUtils.LogWarningFormatOnce("Stacktrace: {0}", _stacktrace);
                                }
                            }
                            else if (!cache.Contains(assetId))
                            {
                                bAddToCache = true;
                            }
                        }
                        // this isn't existing in the cache we must add it
                        else if (!cache.Contains(assetId))
                        {
                            bAddToCache = true;
                        }

                        if (bAddToCache)
                        {
                            // When kArtItemMax is above zero and is exceeded, the whole cache is
                            // cleared, including the asset just added. The missing texture is then
                            // reloaded so later fallbacks still find it, and this request keeps
                            // its own Asset reference.
                            cache.Add(assetId, Asset);

                            if (Constants.kArtItemMax > 0 &&
                                cache.Items.Count > Constants.kArtItemMax)
                            {
                                ClearCache(false);
                                CacheFromResources(missingId);
                            }
                        }
                    }
                }

                if (Asset == null)
                {
                    Solmevio.Utils.DebugUtils.LogWarningFormatOnce("[ARTREQUEST] Could not load Texture asset for <{0} | {1}> [ROOT? {2}]", assetId, bundleName, IsRootRequest);
                    if (_stacktrace != null)
                        Solmevio.Utils.DebugUtils.LogWarningFormatOnce("Stacktrace: {0}", _stacktrace);
                }

                // Cleared before the callbacks run, so a callback already sees IsDone, and an
                // AddOnDone call made inside it runs straight away.
                _routine = null;
                if (!Cancelled && OnRequestDone != null)
                    OnRequestDone(Asset);
            }

            public bool MoveNext()
            {
                return _routine != null && _routine.MoveNext();
            }

            public void Cancel()
            {
                DoCancel();
                Cancelled = true;
            }

            public void CancelRoot()
            {
                DoCancel(true);
                Cancelled = true;
            }

            /// <summary>
            /// Stops the routine and cancels any bundle load, unless the request persists or is a
            /// root whose key has secondaries. CancelRoot removes that exception for roots.
            /// </summary>
            private void DoCancel(bool cancelRoot = false)
            {
                if (IsDone)
                    return;

                //We HAVE to continue. 
                if (!Persist && (!IsRootRequest || !requestManager.HasSecondaryRequest(RequestKey) || cancelRoot))
                {
                    _routine = null;


                    if (_assetPromise != null)
                        _assetPromise.Cancel();
                }
            }

        }

        public ArtManager()
        {

        }

        public static void Initialize()
        {
            CacheFromResources(MissingTexture);
        }

        /// <summary>
        /// Call every frame; without it, roots never get past their first yield and secondaries
        /// never finish.
        /// </summary>
        public static void Update()
        {
            requestManager.UpdateRequests();
        }

        /// <summary>
        /// Adds the id only once; a failed Resources.Load is cached as null under that id.
        /// </summary>
        private static void CacheFromResources(string id)
        {
            if (TextureCache.Contains(id))
                return;

			Texture2D data = Resources.Load<Texture2D>(id);
            TextureCache.Add(id, data);
        }

        public static string GetCardArtPath(string serie, string id)
        {
            return string.Format(CardArtPath, serie, id);
        }

        public static string GetPlaneswalkerArtPath(SeriesType serie, string id)
        {
            return string.Format(CardArtPath, serie.ToString(), id);
        }

        public static void ClearCache(bool bSoft)
        {
            ClearTextureCache(false, bSoft);

            Resources.UnloadUnusedAssets();
            GC.Collect();
        }

        public static void ClearCache()
        {
            ClearCache(false);
        }

        /// <summary>
        /// Logs the counts before and after. A full clear empties the cache. A soft clear sorts
        /// entries by last access, earliest first, and keeps the first kArtItemReap of them: with
        /// five items and kArtItemReap 2, the two accessed earliest stay and three are removed.
        /// </summary>
        public static void ClearTextureCache(bool garbageCollect = true, bool bSoft = false)
        {
            List<ResourceCache<Texture2D>.Item> clearItems = TextureCache.Items.Values.ToList();

            Dump();

            if (bSoft)
            {
                Debug.Log("Soft Clear Cache.");
                clearItems.Sort(
                    (x, y) => x.m_stLatestAccess.CompareTo(y.m_stLatestAccess)
                );

                for (int i = Constants.kArtItemReap; i < clearItems.Count; ++i)
                {
                    ResourceCache<Texture2D>.Item item = clearItems[i];
                    TextureCache.Remove(item.Key);
                }
            }
            else
            {
                Debug.Log("Full Clear Cache.");
                TextureCache.Clear();
            }

            Resources.UnloadUnusedAssets();
            if (garbageCollect)
                GC.Collect();

            Dump();
        }
        public static Texture2DRequest RequestFramedRawImage(CardArtData artData, string bundleName, RawImage image, RectData rectData, Action onDone = null)
        {
            return RequestFramedRawImage(artData.ArtId, bundleName, image, rectData, artData.TextureSizeRefType, true, onDone);
        }
        public static Texture2DRequest RequestFramedRawImage(String id, String bundleName, RawImage image, RectData rectData, TextureSizeType eSizeType,
                                                      bool bLoadMissing = true, Action onDone = null)
        {
            // On completion the texture is shown through the RawImage's uvRect, cropped to
            // rectData; onDone runs even when no texture arrived.
            return new Texture2DRequest(id, bundleName, bLoadMissing, (texture) =>
            {
                if (texture != null && image != null)
                {
                    image.texture = texture;
                    SetMaskingSize(DataUtilities.CreateRectFromData(rectData), image, eSizeType);
                }
                if (onDone != null)
                    onDone();
            });
        }
        
        /// <summary>
        /// Sizes and moves imageTransform so the rect region of a reference-sized texture fills the
        /// mask. The first newHeight/newWidth pair reduces to the reference size, which is then
        /// scaled by mask size over rect size. Example: reference 1024x1024, rect (256, 128, 512,
        /// 512) and mask 256x256 give size 512x512 at position (-128, 64). A zero-sized rect gives
        /// zero size at the origin.
        /// </summary>
        public static void SetMaskingSize(Rect rect, RectTransform imageTransform, RectTransform mask)
        {
            float newHeight = 0f;
            float newWidth = 0f;
            float posX = 0f;
            float posY = 0f;

            Vector2 refVector = Constants.kTextureSizeReference;
            float maxHeight = mask.sizeDelta.y;
            float maxWidth = mask.sizeDelta.x;

            if (!Mathf.Approximately(rect.height, 0f) && !Mathf.Approximately(rect.width, 0f))
            {
                newHeight = refVector.y / rect.height * rect.height;
                newWidth = refVector.x / rect.width * rect.width;

                newHeight = maxHeight / rect.height * newHeight;
                newWidth = maxWidth / rect.width * newWidth;

                posX = -rect.x * maxWidth / rect.width;
                posY = rect.y * maxHeight / rect.height;
            }

            imageTransform.anchoredPosition = new Vector2(posX, posY);
            imageTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, newHeight);
            imageTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, newWidth);
        }

        /// <summary>
        /// Crops through uvRect instead of resizing. Coordinates are divided by the texture size
        /// for eSizeType, and y is flipped because imageRect counts from the top while UVs count
        /// from the bottom. Example: size 1024x1024 and imageRect (0, 0, 512, 256) give uvRect (0,
        /// 0.75, 0.5, 0.25).
        /// </summary>
        public static void SetMaskingSize(Rect imageRect, RawImage image, TextureSizeType eSizeType)
        {
            Vector2 dim = DataUtilities.GetTextureSize(eSizeType);
            image.uvRect = new Rect(imageRect.x / dim.x, (dim.y - imageRect.y - imageRect.height) / dim.y,
                                    imageRect.width / dim.x, imageRect.height / dim.y);
        }

        /// <summary>
        /// onDone always receives the result, which may be null; the material is set only when both
        /// the texture and the renderer exist.
        /// </summary>
        public static Texture2DRequest SetTexture(String id, MeshRenderer background, String bundleName, bool loadMissing, Action<Texture2D> onDone = null)
        {
            return new Texture2DRequest(id, bundleName, loadMissing, (texture) =>
            {
                if (texture != null && background != null)
                {
                    background.material.mainTexture = texture;
                }
                if (onDone != null)
                    onDone(texture);
            });
        }

        public static Texture2DRequest RequestRawImageSprite(string id, RawImage image, string bundleName)
        {
            return RequestRawImageSprite(id, image, bundleName, Color.white);
        }

        public static Texture2DRequest RequestRawImageSprite(string id, RawImage image, string bundleName, Color imageColor)
        {
            return RequestRawImageSprite(id, image, bundleName, imageColor, LoadingColor);
        }

        public static Texture2DRequest RequestRawImageSprite(string id, RawImage image, string bundleName, Color imageColor, Color loadingColor)
        {
            // Set before the request is built, because a cached texture completes inside the
            // constructor and its callback must be able to replace this color.
            image.color = loadingColor;

            return new Texture2DRequest(id, bundleName, true,
                (texture) =>
                {
                    if (image != null && texture != null)
                    {
                        image.texture = texture;
                        image.color = imageColor;

                        RawImageRatio ratio = image.gameObject.GetComponent<RawImageRatio>();
                        if (ratio != null)
                        {
                            ratio.Recalculate();
                        }
                    }
                });
        }

        public static Texture2DRequest RequestRawImageTextureWithMask(CardArtData art, RawImage image, RectTransform mask, Vector2 reference, RectData rectData, string bundleName, Action onDone = null)
        {
            // A null art gives an empty id, so the request completes at once and only onDone runs.
            string artId = art != null ? art.ArtId : string.Empty;
            return new Texture2DRequest(artId, bundleName, true,
                (texture) =>
                {
                    if (texture != null && null != image)
                    {
                        image.texture = texture;
                        image.color = Color.white;

                        if (null != mask)
                        {
                            // Set first because SetMaskingSize reads the mask's size as the area
                            // to fill.
                            mask.sizeDelta = reference;
                            SetMaskingSize(DataUtilities.CreateRectFromData(rectData), image.rectTransform, mask);
                        }
                    }

                    if (onDone != null)
                        onDone();
                });
        }


        /// <summary>
        /// Returns a rect of height heightRatio whose width keeps targetRatio relative to texRatio,
        /// centred on focus. Example: targetRatio 1, texRatio 2, heightRatio 1 and focus 0.5 give
        /// (0.25, 0, 0.5, 1).
        /// </summary>
        public static Rect GetClippedRect(float targetRatio, float texRatio, float heightRatio, float focus)
        {
            float width = targetRatio / texRatio * heightRatio;
            return new Rect(focus - width / 2f, 0f, width, heightRatio);
        }

        public static void Dump()
        {
            // systemMemorySize is in megabytes, and the managed heap is divided by a million to
            // match; in the format, {1} is the total and {2} the usage.
            long  iMemCap = SystemInfo.systemMemorySize;  
            long  iMemUse = GC.GetTotalMemory(false) / 1000 / 1000;

            string s = string.Format("Art Cache Count: {0}; RAM Use: {2} MB; RAM Total: {1} MB;", ArtManager.TextureCache.Items.Count, iMemCap, iMemUse);

            Debug.Log(s);
        }
    }
}
