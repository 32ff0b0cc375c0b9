/*
 * Shows one reward at a time. SetReward sets the title, spawns an idle effect and fills the
 * fullscreen panel according to the reward type: planeswalker art, a unique card, or an icon built
 * by RewardFactory with text taken from the amount or from the product or box databases. It then
 * plays the show tween on the matching target. While the view is enabled, a Next event from the
 * dispatcher runs NextReward. NextReward fades out looping particles, spawns a blast, plays the
 * show tween in reverse, waits for it and then raises OnNextRewardEvent.
 */
using Lorrorio.Core;
using Lorrorio.Core.Extensions;
using Lorrorio.Localization;
using Lorrorio.Tween;
using Lorrorio.UI;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Utilities;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class UGUIRewardView : MonoBehaviour
    {
        [SerializeField]
        private RewardEventDispatcher _eventDispatcher;
        [SerializeField, ShowName]
        private TweenGroup _enabledTween;
        [SerializeField, ShowName]
        private TweenGroup _closeTween;
        [SerializeField, ShowName]
        private TweenGroup _showRewardTween;
        [SerializeField]
        private RectTransform _rewardsContainer;
        [SerializeField]
        private RectTransform _blastRewardContainer;
        [SerializeField]
        private RewardFullscreen rewardView;
        [SerializeField]
        private GameObject _idleRewardPrefab;
        [SerializeField]
        private GameObject _blastRewardPrefab;
        [SerializeField]
        private UISelectionListItem _cardItem;
        [SerializeField]
        private UGUIBaseDeckCardView _cardView;
        [SerializeField]
        private TextMeshProUGUI _title;

        /// <summary>
        /// Set when NextReward starts and cleared only by SetReward, so each shown reward accepts
        /// one Next request and ignores the rest.
        /// </summary>
        private bool isAnimating;

        /// <summary>
        /// Raised at the end of NextReward, after the reversed show tween has finished.
        /// </summary>
        public UnityEvent OnNextRewardEvent = new UnityEvent();

        /// <summary>
        /// Multiplier applied to the simulation speed of looping particle systems on exit, so
        /// particles that are already alive die off faster once emission stops.
        /// </summary>
        [SerializeField]
        private float _particlesFadeoutSpeed = 6.0f;

        private void OnEnable()
        {
            _enabledTween.PlayGroup();
            // Registered only while enabled, so a disabled view ignores Next events.
            _eventDispatcher.AddListener(RewardEvent.Next, OnNextReward);
        }

        private void OnDisable()
        {
            _eventDispatcher.RemoveListener(RewardEvent.Next, OnNextReward);
        }

        public void SetReward(RewardData rewardsData, string title)
        {
            // A null or empty title falls back to the localized generic header.
            if (string.IsNullOrEmpty(title))
            {
                _title.text = Localization.GetString("General_Reward_Header");
            }
            else
            {
                _title.text = title;
            }

            // Removes the previous reward's icon from the panel root before the new one is built.
            rewardView.Root.DestroyAllChildren();
            isAnimating = false;

            // Only the generic branch below uses the factory.
            RewardFactory rewardFactory = FindObjectOfType<RewardFactory>();

            // The idle effect goes under _rewardsContainer, so any particle systems it contains
            // are among those NextReward later slows down.
            GameObject idleGO = Instantiate(_idleRewardPrefab);
            idleGO.transform.SetParent(_rewardsContainer, false);

            TextMeshProUGUI txt = rewardView.Text;

            if (rewardsData.RewardType == RewardType.Planeswalker)
            {
                Entity planeswalkerEntity = ApplicationContextProxy.StaticDatabaseLocator.Get<IPlaneswalkerDatabase>().GetPlaneswalker(rewardsData.ProductId);

                txt.text = Localization.GetString(planeswalkerEntity.Name);

                PlaneswalkerData pwData = planeswalkerEntity.GetComponent<PlaneswalkerData>();
                // Loads the planeswalker's art into the panel background, clipped by the mask, and
                // passes the art's story rect along with its series-based path.
                ArtManager.RequestRawImageTextureWithMask(pwData.Art, rewardView.Background, rewardView.Mask.rectTransform,
                new Vector2(300, 240), pwData.Art.PlaneswalkerStoryRect, ArtManager.GetPlaneswalkerArtPath(pwData.Series, pwData.Art.ArtId));
                rewardView.Planeswalker.SetActive(true);
                _cardItem.gameObject.SetActive(false);

                // The planeswalker and card branches animate the whole rewards container; the
                // generic branch animates only the spawned icon.
                _showRewardTween.OverrideAllTargets(_rewardsContainer.transform);

                _showRewardTween.PlayGroup();
            }
            else if (rewardsData.RewardType == RewardType.UniqueCard)
            {
                _cardItem.gameObject.SetActive(false);

                Entity card = ApplicationContextProxy.StaticDatabaseLocator.Get<ICardDatabase>().GetCard(rewardsData.ProductId);
                // A new CardInfo is created here; the CollectionCard wraps it with the card entity
                // to serve as the list item's data.
                CardInfo info = new CardInfo();
                
                CollectionCard collCard = new CollectionCard(card,info);
                _cardItem.data = collCard;
                // One analytics event is tracked each time a unique card reward is shown.
                SingletonBehaviour<MixpanelManager>.Instance.TrackLootCardEvent(collCard);
                CardData cardData = card.GetComponent<CardData>();
   
                txt.text = DescriptionGenerator.GetTitleLocalized(cardData);
                // The item is reactivated only after its data is assigned, and the card view is
                // then redrawn from that data.
                _cardItem.gameObject.SetActive(true);
                _cardView.RefreshData();
                _showRewardTween.OverrideAllTargets(_rewardsContainer.transform);
                _showRewardTween.PlayGroup();
                rewardView.Planeswalker.SetActive(false);
            }
            else
            {
                _cardItem.gameObject.SetActive(false);

                // If CreateReward returns null, the branch ends with the card item hidden and no
                // text change or tween.
                GameObject rewardIcon = rewardFactory.CreateReward(rewardsData.RewardType);
                if (rewardIcon != null)
                {
                    rewardIcon.GetComponent<CanvasGroup>().alpha = 0.0f;

                    rewardIcon.transform.SetParent(rewardView.Root, false);

                    // Currency rewards show only the amount; for example, Amount 250 shows "250".
                    if (GameUtility.IsCurrencyReward(rewardsData.RewardType))
                    {
                        txt.text = string.Format("{0}", rewardsData.Amount.ToString());
                    }
                    else if (rewardsData.RewardType == RewardType.ClaimableReward)
                    {
                        // If the product is not found, the text is cleared and the icon keeps its
                        // factory defaults.
                        Entity product = ApplicationContextProxy.StaticDatabaseLocator.Get<IProductDatabase>().GetProduct(rewardsData.ProductId);
                        if (product != null)
                        {
                            ProductStoreData data = product.GetComponent<ProductStoreData>();
                            txt.text = Localization.GetString(data.NameLocKey);

                            BoosterView boosterView = rewardIcon.GetComponent<BoosterView>();
                            // With a booster background, the icon is assembled from ingredient
                            // images. Without one, the product banner fills the background and
                            // both icons are hidden.
                            if (!string.IsNullOrEmpty(data.BoosterBackground))
                            {
                                ArtManager.RequestRawImageSprite(data.BoosterBackground, boosterView.Background, Constants.kBoosterIngredientsSubPath + data.BoosterBackground);
                                // The middle icon is hidden when its name is empty or the literal
                                // "None".
                                if (string.IsNullOrEmpty(data.IconMiddle) || data.IconMiddle == "None")
                                {
                                    boosterView.MiddleIcon.gameObject.SetActive(false);
                                }
                                else
                                {
                                    boosterView.MiddleIcon.gameObject.SetActive(true);
                                }

                                if (!string.IsNullOrEmpty(data.IconTop))
                                {
                                    boosterView.TopIcon.gameObject.SetActive(true);
                                    ArtManager.RequestRawImageSprite(data.IconTop, boosterView.TopIcon, Constants.kBoosterIngredientsSubPath + data.IconTop);
                                }
                                else
                                {
                                    boosterView.TopIcon.gameObject.SetActive(false);
                                }
                                // The middle icon request passes the booster colour for the
                                // product's vault type.
                                ArtManager.RequestRawImageSprite(data.IconMiddle, boosterView.MiddleIcon, Constants.kBoosterIngredientsSubPath + data.IconMiddle, IconFactory.Instance.GetBoosterColor(data.VaultType));
                            }
                            else
                            {
                                ArtManager.RequestRawImageSprite(data.ProductBanner, boosterView.Background, Constants.kBackgroundSubPath + data.ProductBanner);
                                boosterView.TopIcon.gameObject.SetActive(false);
                                boosterView.MiddleIcon.gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            txt.text = string.Empty;
                        }
                        
                    }
                    else if (rewardsData.RewardType == RewardType.BoxProduct)
                    {
                        Entity product = ApplicationContextProxy.StaticDatabaseLocator.Get<IBoxDatabase>().GetBox(rewardsData.ProductId);
                        if (product != null)
                        {
                            txt.text = Localization.GetString(product.Name);
                        }
                        else
                        {
                            txt.text = string.Empty;
                        }
                    }
                    else
                    {
                        txt.text = string.Empty;
                    }

                    // Score rewards also write into Text components inside the icon; for example,
                    // Amount 50 shows "+50".
                    if (rewardsData.RewardType == RewardType.EventScore)
                    {
                        Text component = rewardIcon.GetComponentInChildren<Text>();
                        if (component != null)
                        {
                            component.text = string.Format("+{0}", rewardsData.Amount.ToString());
                        }
                    }

                    if (rewardsData.RewardType == RewardType.GuildEventScore)
                    {
                        Text[] components = rewardIcon.GetComponentsInChildren<Text>();
                        // Needs at least two Text children in hierarchy order: the first gets the
                        // guild score label and the second the amount. With fewer, both are left
                        // unchanged.
                        if (components != null && components.Length >= 2)
                        {
                            if (components[0] != null)
                            {
                                components[0].text = Localization.GetString("Guilds_GuildScore");
                            }
                            if (components[1] != null)
                            {
                                components[1].text = string.Format("+{0}", rewardsData.Amount.ToString());
                            }
                        }
                    }
                    
                    // Points the show tween at the new icon instead of the container.
                    _showRewardTween.OverrideAllTargets(rewardIcon.transform);

                    _showRewardTween.PlayGroup();
                    rewardView.Planeswalker.SetActive(false);
                }
            }
        }

        public void OnNextReward()
        {
            if(!isAnimating)
            {
                isAnimating = true;
                StartCoroutine(NextReward());
            }
        }

        private IEnumerator NextReward()
        {
            // Only looping systems are changed: their emission stops and their simulation speeds
            // up so existing particles finish quickly. Non-looping systems are left to end on
            // their own.
            ParticleSystem[] ps = _rewardsContainer.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < ps.Length; i++)
            {
                if (ps[i] != null)
                {
                    if (ps[i].main.loop)
                    {
                        ParticleSystem.EmissionModule em = ps[i].emission;
                        em.enabled = false;

                        ParticleSystem.MainModule mm = ps[i].main;
                        mm.simulationSpeed = _particlesFadeoutSpeed;
                    }
                }
            }

            // The blast is made a sibling of _blastRewardContainer at the same local position,
            // rather than a child of it.
            GameObject blastRewardPrefab = Instantiate(_blastRewardPrefab);
            blastRewardPrefab.transform.SetParent(_blastRewardContainer.transform.parent, false);
            blastRewardPrefab.transform.localPosition = _blastRewardContainer.transform.localPosition;

            // Reversing before PlayAndWait plays the show animation backwards to hide the reward,
            // and the coroutine waits until it ends.
            _showRewardTween.ReverseAll();
            yield return StartCoroutine(_showRewardTween.PlayAndWait());

            _showRewardTween.ReverseAll();
            OnNextRewardEvent.Invoke();
        }
    }
}
