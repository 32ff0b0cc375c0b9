/*
 * Models one gem on the match board: its GemType, from which its mana color is derived, plus an
 * optional ActivatedAbility, an optional Support, and the Energized and adapted flags. HasAbility
 * answers whether the gem shows one GemAbilityType, optionally restricted to who controls it.
 * CheckAbilitiesWithOperator combines several such queries with Or, And or Non. The static helpers
 * convert between GemType and ManaColor, where one ManaColor value can carry several flags and so
 * expand into several gem types.
 */
using System.Collections.Generic;
using PRIDEREN.Data;
using PRIDEREN.Controller;


namespace PRIDEREN.Model
{
    public class Gem
    {
        private GemType _type;

        private ActivatedAbility _activatedAbility = null;

        private Support _support = null;

        private View.UGUICardView _cardHelpView = null;

        private bool _energized = false;

        private bool m_bAdapted = false;

        public Gem()
        {
        }

        public GemType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Setting an ability copies its IsAdapted into this gem, and setting null resets IsAdapted
        /// to false; IsAdapted can still be changed on its own afterwards.
        /// </summary>
        public ActivatedAbility ActivatedAbility
        {
            get { return _activatedAbility; }
            set
            {
                _activatedAbility = value;

                if (value != null)
                    IsAdapted = value.IsAdapted;
                else
                    IsAdapted = false;
            }
        }

        public Support Support
        {
            get { return _support; }
            set { _support = value; }
        }

        public ManaColor Color
        {
            get { return GemTypeToManaColor(_type); }
        }

        public View.UGUICardView CardHelpView
        {
            get { return _cardHelpView; }
            set { _cardHelpView = value; }
        }

        /// <summary>
        /// A gem counts as basic only with no activated ability, no support and no energy; the
        /// adapted flag plays no part.
        /// </summary>
        public bool IsBasic
        {
            get { return (null == _activatedAbility && null == _support && !_energized); }
        }

        /// <summary>
        /// Indestructibility comes only from the supporting card's CantBeDestroyed evergreen; a gem
        /// without support, or whose support has no card, returns false.
        /// </summary>
        public bool CantBeDestroyed
        {
            get 
            {
                if (this.Support != null && this.Support.Card != null)
                {
                    return this.Support.Card.HasAnyEvergreens(EvergreenType.CantBeDestroyed);
                }

                return false;
            }
        }

        public bool Energized {
            set { _energized = value; }
            get { return _energized; }
        }

        public bool IsAdapted
        {
            set { m_bAdapted = value;}
            get { return m_bAdapted; }
        }
        
        public bool IsVanguard
        {
    	    get { return null != _support && _support.Card.IsVanguard(); }
        }
        
        /// <summary>
        /// The result is tri-state: null means undecided, and a path that leaves it null ends as
        /// false. A vanguard gem answers true only for Vanguard, filtered by its support card's
        /// owner, and false for every other ability. Other gems match Basic, Energized and Adapted
        /// whatever the control filter, and match Activate or Support at once only under DontCare.
        /// Vanguard asked of a non-vanguard gem stays null and so ends as false.
        /// </summary>
        public bool HasAbility(GemAbilityType ability, ControlType control = ControlType.DontCare, PlayerController controller = null)
        {
			bool? bAbilityMatch = null;
			
		    if (true == IsVanguard)
		    {
		        if (ability == GemAbilityType.Vanguard)
				{
					if (ControlType.DontCare == control)
					{
						bAbilityMatch = true;
					}
					else
					{
						// With a control filter, the supporting card's owner is compared with
						// controller: Control needs them equal, DontControl needs them different.
						PlayerController tempController = _support.Card.Owner;
						
						if (ControlType.Control == control && controller == tempController ||
	                          ControlType.DontControl == control && controller != tempController)
						{
							bAbilityMatch = true;
						}
						else
						{
							bAbilityMatch = false;
						}							
					}
				}
				else
				{
					bAbilityMatch = false;
				}
		    }
		    else if ((ability == GemAbilityType.Basic && IsBasic == true) ||
              		(ability == GemAbilityType.Energized && Energized == true) ||
					(ability == GemAbilityType.Adapted && IsAdapted == true) ||
              		(ability == GemAbilityType.Activate && _activatedAbility != null && ControlType.DontCare == control) ||
              		(ability == GemAbilityType.Support && _support != null && ControlType.DontCare == control))
            {
                bAbilityMatch = true;
            }

			// Only Activate and Support under Control or DontControl reach here undecided;
			// Activate compares against the ability's controller, Support against the support
			// card's owner.
			if (!bAbilityMatch.HasValue)
			{
				if (ability == GemAbilityType.Activate && _activatedAbility != null)
        		{
					PlayerController tempController = _activatedAbility.Ability.Controller;
					
					if (ControlType.Control == control && controller == tempController ||
	                          ControlType.DontControl == control && controller != tempController)
					{
						bAbilityMatch = true;
					}
        		}
        
				if (ability == GemAbilityType.Support && _support != null)
        		{
					PlayerController tempController = _support.Card.Owner;
					
					if (ControlType.Control == control && controller == tempController ||
	                          ControlType.DontControl == control && controller != tempController)
					{
						bAbilityMatch = true;
					}
        		}	
			}
			  
            return bAbilityMatch.HasValue ? bAbilityMatch.Value : false;
        }

        /// <summary>
        /// Or returns on the first ability found and is false for an empty list. And returns on the
        /// first one missing and is true for an empty list. Non is true only when none is found, so
        /// it is also true for an empty list. Any other operator gives false.
        /// </summary>
        public bool CheckAbilitiesWithOperator(List<GemAbilityType> gemAbilities, BooleanOperator bOperator, ControlType control = ControlType.DontCare, PlayerController controller = null)
        {
            int iListCount = gemAbilities.Count;
			
            if (bOperator == BooleanOperator.Or)
            {
                for (int iIdx = 0; iIdx < iListCount; iIdx++)
                {
                    if (HasAbility(gemAbilities[iIdx], control, controller))
                    {
                        return true;
                    }
                }
            }
            else if (bOperator == BooleanOperator.And)
            {
                for (int iIdx = 0; iIdx < iListCount; iIdx++)
                {
                    if (!HasAbility(gemAbilities[iIdx], control, controller))
                    {
                        return false;
                    }
                }

                return true;
            }
            else if (bOperator == BooleanOperator.Non)
            {
                for (int iIdx = 0; iIdx < iListCount; iIdx++)
                {
                    if (HasAbility(gemAbilities[iIdx], control, controller))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Types outside the listed cases, GemType.Planeswalker among them, map to ManaColor.None.
        /// </summary>
        public static ManaColor GemTypeToManaColor(GemType type)
        {
            switch (type)
            {
                case GemType.Colorless:
                    return ManaColor.Colorless;
                case GemType.White:
                    return ManaColor.White;
                case GemType.Blue:
                    return ManaColor.Blue;
                case GemType.Black:
                    return ManaColor.Black;
                case GemType.Red:
                    return ManaColor.Red;
                case GemType.Green:
                    return ManaColor.Green;
                case GemType.Void:
                    return ManaColor.Void;
                default:
                    return ManaColor.None;
            }
        }

        /// <summary>
        /// Null or empty input gives a new empty list; otherwise the output keeps input order with
        /// one color per type.
        /// </summary>
        public static List<ManaColor> GemTypeToManaColorList(List<GemType> types)
        {
            if (null == types || types.Count <= 0)
                return new List<ManaColor>();

            List<ManaColor> manaColors = new List<ManaColor>();
            for (int iIdx = 0; iIdx < types.Count; iIdx++)
            {
                manaColors.Add(GemTypeToManaColor(types[iIdx]));
            }

            return manaColors;
        }

        /// <summary>
        /// Each color may yield several gem types, so the result can be longer than colors; for
        /// example [White|Blue, Red] gives [White, Blue, Red].
        /// </summary>
        public static List<GemType> ManaColorToGemTypesList(List<ManaColor> colors, bool colorlessAsPlaneswalker = false)
        {
            if (null == colors || colors.Count <= 0)
                return new List<GemType>();

            List<GemType> gemTypes = new List<GemType>();
            for (int iIdx = 0; iIdx < colors.Count; iIdx++)
            {
                gemTypes.AddRange(ManaColorToGemTypesList(colors[iIdx], colorlessAsPlaneswalker));
            }

            return gemTypes;
        }

        /// <summary>
        /// Every flag that FlagsHelper.IsSet reports in color adds one gem type, in the fixed order
        /// Colorless, White, Blue, Black, Red, Green, Void. A value with none of these flags gives
        /// an empty list.
        /// </summary>
        public static List<GemType> ManaColorToGemTypesList(ManaColor color, bool colorlessAsPlaneswalker = false)
        {
            List<GemType> gemTypes = new List<GemType>();

            if (Lorrorio.Core.FlagsHelper.IsSet((int)color, (int)ManaColor.Colorless))
            {
                // Colorless becomes Planeswalker only on request; GemTypeToManaColor maps
                // Planeswalker to None, not back to Colorless.
                if (colorlessAsPlaneswalker)
                {
                    gemTypes.Add(GemType.Planeswalker);
                }
                else
                {
                    gemTypes.Add(GemType.Colorless);
                }
            }

            if (Lorrorio.Core.FlagsHelper.IsSet((int)color, (int)ManaColor.White))
            {
                gemTypes.Add(GemType.White);
            }

            if (Lorrorio.Core.FlagsHelper.IsSet((int)color, (int)ManaColor.Blue))
            {
                gemTypes.Add(GemType.Blue);
            }

            if (Lorrorio.Core.FlagsHelper.IsSet((int)color, (int)ManaColor.Black))
            {
                gemTypes.Add(GemType.Black);
            }

            if (Lorrorio.Core.FlagsHelper.IsSet((int)color, (int)ManaColor.Red))
            {
                gemTypes.Add(GemType.Red);
            }

            if (Lorrorio.Core.FlagsHelper.IsSet((int)color, (int)ManaColor.Green))
            {
                gemTypes.Add(GemType.Green);
            }

            if (Lorrorio.Core.FlagsHelper.IsSet((int)color, (int)ManaColor.Void))
            {
                gemTypes.Add(GemType.Void);
            }

            return gemTypes;
        }
    }
}
