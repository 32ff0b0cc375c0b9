/*
 * Wraps a planeswalker entity's static PlaneswalkerData together with the player's saved
 * PlaneswalkerInfo, and derives the live stats from both. CalculateStats is the hub. It turns
 * total XP into a level, resets HP, regeneration, mana bonuses and card limits to their base
 * values, then replays each per-level bonus up to that level, including ability unlocks and
 * rank-ups for the normal and alternate forms. Damage and XP are stored on the info object and
 * read back clamped. Regeneration is predicted from the time since the damage timestamp and is not
 * written back. The alternate-form flag picks which name, art and abilities the accessors return,
 * and the store helpers search the cached product list for products whose first planeswalker ID is
 * StaticId.
 */
using UnityEngine;
using System.Collections.Generic;
using PRIDEREN.Data;
using Lorrorio.Localization;

namespace PRIDEREN.Model
{
	/// <summary>
	/// The debugger shows the DebuggerDisplay property, which is the current form's Name.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("{DebuggerDisplay}")]
	public class Planeswalker
	{
#region Variables

		// Serialized
		Entity _entity;

		// Self-Evolving Data
		PlaneswalkerData	_data;
		/// <summary>
		/// May be null, as with the one-argument constructor. The getters below then fall back to
		/// full HP, zero damage and zero XP, but the mutating methods read it directly.
		/// </summary>
		PlaneswalkerInfo	_info;

		// Computed Data
		string			_localizedName;
		/// <summary>
		/// Everything from here to the card limits is overwritten by each CalculateStats call, so
		/// values set from outside last only until the next recalculation.
		/// </summary>
		int				_level;
		int				_maxHp;
		/// <summary>
		/// HP regained since the damage timestamp, capped at the recorded damage. It is subtracted
		/// only in the predicted HP getters.
		/// </summary>
		int				_hpRegenerated;
		int				_currentRegeneration;
		int				_currentXp;
		/// <summary>
		/// Each inner list holds every ability entry sharing one AbilityID at its currently reached
		/// rank, and the outer list is sorted by that ID.
		/// </summary>
		List<List<PlaneswalkerAbilityData>>	_currentAbilities;
		List<List<PlaneswalkerAbilityData>>	_currentAlternateAbilities;
		bool			_locked;
		bool			_unreleased;
		/// <summary>
		/// Updated only by CalculateTimeUntilNextHpRegeneration, so it is stale until that method
		/// runs.
		/// </summary>
		long			_millisecondsUntilNextRegeneration;
		MatchBonusPool	m_pMatchBonusPool;
		int				_creaturesMax;
		int				_spellsMax;
		int				_supportsMax;
		
		// Noob zone local data
		bool			_noRegeneration;
		bool			_alternateFormActive;

		// Custom decks of the PW
		List<Deck>		_themeDecks;
		List<Deck>		_customDecks;
#endregion

#region Constructor

		public Planeswalker (Entity entity)
		{
			// A missing PlaneswalkerData is only logged. The constructor still goes on to
			// CalculateStats, which reads Data.
			_entity = entity;
			_data = entity.GetComponent<PlaneswalkerData>();
			if (_data == null)
			{
				Debug.LogError("[Planeswalker] Entity missing 'PlaneswalkerData' component");
			}

			_customDecks = new List<Deck>();
			_themeDecks = new List<Deck>();

			// With no info, TotalExperience is 0, so the level is whatever the progression
			// database gives for zero XP.
			CalculateStats();
		}

		public Planeswalker (Entity entity, PlaneswalkerInfo info, bool noRegeneration = false)
		{
			_entity = entity;
			_info = info;
			_data = entity.GetComponent<PlaneswalkerData>();
			if (_data == null)
			{
				Debug.LogError("[Planeswalker] Entity missing 'PlaneswalkerData' component");
			}

			_customDecks = new List<Deck>();
			_themeDecks = new List<Deck>();

			_noRegeneration = noRegeneration;

			// The flag is stored before CalculateStats, because CalculateStats ends by calling
			// CalculateHpRegenerated, which reads it.
			CalculateStats();
		}

#endregion

#region Static Accessors 

		public PlaneswalkerData Data
		{
			get
			{
				return _data;
			}
		}

		public CardArtData Art
		{
			get
				{
				if (_alternateFormActive)
				{
					return Data.AlternateArt;	
				}
									
				return Data.Art;
			}
		}
		
		public PlaneswalkerInfo Info
		{
			get
			{
				return _info;
			}
		}

		public bool Owned
		{
			get
			{
				// Owned needs both an info object and a non-empty Id. An info loaded without an Id
				// counts as not owned.
				return _info != null && !string.IsNullOrEmpty(_info.Id);
			}
		}

		public string Id
		{
			get
			{
				if (_info == null)
				{
					return string.Empty;
				}

				return _info.Id;
			}
			set
			{
				if (_info == null)
				{
					return;
				}

				_info.Id = value;
			}
		}

		public string Name
		{
			get
			{
				if (_alternateFormActive)
				{
					return Data.AlternateName;	
				}
									
				return Data.Name;
			}
		}

		/// <summary>
		/// The lookup result is cached and cleared only when the alternate form changes. An empty
		/// result is looked up again on every read.
		/// </summary>
		public string LocalizedName
		{
			get
			{
				if (string.IsNullOrEmpty(_localizedName))
				{
					_localizedName = Localization.GetString(Name);
				}
				return _localizedName;
			}
		}

		public string StaticId
		{
			get
			{
				// The getter reads the entity's Id while the setter writes _info.StaticId, so a
				// value set here is not what a later get returns.
				return _entity.Id;
			}
			set
			{
				if (_info == null)
				{
					return;
				}

				_info.StaticId = value;
			}
		}

		public int Level
		{
			get
			{
				return _level;
			}
		}

		public int BaseHp
		{
			get
			{
				// Reads the component from the entity on each call rather than using the cached
				// _data field.
				return _entity.GetComponent<PlaneswalkerData>().BaseHp;
			}
		}

		public int MaxHp
		{
			get
			{
				return _maxHp;
			}
		}

		public int CurrentHp
		{
			get
			{
				if (_info == null)
				{
					return _maxHp;
				}

				// How to use damageTaken? - Is this the absolute truth or subject to health regeneration?
				return _maxHp - DamageTaken;
			}
		}

		public int PredictedCurrentHp
		{
			get
			{
				if (_info == null)
				{
					return _maxHp;
				}

				// How to use damageTaken? - Is this the absolute truth or subject to health regeneration?
				return _maxHp - PredictedDamageTaken;
			}
		}

		public int DamageTaken
		{
			get
			{
				if (_info == null)
				{
					return 0;
				}

				// Damage is clamped to the range 0 to MaxHp. For example, a stored value of 30
				// with MaxHp 25 reads as 25, and -4 reads as 0.
				int takenDamage = Mathf.Max(_info.DamageTaken, 0);
				return Mathf.Min(takenDamage, _maxHp);
			}
		}

		public int PredictedDamageTaken
		{
			get
			{
				if (_info == null)
				{
					return 0;
				}

				// Subtracts the HP regained so far before clamping. For example, damage 20 with 8
				// regenerated gives 12, so PredictedCurrentHp is MaxHp minus 12.
				int takenDamage = Mathf.Max(_info.DamageTaken - _hpRegenerated, 0);

				// Max hp limit for max taken damage
				return Mathf.Min(takenDamage, _maxHp);
			}
		}

		public int BaseRegeneration
		{
			get
			{
				return _entity.GetComponent<PlaneswalkerData>().BaseRegeneration;
			}
		}

		public int CurrentRegeneration
		{
			get
			{
				return _currentRegeneration;
			}
		}

		public int CurrentExperience
		{
			get
			{
				return _currentXp;
			}
		}

		public int ExperienceRequired
		{
			get
			{
				// Recalculate to make sure our baseline data matches our info (that was loaded)
				CalculateStats();

				// Returns the cumulative XP threshold for the next level, not the amount still
				// missing.
				return CalculateExperienceRequiredToLevel(_level+1);
			}
		}

		public int AdditionalExperienceRequired
		{
			get
			{
				// Recalculate to make sure our baseline data matches our info (that was loaded)
				CalculateStats();

				// Returns the XP step between the current level and the next, as defined by the
				// progression database.
				return GetAdditionalExpRequiredToLevel(_level+1);
			}
		}

		public int TotalExperience
		{
			get
			{
				if (_info == null)
				{
					return 0;
				}

				return _info.Xp;
			}
		}

		public bool Locked
		{
			get 
			{
				return _locked;
			}
			set
			{
				_locked = value;			
			}
		}

		public bool Unreleased
		{
			get 
			{
				return _unreleased;
			}
			set
			{
				_unreleased = value;			
			}
		}
		
		public long MillisecondsUntilNextRegeneration
		{
			get
			{
				return _millisecondsUntilNextRegeneration;
			}
		}

		public bool IsMaxLevel
		{
			get
			{
				// Compared with >= so a level above Data.MaxLevel still counts as maximum.
				return _level >= Data.MaxLevel;
			}
		}
#endregion

#region Instance Accessors

		public void ResetDamageTaken()
		{
			if (_info != null)
			{
				_info.DamageTaken = 0;
			}
		}

		public MatchBonusPool MatchBonusPool
		{
			get
			{
				return m_pMatchBonusPool;
			}
			set
			{
				m_pMatchBonusPool = value;
			}
		}
		
		public int CreaturesMax
		{
			get
			{
				return _creaturesMax;
			}
			
			set
			{
				_creaturesMax = value;
			}
		}
		
		public int SpellsMax
		{
			get
			{
				return _spellsMax;
			}
			
			set
			{
				_spellsMax = value;
			}
		}

		public int SupportsMax
		{
			get
			{
				return _supportsMax;
			}
			
			set
			{
				_supportsMax = value;
			}
		}

		public int CreatureCardCopies
		{
			get
			{
				// A missing CardCopies object or a count of zero or below falls back to
				// Constants.kCardCopies. So setting 0 through the setter makes the getter return
				// that default.
				return (Data.CardCopies != null && Data.CardCopies.Creatures > 0) ? Data.CardCopies.Creatures : Constants.kCardCopies;
			}
			set
			{
				// Creates the CardCopiesInfo on first write so the three setters can be used in
				// any order.
				if (Data.CardCopies == null) Data.CardCopies = new CardCopiesInfo();
				Data.CardCopies.Creatures = value;
			}
		}

		public int SpellCardCopies
		{
			get
			{
				return (Data.CardCopies != null && Data.CardCopies.Spells > 0) ? Data.CardCopies.Spells : Constants.kCardCopies;
			}
			set
			{
				if (Data.CardCopies == null) Data.CardCopies = new CardCopiesInfo();
				Data.CardCopies.Spells = value;
			}
		}

		public int SupportCardCopies
		{
			get
			{
				return (Data.CardCopies != null && Data.CardCopies.Supports > 0) ? Data.CardCopies.Supports : Constants.kCardCopies;
			}
			set
			{
				if (Data.CardCopies == null) Data.CardCopies = new CardCopiesInfo();
				Data.CardCopies.Supports = value;
			}
		}

		public List<PlaneswalkerAbilityData> Abilities
		{
			get
			{
				if (_alternateFormActive)
				{
					return Data.AlternateAbilities;	
				}
									
				return Data.Abilities;
			}
		}

		public string ArtMenu
		{
			get
			{
				if (_alternateFormActive)
				{
					return Data.AlternateArtMenu;	
				}
									
				return Data.ArtMenu;
			}
		}

		public string ArtGameScene
		{
			get
			{
				if (_alternateFormActive)
				{
					return Data.AlternateArtGameScene;	
				}
									
				return Data.ArtGameScene;
			}
		}

		public bool AlternateFormActive
		{
			set
			{
				if (_alternateFormActive != value)
				{
					// Clearing the cache makes LocalizedName look up the other form's name on its
					// next read.
					_localizedName = null;
				}
				_alternateFormActive = value;
			}
			get
			{
				return _alternateFormActive;
			}
		}

		public bool HasAlternateForm
		{
			get
			{
				// Having an alternate form is decided only by the alternate ability list being
				// non-empty, not by the alternate name or art.
				return Data.AlternateAbilities != null && Data.AlternateAbilities.Count > 0;				
			}
		}

		public List<Deck> CustomDecks
		{
			get
			{
				return _customDecks;
			}
			set
			{
				_customDecks = value;
			}
		}

		public List<Deck> ThemeDecks
		{
			get
			{
				return _themeDecks;
			}
			set
			{
				_themeDecks = value;
			}
		}

		public bool IsAvailableInStore
		{
			get
			{
				// Only locked planeswalkers can be offered, so an unlocked one always reports
				// false.
				if (!Locked)
				{
					return false;
				}

				bool isInStore;
				bool isAvailableSoon;
				bool IsInVisibleSegment;
				bool IsInPurchasableSegment;
				GetProductAvailability(out isInStore, out isAvailableSoon, out IsInVisibleSegment, out IsInPurchasableSegment);

				// All three conditions must hold. A product that is in store but in a segment that
				// cannot buy it is not treated as available.
				return isInStore && IsInVisibleSegment && IsInPurchasableSegment;
			}
		}

		public bool WillBeAvailableSoon
		{
			get
			{
				if (!Locked)
				{
					return false;
				}

				bool isInStore;
				bool isAvailableSoon;
				bool IsInVisibleSegment;
				bool IsInPurchasableSegment;
				GetProductAvailability(out isInStore, out isAvailableSoon, out IsInVisibleSegment, out IsInPurchasableSegment);

				// Like IsAvailableInStore, this needs Locked. GetProductAvailability reports
				// "soon" only for a product that is not already in store at that point.
				return isAvailableSoon;
			}
		}

		public Product GetProduct()
		{
			List<Product> products;
			// Returns null when the product cache is not loaded.
			if (ApplicationContextProxy.ApplicationContext.DataCache.TryGetCachedData(DataCache.Cache.PlaneswalkerProducts, out products))
			{
				for (int i = 0; i < products.Count; ++i)
				{
					var product = products[i];

					if (product.Enabled)
					{
						List<string> planeswalkerIds = product.PlaneswalkerIds;
						if (planeswalkerIds != null && planeswalkerIds.Count > 0)
						{
							// Only the first planeswalker ID of a product is matched against
							// StaticId. Products that list this planeswalker later are ignored.
							if (planeswalkerIds[0] == StaticId)
							{
								// A product with no dates is always valid. A product with dates
								// must contain the current network time, unless
								// ApplicationContextProxy.Nicol.Bolas is true. The first product
								// passing these checks is returned.
								if (product.Dates == null || product.Dates.Count == 0 || NetworkTime.IsInDateRangeList(product.Dates) || ApplicationContextProxy.Nicol.Bolas)
								{
									return product;
								}
							}
						}
					}
				}
			}

			return null;
		}

#endregion

#region Methods

		public void SetInfo (PlaneswalkerInfo info)
		{
			_info = info;
			// Recalculates at once so level, HP and abilities match the newly loaded XP and
			// damage.
			CalculateStats();
		}

		public List<Deck> GetAllDecks (bool bIncludeVIP = false)
		{
			List<Deck> lDecks = new List<Deck>();
			// Theme decks come first, then custom decks. VIP decks, when requested, are appended
			// after both.
			lDecks.AddRange(_themeDecks);
			lDecks.AddRange(_customDecks);

			if (bIncludeVIP)
			{
				IDeckDatabase deckDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IDeckDatabase>();
				for (int iDeckCounter = 0; iDeckCounter < _data.CustomDecks.Count; iDeckCounter++)
				{
					// Each static deck ID in the data is looked up in the user's collection first.
					// Only when the collection has no copy is a new Deck built from the deck
					// database.
					Deck pDeck = ApplicationContextProxy.UserProfile.Collection.GetDeckByStaticId(_data.CustomDecks[iDeckCounter]);
					if (pDeck == null)
					{
						pDeck = new Deck(deckDatabase.GetDeck(_data.CustomDecks[iDeckCounter]), null);
					}

					// Only decks flagged VIP are added. The Contains check keeps a collection deck
					// already in the theme or custom lists from being added twice.
					if (pDeck.IsDeckVIP && !lDecks.Contains(pDeck))
					{
						lDecks.Add(pDeck);
					}
				}
			}
			
			return lDecks;
		}

		public Deck GetDeck(string id)
		{
			// Custom decks are searched before theme decks, so if both share an id the custom deck
			// wins.
			for(int i = 0; i < _customDecks.Count; ++i)
			{
				if (_customDecks[i].Id == id)
				{
					return _customDecks[i];
				}
			}

			for(int i = 0; i < _themeDecks.Count; ++i)
			{
				if (_themeDecks[i].Id == id)
				{
					return _themeDecks[i];
				}
			}
			
			return null;
		}

		public Deck GetDeckByStaticId(string staticId)
		{
			for (int i = 0; i < _customDecks.Count; ++i)
			{
				// Matches on the deck entity's Id, the static ID, rather than the Deck's own Id
				// used by GetDeck.
				if (_customDecks[i].Entity.Id == staticId)
				{
					return _customDecks[i];
				}
			}

			for (int i = 0; i < _themeDecks.Count; ++i)
			{
				if (_themeDecks[i].Entity.Id == staticId)
				{
					return _themeDecks[i];
				}
			}

			return null;
		}

		public void GainExperience(int amount)
		{
			// Negative amounts are rejected and logged. Losing XP goes through RemoveExperience.
			if (amount < 0)
			{
				Debug.LogError("[Planeswalker] Unable to gain negative experience!");
				return;
			}

			// Requires _info, since XP lives on the saved info. The recalculation after it updates
			// the level.
			_info.Xp += amount;

			CalculateStats();
		}

		public void RemoveExperience(int amount)
		{
			if (amount < 0)
			{
				Debug.LogError("[Planeswalker] Unable to remove negative experience!");
				return;
			}

			_info.Xp -= amount;

			CalculateStats();
		}
		
		public void TakeDamage(int amount)
		{
			// Damage is stored unclamped, and the DamageTaken getter clamps it on read. The damage
			// timestamp is not touched here; ResetDamageTakenTimestamp sets it separately.
			_info.DamageTaken += amount;
		}

		public void GainLife(int amount)
		{
			_info.DamageTaken -= amount;

			// Healing past full sets stored damage to zero rather than a negative value.
			if (_info.DamageTaken < 0)
			{
				_info.DamageTaken = 0;
			}
		}

		/// <summary>
		/// Returns the list built by the last CalculateStats call. A recalculation replaces it with
		/// a new list instead of changing the returned one.
		/// </summary>
		public List<List<PlaneswalkerAbilityData>> GetCurrentAbilites()
		{
			if(_alternateFormActive)
			{
				return _currentAlternateAbilities;
			}
				
			return _currentAbilities;
		}

		public int AbilityAmount()
		{
			int iAbilityCounter=0;

			// Counts the ability IDs from 1 to kPlaneswalkerMaxAbilities that exist at any rank in
			// the data, whether or not the level unlocks them. For example, entries with IDs 1, 1
			// and 2 count as 2.
			for(int i = 1; i <=  Constants.kPlaneswalkerMaxAbilities; ++i )
			{
				if(AlternateFormActive)
				{
					if(Data.AlternateAbilities.Find(ab => ab.AbilityID == i) != null)
					{
						iAbilityCounter++;
					}
				}
				else
				{
					if(Data.Abilities.Find(ab => ab.AbilityID == i) != null)
					{
						iAbilityCounter++;
					}
				}
			}

			return iAbilityCounter;
		}

		public float Power(int commonCount, int uncommonCount, int rareCount, int mythicCount, int masterpieceCount)
		{
			// Loyalty is left out, and only the five colour bonuses count. The pool exists once
			// CalculateStats has run.
			int bonusManaCount = m_pMatchBonusPool.Black + m_pMatchBonusPool.Blue + m_pMatchBonusPool.Red + m_pMatchBonusPool.Green + m_pMatchBonusPool.White;

			// Example: MaxHp 20, 3 commons, 2 uncommons, 1 rare, 1 mythic and a colour bonus of 2
			// gives 5 + 3 + 4 + 3 + 4 + 2 = 21.
			float fPower = (float)(MaxHp) / 4f + ((float)commonCount) + ((float)uncommonCount * 2f) + ((float)rareCount * 3f) + ((float)(mythicCount + masterpieceCount) * 4f) + (float)bonusManaCount;

			return fPower;
		}
#endregion

#region Private Methods
		private int CalculateLevel(int experience)
		{
			ILevelProgressionDatabase levelProgressions = ApplicationContextProxy.StaticDatabaseLocator.Get<ILevelProgressionDatabase>();
			// The level table is chosen by Data.LevelExpProgression, so planeswalkers with
			// different tables level at different XP totals.
			return levelProgressions.GetLevelByTotalExperience(Data.LevelExpProgression, experience);
		}

		public int CalculateExperienceRequiredToLevel(int level)
		{
			ILevelProgressionDatabase levelProgressions = ApplicationContextProxy.StaticDatabaseLocator.Get<ILevelProgressionDatabase>();
			return levelProgressions.GetTotalExperienceForLevel(Data.LevelExpProgression, level);
		}

		public int GetAdditionalExpRequiredToLevel(int level)
		{
			ILevelProgressionDatabase levelProgressions =  ApplicationContextProxy.StaticDatabaseLocator.Get<ILevelProgressionDatabase>();
			return levelProgressions.GetAdditionalExperienceForLevel(Data.LevelExpProgression, level);
		}

		public void ResetDamageTakenTimestamp()
		{
			// http://forum.unity3d.com/threads/cant-get-utc-timesince-epoch-device-independent.20740/#post-141438
			System.TimeSpan timeSinceEpoch = NetworkTime.UtcTime() - new System.DateTime(1970, 1, 1);
			// Stored as milliseconds since the Unix epoch in network UTC time. Both regeneration
			// calculations subtract this value from the same clock.
			_info.DamageTakenTimestamp = (long)timeSinceEpoch.TotalMilliseconds;
		}

		public void CalculateTimeUntilNextHpRegeneration()
		{
			// http://forum.unity3d.com/threads/cant-get-utc-timesince-epoch-device-independent.20740/#post-141438
			System.TimeSpan timeSinceEpoch = NetworkTime.UtcTime() - new System.DateTime(1970, 1, 1);

			// Determine difference and number of 'ticks that have elapsed'
			long msSinceDamage = (long)timeSinceEpoch.TotalMilliseconds - _info.DamageTakenTimestamp;
			// config_regenerate_interval is in milliseconds and divides the elapsed time, so it
			// must be positive.
			int regenInterval = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>().GetConfigurationValue<int>("config_regenerate_interval");
			int regenPeriods = Mathf.Max(Mathf.FloorToInt((float)(msSinceDamage/regenInterval)), 0);

			// Determine timestamp for current 'period' and difference from now.
			long regenTimestampStart = _info.DamageTakenTimestamp + regenPeriods * regenInterval;
			// Example: with a 60000 ms interval, 150000 ms after the timestamp gives 2 whole
			// periods. The current period began at +120000, so 30000 ms remain.
			_millisecondsUntilNextRegeneration = regenInterval - ((long)timeSinceEpoch.TotalMilliseconds - regenTimestampStart);

			// Negative results are floored at zero so callers never see a past time.
			if(_millisecondsUntilNextRegeneration < 0)
			{
				_millisecondsUntilNextRegeneration = 0;
			}
		}

		/// <summary>
		/// Returns the timestamp in milliseconds until the current Planeswalker is fully regenerated
		/// </summary>
		/// <returns>Timestamp in milliseconds until full health replenishment.</returns>
		public long CalculateTimeUntilHealthReplenished()
		{
			// Runs first so _millisecondsUntilNextRegeneration is fresh before it is added below.
			CalculateTimeUntilNextHpRegeneration();

			// PredictedCurrentHp includes regeneration that has accrued but not been applied. So a
			// hero that is fully healed only by prediction needs no more time.
			if (MaxHp == PredictedCurrentHp)
			{
				return 0;
			}

			int regenInterval = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>().GetConfigurationValue<int>("config_regenerate_interval");

			int healthToRegenerate = MaxHp - PredictedCurrentHp;
			// Example: 12 HP missing with regeneration 5 per tick gives 3 ticks. The result is 2
			// full intervals plus the time left in the current one.
			int regenTicks = Mathf.CeilToInt((float)healthToRegenerate/(float)CurrentRegeneration);

			// Add in the time remaining in the current tick.
			return regenInterval * (regenTicks - 1) + _millisecondsUntilNextRegeneration;
		}

		public void CalculateHpRegenerated()
		{
			if (_noRegeneration)
			{
				_hpRegenerated = 0;
			}
			else
			{
				if (_info != null)
				{
					// http://forum.unity3d.com/threads/cant-get-utc-timesince-epoch-device-independent.20740/#post-141438
					System.TimeSpan timeSinceEpoch = NetworkTime.UtcTime() - new System.DateTime(1970, 1, 1);
					
					// Determine difference and number of 'ticks that have elapsed'
					long msSinceDamage = (long)timeSinceEpoch.TotalMilliseconds - _info.DamageTakenTimestamp;
					int regenInterval = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>().GetConfigurationValue<int>("config_regenerate_interval");
					// Counts only whole periods, and a timestamp in the future gives zero periods.
					int regenPeriods = Mathf.Max(Mathf.FloorToInt((float)(msSinceDamage/regenInterval)), 0);
					
					// Visual change - health added from damage tick
					_hpRegenerated = Mathf.Min(regenPeriods * CurrentRegeneration, _info.DamageTaken);
				}
			}
		}

		public void TransformPlaneswalker()
		{
			// Goes through the property rather than the field so the localized name cache is
			// cleared.
			AlternateFormActive = !_alternateFormActive;
		}

		public void CalculateStats()
		{
			// Figure out our current level
			_level = CalculateLevel(TotalExperience);
			// Level and XP are both taken from total XP, so with no info the planeswalker is at
			// the zero-XP level.
			_currentXp = TotalExperience;
			
			// Set our computed values to our base values
			_maxHp = BaseHp;
			// Resetting to base values first is what keeps repeated calls from stacking level
			// bonuses twice.
			_currentRegeneration = BaseRegeneration;
			
			// New lists are made on each call, so earlier results from GetCurrentAbilites keep
			// their old contents.
			_currentAbilities = new List<List<PlaneswalkerAbilityData>>();
			_currentAlternateAbilities = new List<List<PlaneswalkerAbilityData>>();

			// Make our match bonus pool
			if (m_pMatchBonusPool == null)
			{
				ManaData pManaData = new ManaData();
				pManaData.White = Data.ManaModifier.White;
				pManaData.Blue = Data.ManaModifier.Blue;
				pManaData.Black = Data.ManaModifier.Black;
				pManaData.Red = Data.ManaModifier.Red;
				pManaData.Green = Data.ManaModifier.Green;
				m_pMatchBonusPool = new MatchBonusPool(pManaData);
			}
			else
			{
				// Reusing the pool resets each colour to the data's modifier and zeroes Loyalty,
				// so bonuses below start from base again.
				m_pMatchBonusPool.White = Data.ManaModifier.White;
				m_pMatchBonusPool.Blue = Data.ManaModifier.Blue;
				m_pMatchBonusPool.Black = Data.ManaModifier.Black;
				m_pMatchBonusPool.Red = Data.ManaModifier.Red;
				m_pMatchBonusPool.Green = Data.ManaModifier.Green;
				m_pMatchBonusPool.Loyalty = 0;
			}

			// Creature/spell/utility card limits
			_creaturesMax = Data.CreaturesMax;
			_spellsMax = Data.SpellsMax;
			_supportsMax = Data.SupportsMax;

			// Walk through all our levels + bonuses and compute values
			List<PlaneswalkerLevelData> progression = Data.Progression;
			if (progression == null)
			{
				// Without a progression, only base values apply, and regenerated HP is not
				// recalculated on this path.
				return;
			}
			
			// Entry i of the progression is the bonus for reaching level i + 1. For example, at
			// level 3 entries 0, 1 and 2 apply, and levels beyond the table's length add nothing.
			for(int i=0; i<_level; ++i)
			{
				if(i > (progression.Count-1))
				{
					break;
				}
				
				PlaneswalkerLevelData levelBonus = progression[i];
				switch(levelBonus.Type)
				{
					case PlaneswalkerLevelBonusType.Hp:
						_maxHp += levelBonus.Value;
						break;

					case PlaneswalkerLevelBonusType.UnlockAbility:
					case PlaneswalkerLevelBonusType.LevelAbility:
						// For both unlock and level bonuses, Value is an ability ID. The first
						// bonus for an ID adds rank 1, and each later one replaces the group with
						// the next rank.
						int nAbilityToLevelUp = levelBonus.Value;

						PlaneswalkerAbilityData ability = FindAbilityData(_currentAbilities, nAbilityToLevelUp);
						if ( ability == null )
						{
							// Collects every entry with this ID at rank 1 into one group, so
							// abilities with several entries per rank are kept together.
							List<PlaneswalkerAbilityData> pNextLevelAbilityData = Data.Abilities.FindAll(ab => ab.AbilityID == nAbilityToLevelUp && ab.AbilityRank == 1);
							if ( pNextLevelAbilityData == null )
							{
								Debug.LogError( string.Format("[Planeswalker: " + Data.Name + " ] No ability found for ID:{0} Rank:{1}; Rank index should start at '1'", nAbilityToLevelUp, 1));
							}
							else
							{
								_currentAbilities.Add(pNextLevelAbilityData);
							}
						}
						else
						{
							List<PlaneswalkerAbilityData> pNextLevelAbilityData = Data.Abilities.FindAll(ab => ab.AbilityID == nAbilityToLevelUp && ab.AbilityRank == ability.AbilityRank + 1);
							if( pNextLevelAbilityData == null )
							{
								Debug.LogError(string.Format("[Planeswalker: " + Data.Name + " ] No ability found for ID:{0} Rank:{1}; Rank index should start at '1'", nAbilityToLevelUp, ability.AbilityRank + 1 ));
							}
							else
							{
								// The old rank's group is removed before the new one is added, so
								// each ability ID appears in at most one group.
								RemoveAbilityData(_currentAbilities, ability);
								_currentAbilities.Add(pNextLevelAbilityData);
							}
						}
						
						// The alternate form is levelled in step with the normal form, using the
						// same ability ID, whenever alternate abilities exist.
						if(Data.AlternateAbilities != null && Data.AlternateAbilities.Count > 0)
						{
							PlaneswalkerAbilityData abilityAlternate = FindAbilityData(_currentAlternateAbilities, nAbilityToLevelUp);
							if( abilityAlternate == null )
							{
								List<PlaneswalkerAbilityData> pNextLevelAbilityData = Data.AlternateAbilities.FindAll(ab => ab.AbilityID == nAbilityToLevelUp && ab.AbilityRank == 1);
								if ( pNextLevelAbilityData == null )
								{
									Debug.LogError( string.Format("[Planeswalker: " + Data.AlternateName + " ] No ability found for ID:{0} Rank:{1}; Rank index should start at '1'", nAbilityToLevelUp, 1));
								}
								else
								{
									_currentAlternateAbilities.Add(pNextLevelAbilityData);
								}
							}
							else
							{
								List<PlaneswalkerAbilityData> pNextLevelAbilityData = Data.AlternateAbilities.FindAll(ab => ab.AbilityID == nAbilityToLevelUp && ab.AbilityRank == abilityAlternate.AbilityRank + 1);
								if( pNextLevelAbilityData == null )
								{
									Debug.LogError(string.Format("[Planeswalker: " + Data.AlternateName + " ] No ability found for ID:{0} Rank:{1}; Rank index should start at '1'", nAbilityToLevelUp, ability.AbilityRank + 1 ));
								}
								else
								{
									RemoveAbilityData(_currentAlternateAbilities, abilityAlternate);
									_currentAlternateAbilities.Add(pNextLevelAbilityData);
								}
							}
						}
											
						break;

					case PlaneswalkerLevelBonusType.Regenerate:
						_currentRegeneration += levelBonus.Value;
						break;

					case PlaneswalkerLevelBonusType.White:
						m_pMatchBonusPool.White += levelBonus.Value;
						break;
						
					case PlaneswalkerLevelBonusType.Blue:
						m_pMatchBonusPool.Blue += levelBonus.Value;
						break;
						
					case PlaneswalkerLevelBonusType.Black:
						m_pMatchBonusPool.Black += levelBonus.Value;
						break;

					case PlaneswalkerLevelBonusType.Red:
						m_pMatchBonusPool.Red += levelBonus.Value;
						break;

					case PlaneswalkerLevelBonusType.Green:
						m_pMatchBonusPool.Green += levelBonus.Value;
						break;
						
					case PlaneswalkerLevelBonusType.Creature:
						_creaturesMax += levelBonus.Value;
						break;

					case PlaneswalkerLevelBonusType.Spell:
						_spellsMax += levelBonus.Value;
						break;

					case PlaneswalkerLevelBonusType.Support:
						_supportsMax += levelBonus.Value;
						break;
					
					default:
						break;
				}
			}

			// Groups are ordered by ability ID so the ability list shows in a stable order however
			// the bonuses were listed.
			_currentAbilities.Sort(SortAbilityData);
			_currentAbilities.Sort(SortAbilityData);
			_currentAlternateAbilities.Sort(SortAbilityData);

			// Runs last because it needs _currentRegeneration to include all regeneration bonuses
			// applied above.
			CalculateHpRegenerated();
		}

		private int SortAbilityData(List<PlaneswalkerAbilityData> lAbilitiesA, List<PlaneswalkerAbilityData> lAbilitiesB)
		{
			// Empty groups sort as ID 999, after any group whose ID is lower.
			int abilityIDA = 999;
			int abilityIDB = 999;

			if (lAbilitiesA.Count > 0)
			{
				abilityIDA = lAbilitiesA[0].AbilityID;
			}

			if (lAbilitiesB.Count > 0)
			{
				abilityIDB = lAbilitiesB[0].AbilityID;
			}

			return abilityIDA.CompareTo(abilityIDB);
		}

		private PlaneswalkerAbilityData FindAbilityData(List<List<PlaneswalkerAbilityData>> lAbilities, int iAbilityId)
		{
			PlaneswalkerAbilityData pAbilityData = null;

			foreach (List<PlaneswalkerAbilityData> lAbilitiesRanks in lAbilities)
			{
				// Each group holds entries of one ID and rank, so a hit is that group's first
				// element. RemoveAbilityData relies on this when it matches by reference.
				pAbilityData = lAbilitiesRanks.Find(ab => ab.AbilityID == iAbilityId);

				if (pAbilityData != null)
				{
					break;
				}
			}

			return pAbilityData;
		}

		private void RemoveAbilityData(List<List<PlaneswalkerAbilityData>> lAbilities, PlaneswalkerAbilityData pAbilityData)
		{
			// Searches from the end and removes at most one group, the one whose first entry is
			// this exact instance.
			for (int iCounter = (lAbilities.Count -1); iCounter >= 0; iCounter--)
			{
				if (lAbilities[iCounter].Count > 0)
				{
					if (lAbilities[iCounter][0] == pAbilityData)
					{
						lAbilities.RemoveAt(iCounter);
						break;
					}
				}
			}
		}

		private void GetProductAvailability(out bool bIsInStore, out bool bIsAvailableSoon, out bool bIsInVisibleSegment, out bool bIsInPurchasableSegment)
		{
			bIsInStore = false;
			bIsAvailableSoon = false; 
			bIsInVisibleSegment = false;
			bIsInPurchasableSegment = false;

			// When ApplicationContextProxy.Nicol.Bolas is true, the product is in store, visible
			// and purchasable, and is never reported as coming soon.
			if (ApplicationContextProxy.Nicol.Bolas)
			{
				bIsInStore = true;
				bIsInVisibleSegment = true;
				bIsInPurchasableSegment = true;
				return;
			}

			IGameConfigurationDatabase configDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();

			int iPlaneswalkerVaultAvailableNextDays = configDatabase.GetConfigurationValue<int>("planeswalker_vault_available_next_days");
			
			// add +_iPlaneswalkerVaultAvailableNextDays default days to determine 'available soon'
			DateRange cPlaneswalkerVaultSoonDateRange = new DateRange()
			{
				StartDate = NetworkTime.DateTimeToTimeStamp(NetworkTime.UtcTime()),
				EndDate = NetworkTime.DateTimeToTimeStamp(NetworkTime.UtcTime().AddDays(iPlaneswalkerVaultAvailableNextDays))
			};

			List<Product> products;
			if (ApplicationContextProxy.ApplicationContext.DataCache.TryGetCachedData<List<Product>>(DataCache.Cache.PlaneswalkerProducts, out products))
			{
				List<Product> filteredProduct = new List<Product>();
				for (int i = 0; i < products.Count; ++i)
				{
					var product = products[i];

					// Keeps only enabled products whose first planeswalker ID is this one, the
					// same match GetProduct uses.
					if (!product.Enabled || product.PlaneswalkerIds == null || product.PlaneswalkerIds.Count == 0 || product.PlaneswalkerIds[0] != StaticId)
					{
						continue;
					}

					filteredProduct.Add(product);
				}

				products = filteredProduct;
				bool bInStore = ApplicationContextProxy.Nicol.Bolas;
				bool bAvailableSoon = false;

				for (int i = 0; i < products.Count; ++i)
				{
					var product = products[i];

					if (product.Dates != null && product.Dates.Count > 0)
					{
						// bInStore is never reset inside the loop. Once one product is in its date
						// range or has no dates, every later product is handled as in store too.
						bInStore = bInStore || NetworkTime.IsInDateRangeList(product.Dates);
						bAvailableSoon = bAvailableSoon || NetworkTime.IntersectsDateRanges(cPlaneswalkerVaultSoonDateRange, product.Dates);
					}
					else
					{
						// A product with no dates counts as always in store.
						bInStore = true;
					}

					// Check current state product segmentation
					if (product.Enabled)
					{
						if (bInStore)
						{
							bIsInStore = true;
						}
						else if (bAvailableSoon)
						{
							bIsAvailableSoon = true;
						}

						// Segment visibility and purchasability are checked even for products
						// outside their dates. Purchasable is set only for a visible product.
						if (Utilities.GameUtility.IsProductSegmentVisible(product))
						{
							bIsInVisibleSegment = true;

							if (Utilities.GameUtility.IsProductSegmentPurchasable(product))
							{
								bIsInPurchasableSegment = true;
							}
						}
					}
				}
			}
		}

		public string DebuggerDisplay
		{
			get
			{
				return string.Format("{0}", Name);
			}
		}
		#endregion
	}
}
