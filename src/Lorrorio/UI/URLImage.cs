using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Lorrorio.UI
{
[ExecuteInEditMode]
public class URLImage : Image
{
    public Text debugLabel;
    [SerializeField] private string _url;
    public bool allowCaching = true;

    public string URL
    {
        get { return _url; }
        set
        {
            // The setter reloads only when the URL changes. Calling SetURL directly always
            // reloads.
            if (_url != value)
            {
                SetURL(value);
            }
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        SetURL(_url);
    }

    private string GetCachedFilePath(string url, bool insertProtocol)
    {
        string protocol = "file://";
        string fullPath = string.Format("{0}{1}/{2}.png", insertProtocol ? protocol : string.Empty, Application.persistentDataPath, FileName(url));
        
        return fullPath;
    }

    private string FileName(string url)
    {
        string fileName = string.Format("Cached{0}", url.GetHashCode().ToString());
        return fileName;
    }

    public void SetURL(string url)
    {
        _url = url;
        if (debugLabel != null)
        {
            debugLabel.text = string.Empty;
        }

        // A coroutine cannot start on an inactive object. The URL is still stored, and OnEnable
        // loads it later.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        
        if (string.IsNullOrEmpty(url))
        {
            SetFromTexture2D(null);
        }
        else
        {
            StartCoroutine(GetTextureFromURL(url));
        }
    }

    IEnumerator GetTextureFromURL(string url, bool needsBackup = false)
    {
        string requestedUrl = url;
        bool isCached = SetWithCachePath(ref url);
        WWW www = new WWW(url);

        if (Application.isPlaying)
        {
            yield return www;
        }
        else
        {
            // In edit mode, with no player loop to resume the coroutine, this spins until the
            // request finishes.
            while (www.isDone == false)
            {
            }
        }

        // If URL was changed while this was waiting, the result belongs to an older request and is
        // dropped.
        if (requestedUrl != _url)
        {
            yield break;
        }

        // On error nothing changes, so the previous sprite stays visible.
        if (www.error == null)
        {
            var texture = www.texture;
            
            if (!isCached)
            {
                CacheTexture(texture, url, needsBackup);
            }
            
            SetFromTexture2D(texture);
            
            if (debugLabel != null)
            {
                debugLabel.text = isCached ? "cached" : "not cached";
            }
        }
    }

    private void CacheTexture(Texture2D texture2D, string url, bool needsBackup = false)
    {
        byte[] bytes = texture2D.EncodeToPNG();
        
        string path = GetCachedFilePath(url, false);
        
        File.WriteAllBytes(path, bytes);
    }

    private bool SetWithCachePath(ref string url)
    {
        string cachedUrl = GetCachedFilePath(url, false);
        if (allowCaching && File.Exists(cachedUrl))
        {
            url = GetCachedFilePath(url, true);
            return true;
        }

        return false;
    }

    private void SetFromTexture2D(Texture2D texture2D)
    {
        if (texture2D == null)
        {
            sprite = null;
            color = Color.clear;
        }
        else
        {
            // The pivot is at the bottom-left, at 100 pixels per unit.
            sprite = Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), Vector2.zero, 100f);
            sprite.name = FileName(_url);
            color = Color.white;
        }

        // Lets Unity free assets that are no longer referenced, such as a replaced sprite's
        // texture.
        Resources.UnloadUnusedAssets();
    }
}
}
