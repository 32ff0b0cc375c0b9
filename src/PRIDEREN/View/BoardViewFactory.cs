/*
 * Central lookup for the scene-assigned colors, icon textures, materials and prefabs used by the
 * gem board, keyed by GemType or ManaColor. The grid builders instantiate one slot or gem object
 * per cell, and gem graphics are plain instantiations. Match particles, mana trails and ability or
 * support effects are spawned from the shared pool named by Constants.kVFXPoolName. Color and
 * texture lookups log a warning and fall back to black or null for an unhandled type, and most
 * creators return null when no prefab matches, so callers must check what they get back. Counter
 * effects are also attached to the gem they decorate.
 */
using Lorrorio.Core;
using PRIDEREN.Model;
using System;
using UnityEngine;
using PathologicalGames;

namespace PRIDEREN.View
{
	public class BoardViewFactory : SingletonBehaviour<BoardViewFactory>
	{
		// GEM COLORS ///////////////////////////////////////////////////////////

		[Header("Gem Colors")]

		[SerializeField]
		private Color _colorGemWhite;
		[SerializeField]
		private Color _colorGemBlue;
		[SerializeField]
		private Color _colorGemBlack;
		[SerializeField]
		private Color _colorGemGreen;
		[SerializeField]
		private Color _colorGemRed;
		[SerializeField]
		private Color _colorGemColorless;
		[SerializeField]
		private Color _colorGemPlaneswalker;
		[SerializeField]
		private Color _colorGemVoid;

		// GEM ICONS ////////////////////////////////////////////////////////////

		[Header("Gem Icons")]

		[SerializeField]
		private Texture2D _iconGemWhite;
		[SerializeField]
		private Texture2D _iconGemBlue;
		[SerializeField]
		private Texture2D _iconGemBlack;
		[SerializeField]
		private Texture2D _iconGemGreen;
		[SerializeField]
		private Texture2D _iconGemRed;
		[SerializeField]
		private Texture2D _iconGemColorless;
		[SerializeField]
		private Texture2D _iconGemPlaneswalker;
		[SerializeField]
		private Texture2D _iconGemVoid;

		// GEM PREFABS //////////////////////////////////////////////////////////

		[Header("Gem Prefabs")]

		[SerializeField]
		private GameObject _prefabGemWhite;
		[SerializeField]
		private GameObject _prefabGemBlue;
		[SerializeField]
		private GameObject _prefabGemBlack;
		[SerializeField]
		private GameObject _prefabGemGreen;
		[SerializeField]
		private GameObject _prefabGemRed;
		[SerializeField]
		private GameObject _prefabGemColorless;
		[SerializeField]
		private GameObject _prefabGemPlaneswalker;
		[SerializeField]
		private GameObject _prefabGemVoid;

		// GEM MATCH PARTICLE ICONS ////////////////////////////////////////////////////////

		[Header("Gem Match Particle")]

		[SerializeField]
		private Color _colorIconGemWhite;
		/// <summary>
		/// These particle colors are what GetIconColorForGemType returns and are kept apart from
		/// the gem colors read by GetColorForGemType and GetColorForManaColor.
		/// </summary>
		[SerializeField]
		private Color _colorIconGemBlue;
		[SerializeField]
		private Color _colorIconGemBlack;
		[SerializeField]
		private Color _colorIconGemGreen;
		[SerializeField]
		private Color _colorIconGemRed;
		[SerializeField]
		private Color _colorIconGemColorless;
		[SerializeField]
		private Color _colorIconGemPlaneswalker;
		[SerializeField]
		private Color _colorIconGemVoid;

		// PLAYER MATERIALS /////////////////////////////////////////////////

		[Header("Player Materials")]

		[SerializeField]
		private Material _playerControlledActivatedAbilityMaterial;
		[SerializeField]
		private Material _opponentControlledActivatedAbilityMaterial;

		// BOARD  ///////////////////////////////////////////////////

		[Header("Board")]

		[SerializeField]
		private GameObject prefabGem;
		/// <summary>
		/// Each board prefab must carry the view component fetched after instantiation (GemView on
		/// prefabGem, BoardSlotView here), or the grid builders store null in those cells.
		/// </summary>
		[SerializeField]
		private GameObject prefabBoardSlot;

		// GEM MATCH PARTICLE ////////////////////////////////////////////////////////

		[Header("Gem Match Particle")]

		[SerializeField]
		private GameObject prefabMatchWhite;
		[SerializeField]
		private GameObject prefabMatchBlue;
		[SerializeField]
		private GameObject prefabMatchBlack;
		[SerializeField]
		private GameObject prefabMatchGreen;
		[SerializeField]
		private GameObject prefabMatchRed;
		[SerializeField]
		private GameObject prefabMatchColorless;
		[SerializeField]
		private GameObject prefabMatchPlaneswalker;
		[SerializeField]
		private GameObject prefabMatchVoid;

		// MANA TRAIL ////////////////////////////////////////////////////////

		[Header("Mana Trails")]

		[SerializeField]
		private GameObject prefabManaTrailWhite;
		[SerializeField]
		private GameObject prefabManaTrailBlue;
		[SerializeField]
		private GameObject prefabManaTrailBlack;
		[SerializeField]
		private GameObject prefabManaTrailGreen;
		[SerializeField]
		private GameObject prefabManaTrailRed;
		[SerializeField]
		private GameObject prefabManaTrailColorless;
		[SerializeField]
		private GameObject prefabManaTrailPlaneswalker;
		[SerializeField]
		private GameObject prefabManaTrailVoid;

		/// <summary>
		/// The row and column clear effects spawn with the prefab's own rotation, whereas match
		/// particles and mana trails spawn with Quaternion.identity.
		/// </summary>
		[SerializeField]
		private GameObject prefabDestroyedRow;
		[SerializeField]
		private GameObject prefabDestroyedColumn;

		// ACTIVATED GEMS ////////////////////////////////////////////////////////

		[Header("Activated Gems")]

		[SerializeField]
		private GameObject prefabActivatedAbilityWhite;
		[SerializeField]
		private GameObject prefabActivatedAbilityBlue;
		[SerializeField]
		private GameObject prefabActivatedAbilityBlack;
		[SerializeField]
		private GameObject prefabActivatedAbilityGreen;
		[SerializeField]
		private GameObject prefabActivatedAbilityRed;

		/// <summary>
		/// One prefab serves every gem type, because CreateActivatedAdaptAbilityEffect takes no
		/// type.
		/// </summary>
		[Header("Adapted Gem")]
		[SerializeField]
		private GameObject prefabActivatedAbilityAdapted;

		[Header("--")]
		[SerializeField]
		private GameObject prefabDamage;

		[SerializeField]
		private GameObject prefabSupportPlaceholder;

		// SUPPORT GEMS ////////////////////////////////////////////////////////

		[Header("Support Gems")]

		[SerializeField]
		private GameObject prefabSupportWhite;
		[SerializeField]
		private GameObject prefabSupportBlue;
		[SerializeField]
		private GameObject prefabSupportBlack;
		[SerializeField]
		private GameObject prefabSupportGreen;
		[SerializeField]
		private GameObject prefabSupportRed;

		// VANGUARD SUPPORT GEMS ///////////////////////////////////////////

		[Header("Vanguard Gems")]

		[SerializeField]
		private GameObject prefabVanguardSupportWhite;
		[SerializeField]
		private GameObject prefabVanguardSupportBlue;
		[SerializeField]
		private GameObject prefabVanguardSupportBlack;
		[SerializeField]
		private GameObject prefabVanguardSupportGreen;
		[SerializeField]
		private GameObject prefabVanguardSupportRed;

		// SUPPORT ACTIVATED GEMS ////////////////////////////////////////////////////////

		[Header("Support Effect")]

		[SerializeField]
		private GameObject prefabTrappedAbility;
		[SerializeField]
		private GameObject prefabEnergized;

		/// <summary>
		/// Both counter groups below are spawned as children of the target gem rather than left at
		/// the pool root.
		/// </summary>
		[Header("Support Activated Effects")]

		[SerializeField]
		private GameObject prefabCounterActivatedAbilityWhite;
		[SerializeField]
		private GameObject prefabCounterActivatedAbilityBlue;
		[SerializeField]
		private GameObject prefabCounterActivatedAbilityBlack;
		[SerializeField]
		private GameObject prefabCounterActivatedAbilityGreen;
		[SerializeField]
		private GameObject prefabCounterActivatedAbilityRed;

		[Header("Support Counter Effects")]

		[SerializeField]
		private GameObject prefabCounterSupportWhite;
		[SerializeField]
		private GameObject prefabCounterSupportBlue;
		[SerializeField]
		private GameObject prefabCounterSupportBlack;
		[SerializeField]
		private GameObject prefabCounterSupportGreen;
		[SerializeField]
		private GameObject prefabCounterSupportRed;

		/// <summary>
		/// CreateCounterSupportEffect uses this prefab for GemType.Void, the only entry in that
		/// lookup outside the five colors.
		/// </summary>
		[SerializeField]
		private GameObject prefabCounterSupportReinforceLost;

		/// <summary>
		/// SetParent keeps the world transform by default and may change the local scale to
		/// compensate. Resetting the local scale to one afterwards and setting localPosition places
		/// obj at position in the parent's own space.
		/// </summary>
		void ReparentObject(Transform obj, Transform parent, Vector3 position)
		{
			obj.SetParent (parent);
			obj.localScale = Vector3.one;
			obj.localPosition = position;
		}

		/// <summary>
		/// The array is indexed [x, y] with width first and filled with y in the outer loop. For
		/// width 8 and height 8, this instantiates 64 separate slot objects, all unparented and
		/// with no position set, so layout is left to the caller.
		/// </summary>
		public BoardSlotView[,] CreateBoardSlotsView(int width, int height) 
		{
			var slots = new BoardSlotView[width, height];
			for (int y = 0; y < height; ++y) 
			{
				for (int x = 0; x < width; ++x)
				{
					slots[x, y] = CreateBoardSlotView();
				}
			}
			return slots;
		}

		/// <summary>
		/// This has the same layout and loop as CreateBoardSlotsView, filling pieces[x, y] with a
		/// fresh gem view for every cell.
		/// </summary>
		public GemView[,] CreateGemView(int width, int height)
		{
			var pieces = new GemView[width, height];
			for (int y = 0; y < height; ++y) 
			{
				for (int x = 0; x < width; ++x)
				{
					pieces[x, y] = CreateGemView();
				}
			}
			return pieces;
		}

		public BoardSlotView CreateBoardSlotView()
		{
			// All slots share the name "Slot", so they cannot be told apart by name in the
			// hierarchy.
			var go = Instantiate (prefabBoardSlot);
			go.name = "Slot";
			var view = go.GetComponent<BoardSlotView>();
			return view;
		}

		public GemView CreateGemView()
		{
			var go = Instantiate (prefabGem);
			go.name = "Gem";
			var view = go.GetComponent<GemView> ();
			return view;
		}

		/// <summary>
		/// A type with no case, or a case whose prefab field is unassigned, gives null instead of
		/// an object. The result is a fresh, unparented instance that does not come from the VFX
		/// pool.
		/// </summary>
		public GameObject CreateGemGraphic(GemType type)
		{
			GameObject prefab = null;

			switch (type) 
			{
			case GemType.White		: prefab = _prefabGemWhite; break;
			case GemType.Blue		: prefab = _prefabGemBlue; break;
			case GemType.Black		: prefab = _prefabGemBlack; break;
			case GemType.Green		: prefab = _prefabGemGreen; break;
			case GemType.Red		: prefab = _prefabGemRed; break;
			case GemType.Colorless	: prefab = _prefabGemColorless; break;
			case GemType.Planeswalker: prefab = _prefabGemPlaneswalker; break;
			case GemType.Void		: prefab = _prefabGemVoid; break;
			}

			return prefab != null ? Instantiate (prefab) : null;
		}

		/// <summary>
		/// This reads the same fields as GetColorForManaColor, so changing one gem color also
		/// changes the matching mana color. Any type outside the eight cases logs a warning and
		/// returns black.
		/// </summary>
		public Color GetColorForGemType(GemType type)
		{
			switch (type) 
			{
			case GemType.White		: return _colorGemWhite;
			case GemType.Blue		: return _colorGemBlue;
			case GemType.Black		: return _colorGemBlack;
			case GemType.Green		: return _colorGemGreen;
			case GemType.Red		: return _colorGemRed;
			case GemType.Colorless	: return _colorGemColorless;
			case GemType.Planeswalker: return _colorGemPlaneswalker;
			case GemType.Void		: return _colorGemVoid;
			}
			Debug.LogWarning (String.Format("[UGUIViewFactory] No color available for PieceType '{0}'", type));
			return Color.black;
		}

		/// <summary>
		/// This follows the same eight cases as GetColorForGemType but reads the particle icon
		/// colors. An unhandled type also logs a warning and gives black.
		/// </summary>
		public Color GetIconColorForGemType(GemType type)
		{
			switch (type) 
			{
			case GemType.White		: return _colorIconGemWhite;
			case GemType.Blue		: return _colorIconGemBlue;
			case GemType.Black		: return _colorIconGemBlack;
			case GemType.Green		: return _colorIconGemGreen;
			case GemType.Red		: return _colorIconGemRed;
			case GemType.Colorless	: return _colorIconGemColorless;
			case GemType.Planeswalker: return _colorIconGemPlaneswalker;
			case GemType.Void		: return _colorIconGemVoid;
			}
			Debug.LogWarning (String.Format("[UGUIViewFactory] No color available for PieceType '{0}'", type));
			return Color.black;
		}

		/// <summary>
		/// An unhandled type returns null after the warning, so callers that assign the result to a
		/// material or image must accept a missing texture.
		/// </summary>
		public Texture2D GetTextureForGemType (GemType type)
		{
			switch (type) 
			{
			case GemType.White: return _iconGemWhite;
			case GemType.Blue: return _iconGemBlue;
			case GemType.Black: return _iconGemBlack;
			case GemType.Green: return _iconGemGreen;
			case GemType.Red: return _iconGemRed;
			case GemType.Colorless: return _iconGemColorless;
			case GemType.Planeswalker : return _iconGemPlaneswalker;
			case GemType.Void : return _iconGemVoid;
			}
			Debug.LogWarning (String.Format("[UGUIViewFactory] No sprite available for GemType '{0}'", type));
			return null; 
		}

		/// <summary>
		/// Only seven ManaColor values have cases, each mapped onto the gem color of the same name.
		/// Any other value logs a warning and returns black.
		/// </summary>
		public Color GetColorForManaColor(Data.ManaColor color)
		{
			switch (color) 
			{
			case Data.ManaColor.White	: return _colorGemWhite;			
			case Data.ManaColor.Blue	: return _colorGemBlue;			
			case Data.ManaColor.Black	: return _colorGemBlack;			
			case Data.ManaColor.Green	: return _colorGemGreen;			
			case Data.ManaColor.Red		: return _colorGemRed;			
			case Data.ManaColor.Colorless	: return _colorGemColorless;
			case Data.ManaColor.Void : return _colorGemVoid;
			}
			Debug.LogWarning (String.Format("[UGUIViewFactory] No color available for ManaColor '{0}'", color));
			return Color.black;
		}

		/// <summary>
		/// Because of the default case, an unlisted type gets the colorless particle. The null
		/// check therefore only fires when the selected prefab field is unassigned. The instance is
		/// spawned at position with no rotation, and its Transform is returned.
		/// </summary>
		public Transform CreateMatchParticleAtPosition(Vector3 position, GemType type)
		{
			GameObject prefab = null;

			switch (type) 
			{
			case GemType.White		: prefab = prefabMatchWhite; break;
			case GemType.Blue		: prefab = prefabMatchBlue; break;
			case GemType.Black		: prefab = prefabMatchBlack; break;
			case GemType.Green		: prefab = prefabMatchGreen; break;
			case GemType.Red		: prefab = prefabMatchRed; break;
			case GemType.Colorless	: prefab = prefabMatchColorless; break;
			case GemType.Planeswalker: prefab = prefabMatchPlaneswalker; break;
			case GemType.Void		: prefab = prefabMatchVoid; break;
			default: prefab = prefabMatchColorless; break;
			}

			if (null == prefab) 
			{
				Debug.LogWarning (String.Format("[BoarViewFactory] No particle prefab available for PieceType '{0}'", type));
				return null;
			}

			return PoolManager.Pools[Constants.kVFXPoolName].Spawn(prefab, position, Quaternion.identity);
		}

		/// <summary>
		/// Note the argument order: type first, position second, the reverse of
		/// CreateMatchParticleAtPosition. There is no default case here, so an unlisted type logs a
		/// warning and returns null.
		/// </summary>
		public Transform CreateManaTrail(GemType type, Vector3 position)
		{
			GameObject prefab = null;

			switch (type) 
			{
			case GemType.White		: prefab = prefabManaTrailWhite; break;
			case GemType.Blue		: prefab = prefabManaTrailBlue; break;
			case GemType.Black		: prefab = prefabManaTrailBlack; break;
			case GemType.Green		: prefab = prefabManaTrailGreen; break;
			case GemType.Red		: prefab = prefabManaTrailRed; break;
			case GemType.Colorless	: prefab = prefabManaTrailColorless; break;
			case GemType.Planeswalker: prefab = prefabManaTrailPlaneswalker; break;
			case GemType.Void		: prefab = prefabManaTrailVoid; break;
			}

			if (null == prefab) 
			{
				Debug.LogWarning (String.Format("[BoardViewFactory] No particle prefab available for PieceType '{0}'", type));
				return null;
			}

			return PoolManager.Pools[Constants.kVFXPoolName].Spawn(prefab, position, Quaternion.identity);
		}

		public GameObject CreateActivatedAdaptAbilityEffect()
		{
			var prefab = prefabActivatedAbilityAdapted;
			// The pool's Spawn gives back a Transform, and .gameObject hands the caller the
			// spawned object itself.
			return prefab == null ? null : PoolManager.Pools[Constants.kVFXPoolName].Spawn (prefab).gameObject;
		}

		/// <summary>
		/// Only the five colored types have activated-ability effects. Colorless, Planeswalker,
		/// Void and any other type return null with no warning. The spawn call receives no position
		/// or rotation.
		/// </summary>
		public GameObject CreateActivatedAbilityEffect(GemType type)
		{
			GameObject prefab = null;

			switch (type) 
			{
			case GemType.White : prefab = prefabActivatedAbilityWhite; break;
			case GemType.Blue : prefab = prefabActivatedAbilityBlue; break;
			case GemType.Black : prefab = prefabActivatedAbilityBlack; break;
			case GemType.Green : prefab = prefabActivatedAbilityGreen; break;
			case GemType.Red : prefab = prefabActivatedAbilityRed; break;
			}

			return prefab == null ? null : PoolManager.Pools[Constants.kVFXPoolName].Spawn (prefab).gameObject;
		}

		/// <summary>
		/// This uses the same five-color rule as CreateActivatedAbilityEffect: any other type
		/// silently returns null.
		/// </summary>
		public GameObject CreateSupportEffect(GemType type)
		{
			GameObject prefab = null;

			switch (type) 
			{
			case GemType.White		: prefab = prefabSupportWhite; break;
			case GemType.Blue		: prefab = prefabSupportBlue; break;
			case GemType.Black		: prefab = prefabSupportBlack; break;
			case GemType.Green		: prefab = prefabSupportGreen; break;
			case GemType.Red		: prefab = prefabSupportRed; break;
			}
			return prefab == null ? null : PoolManager.Pools[Constants.kVFXPoolName].Spawn (prefab).gameObject;
		}

		/// <summary>
		/// This is the vanguard counterpart of CreateSupportEffect, with the same five colors and
		/// the same silent null for other types.
		/// </summary>
		public GameObject CreateVanguardSupportEffect(GemType type)
		{
			GameObject prefab = null;

			switch (type) 
			{
			case GemType.White: prefab = prefabVanguardSupportWhite; break;
			case GemType.Blue: prefab = prefabVanguardSupportBlue; break;
			case GemType.Black: prefab = prefabVanguardSupportBlack; break;
			case GemType.Green: prefab = prefabVanguardSupportGreen; break;
			case GemType.Red: prefab = prefabVanguardSupportRed; break;
			}
			return prefab == null ? null : PoolManager.Pools[Constants.kVFXPoolName].Spawn (prefab).gameObject;
		}

		/// <summary>
		/// The instance comes from the VFX pool with no position or rotation argument. It is null
		/// only if the prefab field is unassigned.
		/// </summary>
		public GameObject CreateTrappedAbilityEffect()
		{
			return prefabTrappedAbility == null ? null : PoolManager.Pools[Constants.kVFXPoolName].Spawn (prefabTrappedAbility).gameObject;
		}

		public GameObject CreateEnergizedEffect()
		{
			return prefabEnergized == null ? null : PoolManager.Pools[Constants.kVFXPoolName].Spawn (prefabEnergized).gameObject;
		}

		/// <summary>
		/// The instance spawns at position with prefabDestroyedRow's own rotation and is not
		/// returned, so the caller cannot move or reparent it through this call.
		/// </summary>
		public void CreateRowParticleAtPosition(Vector3 position)
		{
			PoolManager.Pools[Constants.kVFXPoolName].Spawn(prefabDestroyedRow, position, prefabDestroyedRow.transform.rotation);
		}

		/// <summary>
		/// This mirrors CreateRowParticleAtPosition, using the column prefab and its rotation.
		/// </summary>
		public void CreateColumnParticleAtPosition(Vector3 position)
		{
			PoolManager.Pools[Constants.kVFXPoolName].Spawn(prefabDestroyedColumn, position, prefabDestroyedColumn.transform.rotation);
		}

		/// <summary>
		/// These two getters let views pick the activated-ability material by which side controls
		/// the gem.
		/// </summary>
		public Material GetPlayerControlledActivatedAbilityMaterial()
		{
			return _playerControlledActivatedAbilityMaterial;
		}

		public Material GetOpponentControlledActivatedAbilityMaterial()
		{
			return _opponentControlledActivatedAbilityMaterial;
		}

		/// <summary>
		/// The effect is parented to gem with worldPositionStays false, then centred on it at unit
		/// local scale, so it moves with the gem. Only the five colored types produce an effect;
		/// any other type returns null.
		/// </summary>
		public Transform CreateCounterActivatedAbilityEffect(Transform gem, GemType type)
		{
			GameObject prefab = null;

			switch (type) 
			{
			case GemType.White: prefab = prefabCounterActivatedAbilityWhite; break;
			case GemType.Blue: prefab = prefabCounterActivatedAbilityBlue; break;
			case GemType.Black: prefab = prefabCounterActivatedAbilityBlack; break;
			case GemType.Green: prefab = prefabCounterActivatedAbilityGreen; break;
			case GemType.Red: prefab = prefabCounterActivatedAbilityRed; break;
			}
			var go = prefab == null ? null :  PoolManager.Pools [Constants.kVFXPoolName].Spawn (prefab);
			// Here go is the spawned Transform, not a GameObject, which is why SetParent and the
			// local position and scale are set on it directly.
			if (go != null)
			{
				go.SetParent (gem, false);
				go.localPosition = Vector3.zero;
				go.localScale = Vector3.one;
			}
			return go;
		}

		/// <summary>
		/// This works like CreateCounterActivatedAbilityEffect but also accepts Void, which maps to
		/// prefabCounterSupportReinforceLost. The result is parented and centred on gem the same
		/// way.
		/// </summary>
		public Transform CreateCounterSupportEffect(Transform gem, GemType type)
		{
			GameObject prefab = null;

			switch (type) 
			{
			case GemType.White: prefab = prefabCounterSupportWhite; break;
			case GemType.Blue: prefab = prefabCounterSupportBlue; break;
			case GemType.Black: prefab = prefabCounterSupportBlack; break;
			case GemType.Green: prefab = prefabCounterSupportGreen; break;
			case GemType.Red: prefab = prefabCounterSupportRed; break;
			case GemType.Void: prefab = prefabCounterSupportReinforceLost; break;
			}
			var go = prefab == null ? null :  PoolManager.Pools [Constants.kVFXPoolName].Spawn (prefab);
			if (go != null)
			{
				go.SetParent (gem, false);
				go.localPosition = Vector3.zero;
				go.localScale = Vector3.one;
			}
			return go;
		}
	}
}
