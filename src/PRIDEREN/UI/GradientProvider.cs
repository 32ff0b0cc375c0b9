/*
 * Serialized list of keyed gradients that, once InitializeCache has built a lookup dictionary,
 * hands out either the gradient or a texture rendered from it on first request. Callers must
 * initialize the cache before any lookup and call DestroyCache to release generated textures.
 */
using System.Collections.Generic;
using UnityEngine;
using ScriptableObject = UnityEngine.ScriptableObject;

namespace PRIDEREN.UI
{
    [System.Serializable]
    public class GradientProvider
    {
        [SerializeField]
        private List<GradientInfo> _gradientInfos;

        Dictionary<string, GradientInfo> _gradientCache;

        [System.Serializable]
        class GradientInfo
        {
            public string GradientKey;

            public Gradient Gradient;

            /// <summary>
            /// Created lazily at 256 by 2 pixels, left to right; Unity's null check treats a
            /// destroyed texture as null, so reading Texture after DestroyTexture renders it again.
            /// </summary>
            private Texture2D _texture;

            public Texture2D Texture
            {
                get
                {
                    if (_texture == null)
                        GenerateTexture();

                    return _texture;
                }
            }

            void GenerateTexture()
            {
                _texture = GradientGenerator.GenerateGradient(Gradient, 256, 2, GradientGenerator.Orientation.Left_To_Right);
            }

            public void DestroyTexture()
            {
                Object.Destroy(_texture);
            }
        }

        public GradientProvider()
        {
        }

        /// <summary>
        /// Without force an existing cache is kept; with force it is cleared and refilled.
        /// Dictionary.Add throws on duplicate keys, so every GradientKey in the list must be
        /// unique.
        /// </summary>
        public void InitializeCache(bool force)
        {
            if (!force && _gradientCache != null)
                return;
            else if (_gradientCache == null)
                _gradientCache = new Dictionary<string, GradientInfo>();

            _gradientCache.Clear();

            for (int i = 0; i < _gradientInfos.Count; i++)
            {
                _gradientCache.Add(_gradientInfos[i].GradientKey, _gradientInfos[i]);
            }
        }

        public Gradient GetGradient(string key)
        {
            if (_gradientCache == null)
            {
                Debug.LogError("Cache not initialized");
                return null;
            }

            // The dictionary indexer throws KeyNotFoundException for an unknown key.
            return _gradientCache[key].Gradient;
        }

        public Texture2D GetGradientTexture(string key)
        {
            if (_gradientCache == null)
            {
                Debug.LogError("Cache not initialized");
                return null;
            }

            return _gradientCache[key].Texture;
        }

        public void DestroyCache()
        {
            for (int i = 0; i < _gradientInfos.Count; i++)
            {
                _gradientInfos[i].DestroyTexture();
            }
        }
    }
}
