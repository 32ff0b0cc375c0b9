/*
 * Singleton factory that builds board UI objects from prefabs and sprites assigned in the
 * inspector. Many Create methods either instantiate a prefab or spawn it from the game-scene pool,
 * then pass it to ReparentUIObject, which attaches it to the main canvas at a given local
 * position. Others, such as the creature, card, mana and mana-count objects, are returned
 * unparented and placement is left to the caller. Gem and mana color enums pick per-color prefabs
 * and sprites through switch statements. Particle effects are instantiated in world space.
 */
using Lorrorio.Core;
using Lorrorio.UI;
using PRIDEREN.Context;
using PathologicalGames;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Data;

namespace PRIDEREN.View
{
    public class UGUIViewFactory : SingletonBehaviour<UGUIViewFactory>
    {
        /// <summary>
        /// These icons serve both the GemType and the ManaColor sprite lookups; only
        /// iconPiecePlaneswalker is reachable through GemType alone.
        /// </summary>
        [Header("Icon Pieces")]

        [SerializeField]
        Sprite iconPieceWhite;
        [SerializeField]
        Sprite iconPieceBlue;
        [SerializeField]
        Sprite iconPieceBlack;
        [SerializeField]
        Sprite iconPieceGreen;
        [SerializeField]
        Sprite iconPieceRed;
        [SerializeField]
        Sprite iconPieceColorless;
        [SerializeField]
        Sprite iconPiecePlaneswalker;


        /// <summary>
        /// This is the parent for reparented UI. If left unassigned, ReparentUIObject finds it by
        /// the "mainCanvas" tag on first use and caches it here.
        /// </summary>
        [Header("Canvas")]

        [SerializeField]
        Canvas canvas;



        [Header("ManaCount")]

        [SerializeField]
        GameObject prefabManaCount;



        /// <summary>
        /// The message popup is spawned from the pool, while the description popup is a fresh
        /// instance each time.
        /// </summary>
        [Header("Popup")]

        [SerializeField]
        GameObject prefabPopupMessage;
        
        [SerializeField]
        GameObject prefabPopupDescription;

        [SerializeField]
        GameObject prefabButtonCancel;

        [SerializeField]
        GameObject prefabButtonSelect;




        /// <summary>
        /// The mini, visible, hidden and creature card prefabs are spawned from the game-scene
        /// pool; the selection prefab is instantiated directly.
        /// </summary>
        [Header("Cards")]

        [SerializeField]
        GameObject prefabMiniCard;

        [SerializeField]
        GameObject prefabVisibleCard;

        [SerializeField]
        GameObject prefabHiddenCard;

        [SerializeField]
        GameObject prefabCreatureLeft;

        [SerializeField]
        GameObject prefabCreatureRight;

        [SerializeField]
        GameObject prefabCreatureSelection;

        [SerializeField]
        GameObject prefabItem;



		[Header("a")]
		[SerializeField]
		private GameObject prefabPiece;
		[SerializeField]
		private GameObject prefabSpace;



        /// <summary>
        /// Match particles exist for five colors only; Colorless and Planeswalker matches reuse
        /// prefabMatchWhite.
        /// </summary>
        [Header("Gems")]

        [SerializeField]
        GameObject prefabMatchWhite;

        [SerializeField]
        GameObject prefabMatchBlue;

        [SerializeField]
        GameObject prefabMatchBlack;

        [SerializeField]
        GameObject prefabMatchGreen;

        [SerializeField]
        GameObject prefabMatchRed;

        [SerializeField]
        GameObject prefabDestroyedRow;
        [SerializeField]
        GameObject prefabDestroyedColumn;



        [Header("Damage Texts")]

        [SerializeField]
        GameObject prefabDamage;

        [SerializeField]
        GameObject prefabDamageEnraged;

        [SerializeField]
        GameObject prefabHeal;



        /// <summary>
        /// There is one floating text per GemType, including Void, all spawned through
        /// CreateManaText.
        /// </summary>
        [Header("Mana Gain Text")]

        [SerializeField]
        GameObject prefabManaTextWhite;

        [SerializeField]
        GameObject prefabManaTextBlue;

        [SerializeField]
        GameObject prefabManaTextBlack;

        [SerializeField]
        GameObject prefabManaTextGreen;

        [SerializeField]
        GameObject prefabManaTextRed;

        [SerializeField]
        GameObject prefabManaTextColorless;

        [SerializeField]
        GameObject prefabManaTextVoid;



        [Header("Mana")]

        [SerializeField]
        GameObject prefabManaBlack;

        [SerializeField]
        GameObject prefabManaWhite;

        [SerializeField]
        GameObject prefabManaBlue;

        [SerializeField]
        GameObject prefabManaRed;

        [SerializeField]
        GameObject prefabManaGreen;

        [SerializeField]
        GameObject prefabManaColorless;
        /// <summary>
        /// Instantiated by CreateColor with no parent or position set.
        /// </summary>
        [SerializeField]
        GameObject _color;

        void ReparentUIObject(GameObject obj, Vector3 position)
        {
            // The tag lookup runs only while the field is null, so after the first call the cached
            // canvas is reused.
            if (null == canvas)
                canvas = GameObject.FindWithTag("mainCanvas").GetComponent<Canvas>();
            // SetParent keeps the world transform by default, so scale and local position are
            // reset afterwards to keep the object's prefab size and put it at the requested spot.
            obj.transform.SetParent(canvas.transform);
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = position;
            // Once parented, the object is the last child. Moving it to childCount - 3 leaves the
            // two previous last children drawn above it. For example, with four existing children
            // the new fifth one goes to index 2 and the old indices 2 and 3 become 3 and 4.
            obj.transform.SetSiblingIndex(canvas.transform.childCount - 3);
        }

        public Button CreateCancelButton(Vector3 position)
        {
            GameObject button = GameObject.Instantiate(prefabButtonCancel);

            ReparentUIObject(button, position);

            return button.GetComponent<Button>();
        }

        public EventTrigger CreateSelectButton(Vector3 position)
        {
            GameObject button = GameObject.Instantiate(prefabButtonSelect);

            ReparentUIObject(button, position);

            return button.GetComponent<EventTrigger>();
        }

        public UGUIDamageText CreateDamageText(bool enraged = false)
        {
            // The enraged flag only selects a different prefab; both variants share the
            // UGUIDamageText component.
            GameObject text = GameObject.Instantiate(enraged ? prefabDamageEnraged : prefabDamage);

            ReparentUIObject(text, Vector3.zero);

            return text.GetComponent<UGUIDamageText>();
        }

        /// <summary>
        /// Returns a floating mana-gain text for a gem color, placed at the canvas origin; callers
        /// move it afterwards.
        /// </summary>
        public UGUIDamageText CreateManaText(GemType color)
        {
            GameObject text = null;

            switch (color)
            {
                case GemType.White:
                    text = prefabManaTextWhite;
                    break;
                case GemType.Blue:
                    text = prefabManaTextBlue;
                    break;
                case GemType.Black:
                    text = prefabManaTextBlack;
                    break;
                case GemType.Green:
                    text = prefabManaTextGreen;
                    break;
                case GemType.Red:
                    text = prefabManaTextRed;
                    break;
                case GemType.Colorless:
                    text = prefabManaTextColorless;
                    break;
                case GemType.Void:
                    text = prefabManaTextVoid;
                    break;
                default:
                    break;
            }

            GameObject damage = GameObject.Instantiate(text);

            ReparentUIObject(damage, Vector3.zero);

            return damage.GetComponent<UGUIDamageText>();
        }

        public UGUIDamageText CreateHealText()
        {
            GameObject text = GameObject.Instantiate(prefabHeal);

            ReparentUIObject(text, Vector3.zero);

            return text.GetComponent<UGUIDamageText>();
        }

        public UGUIPopupView CreatePopupMessageView()
        {
            // Spawn returns the pooled Transform, so .gameObject is taken before reparenting.
            GameObject popup = PoolManager.Pools[Constants.kGameSceneViewPoolName].Spawn(prefabPopupMessage).gameObject;

            ReparentUIObject(popup, Vector3.zero);

            return popup.GetComponent<UGUIPopupView>();
        }

        /// <summary>
        /// Unlike the message popup, this one is not pooled, so each call creates a new object.
        /// </summary>
        public UGUIPopupView CreatePopupDescriptionView()
        {
            GameObject popup = GameObject.Instantiate(prefabPopupDescription);

            ReparentUIObject(popup, Vector3.zero);

            return popup.GetComponent<UGUIPopupView>();
        }

        public UGUICreatureView CreateCreatureView(bool left)
        {
            // left selects prefabCreatureLeft, otherwise prefabCreatureRight. The view is not
            // reparented here, so the caller decides where it sits.
            GameObject creature = PoolManager.Pools[Constants.kGameSceneViewPoolName].Spawn(left ? prefabCreatureLeft : prefabCreatureRight).gameObject;

            return creature.GetComponent<UGUICreatureView>();
        }

        public UGUICreatureSelectionView CreateCreatureSelectionView()
        {
            GameObject selection = GameObject.Instantiate(prefabCreatureSelection);

            ReparentUIObject(selection, Vector3.zero);

            return selection.GetComponent<UGUICreatureSelectionView>();
        }

    

        /// <summary>
        /// Pooled and returned without a parent or position; the caller places it.
        /// </summary>
        public UGUIMiniCardView CreateMiniCardView()
        {
            GameObject card = PoolManager.Pools[Constants.kGameSceneViewPoolName].Spawn(prefabMiniCard).gameObject;

            return card.GetComponent<UGUIMiniCardView>();
        }

        public UGUICardView CreateVisibleCardView()
        {
            GameObject card = PoolManager.Pools[Constants.kGameSceneViewPoolName].Spawn(prefabVisibleCard).gameObject;

			// Set on every spawn, so a card taken from the pool always uses the current
			// GameContext's AnimationParent while dragged.
			UIHoldAndDrag holdAndDrag = card.GetComponent<UIHoldAndDrag>();
			holdAndDrag.ParentOnDrag = GameContext.Instance.AnimationParent;

            return card.GetComponent<UGUICardView>();
        }

        public UGUICardView CreateHiddenCardView()
        {
            GameObject card = PoolManager.Pools[Constants.kGameSceneViewPoolName].Spawn(prefabHiddenCard).gameObject;

			// Same drag parent setup as the visible card; the two differ only in prefab.
			UIHoldAndDrag holdAndDrag = card.GetComponent<UIHoldAndDrag>();
			holdAndDrag.ParentOnDrag = GameContext.Instance.AnimationParent;

            return card.GetComponent<UGUICardView>();
        }

        public UGUIPlayerView CreatePlayerView()
        {
            // Built from an empty object rather than a prefab, and the view component is added
            // only after it is parented to the canvas.
            GameObject player = new GameObject("PlayerView");
            ReparentUIObject(player, Vector3.zero);

            return player.AddComponent<UGUIPlayerView>();
        }

        public UGUITargetSelectionView CreateTargetSelectionView()
        {
            // Same pattern as CreatePlayerView: an empty object is parented to the canvas at the
            // origin and then given its view component.
            GameObject targetSelection = new GameObject("TargetSelectionView");
            ReparentUIObject(targetSelection, Vector3.zero);

            return targetSelection.AddComponent<UGUITargetSelectionView>();
        }

        /// <summary>
        /// GemType.Void and any other value not listed fall through to the warning and return null.
        /// </summary>
        public Sprite GetSpriteForPieceType(GemType type)
        {
            switch (type)
            {
                case GemType.White:
                    return iconPieceWhite;
                case GemType.Blue:
                    return iconPieceBlue;
                case GemType.Black:
                    return iconPieceBlack;
                case GemType.Green:
                    return iconPieceGreen;
                case GemType.Red:
                    return iconPieceRed;
                case GemType.Colorless:
                    return iconPieceColorless;
                case GemType.Planeswalker:
                    return iconPiecePlaneswalker;
            }

            Debug.LogWarning(string.Format("[UGUIViewFactory] No sprite available for PieceType '{0}'", type));

            return null;
        }

        /// <summary>
        /// Returns a new instance that is not parented to the canvas; the caller must place it.
        /// </summary>
        public GameObject GetManaForColor(ManaColor color)
        {
            GameObject mana = null;

            switch (color)
            {
                case ManaColor.White:
                    mana = prefabManaWhite;
                    break;
                case ManaColor.Blue:
                    mana = prefabManaBlue;
                    break;
                case ManaColor.Black:
                    mana = prefabManaBlack;
                    break;
                case ManaColor.Green:
                    mana = prefabManaGreen;
                    break;
                case ManaColor.Red:
                    mana = prefabManaRed;
                    break;
                case ManaColor.Colorless:
                    mana = prefabManaColorless;
                    break;
                default:
                    break;
            }

            return GameObject.Instantiate(mana);
        }

        /// <summary>
        /// Uses the same icon sprites as GetSpriteForPieceType; an unlisted ManaColor logs a
        /// warning and yields null.
        /// </summary>
        public Sprite GetSpriteForManaColor(ManaColor color)
        {
            switch (color)
            {
                case ManaColor.White:
                    return iconPieceWhite;
                case ManaColor.Blue:
                    return iconPieceBlue;
                case ManaColor.Black:
                    return iconPieceBlack;
                case ManaColor.Green:
                    return iconPieceGreen;
                case ManaColor.Red:
                    return iconPieceRed;
                case ManaColor.Colorless:
                    return iconPieceColorless;
            }

            Debug.LogWarning(string.Format("[UGUIViewFactory] No sprite available for ManaColor '{0}'", color));

            return null;
        }

        /// <summary>
        /// Builds a mana counter with its color, icon and count set; it is not reparented.
        /// </summary>
        public UGUIManaCountView CreateManaCount(ManaColor color, int count)
        {
            GameObject manaCount = GameObject.Instantiate(prefabManaCount);

            UGUIManaCountView manaCountView = manaCount.GetComponent<UGUIManaCountView>();

            manaCountView.AssociatedColor = color;
            // The sprite comes from GetSpriteForManaColor, so an unmapped color leaves the image
            // with a null sprite.
            manaCountView.ColorImage.sprite = GetSpriteForManaColor(color);
            manaCountView.Count = count;

            return manaCountView;
        }

        /// <summary>
        /// Spawns a one-off match effect at a world position. Colorless and Planeswalker fall back
        /// to the white effect, while Void and other unlisted types reach the null check, log a
        /// warning and create nothing.
        /// </summary>
        public void CreateMatchParticleAtPosition(Vector3 position, GemType type)
        {
            GameObject particlePrefab = null;

            switch (type)
            {
                case GemType.White:
                    particlePrefab = prefabMatchWhite;
                    break;
                case GemType.Blue:
                    particlePrefab = prefabMatchBlue;
                    break;
                case GemType.Black:
                    particlePrefab = prefabMatchBlack;
                    break;
                case GemType.Green:
                    particlePrefab = prefabMatchGreen;
                    break;
                case GemType.Red:
                    particlePrefab = prefabMatchRed;
                    break;
                case GemType.Colorless:
                    particlePrefab = prefabMatchWhite;
                    break;
				case GemType.Planeswalker:
					particlePrefab = prefabMatchWhite;
					break;
                default:
                    break;
            }

            if (null == particlePrefab)
            {
                Debug.LogWarning(string.Format("[UGUIViewFactory] No particle prefab available for PieceType '{0}'", type));
                return;
            }

            // Uses identity rotation, whereas the row and column effects keep their prefab's
            // rotation.
            GameObject.Instantiate(particlePrefab, position, Quaternion.identity);
        }

        public void CreateRowParticleAtPosition(Vector3 position)
        {
            // Passing the prefab's own rotation keeps the effect oriented as authored, since
            // Instantiate with a position would otherwise need an explicit rotation.
            GameObject.Instantiate(prefabDestroyedRow, position, prefabDestroyedRow.transform.rotation);
        }

        public void CreateColumnParticleAtPosition(Vector3 position)
        {
            GameObject.Instantiate(prefabDestroyedColumn, position, prefabDestroyedColumn.transform.rotation);
        }

        /// <summary>
        /// Returns an unparented copy of _color.
        /// </summary>
        public GameObject CreateColor()
        {
            return GameObject.Instantiate(_color);
        }
    }
}
