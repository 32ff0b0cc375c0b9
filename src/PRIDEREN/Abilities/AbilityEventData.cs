/*
 * Holds the data carried with one ability event: source, trigger and context cards and
 * controllers, numeric results such as life gained and damage, targets, the chosen option and the
 * selection status. Every member is a plain get/set over a field or an auto-property with no
 * validation, except TargetGroupResult, which creates an empty TargetGroup on its first read.
 * Clone makes a shallow copy, so one event's data can be passed on in a separate container while
 * the objects it points to stay shared.
 */
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Model;
using PRIDEREN.Selectors;


namespace PRIDEREN.Abilities
{
    public class AbilityEventData
    {
        #region Fields

        /// <summary>
        /// Reference fields start as null and nothing here checks them, so readers must handle a
        /// missing source, trigger, context or result.
        /// </summary>
        private PlayerController _sourceController = null;
        private Card _sourceCard = null;
        private PlaneswalkerAbilityData _sourcePlaneswalkerAbilityData = null;
        private PlayerController _triggerController = null;
        private Card _triggerCard = null;
        private PlayerController _contextController = null;
        private Card _contextCard = null;
        private MatchResult _matchResult = null;
        private DamageResult _damageResult = null;
        private TargetGroup _targetGroupResult = null;
        /// <summary>
        /// The counters start at zero, so a value that was never set cannot be told apart from one
        /// set to zero.
        /// </summary>
        private int _lifeGained = 0;
        private int _damageTaken = 0;
        private int _damageDealt = 0;
        private int _validMatches = 0;
        private int _maxToughness = 0;
        /// <summary>
        /// These start at their defaults: 0 for the option, the zero member of each enum, and null
        /// for m_sCustomAbilityName.
        /// </summary>
        private int m_iSelectedOption;
        private EvergreenType m_eEvergreenType;
        /// <summary>
        /// TargetGroup and TargetGroupResult are separate fields; only TargetGroupResult is created
        /// on demand.
        /// </summary>
        private TargetGroup _targetGroup = null;
        private bool _triggerTypeIsStatic = false;
        private bool _triggerTypeIsCastCard = false;
        private string m_sCustomAbilityName;
        private SelectionStatus m_eSelectionStatus;
        #endregion Fields

        #region Properties

        /// <summary>
        /// SourceCard and the other field-backed properties only read and write their field;
        /// setting one raises nothing and copies nothing.
        /// </summary>
        public Card SourceCard
        {
            get { return _sourceCard; }
            set { _sourceCard = value; }
        }

        public PlaneswalkerAbilityData SourcePlaneswalkerAbilityData
        {
            get { return _sourcePlaneswalkerAbilityData; }
            set { _sourcePlaneswalkerAbilityData = value; }
        }

        public PlayerController SourceController
        {
            get { return _sourceController; }
            set { _sourceController = value; }
        }

        public Card TriggerCard
        {
            get { return _triggerCard; }
            set { _triggerCard = value; }
        }

        public PlayerController TriggerController
        {
            get { return _triggerController; }
            set { _triggerController = value; }
        }

        /// <summary>
        /// These three auto-properties have no field in the list above and start as null.
        /// </summary>
        public ActivatedAbility SourceActivatedAbility { get; set; }

        public Ability SourceAbility { get; set; }

        public ActivatedAbility TriggerActivatedAbility { get; set; }

        public Card ContextCard
        {
            get { return _contextCard; }
            set { _contextCard = value; }
        }

        public PlayerController ContextController
        {
            get { return _contextController; }
            set { _contextController = value; }
        }

        public MatchResult MatchResult
        {
            get { return _matchResult; }
            set { _matchResult = value; }
        }

        public DamageResult DamageResult
        {
            get { return _damageResult; }
            set { _damageResult = value; }
        }

        /// <summary>
        /// A read never returns null. A missing group is replaced by a new empty TargetGroup that
        /// is stored, so later reads and any targets added to it share that group. Setting null
        /// makes the next read create a fresh group.
        /// </summary>
        public TargetGroup TargetGroupResult
        {
            get
            {
                if (_targetGroupResult == null)
                {
                    _targetGroupResult = new TargetGroup();
                }

                return _targetGroupResult;
            }
            set { _targetGroupResult = value; }
        }

        public int LifeGained
        {
            get { return _lifeGained; }
            set { _lifeGained = value; }
        }

        public int DamageTaken
        {
            get { return _damageTaken; }
            set { _damageTaken = value; }
        }

        public int DamageDealt
        {
            get { return _damageDealt; }
            set { _damageDealt = value; }
        }

        public int MaxToughness
        {
            get { return _maxToughness; }
            set { _maxToughness = value; }
        }

        public int SelectedOption
        {
            get
            {
                return m_iSelectedOption;
            }
            set
            {
                m_iSelectedOption = value;
            }
        }

        public int ValidMatches
        {
            get { return _validMatches; }
            set { _validMatches = value; }
        }

        public EvergreenType EvergreenType
        {
            get
            {
                return m_eEvergreenType;
            }
            set
            {
                m_eEvergreenType = value;
            }
        }

        public TargetGroup TargetGroup
        {
            get { return _targetGroup; }
            set { _targetGroup = value; }
        }

        /// <summary>
        /// StaticTriggger and CastCardTrigger are independent flags, and nothing prevents both from
        /// being true.
        /// </summary>
        public bool StaticTriggger
        {
            get { return _triggerTypeIsStatic; }
            set { _triggerTypeIsStatic = value; }
        }

        public bool CastCardTrigger
        {
            get { return _triggerTypeIsCastCard; }
            set { _triggerTypeIsCastCard = value; }
        }

        public string CustomAbilityName
        {
            get
            {
                return m_sCustomAbilityName;
            }
            set
            {
                m_sCustomAbilityName = value;
            }
        }

        public SelectionStatus SelectionStatus
        {
            get
            {
                return m_eSelectionStatus;
            }
            set 
            {
                m_eSelectionStatus = value;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Shallow copy: cards, controllers, results and target groups are the same instances as in
        /// the source, so changes to them show in both. Reading TargetGroupResult here creates an
        /// empty group on the source if it had none, and the copy then shares that group.
        /// SourceActivatedAbility, SourceAbility and TriggerActivatedAbility are not set in this
        /// initializer, so they are null in the copy.
        /// </summary>
        public AbilityEventData Clone()
        {
            return new AbilityEventData
            {
                CastCardTrigger = this.CastCardTrigger,
                ContextCard = this.ContextCard,
                ContextController = this.ContextController,
                DamageDealt = this.DamageDealt,
                DamageResult = this.DamageResult,
                DamageTaken = this.DamageTaken,
                LifeGained = this.LifeGained,
                MatchResult = this.MatchResult,
                MaxToughness = this.MaxToughness,
                SourcePlaneswalkerAbilityData = this.SourcePlaneswalkerAbilityData,
                SourceCard = this.SourceCard,
                SourceController = this.SourceController,
                StaticTriggger = this.StaticTriggger,
                TargetGroup = this.TargetGroup,
                TargetGroupResult = this.TargetGroupResult,
                TriggerCard = this.TriggerCard,
                TriggerController = this.TriggerController,
                ValidMatches = this.ValidMatches,
                SelectedOption = this.SelectedOption,
                EvergreenType = this.EvergreenType,
                CustomAbilityName = this.CustomAbilityName,
                SelectionStatus = this.SelectionStatus,
            };
        }

        #endregion Methods
    }
}
