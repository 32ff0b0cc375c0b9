using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Lorrorio.Core.Extensions;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using PRIDEREN.Service;
using Solmevio.Utils;

namespace PRIDEREN.Model
{
	// gem board model object
	public class Board
	{
        public class ShuffleParameters
        {
            public int m_iForcedMatch = 0;
            public int m_iForcedCascade = 0;
            
        }
		private int _seed;
		private int _width;
		private int _height;
		private List<Gem> _gems;
		private static List<GemType> _possibleGemTypes = null;
		
		public Board()
		{
		}
		
		public int Seed { get { return _seed; } }
		public int Width { get { return _width; } }
		public int Height { get { return _height; } }
		public List<Gem> Gems { get { return _gems; } }

		/// <summary>
		/// Gems are stored row-major: index = y * Width + x, so on a 7-wide board (x=2, y=3) is
		/// index 23. The indexer does no bounds check.
		/// </summary>
		private Gem this[int x, int y] { get { return _gems[y * Width + x]; } }
		
		public Gem GetGem(int x, int y) {
			return this[x, y];
		}
		
		public void SwapGems(GemSwap swap) {
			if (swap.A.X >= Width || swap.A.Y >= Height ||
				swap.B.X >= Width || swap.B.Y >= Height) {
				return;
			}
			int aIndex = (swap.A.Y * Width) + swap.A.X;
			int bIndex = (swap.B.Y * Width) + swap.B.X;
			Gem tmp = Gems[aIndex];
			Gems[aIndex] = Gems[bIndex];
			Gems[bIndex] = tmp;
		}
		
		/// <summary>
		/// Only the right and down swaps are tried, so each adjacent pair is tested once. The board
		/// is always restored, so calling this leaves the board unchanged.
		/// </summary>
		public List<GemSwapOutcome> GetGemSwapOutcomes() {
			List<GemSwapOutcome> lGemSwapOutcomes = new List<GemSwapOutcome>();
			
			// Each gem is swapped in place with its right and lower neighbour. If the swap creates a match,
			// it is included into the result, then the swap is undone
			
			int iWidth = this.Width;
			int iHeight = this.Height;
			for (int x = 0; x < iWidth; x++) {
				for (int y = 0; y < iHeight; y++) {
					if (x < iWidth - 1) {
						GemSwap gemSwap = new GemSwap(new Point(x, y), new Point(x+1, y));
						SwapGems(gemSwap);
						// Only the two swapped cells are scanned, which is enough because a new
						// match must pass through one of them.
						List<Match> lMatches = CalculateMatches(new List<Point>() { gemSwap.A, gemSwap.B });
						
						if (lMatches.Count > 0) { lGemSwapOutcomes.Add(new GemSwapOutcome(gemSwap, new MatchResult(lMatches))); }
						
						SwapGems(gemSwap);
					}
					
					if (y < iHeight - 1) {
						GemSwap gemSwap = new GemSwap(new Point(x, y), new Point(x, y+1));
						SwapGems(gemSwap);
						List<Match> lMatches = CalculateMatches(new List<Point>() { gemSwap.A, gemSwap.B });
						
						if (lMatches.Count > 0) { lGemSwapOutcomes.Add(new GemSwapOutcome(gemSwap, new MatchResult(lMatches))); }
						
						SwapGems(gemSwap);
					}
				}
			}
			return lGemSwapOutcomes;
		}
		
		/// <summary>
		/// The destroy list starts with every matched cell. Whole rows and columns from long runs
		/// are added once each. Cells shared by crossing runs may appear twice, and RemoveGems
		/// tolerates that.
		/// </summary>
		public MatchResult ProcessMatches(PlayerController playerController) {
			List<Match> matches = CalculateMatches();
			List<Point> destroyGems = new List<Point>();
			
			for (int i = 0; i < matches.Count; i++) {
				Match match = matches[i];
				for (int j = 0; j < match.Gems.Count; j++) {
					destroyGems.Add(match.Gems[j]);
				}
			}
			
			// handle in-line shapes
			for (int i = 0; i < matches.Count; i++) {
				for (int r = 0; r < matches[i].DestroyedRows.Count; r++) {
					int y = matches[i].DestroyedRows[r];
					for (int x = 0; x < _width; x++) {
						Point point = new Point(x, y);
						if (!destroyGems.Contains(point)) { destroyGems.Add(point); }
					}
				}

				for (int c = 0; c < matches[i].DestroyedColumns.Count; c++) {
					int x = matches[i].DestroyedColumns[c];
					for (int y = 0; y < _height; y++) {
						Point point = new Point(x, y);
						if (!destroyGems.Contains(point)) { destroyGems.Add(point); }
					}
				}
			}
			
			MatchResult result = DestroyGems(destroyGems, playerController);
			
			result.Matches = matches;
			return result;
		}
		
		public CollapseResult Collapse() {
			CollapseResult result = new CollapseResult();
			List<Move> moves = new List<Move>();
			
			// start at bottom line
			for (int y = Height - 1; y > 0; y--) {
				for (int x = 0; x < Width; x++) {
					if (Gems[y * Width + x] == null) {
						int sourceY = y;
						while (sourceY > 0 && Gems[sourceY * Width + x] == null) {
							sourceY--;
						}
						if (Gems[sourceY * Width + x] != null) {
							Gems[y * Width + x] = Gems[sourceY * Width + x];
							Gems[sourceY * Width + x] = null;
							Point source = new Point(x, sourceY);
							Point target = new Point(x, y);
							Move move = new Move();
							move.From = source;
							move.To = target;
							moves.Add(move);
						}
					}
				}
			}
			
			result.Moves = moves;
			return result;
		}
		
		/// <summary>
		/// Empty cells are filled column by column, from the bottom up. Spawn origins start above
		/// the board at y = -1 and move up by one for each gem in that column, so the third spawn
		/// comes from y = -3.
		/// </summary>
		public RefillResult Refill(bool stopCascade) {
			RefillResult result = new RefillResult();
			List<Move> spawns = new List<Move>();
			List<Gem> gems = new List<Gem>();
			
			for (int x = 0; x < Width; x++) {
				int spawnY = -1;
				for (int y = Height - 1; y >= 0; y--) {
					int i = y * Width + x;
					if (Gems[i] != null) {
						continue;
					}
					
					Gems[i] = new Gem();
					List<GemType> possibleTypes = new List<GemType>();
					// stopCascade avoids colours that would complete three in a column with the
					// two gems below, or in a row with the neighbours on either side. If every
					// colour is excluded, any colour from the pool is allowed.
					if (stopCascade) {
						for (int j = 0; j < _possibleGemTypes.Count; j++) {
							possibleTypes.Add(_possibleGemTypes[j]);
						}
						
						Gem upper1 = y + 1 < Height ? Gems[(y+1) * Width + x] : null;
						Gem upper2 = y + 2 < Height ? Gems[(y+2) * Width + x] : null;
						Gem left1 = x - 1 >= 0 ? Gems[y * Width + (x-1)] : null;
						Gem left2 = x - 2 >= 0 ? Gems[y * Width + (x-2)] : null;
						Gem right1 = x + 1 < Width ? Gems[y * Width + (x+1)] : null;
						Gem right2 = x + 2 < Width ? Gems[y * Width + (x+2)] : null;
						
						if (upper1 != null && upper2 != null && upper1.Type == upper2.Type) {
							possibleTypes.Remove(upper1.Type);
						}
						
						if (right1 != null && right2 != null && right1.Type == right2.Type) {
							possibleTypes.Remove(right1.Type);
						}
						
						if ((left1 != null && left2 != null && left1.Type == left2.Type) ||
							(left1 != null && right1 != null && left1.Type == right1.Type)) {
							possibleTypes.Remove(left1.Type);
						}
					}
					
					Gems[i].Type = possibleTypes.Count > 0 ? RandomEngine.FromList<GemType>(possibleTypes) : RandomEngine.FromList<GemType>(_possibleGemTypes);
					
					gems.Add(Gems[i]);
					
					Point from = new Point(x, spawnY);
					Point to = new Point(x, y);
					
					Move move = new Move();
					move.From = from;
					move.To = to;
					spawns.Add(move);
					
					spawnY--;
				}
			}
			result.Spawns = spawns;
			result.Gems = gems;
			return result;
		}
		
		// Spawns the given activated abilities on free basic gems of the board
		public List<ActivatedAbilityResult> SpawnActivatedAbilities(List<ActivatedAbility> activatedAbilities) {
			List<Point> lAbilitySlots = new List<Point>();
			
			// find all valid gems
			for (int x = 0; x < Width; x++) {
				for (int y = 0; y < Height; y++) {
					int index = y * Width + x;
					Gem gem = Gems[index];

					if (gem == null)
					{
						continue;
					}
					else if (!gem.IsBasic) {
						if (activatedAbilities.Contains(gem.ActivatedAbility)) {
							activatedAbilities.Remove(gem.ActivatedAbility);
						}
					}
					else
					{
						lAbilitySlots.Add(new Point(x, y));
					}
				}
			}
			
			// shuffle slots
			lAbilitySlots.Shuffle();
			
			List<ActivatedAbilityResult> results = new List<ActivatedAbilityResult>();
			// First try to spawn abilities with filters
			for (int a = 0; a < activatedAbilities.Count; a++) {
				ActivatedAbility activatedAbility = activatedAbilities[a];
				
				for (int i = 0; i < lAbilitySlots.Count; i++) {
					Gem gem = Gems[lAbilitySlots[i].Y * Width + lAbilitySlots[i].X];
					
					if (gem.ActivatedAbility == null) {
						// Planeswalker, Colorless and Void gems never carry abilities, supports or
						// energized marks.
						if (gem.Type == GemType.Planeswalker || gem.Type == GemType.Colorless || gem.Type == GemType.Void) continue;
						
						if (activatedAbility.Ability.Data.Filter == null || activatedAbility.Ability.Data.Filter.ManaColorFilter == null ||
							activatedAbility.Ability.Data.Filter.ManaColorFilter.ManaColors.Count == 0 || 
							activatedAbility.Ability.Data.Filter.ManaColorFilter.ManaColors.Contains(gem.Color))
						{
							gem.ActivatedAbility = activatedAbility;
							activatedAbility.ResetShield();
							activatedAbility.ResetCountdown();
							activatedAbility.SetActive(true);
							// a-- balances the removal, so the next ability moves into slot a
							// without being skipped.
							activatedAbilities.RemoveAt(a--);
							results.Add(new ActivatedAbilityResult(lAbilitySlots[i], activatedAbility));
							break;
						}
					}
				}
			}
			
			// If there are cards left, ignore the filter and spawn the rest anyway
			if (activatedAbilities.Count > 0)
			{
				for (int a = 0; a < activatedAbilities.Count; a++) {
					ActivatedAbility activatedAbility = activatedAbilities[a];
					for (int i = 0; i < lAbilitySlots.Count; i++) {
						Gem gem = Gems[lAbilitySlots[i].Y * Width + lAbilitySlots[i].X];
						
						if (gem.ActivatedAbility == null) {
							if (gem.Type == GemType.Planeswalker || gem.Type == GemType.Colorless || gem.Type == GemType.Void) continue;
							
							gem.ActivatedAbility = activatedAbility;
							activatedAbility.ResetShield();
							activatedAbility.ResetCountdown();
							activatedAbility.SetActive(true);
							activatedAbilities.RemoveAt(a--);
							results.Add(new ActivatedAbilityResult(lAbilitySlots[i], activatedAbility));
							break;
						}
					}
				}
			}
			return results;
		}
		
		/// <summary>
		/// Matching entries are removed from the list passed in. Each gem's ability, help view and
		/// adapted flag are cleared.
		/// </summary>
		public List<ActivatedAbilityResult> DespawnActivatedAbilities(List<ActivatedAbility> activatedAbilities) {
			List<ActivatedAbilityResult> results = new List<ActivatedAbilityResult>();
			
			for (int x = 0; x < Width; x++) {
				for (int y = 0; y < Height; y++) {
					int index = y * Width + x;
					Gem gem = Gems[index];
					
					if (gem != null && gem.ActivatedAbility != null && activatedAbilities.Contains(gem.ActivatedAbility)) {
						activatedAbilities.Remove(gem.ActivatedAbility);
						gem.ActivatedAbility.SetActive(false);
						results.Add(new ActivatedAbilityResult(new Point(x, y), gem.ActivatedAbility));
						gem.ActivatedAbility = null;
						gem.CardHelpView = null;
						gem.IsAdapted = false;
					}
				}
			}
			
			return results;
		}

		/// <summary>
		/// This marks up to count random eligible gems. It returns null, not an empty list, when no
		/// gem is eligible. Gems that are already energized can be picked again.
		/// </summary>
		public List<Point> SpawnEnergized(int count)
		{
			List<Point> possibleSlots = new List<Point>();
			
			// find all valid gems
			for (int x = 0; x < Width; x++) {
				for (int y = 0; y < Height; y++) {
					int index = y * Width + x;
					Gem gem = Gems[index];

					if (gem != null)
					{
						if (!gem.IsBasic || gem.Type == GemType.Planeswalker || gem.Type == GemType.Colorless || gem.Type == GemType.Void) continue;
						possibleSlots.Add(new Point(x, y));
					}
				}
			}
			
			// shuffle slots
			possibleSlots.Shuffle();

			List<Point> results = new List<Point>();
			if (possibleSlots.Count > 0)
			{
				for (int i = 0; i < possibleSlots.Count && i < count; i++) {
					Gem gem = Gems[possibleSlots[i].Y * Width + possibleSlots[i].X];
					gem.Energized = true;
					results.Add(possibleSlots[i]);
				}
				return results;
			}
			return null;
		}
		/// <summary>
		/// This returns null when nothing is energized. Otherwise it clears up to count random
		/// marked gems.
		/// </summary>
		public List<Point> DespawnEnergized(int count)
		{
			List<Point> possibleSlots = new List<Point>();
			
			// find all valid gems
			for (int x = 0; x < Width; x++) {
				for (int y = 0; y < Height; y++) {
					int index = y * Width + x;
					Gem gem = Gems[index];
					
					if (gem != null && gem.Energized)
					{
						possibleSlots.Add(new Point(x, y));
					}
				}
			}
			
			// shuffle slots
			possibleSlots.Shuffle();

			List<Point> results = new List<Point>();
			if (possibleSlots.Count > 0)
			{
				for (int i = 0; i < possibleSlots.Count && i < count; i++) {
					Gem gem = Gems[possibleSlots[i].Y * Width + possibleSlots[i].X]; 
					gem.Energized = false;
					results.Add(possibleSlots[i]);
				}
				return results;
			}
			return null;
		}

		/// <summary>
		/// This scans the whole board to find a single point. It returns null if that cell is empty
		/// or not energized.
		/// </summary>
		public List<Point> DespawnEnergized(Point point)
		{
			for (int x = 0; x < Width; x++) {
				for (int y = 0; y < Height; y++) {
					int lIndex = y * Width + x;
					if (Gems[lIndex] != null && point.X == x && point.Y == y && Gems[lIndex].Energized)
					{
						Gems[lIndex].Energized = false;
						return new List<Point>() { new Point(x, y) };
					}
				}
			}
			return null;
		}
		/// <summary>
		/// A colour list that is null or empty allows any colour. When no gem matches the colours,
		/// the filter is dropped. Only one gem gets the support, and null is returned when none is
		/// eligible.
		/// </summary>
		public SupportResult SpawnSupport(Support support, List<ManaColor> colors) {
			List<Point> lSpawnAbilitySlots = new List<Point>();
			
			// find all valid gems
			for (int x = 0; x < Width; x++) {
				for (int y = 0; y < Height; y++) {
					int index = y * Width + x;
					Gem gem = Gems[index];

					if (gem == null)
					{
						continue;
					}
					else if (gem.IsBasic)
					{
						if (gem.Type == GemType.Planeswalker || gem.Type == GemType.Colorless || gem.Type == GemType.Void) continue;
						if (colors != null && colors.Count > 0 && !colors.Contains(gem.Color)) continue;
						lSpawnAbilitySlots.Add(new Point(x, y));
					}
				}
			}
			// Ignore the color filter if we have no more spawn places
			if (lSpawnAbilitySlots.Count <= 0)
			{
				for (int x = 0; x < Width; x++) {
					for (int y = 0; y < Height; y++) {
						int index = y * Width + x;
						Gem gem = Gems[index];

						if (gem == null)
						{
							continue;
						}
						else if (gem.IsBasic)
						{
							if (gem.Type == GemType.Planeswalker || gem.Type == GemType.Colorless || gem.Type == GemType.Void) continue;
							lSpawnAbilitySlots.Add(new Point(x, y));
						}
					}
				}
			}
			
			// shuffle slots
			lSpawnAbilitySlots.Shuffle();
			
			
			if (lSpawnAbilitySlots.Count > 0) {
				// spawn gem 0
				Gem gem = Gems[lSpawnAbilitySlots[0].Y * Width + lSpawnAbilitySlots[0].X];
				gem.Support = support;
				support.SetActive(true);
				return new SupportResult(lSpawnAbilitySlots[0], support);
			}
			return null;
		}

		/// <summary>
		/// This clears only the first gem found that holds this support instance.
		/// </summary>
		public SupportResult DespawnSupport(Support support) {
			for (int x = 0; x < Width; x++) {
				for (int y = 0; y < Height; y++) {
					int index = y * Width + x;
					Gem gem = Gems[index];
					
					if (gem != null && gem.Support != null && gem.Support == support) {
						gem.Support.SetActive(false);
						gem.Support = null;
						gem.CardHelpView = null;
						return new SupportResult(new Point(x, y), support);
					}
				}
			}

			return null;
		}

		public bool HasModifiableGem() {
			for (int i = 0; i < _gems.Count; i++)
			{
				var gem = _gems[i];
				if (gem == null) { continue; }
				else if (gem.IsBasic && gem.Type != GemType.Planeswalker && gem.Type != GemType.Colorless && gem.Type != GemType.Void)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// This uses the same right and down trial swaps as GetGemSwapOutcomes, but each swap is
		/// undone before returning. It stops at the first swap that makes a match.
		/// </summary>
		public bool HasPossibleSwaps() {
			for (int x = 0, sx = Width; x < sx; x++) {
				for (int y = 0, sy = Height; y < sy; y++) {
					if (x < sx - 1) {
						GemSwap gemSwap = new GemSwap(new Point(x, y), new Point(x+1, y));
						SwapGems(gemSwap);
						List<Match> lMatches = CalculateMatches(new List<Point>() { gemSwap.A, gemSwap.B });
						SwapGems(gemSwap);
						
						if (lMatches.Count > 0) { return true; }
					}
					
					if (y < sy - 1) {
						GemSwap gemSwap = new GemSwap(new Point(x, y), new Point(x, y+1));
						SwapGems(gemSwap);
						List<Match> lMatches = CalculateMatches(new List<Point>() { gemSwap.A, gemSwap.B });
						SwapGems(gemSwap);
						
						if (lMatches.Count > 0) { return true; }
					}
				}
			}
			return false;
		}

		/// <summary>
		/// This overwrites cell types from a fixed 49-entry layout in board order. Cells past 49
		/// keep their types. Gem objects and their markers are left as they are, and no cell may be
		/// null.
		/// </summary>
		public void ShuffleNoMatch()
		{
			// fixed gem layout applied to the current board
			GemType[] lLayout = new GemType[] {
				GemType.Blue, GemType.Planeswalker, GemType.Red, GemType.Planeswalker, GemType.Green, GemType.White, GemType.Planeswalker,
				GemType.Black, GemType.Black, GemType.Green, GemType.Red, GemType.Planeswalker, GemType.Blue, GemType.White,
				GemType.Red, GemType.Black, GemType.White, GemType.Blue, GemType.Black, GemType.Red, GemType.Blue,
				GemType.Planeswalker, GemType.Green, GemType.Planeswalker, GemType.Green, GemType.Red, GemType.Planeswalker, GemType.White,
				GemType.Green, GemType.White, GemType.White, GemType.Red, GemType.Planeswalker, GemType.Green, GemType.Green,
				GemType.Blue, GemType.Black, GemType.Red, GemType.Black, GemType.Blue, GemType.White, GemType.White,
				GemType.Blue, GemType.Red, GemType.Green, GemType.Black, GemType.Blue, GemType.Green, GemType.Blue };

			for (int i = 0; i < _gems.Count; i++)
			{
				if (i >= lLayout.Length) continue;
				_gems[i].Type = lLayout[i];
			}
		}
		
		/// <summary>
		/// This rebuilds the board with new Gem objects. It tries to keep the colour count of each
		/// type and places no ready matches. Non-basic gems are carried over to a cell of their own
		/// type when possible. Every cell must hold a gem, because Type is read without a null
		/// check.
		/// </summary>
		public void Shuffle(ShuffleParameters pParameters = null)
		{
			int lColorTypesAmount = Enum.GetValues(typeof(GemType)).Length;
			
			//Keep anchored gems:
			int[] lRequiredColorAmounts = new int[lColorTypesAmount];
			List<Gem> lKeptGems = new List<Gem>();
			for (int i = 0; i < _gems.Count; i++)
			{
				// This indexes the counts by the enum's integer value. The GemType values must run
				// from 0 with no gaps, because the array length is the number of values.
				lRequiredColorAmounts[(int)_gems[i].Type]++;
				if (!_gems[i].IsBasic)
				{
					lKeptGems.Add(_gems[i]);
				}
			}


			//Array lColors:
			List<GemType> lTypeArray = new List<GemType>();
			for (int i = 0; i < lColorTypesAmount; i++)
			{
				if (lRequiredColorAmounts[i] > 0)
				{
					lTypeArray.Add((GemType)i);
				}
			}
			
			//Board data:
			List<Gem> lNewGems = new List<Gem>(_width * _height);
			for (int i = 0; i < _width * _height; i++)
			{
				lNewGems.Add(null);
			}
				
			List<int>[] lKeptByColor = new List<int>[lColorTypesAmount];
			for (int i = 0; i < lColorTypesAmount; i++)
			{
				lKeptByColor[i] = new List<int>();
			}

			// Reshuffle to limit to force a match:
			List<GemType> gTypeToUse = null;
			if (pParameters != null)
			{
				if (pParameters.m_iForcedMatch > 0)
				{
					// Forced-match layouts cover the first cells in row-major order. Colorless
					// entries mean that cell is filled at random later. Only 4 and 5 are
					// supported, and cascade variants exist only for 5.
					OktRandom<GemType> lTypeToUse = new OktRandom<GemType>(Constants.kGemTypes); //pick random type
					
					GemType gType1 = lTypeToUse.Next(true); 
					GemType gType2 = lTypeToUse.Next(true); 
					GemType gType3 = lTypeToUse.Next(true); 
					GemType gTypex = GemType.Colorless;
					if (pParameters.m_iForcedMatch == 5)
					{
						gTypeToUse = new List<GemType>() {
							gType1, gType1, gType2, gType1,
							gType1, gTypex, gTypex, gType2,
							gType3, gType1};

						if (pParameters.m_iForcedCascade == 1)
						{
							gTypeToUse = new List<GemType>() {
						gTypex, gTypex, gType3, gTypex, gTypex, gTypex, gTypex,
						gTypex, gTypex, gType3, gTypex, gTypex, gTypex, gTypex,
						gTypex, gTypex, gType2, gType1, gTypex, gTypex, gTypex,
						gTypex, gTypex, gType1, gTypex, gTypex, gTypex, gTypex,
						gTypex, gTypex, gType1, gTypex, gTypex, gTypex, gTypex,
						gTypex, gTypex, gType3, gTypex, gTypex, gTypex, gTypex,
						gTypex, gTypex, gType3, gTypex, gTypex, gTypex, gTypex };
						}
						else if (pParameters.m_iForcedCascade == 2)
						{ 
							gTypeToUse = new List<GemType>() {
						gTypex, gTypex, gTypex, gTypex, gTypex, gTypex, gTypex,
						gTypex, gTypex, gTypex, gTypex, gTypex, gTypex, gTypex,
						gTypex, gTypex, gType2, gTypex, gTypex, gTypex, gTypex,
						gTypex, gTypex, gType1, gTypex, gTypex, gTypex, gTypex,
						gTypex, gTypex, gType2, gType2, gTypex, gTypex, gTypex,
						gTypex, gTypex, gType2, gType2, gTypex, gTypex, gTypex,
						gType1, gType1, gType2, gType1, gType1, gTypex, gTypex };
						}
					}

					else if (pParameters.m_iForcedMatch == 4)
					{
						gTypeToUse = new List<GemType>() {
							gType1, gType1, gType2, gType1,
							gTypex,   gTypex,   gTypex,gType2,
							gType3, gType1};
					}
					else
					{
						Debug.LogError("Forced Match for "+pParameters.m_iForcedMatch+" is not supported yet!");
					}
				}
			}

			//Place all gems:
			for (int y = 0; y < _height; y++) {
				for (int x = 0; x < _width; x++) {
					int i = y * _width + x; //position
				
					GemType lCurrentGemType = GemType.Colorless;
					if(gTypeToUse != null && i < gTypeToUse.Count) lCurrentGemType = gTypeToUse[i];
					
					if (lCurrentGemType == GemType.Colorless)
					{
						// Normal gem random placement, we still don't have a definitive color for this square:
				
						List<GemType> lPossibleTypes = new List<GemType>(lTypeArray); // gets all possible types on the whole board

						//take out all gem colors that will make a match in its neighboorhood:
						StripMatchingTypes(lPossibleTypes, lNewGems, _width, _height, x, y); // collects all possibilities for the current square

						// White is the fallback when even the full type list is stripped empty. In
						// that case RandomEngine is still called on the empty list below.
						lCurrentGemType = GemType.White;
						if (lPossibleTypes.Count > 0)
						{
							// from all left options, pick one at random.	
							lCurrentGemType = RandomEngine.FromList<GemType>(lPossibleTypes);
						}
						else
						{
							// If there is no possible type for this config of neighbors:  plug up a gemy type at random.  
							// This can happen since we are trying to keep some existing ops gems, and also gives variability to the opened situation.
							lPossibleTypes = new List<GemType>(Constants.kGemTypes); // use ALL available gem types
							StripMatchingTypes(lPossibleTypes, lNewGems, _width, _height, x, y); // collects all possibilities for the current square
							lCurrentGemType = RandomEngine.FromList<GemType>(lPossibleTypes);
						}
					}
					
					// save gem!
					Gem lGem = new Gem(); // new Gem is created here...
					lGem.Type = lCurrentGemType;
					lNewGems[i] = lGem;
					
					// keep track of the current gem amount:
					if (lRequiredColorAmounts[(int)lCurrentGemType] > 0)
					{
						lRequiredColorAmounts[(int)lCurrentGemType]--;
						// A colour is dropped from the pool once its original count is used up, so
						// the new board keeps roughly the same colour totals.
						if (lRequiredColorAmounts[(int)lCurrentGemType] == 0) lTypeArray.Remove(lCurrentGemType); // the total color amount is complete
					}
					else
					{
						// Warning: we are placing too many gems of this color!
					}


					// keep track of what gems will be reused, to at low and force the shuffling to keep the existing coors on the new configuration.
					lKeptByColor[(int)lCurrentGemType].Add(i);
				}
			}
			
			if (lKeptGems.Count > 0)
			{
				// If there are ops gems, try to restrict them where they were:
				// Shufle all reserved positions by a gem type
				for (int t = 0; t < lKeptByColor.Length; t++)
				{
					List<int> thisGemTypeList = lKeptByColor[t];
					if (thisGemTypeList.Count > 0) {
						thisGemTypeList.Shuffle();					
					}
				}
				
				// Iterate each position where we need to place a previous gem:
				for (int i = 0; i < lKeptGems.Count; i++)
				{
					List<int> thisGemTypeList = lKeptByColor[(int)lKeptGems[i].Type];
					if (thisGemTypeList.Count > 0)
					{
						// We are lucky, we found a valid position for this gem:
						lNewGems[thisGemTypeList[0]] = lKeptGems[i]; // Kept gem assigned
						thisGemTypeList.RemoveAt(0); // mark position as used
					}
					else
					{
						// Our one-position notion did not work, we need to re-assign this gem on a next available position somewhere in the board.

						lTypeArray.Clear();
						//Add any color with still pending positions:
						for (int t = 0; t < lColorTypesAmount; t++)
						{
							if (lKeptByColor[t].Count > 0)
							{
								// there are still empty places for this color, add to the possibles
								lTypeArray.Add((GemType)t);
							}
						}
							
						if (lTypeArray.Count > 0)
						{
							// There are still possible types:  just spit out a randomized color to end loop.
							
							//shuffle possible colors:
							lTypeArray.Shuffle();
							//grab one available position from this gem type
							List<int> lTypePossiblePositions = lKeptByColor[(int)lTypeArray[0]];
							// put kept gem on place!
							lNewGems[lTypePossiblePositions[0]] = lKeptGems[i];					
							// mark position as used
							lTypePossiblePositions.RemoveAt(0);

							
						}
					}
				}
			}
						
			// Everything done and checked, update the board configuration:
			_gems = lNewGems;
		}
		
		/// <summary>
		/// This collects basic gems that are of a target type, when targets are given. A gem
		/// already of the only target type is skipped. With completeWithOtherColor, random board
		/// gems are added until iCount is reached, with up to 10000 draws. These extras are not
		/// filtered, and a null gem can be added.
		/// </summary>
		public List<Gem> GetCandidateGems(List<GemType> lTargetTypes, List<GemType> lConvertToTypes, int iCount, bool completeWithOtherColor)
		{
			List<Gem> candidateGems = new List<Gem>();
			for (int i = 0; i < Width; i++)
			{
				for (int j = 0; j < Height; j++)
				{
					int gemPos = j * Width + i;
					
					if (_gems[gemPos] == null || !_gems[gemPos].IsBasic) { continue; } // Only take into consideration the basic gems of the board
					else if (lTargetTypes != null && lTargetTypes.Count > 0 && !lTargetTypes.Contains(_gems[gemPos].Type)) { continue; } // Should be an existing type before conversion
					else if (lConvertToTypes != null && lConvertToTypes.Count == 1 && lConvertToTypes.Contains(_gems[gemPos].Type)) { continue; } // The exisiting type and the
					// list type is the same
					
					candidateGems.Add(_gems[gemPos]);
				}
			}
			
			if (completeWithOtherColor)
			{
				for (int i=0; i<10000 && candidateGems.Count<iCount; ++i)
				{
					int r = UnityEngine.Random.Range(0, _gems.Count);
					if (!candidateGems.Contains(_gems[r]))
					{
						candidateGems.Add(_gems[r]);
					}
				}
			}
			
			RandomEngine.Shuffle(candidateGems);
			
			return candidateGems;
		}
		
		public void ConvertGemsToTypes(List<GemType> lTargetTypes, List<GemType> lConvertToTypes, int iCount, BooleanOperator targetOperator, bool completeWithOtherColor, List<Gem> lCandidateGems)
		{
			// Candidates are only built here when the caller passes none. A list passed in is
			// changed in place, because entries are removed from it.
			if(lCandidateGems==null) lCandidateGems = GetCandidateGems(lTargetTypes, lConvertToTypes, iCount, completeWithOtherColor);

			
			// For any operator other than And, up to iCount candidates are recoloured. A recolour
			// is rolled back and its candidate dropped when the board would be left with no swap
			// that makes a match.
			if (targetOperator != BooleanOperator.And)
			{
				// Changes the desired amount of candidates to random gems among the board gems
				for (int i = 0; i < lCandidateGems.Count && i < iCount; i++)
				{
					GemType gemOldType = lCandidateGems[i].Type;
					List<GemType> convertTypes = new List<GemType>(lConvertToTypes);
					// When several target types are allowed, the gem's current type is removed so
					// that the recolour always changes it. With a single type, the gem may keep
					// the same colour.
					if (convertTypes.Count > 1)
					{
						// if there are more options than the base type: remove it, to guarantee a variation useful to force new matches
						if (convertTypes.Contains(gemOldType))
						{
							convertTypes.Remove(gemOldType);
						}
					}
					// shuffle off the available new gem types
					lCandidateGems[i].Type = RandomEngine.FromList(convertTypes);

					// check if resulting board can create valid swaps
					if (!HasPossibleSwaps()) {

						// If it fails, set back the previous gem type and drop this candidate gem
						lCandidateGems[i].Type = gemOldType;
						lCandidateGems.RemoveAt(i--);
					}
				}
			}
			else
			{
				for (int i = 0; i < lTargetTypes.Count; i++)
				{
					// n counts only successful recolours. Each candidate is removed once it has
					// been handled, so it is converted at most once across all target types.
					for (int n = 0, j = 0; j < lCandidateGems.Count && n < iCount; j++)
					{
						if (lCandidateGems[j].Type != lTargetTypes[i])
						{
							continue;
						}
						GemType gemOldType = lCandidateGems[j].Type;
						List<GemType> convertTypes = new List<GemType>(lConvertToTypes);
						if (convertTypes.Count > 1)
						{
							// if there are more options than the base type: remove it, to guarantee a variation useful to force new matches
							if (convertTypes.Contains(gemOldType))
							{
								convertTypes.Remove(gemOldType);
							}
						}
						lCandidateGems[j].Type = RandomEngine.FromList(convertTypes);
						Debug.Log(string.Format("[Board]: Change gem from type {0} to {1}", gemOldType.ToString(), lCandidateGems[j].Type.ToString()));

						if (!HasPossibleSwaps()) {
							lCandidateGems[j].Type = gemOldType;
							lCandidateGems.RemoveAt(j--);
						}
						else
						{
							n++;
							lCandidateGems.RemoveAt(j--);
						}
					}
				}
			}
		}

		public MatchResult DestroyGemAction(List<GemType> gemColors, BooleanOperator gemColorOperator, List<GemAbilityType> gemAbilities, BooleanOperator gemAbilitiesOperator, GemDestroyPattern destroyPattern, ActionData actionData, PlayerController playerController, Card pSourceCard)
		{
			List<Point> destroyableGems = new List<Point>();
			// get all the gems for candidates
			for (int i = 0; i < Width; i++) {
				for (int j = 0; j < Height; j++) {
					Point gemPoint = new Point(i, j);
					int index = j * Width + i;
					if (_gems[index] == null) {
						continue;
					}

					if (gemColors != null && gemColors.Count > 0)
					{
						// BooleanOperator.None and And both mean the gem's type must be in
						// gemColors, and Non means it must not be. Any other operator leaves the
						// colour filter off.
						if ((gemColorOperator == BooleanOperator.None || gemColorOperator == BooleanOperator.And) && !gemColors.Contains(_gems[index].Type)) { continue; }
						else if (gemColorOperator == BooleanOperator.Non && gemColors.Contains(_gems[index].Type)) { continue; }
					}

					if (gemAbilities != null && gemAbilities.Count > 0 && !_gems[index].CheckAbilitiesWithOperator(gemAbilities, gemAbilitiesOperator, actionData.ActionFilter.ControlType, playerController)) { continue; }
					if (_gems[index].CantBeDestroyed) { continue; }
					if (_gems[index].Support != null && actionData.ActionFilter.GemFilter.ExcludeItSelfInTarget && pSourceCard != null && _gems[index].Support.Card.Equals(pSourceCard))
					{ // If it has support and excludeItSelfInTarget is activated and the source card is the same of support card
						continue;
					}

					destroyableGems.Add(gemPoint);
				}
			}

			// Add additional random candidates from the total board
			if(actionData.ActionFilter.GemFilter.CompleteWithOtherColor)
			{
				// This adds random cells until Count is reached, trying at most 10000 times.
				// Colour and ability filters are not checked here, only CantBeDestroyed. An empty
				// cell can be picked, and DestroyGems skips it later.
				for (int i=0; i<10000 && destroyableGems.Count<actionData.Count; ++i)
				{
					int x = UnityEngine.Random.Range(0, _width);
					int y = UnityEngine.Random.Range(0, _height);
					Point point = new Point(x, y);
					if (destroyableGems.Find(p => p.X == x && p.Y == y) == null)
					{
						var lTargetGem = GetGem(x, y);
						if (lTargetGem==null || !lTargetGem.CantBeDestroyed)
							destroyableGems.Add(point);
					}
				}

			}
			RandomEngine.Shuffle(destroyableGems);
			// If this is an ability destroy, we need to make sure to prioritize Treasure tokens
			if (gemAbilities != null && gemAbilities.Contains(GemAbilityType.Support))
				destroyableGems.Sort(SortTreasureGems);

			List<Point> finalCandidates = new List<Point>();

			// If count is less than or zero, always destroy 1. If after the culling get there are more gems than count, cull them randomly
			if (actionData.Count <= 0 && destroyableGems.Count > 0)
			{
				// Check if there is a point outside of the destroy pattern area
				Point pointInTarget = null;
				for (int i = 0; i < destroyableGems.Count; i++)
				{
					if (destroyPattern == GemDestroyPattern.ThreeByThree) 
					{
						// The Y limit is compared against _width, not _height. This is only the
						// same limit on a square board.
						if (destroyableGems[i].X > 0 && destroyableGems[i].X < _width - 1 && destroyableGems[i].Y > 0 && destroyableGems[i].Y < _width - 1)
						{
							pointInTarget = destroyableGems[i];
							break;
						}

					}
					else if (destroyPattern == GemDestroyPattern.FiveByFive) 
					{
						if (destroyableGems[i].X > 1 && destroyableGems[i].X < _width - 2 && destroyableGems[i].Y > 1 && destroyableGems[i].Y < _width - 2)
						{
							pointInTarget = destroyableGems[i];
							break;
						}

					}
					else
					{
						pointInTarget = destroyableGems[i];
						break;
					}
				}

				// If no point with the pattern is found. Take the first item of the destroyable gems
				if (pointInTarget != null)
					finalCandidates.Add(pointInTarget);
				else
					finalCandidates.Add(destroyableGems[0]);
			}
			// If there are more gems than needed, cull them
			else if (destroyableGems.Count > 0)
			{
				// Candidates whose pattern would overlap one already chosen, or would reach the
				// board edge, are skipped in this pass. The while loop below fills the rest from
				// whatever remains, in order.
				for (int i = 0; i < destroyableGems.Count && finalCandidates.Count < actionData.Count; ++i)
				{
					bool isInNeighborPosition = false;
					// Check if any current candidate point is already on destroy pattern with the new candidate point
					for (int j = 0; j < finalCandidates.Count; j++)
					{
						if (IsNeighborPoint(destroyableGems[i], finalCandidates[j], destroyPattern == GemDestroyPattern.FiveByFive ? 2 : 1))
						{
							isInNeighborPosition = true;
							break;
						}
					}

					// Check if a new candidate point is outside the pattern area to prioritize those candidates
					if(destroyPattern == GemDestroyPattern.ThreeByThree) 
					{
						if (destroyableGems[i].X <= 0 || destroyableGems[i].X >= _width - 1 || destroyableGems[i].Y <= 0 || destroyableGems[i].Y >= _width - 1) 
						{
							isInNeighborPosition = true;
						}
					}
					else if (destroyPattern == GemDestroyPattern.FiveByFive) 
					{
						if (destroyableGems[i].X <= 1 || destroyableGems[i].X >= _width - 2 || destroyableGems[i].Y <= 1 || destroyableGems[i].Y >= _width - 2) 
						{
							isInNeighborPosition = true;
						}
					}

					if (!isInNeighborPosition)
					{
						finalCandidates.Add(destroyableGems[i]);
						// This removal shifts the next element into index i, and the loop's ++i
						// then skips it for this pass. That element stays in the list for the
						// fill-up loop.
						destroyableGems.RemoveAt(i);
					}
				}

				// completion for resulting gems not reaching required count 
				while (finalCandidates.Count < actionData.Count && destroyableGems.Count > 0)
				{
					finalCandidates.Add(destroyableGems[0]);
					destroyableGems.RemoveAt(0);
				}
			}

			int iDamage = 1;
			// In case of ability support gems, damage them once each time until they are destroyed
			if (gemAbilities != null && gemAbilities.Contains(GemAbilityType.Support))
				iDamage = int.MaxValue;

			List<Point> lDestroyGems = new List<Point>();
			// Create the new positions based on a pattern
			if (destroyPattern==GemDestroyPattern.ThreeByThree) lDestroyGems = AddPointToListWithPattern(finalCandidates, 3, true);
			if (destroyPattern==GemDestroyPattern.FiveByFive) lDestroyGems = AddPointToListWithPattern(finalCandidates, 5, true);

			// Create the matches for animations
			List<Match> matches = CreateMatchesPerGemTypes(finalCandidates);
			matches.AddRange(CreateMatchesPerGemTypes(lDestroyGems));

			// Destroying finalCandidates first leaves those cells null, so they are skipped if
			// they reappear inside lDestroyGems.
			MatchResult result = DestroyGems(finalCandidates, playerController, iDamage);
			MatchResult result2 = DestroyGems(lDestroyGems, playerController, 1);

			result.ActivatedAbilityResults.AddRange(result2.ActivatedAbilityResults);
			result.SupportResults.AddRange(result2.SupportResults);
			result.EnergizedResults.AddRange(result2.EnergizedResults);

			result.Matches = matches;

			return result;
		}

		/// <summary>
		/// Treasure gems sort after the others. Two gems with the same treasure state compare equal.
		/// </summary>
		private int SortTreasureGems(Point p1, Point p2)
		{
			Gem gem1 = GetGem(p1.X, p1.Y);
			Gem gem2 = GetGem(p2.X, p2.Y);
			bool treasure1 = gem1 != null && gem1.Support != null && gem1.Support.IsTreasure;
			bool treasure2 = gem2 != null && gem2.Support != null && gem2.Support.IsTreasure;
			if (treasure1 == treasure2)
				return 0;
			return treasure1 ? 1 : -1;
		}
		
		/// <summary>
		/// This removes the cells from the gems list that the caller passes in. Gems that are still
		/// shielded are dropped from that list, so afterwards it holds exactly the cells that were
		/// cleared. Null positions are skipped.
		/// </summary>
		public MatchResult DestroyGems(List<Point> gems, PlayerController playerController, int damage = 1) {
			List<ActivatedAbilityResult> activatedResults = new List<ActivatedAbilityResult>();
			List<SupportResult> supportResults = new List<SupportResult>();
			List<Point> energizedResults = new List<Point>();
			for (int i = 0; i < gems.Count; i++) {
				Point pos = gems[i];
				if (pos == null) continue;
				int index = pos.Y * Width + pos.X;
				Gem gem = _gems[index];
				if (gem == null) {
					continue;
				}

				else if (null != gem.Support) {
					// A support is reported even when its shield survives the hit. An activated
					// ability is reported only when its shield breaks.
					supportResults.Add(new SupportResult(pos, gem.Support));

					// Supports with HasCantBeDestroyed take no damage, but they still stay on the
					// board only while their shield remains.
					if (!gem.Support.Card.HasCantBeDestroyed)
						gem.Support.Stats.SubtractSupportShield(damage);

					if (gem.Support.Stats.HasSupportShield)
					{
						gems.RemoveAt(i);
						i--;
					}
				} else if (null != gem.ActivatedAbility) {
					gem.ActivatedAbility.SubtractShield(damage);
					if (gem.ActivatedAbility.HasShield) {
						gems.RemoveAt(i);
						i--;
						continue;
					}
					activatedResults.Add(new ActivatedAbilityResult(pos, gem.ActivatedAbility));
					gem.ActivatedAbility = null;
				}
				else if (gem.Energized)
				{
					energizedResults.Add(pos);
					gem.Energized = false;
				}
			}
			
			RemoveGems(gems);

			return new MatchResult {
				ActivatedAbilityResults = activatedResults,
				SupportResults = supportResults,
				EnergizedResults = energizedResults
			};
		}
		
		private List<Gem> CreateGems(int width, int height, List<GemType> possibleGemTypes, bool canUseStaticBoard = false) {
			List<Gem> gems = new List<Gem>(width * height);
			for (int i = 0; i < width * height; i++) {
				gems.Add(null);
			}

			// Check for board specific gem types
			List<GemType> staticGemTypes = new List<GemType>();
			// The static board rule only takes effect when canUseStaticBoard is true. Its colour
			// list is then read in board index order, one entry per cell.
			EncounterSpecialRuleData specialRuleStaticBoard = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.StaticBoard);
			if (specialRuleStaticBoard != null && specialRuleStaticBoard.GemColors != null && specialRuleStaticBoard.GemColors.ManaColors != null && canUseStaticBoard) {
				staticGemTypes = Gem.ManaColorToGemTypesList(specialRuleStaticBoard.GemColors.ManaColors, true);
			}
			
			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					int i = y * width + x;
					
					List<GemType> possibleTypes = new List<GemType>(possibleGemTypes);
					
					StripMatchingTypes(possibleTypes, gems, width, height, x, y);
					
					GemType type = GemType.Colorless;
					
					// If StripMatchingTypes leaves no type, the gem stays Colorless. A static type
					// is used only while the list still has an entry for index i, and it is placed
					// without the strip check.
					if (possibleTypes.Count > 0) {
						if (staticGemTypes.Count > 0 && staticGemTypes.Count > i) {
							type = staticGemTypes[i];
						} else {
							type = RandomEngine.FromList<GemType>(possibleTypes);
						}
					}
					
					// saves the new gem
					Gem gem = new Gem();
					gem.Type = type;
					gems[i] = gem;
				}
			}
			return gems;
		}
		
		/// <summary>
		/// This removes from types every colour that would finish a run of kMinMatchCount at (x, y)
		/// along one side, counting only gems already placed. A run that would close with the cell
		/// in the middle is not detected. The caller places gems in row-major order, so usually
		/// only the left and up checks see gems. Right and down matter in Shuffle, where the kept
		/// board may be partly filled.
		/// </summary>
		private void StripMatchingTypes(List<GemType> types, List<Gem> gems, int width, int height, int x, int y) {
			// check for adjecent gems already placed, and remove those possible colors
			
			// check left
			if (x >= Constants.kMinMatchCount - 1) {
				Gem adjacentGem = gems[y*width+(x-1)];
				if (adjacentGem != null) {
					GemType adjacentType = adjacentGem.Type;
					if (types.Contains(adjacentType)) {
						bool matchesPattern = true;
						// This loop starts at 2 because the neighbour at distance 1 was already
						// compared. With kMinMatchCount = 3 it checks one more cell, so x-1 and
						// x-2 must both share the type. The inner cells are read without a null
						// check, so the gem at distance 1 must not be null while a farther one is.
						for (int i = 2; i < Constants.kMinMatchCount; i++) {
							int index = y*width+(x-i);
							if (gems[index].Type != adjacentType) {
								matchesPattern = false;
								break;
							}
						}
						if (matchesPattern) types.Remove(adjacentType);
					}
				}
			}
			
			// check right
			if (x < width - (Constants.kMinMatchCount - 1)) {
				Gem adjacentGem = gems[y*width+(x+1)];
				if (adjacentGem != null) {
					GemType adjacentType = adjacentGem.Type;
					if (types.Contains(adjacentType)) {
						bool matchesPattern = true;
						for (int i = 2; i < Constants.kMinMatchCount; i++) {
							int index = y*width+(x+i);
							if (gems[index].Type != adjacentType) {
								matchesPattern = false;
								break;
							}
						}
						if (matchesPattern) types.Remove(adjacentType);
					}
				}
			}
			
			// check up
			if (y >= Constants.kMinMatchCount - 1) {
				Gem adjacentGem = gems[(y-1)*width+x];
				if (adjacentGem != null) {
					GemType adjacentType = adjacentGem.Type;
					if (types.Contains(adjacentType)) {
						bool matchesPattern = true;
						for (int i = 2; i < Constants.kMinMatchCount; i++) {
							int index = (y-i)*width+x;
							if (gems[index].Type != adjacentType) {
								matchesPattern = false;
								break;
							}
						}
						if (matchesPattern) types.Remove(adjacentType);
					}
				}
			}
			
			// check down
			if (y < height - (Constants.kMinMatchCount - 1)) {
				Gem adjacentGem = gems[(y+1)*width+x];
				if ( adjacentGem != null ) {
					GemType adjacentType = adjacentGem.Type;
					if (types.Contains(adjacentType)) {
						bool matchesPattern = true;
						for (int i = 2; i < Constants.kMinMatchCount; i++) {
							int index = (y+i)*width+x;
							if (gems[index].Type != adjacentType) {
								matchesPattern = false;
								break;
							}
						}
						if (matchesPattern) types.Remove(adjacentType);
					}
				}
			}
		}
		
		private List<Match> CalculateMatches() {
			return CalculateMatches(null);
		}

		/// <summary>
		/// Tells if this board has any match available.
		/// </summary>
		/// <returns><c>true</c>, if matches was hased, <c>false</c> otherwise.</returns>
		public bool HasMatches() {
			// The scan limit of 1 stops at the first raw match, so the result after merging is
			// exactly 1 or 0.
			return CalculateMatches(null,1).Count==1;
		}
		
		/// <summary>
		/// When points is null, every cell is scanned in row-major order. iLimitmatch stops the
		/// scan after that many raw matches, before duplicates are removed and merged. HasMatches
		/// passes 1, so it only needs to know that a first match exists.
		/// </summary>
		private List<Match> CalculateMatches(List<Point> points, int iLimitmatch = int.MaxValue) {
			List<Match> matches = new List<Match>();
			
			if (null == points) {
				points = new List<Point>(Width * Height);
				for (int y = 0; y < Height; y++) {
					for (int x = 0; x < Width; x++) {
						Point point = new Point(x, y);
						points.Add(point);
					}
				}
			}

			for (int i = 0; i < points.Count; i++) {
				Point point = points[i];
				int index = point.Y * Width + point.X;
				if (Gems[index] == null)
					continue;
				int left = CountTypeMatchesLeft(point);
				int right = CountTypeMatchesRight(point);
				// The gem itself counts toward the run, so one neighbour on the left and one on
				// the right makes 1 + 1 + 1 = 3, which meets a minimum of 3.
				if (left + right + 1 >= Constants.kMinMatchCount) {
					Match match = CreateHorizontalMatch(point, left, right);
					match.Type = Gems[index].Type;
					matches.Add(match);
					if (matches.Count >= iLimitmatch) break;
				}
				int up = CountTypeMatchesUp(point);
				int down = CountTypeMatchesDown(point);
				if (up + down + 1 >= Constants.kMinMatchCount) {
					Match match = CreateVerticalMatch(point, up, down);
					match.Type = Gems[index].Type;
					matches.Add(match);
					if (matches.Count >= iLimitmatch) break;
				}
			}
			
			// Every gem in a run reports the same run, so a 3-run scanned from all its cells gives
			// three identical matches. These are removed first, and then crossing or adjacent runs
			// of the same type are merged into one shape.
			RemoveDuplicateMatches(matches);
			MergeMatches(matches);
			CalculateShapes(matches);
			return matches;
		}
		
		private int CountTypeMatchesLeft(Point pos) {
			GemType type = Gems[pos.Y*Width+pos.X].Type;
			int count = 0;
			for (int x = pos.X - 1; x >= 0; x--) {
				int index = pos.Y*Width+x;
				if (Gems[index] == null || Gems[index].Type != type) {
					break;
				}
				count++;
			}
			return count;
		}
		
		private int CountTypeMatchesRight(Point pos) {
			GemType type = Gems[pos.Y*Width+pos.X].Type;
			int count = 0;
			for (int x = pos.X + 1; x < Width; x++) {
				int index = pos.Y*Width+x;
				if (Gems[index] == null || Gems[index].Type != type) {
					break;
				}
				count++;
			}
			return count;
		}
		
		private int CountTypeMatchesUp(Point pos) {
			GemType type = Gems[pos.Y*Width+pos.X].Type;
			int count = 0;
			for (int y = pos.Y - 1; y >= 0; y--) {
				int index = y * Width + pos.X;
				if (Gems[index] == null || Gems[index].Type != type) {
					break;
				}
				count++;
			}
			return count;
		}
		
		private int CountTypeMatchesDown(Point pos) {
			GemType type = Gems[pos.Y*Width+pos.X].Type;
			int count = 0;
			for (int y = pos.Y + 1; y < Height; y++) {
				int index = y * Width + pos.X;
				if (Gems[index] == null || Gems[index].Type != type) {
					break;
				}
				count++;
			}
			return count;
		}
		
		private Match CreateHorizontalMatch(Point pos, int left, int right) {
			Match match = new Match();
			List<Point> gems = new List<Point>(left + right + 1);
			for (int x = pos.X - left; x <= pos.X + right; x++) {
				Point point = new Point(x, pos.Y);
				gems.Add(point);
			}
			match.Gems = gems;
			// A horizontal run at least kDestroyRowMatchCount long marks its whole row for
			// clearing. ProcessMatches expands that row into every column.
			if (gems.Count >= Constants.kDestroyRowMatchCount) { match.DestroyedRows.Add(pos.Y); }
			return match;
		}
		
		private Match CreateVerticalMatch(Point pos, int up, int down) {
			Match match = new Match();
			List<Point> gems = new List<Point>(up + down + 1);
			for (int y = pos.Y - up; y <= pos.Y + down; y++) {
				Point point = new Point(pos.X, y);
				gems.Add(point);
			}
			match.Gems = gems;
			if (gems.Count >= Constants.kDestroyRowMatchCount) { match.DestroyedColumns.Add(pos.X); }
			return match;
		}
		
		private void RemoveDuplicateMatches(List<Match> matches) {
			for (int i = 0; i < matches.Count; i++) {
				for (int j = i+1; j < matches.Count; j++) {
					if (IsSameMatch(matches[i], matches[j])) {
						matches.RemoveAt(j);
						j--;
					}
				}
			}
		}
		
		private void MergeMatches(List<Match> matches) {
			for (int i = 0; i < matches.Count; i++) {
				for (int j = i+1; j < matches.Count; j++) {
					// Merging replaces matches[i] and removes j. Later candidates are then
					// compared against the grown match, so a chain of three runs collapses into
					// one.
					if (IsSharedMatch(matches[i], matches[j]) || IsSideBySideMatch(matches[i], matches[j])) {
						// The merged match takes its Type from the first match. That is only sound
						// because both shared and side-by-side merges first require the same Type.
						Match merged = MergeMatches(matches[i], matches[j]);
						matches[i] = merged;
						matches.RemoveAt(j);						
						j--;
					}
				}
			}
		}
		
		private Match MergeMatches(Match first, Match second) {
			Match match = new Match();
			List<Point> gems = new List<Point>(first.Gems);
			for (int i = 0; i < second.Gems.Count; i++) {
				bool doAdd = true;
				for (int j = 0; j < first.Gems.Count; j++) {
					if (IsSamePoint(first.Gems[j], second.Gems[i])) {
						doAdd = false;
						break;
					}
				}
				if (doAdd) {
					gems.Add(second.Gems[i]);
				}
			}
			
			match.Gems = gems;
			match.Type = first.Type;
			
			match.DestroyedRows.AddRange(first.DestroyedRows);
			match.DestroyedRows.AddRange(second.DestroyedRows);
			match.DestroyedColumns.AddRange(first.DestroyedColumns);
			match.DestroyedColumns.AddRange(second.DestroyedColumns);
			 
			return match;
		}
		
		private void CalculateShapes(List<Match> matches) {
			for (int i = 0; i < matches.Count; i++) {
				Match match = matches[i];
				match.Shape = CalculateShape(match.Gems);
			}
		}
		
		/// <summary>
		/// For each gem this counts its orthogonal neighbours inside the match. A centre with 4
		/// neighbours gives an X, 3 gives a T, and 2 gives an L. A match counts as a Line when all
		/// its gems share one row or one column. The naming is crossed:
		/// "horizontal" counts neighbours above and below.
		/// </summary>
		private MatchShape CalculateShape(List<Point> gems) {
			int max = 0;
			for (int i = 0; i < gems.Count; i++) {
				int length = 0;
				int horizontal = 0, vertical = 0;
				
				Point p1 = gems[i];
				for (int j = 0; j < gems.Count; j++) {
					Point p2 = gems[j];
					// This compares references, so it is only true for the very same Point object
					// inside the list.
					if (p1 == p2) {
						horizontal++;
						vertical++;
						continue;
					} else if (p2.X == p1.X && p2.Y == p1.Y + 1) {
						horizontal++;
						length++;
					} else if (p2.X == p1.X && p2.Y == p1.Y - 1) {
						horizontal++;
						length++;
					} else if (p2.Y == p1.Y && p2.X == p1.X + 1) {
						vertical++;
						length++;
					} else if (p2.Y == p1.Y && p2.X == p1.X - 1) {
						vertical++;
						length++;
					}
					
					if (length > max) {
						max = length;
					}
				}
				
				// The X shape and the Line checks return as soon as any gem qualifies. T and L are
				// decided only after all gems have been seen, using the largest neighbour count.
				if (max == 4) {
					return MatchShape.XShape;
				}
				
				if (gems.All(g => g.X == p1.X) || gems.All(g => g.Y == p1.Y)) {
					return MatchShape.Line;
				}
			}
			
			if (max == 3) {
				return MatchShape.TShape;
			}
			
			if (max == 2) {
				return MatchShape.LShape;
			}
			return MatchShape.Unknown;
		}
		
		// Checks if both points are the same
		private bool IsSamePoint(Point first, Point second) {
			return first.X == second.X && first.Y == second.Y;
		}
		
		// Checks if 2 points are considered neighbors
		private bool IsNeighborPoint(Point first, Point second, int neighborDistance = 1, bool straightLineOnly = false) {

			// If they are already the same, then no
			if (IsSamePoint(first, second)) {
				return false;
			}

			// Calculate the checkable board matrix
			int iOffsetXFirst = first.X - neighborDistance > 0 ? first.X - neighborDistance : 0;
			int iOffsetXLast = first.X + neighborDistance < _width ? first.X + neighborDistance : _width - 1;
			int iOffsetYFirst = first.Y - neighborDistance > 0 ? first.Y - neighborDistance : 0;
			int iOffsetYLast = first.Y + neighborDistance < _height ? first.Y + neighborDistance : _height - 1;

			if (straightLineOnly)
			{
				for (int i = iOffsetXFirst; i <= iOffsetXLast; i++) {
					Point comparer = new Point(i, first.Y);

					if (IsSamePoint(first, comparer))
					{
						continue;
					}
					if (IsSamePoint(second, comparer))
					{
						// Found!
						return true;
					}
				}

				for (int j = iOffsetYFirst; j <= iOffsetYLast; j++) {
					Point comparer = new Point(first.X, j);

					if (IsSamePoint(first, comparer))
					{
						continue;
					}
					if (IsSamePoint(second, comparer))
					{
						// Found!
						return true;
					}
				}
			}
			else
			{
				for (int i = iOffsetXFirst; i <= iOffsetXLast; i++) {
					for (int j = iOffsetYFirst; j <= iOffsetYLast; j++) {
						Point comparer = new Point(i, j);

						if (IsSamePoint(first, comparer))
						{
							continue;
						}
						if (IsSamePoint(second, comparer))
						{
							// Found!
							return true;
						}
					}
				}
			}
			
			return false;
		}
		
		// Checks if 2 match objects are the same
		private bool IsSameMatch(Match first, Match second) {
			if (first.Gems.Count != second.Gems.Count) {
				return false;
			}
			
			if (first.Type != second.Type) {
				return false;
			}
			
			for (int i = 0; i < first.Gems.Count; i++) {
				if (!IsSamePoint(first.Gems[i], second.Gems[i])) {
					return false;
				}
			}
			
			return true;
		}
		
		// Checks if 2 match objects share a same point (match without standard pattern)
		private bool IsSharedMatch(Match first, Match second) {
			if (first.Type != second.Type) {
				return false;
			}
			
			for (int i = 0; i < first.Gems.Count; i++) {
				for (int j = 0; j < second.Gems.Count; j++) {
					if (IsSamePoint(first.Gems[i], second.Gems[j])) {
						return true;
					}
				}
			}
			
			return false;
		}
	
		// Checks if 2 match objects share a same side by side point (match without standard pattern)
		private bool IsSideBySideMatch(Match first, Match second) {
			if (first.Type != second.Type) {
				return false;
			}

			for (int i = 0; i < first.Gems.Count; i++) {
				for (int j = 0; j < second.Gems.Count; j++) {
					if (IsNeighborPoint(first.Gems[i], second.Gems[j], 1, true)) {
						return true;
					}
				}
			}
			
			return false;
		}
		
		// Counts the number of shared gems between 2 match objects
		private int CountSharedGems(Match first, Match second) {
			int count = 0;
			for (int i = 0; i < first.Gems.Count; i++) {
				// The inner index starts at i+1 instead of 0, so pairs with j <= i are never
				// compared.
				for (int j = i+1; j < second.Gems.Count; j++) {
					if (IsSamePoint(first.Gems[i], second.Gems[j])) {
						count++;
					}
				}
			}
			
			return count;
		}
		
		private void RemoveGems(List<Point> positions) {
			for (int i = 0; i < positions.Count; i++) {
				int index = positions[i].Y * _width + positions[i].X;
				_gems[index] = null;
			}
		}
		/// <summary>
		/// For each point this collects every cell in the patternWidth square around it, clipped at
		/// the edges, without duplicates. patternWidth 3 gives a radius of 1. A centre (0,0) yields
		/// (0,1), (1,0) and (1,1) when the original is ignored.
		/// </summary>
		private List<Point> AddPointToListWithPattern(List<Point> points, int patternWidth, bool ignoreOriginalPoints = false)
		{
			int iNeighborHoodDistance = patternWidth / 2;
			List<Point> result = new List<Point>();
			for (int i = 0; i < points.Count; i++)
			{
				int iOffsetXFirst = points[i].X - iNeighborHoodDistance > 0 ? points[i].X - iNeighborHoodDistance : 0;
				int iOffsetXLast = points[i].X + iNeighborHoodDistance < _width ? points[i].X + iNeighborHoodDistance : _width - 1;
				int iOffsetYFirst = points[i].Y - iNeighborHoodDistance > 0 ? points[i].Y - iNeighborHoodDistance : 0;
				int iOffsetYLast = points[i].Y + iNeighborHoodDistance < _height ? points[i].Y + iNeighborHoodDistance : _height - 1;

				for (int j = iOffsetXFirst; j <= iOffsetXLast; j++)
				{
					for (int k = iOffsetYFirst; k <= iOffsetYLast;k++)
					{
						Point newCandidate = new Point(j, k);
						if (result.Find(pos => pos.X == newCandidate.X && pos.Y == newCandidate.Y) == null)
						{
							if (ignoreOriginalPoints)
							{
								// Only the point whose square is being built is skipped. Another
								// original point that falls inside this square is still added, so
								// it may be destroyed again as part of the pattern.
								if (IsSamePoint(newCandidate, points[i]))
								{
									continue;
								}
							}
							result.Add(newCandidate);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// This makes one match per gem type, for animation. Types with no gems among the points
		/// are left out, and so are empty cells.
		/// </summary>
		private List<Match> CreateMatchesPerGemTypes(List<Point> points)
		{
			List<Match> matches = new List<Match>();
			// Get a separate match per gem type to handle animations
			foreach (GemType gemType in Enum.GetValues(typeof(GemType)))
			{
				Match match = new Match();
				match.Type = gemType;
				match.Gems = new List<Point>();
				
				for (int i = 0; i < points.Count;i++)
				{
					int index = points[i].Y * Width + points[i].X;
					Gem currentGem = Gems[index];
					
					if (currentGem == null)
					{
						continue;
					}
					else if (currentGem.Type != gemType)
					{
						continue;
					}
					match.Gems.Add(points[i]);
				}
				if (match.Gems.Count > 0)
				{
					matches.Add(match);
				}
				else
				{
					match = null;
				}
			}
			return matches;
		}

		public static Board Create()
		{
			// The seed is the number of whole seconds since a fixed local epoch, so two boards
			// created within the same second share a seed and start from the same random sequence.
			int seed = (int)(DateTime.Now - new DateTime(2015, 1, 1).ToLocalTime()).TotalSeconds;
			int iSeed = seed;
			
			int width = Constants.kGridWidth;
			int height = Constants.kGridHeight;
			RandomEngine.Seed((uint)iSeed);
			// The gem type pool is static and shared by every Board. Refill draws from it, so a
			// later Create for another encounter changes the pool used by boards already built.
			_possibleGemTypes = new List<GemType>(Constants.kGemTypes);
			
			EncounterSpecialRuleData specialRuleSpecificBoardGemTypes = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.BoardSpecificGemTypes);
			if (specialRuleSpecificBoardGemTypes != null && specialRuleSpecificBoardGemTypes.GemColors != null && specialRuleSpecificBoardGemTypes.GemColors.ManaColors != null)
			{ // If there is some predefined board type set, use it as the board
				_possibleGemTypes = Gem.ManaColorToGemTypesList(specialRuleSpecificBoardGemTypes.GemColors.ManaColors, true);
			}
			
			Board board = new Board();
			board._seed = iSeed;
			board._width = width;
			board._height = height;
			board._gems = board.CreateGems(width, height, _possibleGemTypes, true);

			// Make sure that there are possible swaps when the board is first created
			while (!board.HasPossibleSwaps()) {
				board.Shuffle();
			}
			
			return board;
		}

		/// <summary>
		/// Gets the gem loyalty count.
		/// </summary>
		/// <returns>The gem loyalty count.</returns>
		public int GetGemLoyaltyCount()
		{
			int count = 0;
			for (int i = 0; i < _gems.Count;i++)
			{
				if (_gems[i] != null)
				{
					if (_gems[i].Type == GemType.Planeswalker)
					{
						count++;
					}
				}
			}
			return count;
		}

		/// <summary>
		/// Gets the gem count for specific colors.
		/// </summary>
		/// <returns>The gem count.</returns>
		/// <param name="colors">Colors.</param>
		public int GetGemCount(List<ManaColor> colors)
		{
			// A null colour list counts as zero, but an empty list also gives zero.
			if(colors==null)
				return 0;
			
			int count = 0;
			for (int i = 0; i < _gems.Count;i++)
			{
				if (_gems[i] == null) { continue; }

				if(colors.Contains(_gems[i].Color))
					count++;
			}
			return count;
		}

		/// <summary>
		/// Gets the gem count for a single color.
		/// </summary>
		/// <returns>The gem count.</returns>
		/// <param name="color">Color.</param>
		public int GetGemCount(ManaColor color)
		{
			int count = 0;
			for (int i = 0; i < _gems.Count;i++)
			{
				if (_gems[i] == null) { continue; }

				if(_gems[i].Color == color)
					count++;
			}
			return count;
		}

		/// <summary>
		/// Gets the gem count based on a filter.
		/// </summary>
		/// <returns>The gem count.</returns>
		/// <param name="gemFilter">Gem filter.</param>
		/// <param name="pFilterController">P filter controller.</param>
		/// <param name="pAbilityController">P ability controller.</param>
		public int GetGemCount(GemFilterData gemFilter, ControlType pFilterController = ControlType.Any, PlayerController pAbilityController = null)
		{
			int count = 0;

			foreach (Gem gem in _gems)
			{
				if (gem == null) { continue; }
				
				//Check if gem is print by controller
				if (pAbilityController != null && gem.IsAdapted && gem.ActivatedAbility != null && gem.ActivatedAbility.Ability != null)
				{
					var gemAbility = gem.ActivatedAbility.Ability;

					if (pFilterController == ControlType.Control && pAbilityController != gemAbility.Controller)
						continue;
					else if (pFilterController == ControlType.DontControl && pAbilityController == gemAbility.Controller)
						continue;
				}

				if (gem.CheckAbilitiesWithOperator(gemFilter.GemAbilityTypes, gemFilter.Operator))
					count++;
			}
			return count;
		}

		/// <summary>
		/// Gets the gem count based on a filter and colors.
		/// </summary>
		/// <returns>The gem count.</returns>
		/// <param name="colors">Colors.</param>
		/// <param name="gemFilter">Gem filter.</param>
		public int GetGemCount(List<ManaColor> colors, GemFilterData gemFilter)
		{
			int count = 0;
			for (int i = 0; i < _gems.Count;i++)
			{
				if (_gems[i] == null) { continue; }

				// colors must not be null here, unlike in the colour-only overload.
				if(colors.Contains(_gems[i].Color) && _gems[i].CheckAbilitiesWithOperator(gemFilter.GemAbilityTypes, gemFilter.Operator))
					count++;
			}
			return count;
		}

		/// <summary>
		/// Gets the gem count based on a filter and a color.
		/// </summary>
		/// <returns>The gem count.</returns>
		/// <param name="color">Color.</param>
		/// <param name="gemFilter">Gem filter.</param>
		public int GetGemCount(ManaColor color, GemFilterData gemFilter)
		{
			int count = 0;
			for (int i = 0; i < _gems.Count;i++)
			{
				if (_gems[i] == null) { continue; }
				
				if(_gems[i].Color == color && _gems[i].CheckAbilitiesWithOperator(gemFilter.GemAbilityTypes, gemFilter.Operator))
					count++;
			}
			return count;
		}

		/// <summary>
		/// Gets the gem count with abillity.
		/// </summary>
		/// <returns>The gem count.</returns>
		/// <param name="gemAbility">Gem ability.</param>
		public int GetGemCount(GemAbilityType gemAbility)
		{
			int count = 0;
			for (int i = 0; i < _gems.Count;i++)
			{
				if (_gems[i] == null) { continue; }
				if(_gems[i].HasAbility(gemAbility))
					count++;
			}
			return count;
		}
	}
}
