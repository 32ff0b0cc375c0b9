/*
 * Shows a level-up screen for one planeswalker. SetPlaneswalker must be called before SetLevel,
 * because SetLevel reads the stored model. SetPlaneswalker also loads the art and plays the
 * enabled tween once the texture arrives. SetLevel writes the new level and full HP, then walks
 * the progression entries gained since the old level. It lists each unlocked ability once and sums
 * every other bonus type into a single row. OnEnable spawns the VFX and clears old rows, and
 * OnClose tells the progression dispatcher the user has finished.
 */
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Events;
using Lorrorio.Core.Extensions;

namespace PRIDEREN.View
{
    public class UGUIPlaneswalkerLevelUpView : MonoBehaviour
    {
        #region Properties
        [SerializeField]
        private ProgressionEventDispatcher _eventDispatcher;
        [SerializeField]
        private UnityEngine.UI.RawImage _imageBackground;
        [SerializeField]
        private UnityEngine.UI.Mask _mask;
        [SerializeField]
        private TMPro.TextMeshProUGUI _newlevelText;
        [SerializeField]
        private TMPro.TextMeshProUGUI _newMaxHP;
        [SerializeField]
        private GameObject _unlockPrefab;
        [SerializeField]
        private RectTransform _unlockContainer;
        [SerializeField]
        private Lorrorio.Tween.TweenGroup _enabledTween;
        [SerializeField]
        private Lorrorio.Tween.TweenGroup _disabledTween;
        [SerializeField]
        private GameObject _levelUpPlainsWalkerVFX;
        [SerializeField]
        private RectTransform _levelUpVFXContainer;
        
        /// <summary>
        /// Holds the pending art load. The callback sets it back to null, so a non-null value means
        /// a load is still in flight.
        /// </summary>
        private ArtManager.Texture2DRequest _artRequest;
        private Planeswalker _planeswalker;
        #endregion properties

        private void OnEnable()
        {            
            // A new VFX instance is added each time the object is enabled. Nothing here removes
            // it.
            GameObject gameObj = GameObject.Instantiate(_levelUpPlainsWalkerVFX);
            gameObj.transform.SetParent(_levelUpVFXContainer, false);

            // This is the only place rows are cleared. Calling SetLevel again without re-enabling
            // the object adds its rows a second time.
            _unlockContainer.DestroyAllChildren();
        }

        public void SetPlaneswalker(Planeswalker planeswalker)
        {
            _planeswalker = planeswalker;
            LoadPlaneswalkerImage();
        }

        private void LoadPlaneswalkerImage()
        {
            // An earlier request that is still pending is cancelled before the field is
            // overwritten.
            if (_artRequest != null)
			{
				_artRequest.Cancel();
			}

			_artRequest = new ArtManager.Texture2DRequest(_planeswalker.Art.ArtId, ArtManager.GetPlaneswalkerArtPath(_planeswalker.Data.Series, _planeswalker.Art.ArtId), true, (texture) =>
			{
				_imageBackground.texture = texture;

                // The enabled tween starts only once the texture is in place, so the screen
                // appears with its art.
                _enabledTween.PlayGroup();

                _artRequest = null;
            });
        }
        
        public void SetLevel(int oldLevel)
        {
            _newlevelText.text = string.Format(Lorrorio.Localization.Localization.GetString("Planeswalker_LevelUp"), _planeswalker.Level).ToUpper();
            // HP is shown as full, e.g. "20/20" for a max of 20.
            _newMaxHP.text = _planeswalker.MaxHp.ToString() + "/" + _planeswalker.MaxHp.ToString();

            Dictionary<PlaneswalkerLevelBonusType, int> levelBonusTypes = new Dictionary<PlaneswalkerLevelBonusType, int>();
            Dictionary<string, int> unlockedAbility = new Dictionary<string, int>();
            // Walks Progression indices from oldLevel up to Level minus 1. For example, oldLevel 3
            // and Level 5 read indices 3 and 4, and equal levels read nothing.
            for (int i = oldLevel; i < _planeswalker.Level; i++)
            {
                var bonusType = _planeswalker.Data.Progression[i].Type;
                if (bonusType == PlaneswalkerLevelBonusType.LevelAbility || bonusType == PlaneswalkerLevelBonusType.UnlockAbility)
                {
                    string key = string.Empty;
                    // Abilities missing from the current set map to the empty key and add no
                    // row.
                    var ability = _planeswalker.GetCurrentAbilites().Find(ab => ab[0].AbilityID == _planeswalker.Data.Progression[i].Value);
                    if (ability != null)
                    {
                        key = ability[0].TitleKey;
                    }

                    // The first entry for a given title key keeps its rank. Later entries for the
                    // same ability do not replace it.
                    if (ability != null && !unlockedAbility.ContainsKey(key))
                    {
                        unlockedAbility[key] = ability[0].AbilityRank;
                    }
                }
                else
                {
                    var value = _planeswalker.Data.Progression[i].Value;
                    // Non-ability bonuses are summed per type. Two entries of the same type with
                    // values 2 and 3 produce one row of 5.
                    if (levelBonusTypes.ContainsKey(bonusType))
                    {
                        levelBonusTypes[bonusType] += value;
                    }
                    else
                    {
                        levelBonusTypes.Add(bonusType, value);
                    }
                }
            }
            // Ability rows are added to the container before the summed bonus rows.
            foreach (KeyValuePair<string, int> item in unlockedAbility)
            {
                var bonusObj = GameObject.Instantiate(_unlockPrefab);
                bonusObj.transform.SetParent(_unlockContainer, false);

                UGUIPlaneswalkerUnlockView unlockView = bonusObj.GetComponent<UGUIPlaneswalkerUnlockView>();
                unlockView.SetBonus(item.Key, item.Value);
            }
            foreach (KeyValuePair<PlaneswalkerLevelBonusType, int> item in levelBonusTypes)
            {
                var bonusObj = GameObject.Instantiate(_unlockPrefab);
                bonusObj.transform.SetParent(_unlockContainer, false);

                UGUIPlaneswalkerUnlockView unlockView = bonusObj.GetComponent<UGUIPlaneswalkerUnlockView>();
                unlockView.SetBonus(item.Key, item.Value);
            }
        }

        public void OnClose()
        {
            _eventDispatcher.TriggerEvent(ProgressionEvents.UserFinishedView);
        }

        
    }
}
