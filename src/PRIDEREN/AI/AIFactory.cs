/*
 * Builds one live instance of every configured resolver prefab when the singleton starts, then
 * hands them out by name. OnSingletonAwake walks six prefab arrays, instantiates each prefab under
 * this object and caches its resolver component in a parallel array at the same index. Every Get
 * method goes through GetResolver, which picks from one of those cached arrays. The getters
 * therefore only work after OnSingletonAwake has filled the arrays.
 */
using System;
using Lorrorio.Core;
using UnityEngine;

namespace PRIDEREN.AI
{
    public class AIFactory : SingletonBehaviour<AIFactory>
    {
        /// <summary>
        /// Inspector-assigned prefab lists. Each prefab is expected to carry the resolver component
        /// that its cached array holds; if it lacks one, GetComponent leaves that slot null.
        /// </summary>
        [SerializeField]
        private GameObject[] _prefabGemSwapResolvers;
        [SerializeField]
        private GameObject[] _prefabCardSwapResolvers;
        [SerializeField]
        private GameObject[] _prefabPlaneswalkerAbilityResolvers;
	    [SerializeField]
		private GameObject[] _prefabTargetResolvers;
        [SerializeField]
        private GameObject[] _prefabSpellConfirmationResolvers;
        [SerializeField]
        private GameObject[] m_lPrefabVanguardAbilityResolvers;

        public GameObject[] PrefabSpellConfirmationResolvers
        {
            get { return _prefabSpellConfirmationResolvers; }
        }


        public GameObject[] PrefabTargetResolvers
        {
            get { return _prefabTargetResolvers; }
        }

        public GameObject[] PrefabGemSwapResolvers
        {
            get { return _prefabGemSwapResolvers; }
        }
        public GameObject[] PrefabPlaneswalkerAbilityResolvers
        {
            get { return _prefabPlaneswalkerAbilityResolvers; }
        }

        public GameObject[] PrefabVanguardAbilityResolvers
        {
            get { return m_lPrefabVanguardAbilityResolvers; }
        }

        #region Private fields
        /// <summary>
        /// Resolver components taken from the instantiated prefabs, index-aligned with the prefab
        /// arrays above. They stay null until OnSingletonAwake runs, so a GetResolver call before
        /// then fails on the null array.
        /// </summary>
        private IGemSwapResolver[] _gemSwapResolvers;
        private ICardSwapResolver[] _cardSwapResolvers;
        private IPlaneswalkerAbilityResolver[] _planeswalkrAbilityResolvers;
        private ITargetResolver[] _targetResolvers;
        private DecisionFlex.SpellConfirmationResolver[] _spellConfirmationResolvers;
        private IVanguardAbilityResolver[] m_lVanguardAbilityResolvers;
        #endregion

        /// <summary>
        /// Returns the cached array itself, so a caller that writes into it changes what
        /// GetGemSwapResolver returns.
        /// </summary>
        public IGemSwapResolver[] GemSwapResolvers
        {
            get { return _gemSwapResolvers;  }
        }

        protected override void OnSingletonAwake()
        {
            base.OnSingletonAwake();
            // Each block sizes its cache to its prefab array and fills it by index. An empty
            // prefab array leaves an empty cache, and the matching getter then returns null.
            _gemSwapResolvers = new IGemSwapResolver[_prefabGemSwapResolvers.Length];
            for (int i = 0; i < _prefabGemSwapResolvers.Length; i++)
            {
                // Instantiates at the origin, then copies the prefab name so the instance does not
                // carry Unity's "(Clone)" suffix.
                var resolver = GameObject.Instantiate(_prefabGemSwapResolvers[i], Vector3.zero, Quaternion.identity);
                resolver.name = _prefabGemSwapResolvers[i].name;

                // Parenting with worldPositionStays set to false keeps the prefab's local
                // transform and places the instance under this factory.
                resolver.transform.SetParent(transform, false);

                _gemSwapResolvers[i] = resolver.GetComponent<IGemSwapResolver>();
            }

            _cardSwapResolvers = new ICardSwapResolver[_prefabCardSwapResolvers.Length];
            for (int i = 0; i < _prefabCardSwapResolvers.Length; i++)
            {
                var resolver = GameObject.Instantiate(_prefabCardSwapResolvers[i], Vector3.zero, Quaternion.identity);
                resolver.name = _prefabCardSwapResolvers[i].name;

                resolver.transform.SetParent(transform, false);

                _cardSwapResolvers[i] = resolver.GetComponent<ICardSwapResolver>();
            }

            _planeswalkrAbilityResolvers = new IPlaneswalkerAbilityResolver[_prefabPlaneswalkerAbilityResolvers.Length];
            for (int i = 0; i < _prefabPlaneswalkerAbilityResolvers.Length; i++)
            {
                var resolver = GameObject.Instantiate(_prefabPlaneswalkerAbilityResolvers[i], Vector3.zero, Quaternion.identity);
                resolver.name = _prefabPlaneswalkerAbilityResolvers[i].name;

                resolver.transform.SetParent(transform, false);

                _planeswalkrAbilityResolvers[i] = resolver.GetComponent<IPlaneswalkerAbilityResolver>();
            }

            _targetResolvers = new ITargetResolver[_prefabTargetResolvers.Length];
            for (int i = 0; i < _prefabTargetResolvers.Length; i++)
            {
                var resolver = GameObject.Instantiate(_prefabTargetResolvers[i], Vector3.zero, Quaternion.identity);
                resolver.name = _prefabTargetResolvers[i].name;

                resolver.transform.SetParent(transform, false);

                _targetResolvers[i] = resolver.GetComponent<ITargetResolver>();
            }

            _spellConfirmationResolvers = new DecisionFlex.SpellConfirmationResolver[_prefabSpellConfirmationResolvers.Length];
            for (int i = 0; i < _prefabSpellConfirmationResolvers.Length; i++)
            {
                var resolver = GameObject.Instantiate(_prefabSpellConfirmationResolvers[i], Vector3.zero, Quaternion.identity);
                resolver.name = _prefabSpellConfirmationResolvers[i].name;

                resolver.transform.SetParent(transform, false);

                _spellConfirmationResolvers[i] = resolver.GetComponent<DecisionFlex.SpellConfirmationResolver>();
            }

            m_lVanguardAbilityResolvers = new IVanguardAbilityResolver[m_lPrefabVanguardAbilityResolvers.Length];
            // This loop is bounded by the cache length, which equals
            // m_lPrefabVanguardAbilityResolvers.Length as set just above.
            for (int i = 0; i < m_lVanguardAbilityResolvers.Length; i++)
            {
                var resolver = GameObject.Instantiate(m_lPrefabVanguardAbilityResolvers[i], Vector3.zero, Quaternion.identity);
                resolver.name = m_lPrefabVanguardAbilityResolvers[i].name;

                resolver.transform.SetParent(transform, false);

                m_lVanguardAbilityResolvers[i] = resolver.GetComponent<IVanguardAbilityResolver>();
            }
        }

        /// <summary>
        /// Looks up a resolver in one cached array. An empty array yields default(T), which is null
        /// for these reference types. A null or empty name yields the first entry. Any other name
        /// yields the first non-null entry whose Name equals it exactly, case included. For
        /// example, with entries named "A" and "B", the name "B" returns index 1, while "C" logs a
        /// warning and falls back to index 0.
        /// </summary>
        private T GetResolver<T>(string name, T[] list) where T : IResolver
        {
            if (list.Length > 0)
            {
                if (string.IsNullOrEmpty(name)) return list[0];

                for (int i = 0; i < list.Length; i++)
                {
                    // Null slots, left by prefabs that lack the component, are skipped here, but
                    // index 0 can still come back null as the fallback.
                    if (list[i] != null && list[i].Name.Equals(name))
                    {
                        return list[i];
                    }
                }

                Debug.LogWarning(string.Format("[AIFactory] Unable to find resolver '{0}', using default", name));
                return list[0];
            }

            return default(T);
        }

        #region Episode Resolvers
        /// <summary>
        /// Each getter defaults its name to an empty string, so a call with no argument returns the
        /// first configured resolver of that kind.
        /// </summary>
        public IGemSwapResolver GetGemSwapResolver(string name = "")
        {
            return GetResolver(name, _gemSwapResolvers);
        }

        public ICardSwapResolver GetCardSwapResolver(string name = "")
        {
            return GetResolver(name, _cardSwapResolvers);
        }



        public IPlaneswalkerAbilityResolver GetPlaneswalkerAbilityResolver(string name = "")
        {
            return GetResolver(name, _planeswalkrAbilityResolvers);
        }

        public ITargetResolver GetTargetResolver(string name = "")
        {
            return GetResolver(name, _targetResolvers);
        }

        public IVanguardAbilityResolver GetVanguardAbilityResolver(string name = "")
        {
            return GetResolver(name, m_lVanguardAbilityResolvers);
        }


        public DecisionFlex.SpellConfirmationResolver GetSpellConfirmationResolver(string name = "")
        {
            return GetResolver(name, _spellConfirmationResolvers);
        }
        #endregion

        }        
}
