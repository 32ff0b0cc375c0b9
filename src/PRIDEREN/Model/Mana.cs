/*
 * Tracks mana accumulated toward a card's cost. Cost is rebuilt on each read by applying any
 * ModifyCost components on the same object. The progress, converted-cost and fullness members
 * compare that cost against Accumulated field by field. The static AddMana, AddManaValue and
 * SubstractManaValue work on any ManaData: gains fill fields up to their cost and return what is
 * left over, and negative gains drain fields toward zero. Constants.kUseManaColorlessOnly switches
 * AddMana and GetManaAmount between pooling all colors and matching one color plus colorless.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Effects;


namespace PRIDEREN.Model
{
    public class Mana : DataModelBase<ManaData>
    {
        private ManaData _mana = new ManaData();

        public Mana()
        {
        }

        public ManaData Accumulated
        {
        	get { return _mana; }
        }
        
        /// <summary>
        /// Share of the converted cost already paid, clamped to 0..1; for example, a cost of 4 with
        /// 1 still missing gives 0.75. Nothing missing gives 1.
        /// </summary>
        public float Progress {
            get
            {
                if (ConvertedCastingCostRemaining > 0)
                    return 1f - Mathf.Clamp01((float)ConvertedCastingCostRemaining / (float)ConvertedCastingCost);
                return 1;
            }
        }

        /// <summary>
        /// Same ratio for the awaken resource: a cost of 3 with 1 accumulated gives 1 - 2/3, about
        /// 0.33; a surplus beyond the cost counts as full.
        /// </summary>
        public float AwakenProgress
        {
            get
            {
                return 1f - Mathf.Clamp01( (float)Mathf.Max(this.Cost.Awaken - this.Accumulated.Awaken, 0) / this.Cost.Awaken);
            }
        }

        /// <summary>
        /// Same ratio as AwakenProgress, applied to stored mana.
        /// </summary>
        public float StoredManaProgress
        {
            get
            {
                return 1f - Mathf.Clamp01((float)Mathf.Max(this.Cost.StoredMana - this.Accumulated.StoredMana, 0) / this.Cost.StoredMana);
            }
        }
        
        public bool HasAwaken
        {
            get { return (Cost.Awaken > 0); }
        }

        public bool HasStoredMana
        {
            get { return (Cost.StoredMana > 0); }
        }

        /// <summary>
        /// Reads the accumulated StoredSpectacle, not the cost.
        /// </summary>
        public bool HasSpectacleMana
        {
            get { return (Accumulated.StoredSpectacle > 0);}
        }
        
        /// <summary>
        /// Without ModifyCost components the stored data is returned as is. Otherwise a clone is
        /// modified, so each read redoes the work and the stored cost itself is never changed.
        /// </summary>
        public ManaData Cost
        {
        	get { 
                ModifyCost[] mcs = GetComponents<ModifyCost>();
                if (mcs.Length > 0)
                {
                    ManaData data = (ManaData)_data.Clone();
                    //Apply mana cost modification
                    for(int i=0; i<mcs.Length; i++)
                    {
						bool bAwaken = mcs[i].AppliedOnAwaken;
						// Only the Colorless amount of each modifier counts. A positive value is a
						// discount spread over the fields in the order below; for example, a
						// discount of 2 on Colorless 1 and Black 2 leaves Colorless 0 and Black 1.
						int iBonusCost = mcs[i].Mana.Colorless;

						if (iBonusCost > 0)
						{
							if (bAwaken)
							{
								//减少觉醒资源
								data.Awaken = SubstractManaValue(data.Awaken, 0, ref iBonusCost);
							}
							else 
							{	
								//依次按无色、黑、蓝、绿、红、白的顺序减少
								data.Colorless = SubstractManaValue(data.Colorless, 0, ref iBonusCost);
								data.Black = SubstractManaValue(data.Black, 0, ref iBonusCost);
								data.Blue = SubstractManaValue(data.Blue, 0, ref iBonusCost);
								data.Green = SubstractManaValue(data.Green, 0, ref iBonusCost);
								data.Red = SubstractManaValue(data.Red, 0, ref iBonusCost);
								data.White = SubstractManaValue(data.White, 0, ref iBonusCost);
							}
						}
						else 
						{
							// A zero or negative value is subtracted from a single field, so a
							// negative one raises the awaken or colorless cost.
							if (bAwaken)
								data.Awaken -= iBonusCost;
							else 
								data.Colorless -= iBonusCost;
						}
                    }

                    return data;
                }
                else 
                    return _data;
            }
        }

        /// <summary>
        /// Sums the six color fields of the modified cost; Awaken and StoredMana are not part of
        /// it. Each Cost read repeats the ModifyCost pass.
        /// </summary>
        public int ConvertedCastingCost
        {
            get
            {
                int result = 0;
                result += Cost.Colorless;
                result += Cost.Green;
                result += Cost.Red;
                result += Cost.Blue;
                result += Cost.Black;
                result += Cost.White;
                return result;
            }
        }
        
        /// <summary>
        /// Counts only what is still missing per color, so a surplus in one color does not cover
        /// another; a cost of 2 Red and 1 Blue against 3 Red gives 1.
        /// </summary>
        public int ConvertedCastingCostRemaining
        {
            get
            {
                int result = 0;
                result += Mathf.Max(Cost.Colorless - _mana.Colorless, 0);
                result += Mathf.Max(Cost.Green - _mana.Green, 0);
                result += Mathf.Max(Cost.Red - _mana.Red, 0);
                result += Mathf.Max(Cost.Blue - _mana.Blue, 0);
                result += Mathf.Max(Cost.Black - _mana.Black, 0);
                result += Mathf.Max(Cost.White - _mana.White, 0);
                return result;
            }
        }
        
        /// <summary>
        /// Counts each color only up to its cost, so 5 Red against a cost of 2 Red adds 2.
        /// </summary>
        public int ConvertedCastingCostAccumulated
        {
        	get {
        		int result = 0;
                result += Mathf.Min(Cost.Colorless, _mana.Colorless);
                result += Mathf.Min(Cost.Green, _mana.Green);
                result += Mathf.Min(Cost.Red, _mana.Red);
                result += Mathf.Min(Cost.Blue, _mana.Blue);
                result += Mathf.Min(Cost.Black, _mana.Black);
                result += Mathf.Min(Cost.White, _mana.White);
                return result;
        	}
        }
        
        /// <summary>
        /// Combines a flag for every color present in Data rather than in the modified Cost, and
        /// falls back to Colorless when none is present; Green 1 and Red 2 give Green|Red.
        /// </summary>
        public ManaColor Color
        {
            get {
            	int result = 0;
            	if (this.Data.Green > 0)
            	{
            		result |= (int)ManaColor.Green;
            	}
            	
            	if (this.Data.Red > 0)
            	{
            		result |= (int)ManaColor.Red;
            	}
            	
            	if (this.Data.Blue > 0)
            	{
            		result |= (int)ManaColor.Blue;
            	}
            	
            	if (this.Data.Black > 0)
            	{
            		result |= (int)ManaColor.Black;
            	}
            	
				if (this.Data.White > 0)
            	{
            		result |= (int)ManaColor.White;
            	}
            	
            	if (result == 0)
            	{
            		result |= (int)ManaColor.Colorless;
            	}
            	
            	return (ManaColor)result;
            }
        }
        
        /// <summary>
        /// Same test as Color, returned as a list in the order Green, Red, Blue, Black, White, with
        /// Colorless alone when no color is present.
        /// </summary>
        public List<ManaColor> Colors
        {
            get
            {
                List<ManaColor> colors = new List<ManaColor>();

	            if (this.Data.Green > 0)
	            {
	                colors.Add(ManaColor.Green);
	            }
	
	            if (this.Data.Red > 0)
	            {
	                colors.Add(ManaColor.Red);
	            }
	
	            if (this.Data.Blue > 0)
	            {
	                colors.Add(ManaColor.Blue);
	            }
	
	            if (this.Data.Black > 0)
	            {
	                colors.Add(ManaColor.Black);
	            }
	
	            if (this.Data.White > 0)
	            {
	                colors.Add(ManaColor.White);
	            }
	
	            if (colors.Count == 0)
	            {
	                colors.Add(ManaColor.Colorless);
	            }

                return colors;
            }
        }

        /// <summary>
        /// Reads Cost once and requires every color field to be covered; Awaken and StoredMana are
        /// ignored.
        /// </summary>
        public bool IsConvertedCastingCostFull()
        {
            ManaData cost = this.Cost;
            return ((_mana.Green >= cost.Green) && (_mana.Red >= cost.Red) && (_mana.Blue >= cost.Blue) && (_mana.Black >= cost.Black) && (_mana.White >= cost.White) && (_mana.Colorless >= cost.Colorless));
        }

        /// <summary>
        /// Only the six color fields are checked; Awaken, StoredMana and StoredSpectacle may be
        /// nonzero on an empty pool.
        /// </summary>
        public bool IsEmpty() {
            if (_mana.Colorless > 0) {
                return false;
            }
            if (_mana.White > 0) {
                return false;
            }
            if (_mana.Blue > 0) {
                return false;
            }
            if (_mana.Black > 0) {
                return false;
            }
            if (_mana.Red > 0) {
                return false;
            }
            if (_mana.Green > 0) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Applies gain to manaData, never past the amounts in cost. It returns the part that did
        /// not fit or, for a negative gain, the part that could not be removed. A negative gain
        /// drains Awaken and StoredMana first; a positive one fills the colors first and only then
        /// StoredMana and Awaken.
        /// </summary>
        public static int AddMana(ManaData manaData, ManaData cost, ManaColor color, int gain, bool bSpectacle = false) 
        {	
        	int originalGain = gain;

			if (originalGain < 0)
			{
				manaData.Awaken = AddManaValue(manaData.Awaken, cost.Awaken, ref gain);
				manaData.StoredMana = AddManaValue(manaData.StoredMana, cost.StoredMana, ref gain);
			}
        	
			if (Constants.kUseManaColorlessOnly) 
			{
				// In pooled mode color is ignored and the fields fill in the fixed order below;
				// currentGain ends as the amount the color fields took.
				int currentGain = gain;

				manaData.Green = AddManaValue(manaData.Green, cost.Green, ref gain);
				manaData.Red = AddManaValue(manaData.Red, cost.Red, ref gain);
				manaData.Blue = AddManaValue(manaData.Blue, cost.Blue, ref gain);
				manaData.Black = AddManaValue(manaData.Black, cost.Black, ref gain);
				manaData.White = AddManaValue(manaData.White, cost.White, ref gain);
				manaData.Colorless = AddManaValue(manaData.Colorless, cost.Colorless, ref gain);

				currentGain -= gain;

				// For a positive gain with bSpectacle, everything the color fields took is added
				// to StoredSpectacle. For a removal that leaves the total at or below
				// StoredSpectacle, StoredSpectacle is lowered to that total.
				if (currentGain > 0)
				{
					if (bSpectacle)
					{
						//炫技法力只要存在，就无限累积
						manaData.StoredSpectacle += currentGain;
					}
				}
				else if (currentGain < 0)
				{
					int totalCost = ManaUtilities.GetCMC(manaData);
					if (totalCost <= manaData.StoredSpectacle)
					{
						manaData.StoredSpectacle = totalCost;
					}
				}
			}
			else
			{
	            // Otherwise the named color fills first and colorless takes the rest. For example,
	            // with a Red gain of 3, a cost of Red 2 and Colorless 2, and Red 1 held, Red rises
	            // to 2 and Colorless to 2, and 0 is returned. Other colors change nothing here.
	            switch(color)
	            {
	                case ManaColor.Green:
	                    manaData.Green = AddManaValue(manaData.Green, cost.Green, ref gain);
	                    manaData.Colorless = AddManaValue(manaData.Colorless, cost.Colorless, ref gain);
	                    break;
	                    
	                case ManaColor.Red:
	                    manaData.Red = AddManaValue(manaData.Red, cost.Red, ref gain);
	                    manaData.Colorless = AddManaValue(manaData.Colorless, cost.Colorless, ref gain);
	                    break;
	                    
	                case ManaColor.Blue:
	                    manaData.Blue = AddManaValue(manaData.Blue, cost.Blue, ref gain);
	                    manaData.Colorless = AddManaValue(manaData.Colorless, cost.Colorless, ref gain);
	                    break;
	                    
	                case ManaColor.Black:
	                    manaData.Black = AddManaValue(manaData.Black, cost.Black, ref gain);
	                    manaData.Colorless = AddManaValue(manaData.Colorless, cost.Colorless, ref gain);
	                    break;
	                    
	                case ManaColor.White:
	                    manaData.White = AddManaValue(manaData.White, cost.White, ref gain);
	                    manaData.Colorless = AddManaValue(manaData.Colorless, cost.Colorless, ref gain);
	                    break;
	                    
	                case ManaColor.Colorless:
	                    manaData.Colorless = AddManaValue(manaData.Colorless, cost.Colorless, ref gain);
	                    break;
	                    
	                default:
	                    break;
	            }
			}
			
			if (originalGain > 0)
			{
            	manaData.StoredMana = AddManaValue(manaData.StoredMana, cost.StoredMana, ref gain);
            	manaData.Awaken = AddManaValue(manaData.Awaken, cost.Awaken, ref gain);
			}

			return gain;
        }
        
        /// <summary>
        /// Always zeroes the six color fields; Awaken and StoredMana survive unless their flags ask
        /// for clearing, and StoredSpectacle is not touched.
        /// </summary>
        public void Clear(bool bClearStoredMana = false, bool bClearAwakenMana = false) {
            _mana.Colorless = 0;
            _mana.White = 0;
            _mana.Blue = 0;
            _mana.Green = 0;
            _mana.Red = 0;
            _mana.Black = 0;

            if (bClearAwakenMana)
            {
                _mana.Awaken = 0;
            }

            if (bClearStoredMana)
            {
            	_mana.StoredMana = 0;
            }
        }
        
    	/// <summary>
    	/// Null or empty colors give true for every operator. Or needs any listed color, And needs
    	/// all of them and Non needs none; Colors is rebuilt on every check.
    	/// </summary>
    	public bool ContainsAnyColor(List<ManaColor> colors, BooleanOperator bOperator = BooleanOperator.Or)
    	{
    		if (null == colors || colors.Count <= 0)
    			return true;
    			
    		for (int iIdx = 0; iIdx < colors.Count; iIdx++)
    		{
            	if (bOperator == BooleanOperator.Or)
            	{
					if (Colors.Contains(colors[iIdx]))
						return true;
            	}
            	else if (bOperator == BooleanOperator.And)
            	{
					if (!Colors.Contains(colors[iIdx]))
						return false;
            	}
            	else if (bOperator == BooleanOperator.Non)
            	{
            		if (Colors.Contains(colors[iIdx]))
            			return false;
            	}
    		}
    		
    		if (bOperator == BooleanOperator.Or)
    			return false;
    			
    		return true;
    	}
    	
    	/// <summary>
    	/// Pooled mode sums all six color fields whatever color is. Otherwise a color counts its
    	/// own field plus colorless, Colorless counts only itself and other values give 0.
    	/// </summary>
    	public static int GetManaAmount(ManaData manaData, ManaColor color) {
            int result = 0;
            
            if (Constants.kUseManaColorlessOnly)
            {
				result = manaData.Green 
				+ manaData.Red
				+ manaData.Blue
				+ manaData.Black
				+ manaData.White
				+ manaData.Colorless;
			}
			else
			{
	            switch(color)
	            {
	                case ManaColor.Green:
	                    result = manaData.Green + manaData.Colorless;
	                    break;
	                    
	                case ManaColor.Red:
	                    result = manaData.Red + manaData.Colorless;
	                    break;
	                    
	                case ManaColor.Blue:
	                    result = manaData.Blue + manaData.Colorless;
	                    break;
	                    
	                case ManaColor.Black:
	                    result = manaData.Black + manaData.Colorless;
	                    break;
	                    
	                case ManaColor.White:
	                    result = manaData.White + manaData.Colorless;
	                    break;
	                    
	                case ManaColor.Colorless:
	                    result = manaData.Colorless;
	                    break;
	                    
	                default:
	                    break;
	            }
            }
            
            return result;
        }

        /// <summary>
        /// Gives -1 when there are no ModifyCost components. Otherwise it gives the sign of the
        /// summed Colorless of the Animated ones as 1, 0 or -1, and with none animated the sum is
        /// 0, giving 0.
        /// </summary>
        public int CostModifiedPositive
        {
            get
            {
                ModifyCost[] mcs = GetComponents<ModifyCost>();
                int modifyCount = -1;
                if (mcs.Length > 0)
                {
                    int afterModifiedCMC = 0;
                    for (int i = 0; i < mcs.Length; i++)
                    {
                        if (mcs[i].Animated)
                            afterModifiedCMC += mcs[i].Mana.Colorless;
                    }
                    
                    if(afterModifiedCMC > 0)
                        modifyCount = 1;
                    else if(afterModifiedCMC == 0)
                        modifyCount = 0;
                    else
                        modifyCount = -1;
                }
    
                return modifyCount;
            }
        }

        /// <summary>
        /// 根据util中添加法力的接口需要对_mana颜色数据初始化
        /// </summary>
        /// <param name="data"></param>
        public void CloneManaData(ManaData data, bool bIgnoreStoredMana)
        {
            // Clear with its defaults keeps Awaken and StoredMana, so when bIgnoreStoredMana is
            // set the existing StoredMana stays, while Awaken is always taken from data.
            Clear(); //清空所有颜色
            _mana.Colorless = data.Colorless;
            _mana.White = data.White;
            _mana.Blue = data.Blue;
            _mana.Green = data.Green;
            _mana.Red = data.Red;
            _mana.Black = data.Black;
            _mana.Awaken = data.Awaken;
            if (!bIgnoreStoredMana)
                _mana.StoredMana = data.StoredMana;
        }

        /// <summary>
        /// Adds the specified amount (remaining) of mana to the passed 'current' value up
        /// until it reaches the passed 'max' value. Returns the updated value of the 'current'
        /// amount and also updates the remaining to remove the used amount.
        /// </summary>
        public static int AddManaValue(int current, int max, ref int remaining) 
        {
        	// A positive remaining fills up to max: current 2, max 5 and remaining 4 give 5 with 1
        	// left. If current already exceeds max it is cut to max and remaining is unchanged. A
        	// negative remaining drains toward 0 without regard to max: current 2 and remaining -3
        	// give 0 with -1 left.
        	int availableSpace;
            if (remaining >= 0) 
            {
            	if (current <= max)
            	{
	                availableSpace = max - current;
	                
	                if (availableSpace >= remaining) 
	                {
	                    current += remaining;
	                    remaining = 0;
	                }
	                else 
	                {
	                    current += availableSpace;
	                    remaining = remaining - availableSpace;
	                }
            	}
            	else
            	{
            		current = max;
            	}
            }
            else 
            {
            	availableSpace = current + remaining; 
            	if (availableSpace >= 0)
            	{
            		current += remaining;
            		remaining = 0;
            	}
            	else 
            	{
            		current = 0;
            		remaining = availableSpace;
            	}
            }
            return current;
        }
        
        /// <summary>
        /// Subtracts the specified amount (remaining) of mana from the passed 'current' value down
        /// until it reaches the passed 'min' value. Returns the updated value of the 'current'
        /// amount and also updates the remaining to remove the used amount.
        /// </summary>
        public static int SubstractManaValue(int current, int min, ref int remaining) 
        {
            // A zero or negative remaining leaves current unchanged. Current 1 with remaining 2
            // gives 0 with 1 left; current 2 with remaining 1 gives 1, with remaining set to min.
            if (remaining > 0) 
            {
                int left = current - remaining;
                if (left >= min)
                {
                    current -= remaining;
                    remaining = min;
                }
                else 
                {
					remaining = remaining - current;
					current = min;
                }
            }

            return current;
        }
    }
}
