/*
 * Defines a record of action settings that is read from and written to a Thrift protocol stream.
 * Each of its 63 fields has a matching bool in the nested Isset struct, and every property setter
 * sets that bool. Read pulls fields from a TProtocol until a Stop marker and assigns them through
 * those setters. Write emits only the flagged fields, and for reference fields only non-null ones,
 * unless forceIsSet overrides both tests; ToString applies the same tests. Action and
 * AdditionalActions hold further ActionData objects, so Read, Write and ToString recurse into
 * them, while Equals compares a fixed subset of the fields and Clone makes a shallow member copy.
 */
namespace PRIDEREN.Data
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using Thrift.Protocol;

    /// <summary>
    /// Serializable lets .NET runtime serialization copy every member, including the __isset flags,
    /// separately from the Thrift path through Read and Write. Only the Thrift form pays attention
    /// to the flags: a field goes out through Write only when it is flagged, while runtime
    /// serialization carries all members whatever their flags say.
    /// </summary>
    [Serializable]
    public class ActionData : TBase, ICloneable, ILocalizationVariableLink, TAbstractBase
    {
        /// <summary>
        /// The backing fields are assigned by the property setters, by Read through those setters,
        /// and for eight bools by the constructor. Assigning one directly from inside the class
        /// leaves its __isset flag unchanged, so the value would stay out of Write and ToString
        /// unless the flag is set some other way. Value-type fields start at 0, or at enum value 0,
        /// which need not be a named member of its enum.
        /// </summary>
        private TargetType _targetType;
        /// <summary>
        /// Four FilterData slots exist: target (ID 2), action (ID 4), additional (ID 35) and
        /// additive target (ID 54). They are separate objects that this class never merges, and
        /// Read gives each one its own fresh instance. Only the target and action filters take part
        /// in Equals.
        /// </summary>
        private FilterData _targetFilter;
        /// <summary>
        /// Enum-typed fields travel as I32 values. Read casts the integer back without a range
        /// check, so an undefined value survives a read and write round trip unchanged.
        /// </summary>
        private ActionType _actionType;
        private FilterData _actionFilter;
        private int _count;
        private int _power;
        private int _toughness;
        private DurationType _durationType;
        private LocationType _locationType;
        private EvergreenType _evergreenType;
        private ReplacementTriggerType _replacementTriggerType;
        /// <summary>
        /// A single nested ActionData under Thrift field 12. Read builds it recursively. Write
        /// calls its Write without forceIsSet, so a forced outer write does not force the nested
        /// one. Equals does not compare this field, so two objects that differ only in their nested
        /// Action are equal. Clone copies only the reference, so the original and the clone share
        /// one nested object.
        /// </summary>
        private ActionData _action;
        /// <summary>
        /// Free-form string under ID 13, compared in Equals with string !=, which compares
        /// contents. This class only stores, writes and prints it.
        /// </summary>
        private string _contextString;
        private VariableCountType _variableCount;
        /// <summary>
        /// The three multipliers travel as Thrift doubles (IDs 20, 22 and 24), while Count, Power
        /// and Toughness are integers. Equals compares all three with exact !=, so values that
        /// differ in any bit make the objects unequal, and a NaN stored on both sides also counts
        /// as unequal because NaN != NaN is true.
        /// </summary>
        private double _variableCountMultiplier;
        private ActionConsiderationType _actionConsiderationType;
        private bool _destroyEffectConditionFail;
        /// <summary>
        /// The resolver is a plain string (ID 17), and its parameters are a separate list (ID 62).
        /// Equals compares the string but not the parameter list, and this class never checks that
        /// the two agree.
        /// </summary>
        private string _targetResolver;
        private bool _effectIsStackable;
        private bool _showCastConfirmationPopup;
        private VariableCountType _variablePower;
        private double _variablePowerMultiplier;
        private VariableCountType _variableToughness;
        private double _variableToughnessMultiplier;
        /// <summary>
        /// PositionInStack (ID 25) is compared in Equals. TargetPriority (ID 28), declared a few
        /// fields below, is not, so two actions that differ only in priority compare equal.
        /// </summary>
        private StackPosition _positionInStack;
        private AdditionalTriggerType _additionalTriggerType;
        private bool _destroyEffectWithCard;
        private TargetPriority _targetPriority;
        private bool _reverseEffect;
        private bool _executeOnTakeDamage;
        /// <summary>
        /// The three VariableCountData structs (IDs 31 to 33) are held apart from the
        /// VariableCountType enums at IDs 14, 21 and 23. Read creates a fresh instance for each one
        /// that arrives. Nothing here keeps an enum and its struct in step, and Equals compares
        /// only the enums.
        /// </summary>
        private VariableCountData _variableCountData;
        private VariableCountData _variablePowerData;
        private VariableCountData _variableToughnessData;
        /// <summary>
        /// A single CardSubType (ID 34), held apart from the SubTypeTargets list (ID 50). Setting
        /// one does not touch the other, and neither takes part in Equals.
        /// </summary>
        private CardSubType _subType;
        private FilterData _additionalFilter;
        private bool _instant;
        /// <summary>
        /// List fields (IDs 37, 42, 47, 57 and 62 hold structs, ID 50 holds enum integers) are
        /// replaced whole by Read, never appended to. Write sends the list's Count as the header
        /// and then each element in list order. A null list is skipped by Write and ToString even
        /// when its flag is set.
        /// </summary>
        private List<ActionDataContextData> _contextData;
        /// <summary>
        /// EditLocked is read, written and printed like any other flagged bool. Nothing in this
        /// class reads it to decide anything, so it does not stop setters or Read from changing the
        /// object.
        /// </summary>
        private bool _editLocked;
        /// <summary>
        /// The three MultiplierType fields (IDs 39 to 41) are separate from the double multipliers.
        /// They are not compared in Equals, and nothing here combines a type with its multiplier.
        /// </summary>
        private MultiplierType _multiplierType;
        private MultiplierType _variablePowerMultiplierType;
        private MultiplierType _variableToughnessMultiplierType;
        /// <summary>
        /// Conditions (ID 42) and HasOptionalConditions (ID 43) are independent fields with their
        /// own flags. A true HasOptionalConditions is accepted with an empty or null list, and
        /// neither field takes part in Equals.
        /// </summary>
        private List<ConditionData> _conditions;
        private bool _hasOptionalConditions;
        /// <summary>
        /// HasMatchBonusLimit and MatchBonusLimit travel as separate fields (IDs 44 and 45), each
        /// with its own flag. Because nothing ties them together, the limit is written whenever its
        /// own flag is set, even when the bool is false.
        /// </summary>
        private bool _hasMatchBonusLimit;
        private int _matchBonusLimit;
        private bool _forcedAction;
        /// <summary>
        /// A recursive list of nested ActionData (ID 47). Read creates each element as a fresh
        /// ActionData, so the constructor defaults apply before that element's own fields are read.
        /// This is the only nested action data that Equals looks at.
        /// </summary>
        private List<ActionData> _additionalActions;
        /// <summary>
        /// NumTurnsDuration (ID 48) is an integer stored separately from DurationType (ID 8).
        /// Nothing here requires one to match the other, and only DurationType takes part in
        /// Equals.
        /// </summary>
        private int _numTurnsDuration;
        /// <summary>
        /// KeepReinforcements (ID 49) and MaxKeepReinforcementsCount (ID 53) are combined only in
        /// GetReinforcementCountParameter. On the wire they stay independent fields.
        /// </summary>
        private bool _keepReinforcements;
        private List<CardSubType> _subTypeTargets;
        private bool _extraBoolValue;
        /// <summary>
        /// Three ClampVariableData structs (IDs 52, 58 and 59) are read into fresh instances and
        /// written when they are non-null and flagged. None of them is compared in Equals.
        /// </summary>
        private ClampVariableData _clampVariableData;
        private int _maxKeepReinforcementsCount;
        private FilterData _targetFilterAdditive;
        private ControlType _controlType;
        /// <summary>
        /// ExecutionPriority (ID 56) is stored, written and printed as a plain int. Nothing in this
        /// class orders or sorts by it.
        /// </summary>
        private int _executionPriority;
        private List<LocalizationVarLinkData> _localizationVarLink;
        private ClampVariableData _clampPowerData;
        private ClampVariableData _clampToughnessData;
        private bool _triggerDraw;
        /// <summary>
        /// The capitalised name is matched by an isset flag and a wire name with the same capitals.
        /// Read pairs fields by ID 61, so changing the name string in Write does not affect how
        /// Read finds the value.
        /// </summary>
        private bool _DontActivateEnterBattlefield;
        private List<TargetResolverParameter> _targetResolverParameters;
        private string _customAbilityName;
        /// <summary>
        /// Public flags that record which fields have been assigned. Because this is a struct held
        /// in a field, callers can write obj.__isset.count = false to drop a value from Write and
        /// ToString without changing the value itself. Clone copies the struct by value, so a
        /// clone's flags change independently of the original's.
        /// </summary>
        public Isset __isset;

        /// <summary>
        /// Presets eight bool fields and flags each one, so a new instance writes and prints those
        /// eight values even if no property is ever assigned. Read starts from this state too: a
        /// stream that leaves out field 16 leaves DestroyEffectConditionFail at true. Nested
        /// actions that Read creates get the same defaults.
        /// </summary>
        public ActionData()
        {
            // The defaults are assigned to the backing fields with explicit flags, which has the
            // same effect as calling the setters. DestroyEffectConditionFail,
            // DestroyEffectWithCard and ExecuteOnTakeDamage start true. The other five start false
            // but are still flagged, so they are sent as false rather than left out.
            this._destroyEffectConditionFail = true;
            this.__isset.destroyEffectConditionFail = true;
            this._effectIsStackable = false;
            this.__isset.effectIsStackable = true;
            this._showCastConfirmationPopup = false;
            this.__isset.showCastConfirmationPopup = true;
            this._destroyEffectWithCard = true;
            this.__isset.destroyEffectWithCard = true;
            this._reverseEffect = false;
            this.__isset.reverseEffect = true;
            this._executeOnTakeDamage = true;
            this.__isset.executeOnTakeDamage = true;
            this._instant = false;
            this.__isset.instant = true;
            this._DontActivateEnterBattlefield = false;
            this.__isset.DontActivateEnterBattlefield = true;
        }

        /// <summary>
        /// Every property follows one pattern: the getter returns the backing field, and the setter
        /// sets the matching flag before storing the value. Assigning the same value again, or a
        /// default such as 0, still flags the field, so it will then be written and printed. No
        /// setter can clear a flag; only a direct write to __isset does that.
        /// </summary>
        public TargetType TargetType
        {
            get
            {
                return this._targetType;
            }
            set
            {
                this.__isset.targetType = true;
                this._targetType = value;
            }
        }

        /// <summary>
        /// For reference-typed properties, assigning null still sets the flag. Write and ToString
        /// also test for null, so a null value is left out of both. The object is stored by
        /// reference, so later changes made to this FilterData show up in this ActionData's output.
        /// </summary>
        public FilterData TargetFilter
        {
            get
            {
                return this._targetFilter;
            }
            set
            {
                this.__isset.targetFilter = true;
                this._targetFilter = value;
            }
        }

        /// <summary>
        /// ActionType (ID 3) is compared in Equals together with ActionFilter,
        /// ActionConsiderationType and AdditionalActions.
        /// </summary>
        public ActionType ActionType
        {
            get
            {
                return this._actionType;
            }
            set
            {
                this.__isset.actionType = true;
                this._actionType = value;
            }
        }

        public FilterData ActionFilter
        {
            get
            {
                return this._actionFilter;
            }
            set
            {
                this.__isset.actionFilter = true;
                this._actionFilter = value;
            }
        }

        /// <summary>
        /// Count, Power and Toughness are 32-bit integers (IDs 5 to 7). The setters accept any int,
        /// including negatives, with no range check, and Write sends the value unchanged through
        /// WriteI32.
        /// </summary>
        public int Count
        {
            get
            {
                return this._count;
            }
            set
            {
                this.__isset.count = true;
                this._count = value;
            }
        }

        public int Power
        {
            get
            {
                return this._power;
            }
            set
            {
                this.__isset.power = true;
                this._power = value;
            }
        }

        public int Toughness
        {
            get
            {
                return this._toughness;
            }
            set
            {
                this.__isset.toughness = true;
                this._toughness = value;
            }
        }

        /// <summary>
        /// DurationType, LocationType and EvergreenType (IDs 8 to 10) are each compared in Equals.
        /// A field that was never set is compared at its zero value, because Equals ignores the
        /// flags.
        /// </summary>
        public DurationType DurationType
        {
            get
            {
                return this._durationType;
            }
            set
            {
                this.__isset.durationType = true;
                this._durationType = value;
            }
        }

        public LocationType LocationType
        {
            get
            {
                return this._locationType;
            }
            set
            {
                this.__isset.locationType = true;
                this._locationType = value;
            }
        }

        public EvergreenType EvergreenType
        {
            get
            {
                return this._evergreenType;
            }
            set
            {
                this.__isset.evergreenType = true;
                this._evergreenType = value;
            }
        }

        public ReplacementTriggerType ReplacementTriggerType
        {
            get
            {
                return this._replacementTriggerType;
            }
            set
            {
                this.__isset.replacementTriggerType = true;
                this._replacementTriggerType = value;
            }
        }

        /// <summary>
        /// The chain of nested actions must not lead back to this object. Write and ToString follow
        /// Action whenever it is non-null and flagged, so a cycle would make them recurse without
        /// end.
        /// </summary>
        public ActionData Action
        {
            get
            {
                return this._action;
            }
            set
            {
                this.__isset.action = true;
                this._action = value;
            }
        }

        /// <summary>
        /// Strings (IDs 13, 17 and 63) go through ReadString and WriteString. An empty string is
        /// non-null and is still written; a null string is skipped even when flagged.
        /// </summary>
        public string ContextString
        {
            get
            {
                return this._contextString;
            }
            set
            {
                this.__isset.contextString = true;
                this._contextString = value;
            }
        }

        /// <summary>
        /// VariableCount, VariablePower and VariableToughness are VariableCountType enums (IDs 14,
        /// 21 and 23). Each one pairs by name with a double multiplier and a nested data struct,
        /// but each is set, written and compared on its own.
        /// </summary>
        public VariableCountType VariableCount
        {
            get
            {
                return this._variableCount;
            }
            set
            {
                this.__isset.variableCount = true;
                this._variableCount = value;
            }
        }

        /// <summary>
        /// Travels as a Thrift double under ID 20. A 0 on a fresh object is the default, so a
        /// multiplier of 0 can only be told from an unset one by the flag.
        /// </summary>
        public double VariableCountMultiplier
        {
            get
            {
                return this._variableCountMultiplier;
            }
            set
            {
                this.__isset.variableCountMultiplier = true;
                this._variableCountMultiplier = value;
            }
        }

        public ActionConsiderationType ActionConsiderationType
        {
            get
            {
                return this._actionConsiderationType;
            }
            set
            {
                this.__isset.actionConsiderationType = true;
                this._actionConsiderationType = value;
            }
        }

        /// <summary>
        /// Starts true and flagged from the constructor. Read changes it only when field 16 arrives
        /// with type Bool.
        /// </summary>
        public bool DestroyEffectConditionFail
        {
            get
            {
                return this._destroyEffectConditionFail;
            }
            set
            {
                this.__isset.destroyEffectConditionFail = true;
                this._destroyEffectConditionFail = value;
            }
        }

        public string TargetResolver
        {
            get
            {
                return this._targetResolver;
            }
            set
            {
                this.__isset.targetResolver = true;
                this._targetResolver = value;
            }
        }

        /// <summary>
        /// EffectIsStackable starts false but flagged from the constructor, and it is one of the
        /// three effect bools compared in Equals.
        /// </summary>
        public bool EffectIsStackable
        {
            get
            {
                return this._effectIsStackable;
            }
            set
            {
                this.__isset.effectIsStackable = true;
                this._effectIsStackable = value;
            }
        }

        public bool ShowCastConfirmationPopup
        {
            get
            {
                return this._showCastConfirmationPopup;
            }
            set
            {
                this.__isset.showCastConfirmationPopup = true;
                this._showCastConfirmationPopup = value;
            }
        }

        /// <summary>
        /// Set with VariablePowerMultiplier, VariablePowerMultiplierType, VariablePowerData and
        /// ClampPowerData in mind, though each of these is an independent field. Only the enum and
        /// the double multiplier take part in Equals.
        /// </summary>
        public VariableCountType VariablePower
        {
            get
            {
                return this._variablePower;
            }
            set
            {
                this.__isset.variablePower = true;
                this._variablePower = value;
            }
        }

        public double VariablePowerMultiplier
        {
            get
            {
                return this._variablePowerMultiplier;
            }
            set
            {
                this.__isset.variablePowerMultiplier = true;
                this._variablePowerMultiplier = value;
            }
        }

        public VariableCountType VariableToughness
        {
            get
            {
                return this._variableToughness;
            }
            set
            {
                this.__isset.variableToughness = true;
                this._variableToughness = value;
            }
        }

        public double VariableToughnessMultiplier
        {
            get
            {
                return this._variableToughnessMultiplier;
            }
            set
            {
                this.__isset.variableToughnessMultiplier = true;
                this._variableToughnessMultiplier = value;
            }
        }

        /// <summary>
        /// StackPosition enum under ID 25. It is compared in Equals, and Read casts any integer
        /// into it.
        /// </summary>
        public StackPosition PositionInStack
        {
            get
            {
                return this._positionInStack;
            }
            set
            {
                this.__isset.positionInStack = true;
                this._positionInStack = value;
            }
        }

        public AdditionalTriggerType AdditionalTriggerType
        {
            get
            {
                return this._additionalTriggerType;
            }
            set
            {
                this.__isset.additionalTriggerType = true;
                this._additionalTriggerType = value;
            }
        }

        public bool DestroyEffectWithCard
        {
            get
            {
                return this._destroyEffectWithCard;
            }
            set
            {
                this.__isset.destroyEffectWithCard = true;
                this._destroyEffectWithCard = value;
            }
        }

        /// <summary>
        /// TargetPriority (ID 28) is written and printed when flagged, but Equals ignores it.
        /// </summary>
        public TargetPriority TargetPriority
        {
            get
            {
                return this._targetPriority;
            }
            set
            {
                this.__isset.targetPriority = true;
                this._targetPriority = value;
            }
        }

        /// <summary>
        /// ReverseEffect starts false and ExecuteOnTakeDamage starts true, both flagged by the
        /// constructor. Neither is compared in Equals.
        /// </summary>
        public bool ReverseEffect
        {
            get
            {
                return this._reverseEffect;
            }
            set
            {
                this.__isset.reverseEffect = true;
                this._reverseEffect = value;
            }
        }

        public bool ExecuteOnTakeDamage
        {
            get
            {
                return this._executeOnTakeDamage;
            }
            set
            {
                this.__isset.executeOnTakeDamage = true;
                this._executeOnTakeDamage = value;
            }
        }

        /// <summary>
        /// Assigning a VariableCountData instance stores the reference. Read always replaces it
        /// with a new object when field 31 arrives as a Struct.
        /// </summary>
        public VariableCountData VariableCountData
        {
            get
            {
                return this._variableCountData;
            }
            set
            {
                this.__isset.variableCountData = true;
                this._variableCountData = value;
            }
        }

        public VariableCountData VariablePowerData
        {
            get
            {
                return this._variablePowerData;
            }
            set
            {
                this.__isset.variablePowerData = true;
                this._variablePowerData = value;
            }
        }

        public VariableCountData VariableToughnessData
        {
            get
            {
                return this._variableToughnessData;
            }
            set
            {
                this.__isset.variableToughnessData = true;
                this._variableToughnessData = value;
            }
        }

        public CardSubType SubType
        {
            get
            {
                return this._subType;
            }
            set
            {
                this.__isset.subType = true;
                this._subType = value;
            }
        }

        /// <summary>
        /// AdditionalFilter (ID 35) is printed with an explicit null fallback like the other
        /// filters, but it is not compared in Equals.
        /// </summary>
        public FilterData AdditionalFilter
        {
            get
            {
                return this._additionalFilter;
            }
            set
            {
                this.__isset.additionalFilter = true;
                this._additionalFilter = value;
            }
        }

        /// <summary>
        /// Instant starts false and flagged from the constructor, so it is written as false by
        /// default. It is not part of Equals.
        /// </summary>
        public bool Instant
        {
            get
            {
                return this._instant;
            }
            set
            {
                this.__isset.instant = true;
                this._instant = value;
            }
        }

        /// <summary>
        /// The list object itself is stored, so items added to it after assignment change what
        /// Write sends without touching the flag. The flag records only that the property was
        /// assigned.
        /// </summary>
        public List<ActionDataContextData> ContextData
        {
            get
            {
                return this._contextData;
            }
            set
            {
                this.__isset.contextData = true;
                this._contextData = value;
            }
        }

        public bool EditLocked
        {
            get
            {
                return this._editLocked;
            }
            set
            {
                this.__isset.editLocked = true;
                this._editLocked = value;
            }
        }

        /// <summary>
        /// MultiplierType (ID 39) and the power and toughness variants (IDs 40 and 41) are enums
        /// sent as I32 values and left out of Equals.
        /// </summary>
        public MultiplierType MultiplierType
        {
            get
            {
                return this._multiplierType;
            }
            set
            {
                this.__isset.multiplierType = true;
                this._multiplierType = value;
            }
        }

        public MultiplierType VariablePowerMultiplierType
        {
            get
            {
                return this._variablePowerMultiplierType;
            }
            set
            {
                this.__isset.variablePowerMultiplierType = true;
                this._variablePowerMultiplierType = value;
            }
        }

        public MultiplierType VariableToughnessMultiplierType
        {
            get
            {
                return this._variableToughnessMultiplierType;
            }
            set
            {
                this.__isset.variableToughnessMultiplierType = true;
                this._variableToughnessMultiplierType = value;
            }
        }

        /// <summary>
        /// Read fills this list from field 42 with fresh ConditionData objects in stream order.
        /// Write sends them back in the same order.
        /// </summary>
        public List<ConditionData> Conditions
        {
            get
            {
                return this._conditions;
            }
            set
            {
                this.__isset.conditions = true;
                this._conditions = value;
            }
        }

        public bool HasOptionalConditions
        {
            get
            {
                return this._hasOptionalConditions;
            }
            set
            {
                this.__isset.hasOptionalConditions = true;
                this._hasOptionalConditions = value;
            }
        }

        public bool HasMatchBonusLimit
        {
            get
            {
                return this._hasMatchBonusLimit;
            }
            set
            {
                this.__isset.hasMatchBonusLimit = true;
                this._hasMatchBonusLimit = value;
            }
        }

        public int MatchBonusLimit
        {
            get
            {
                return this._matchBonusLimit;
            }
            set
            {
                this.__isset.matchBonusLimit = true;
                this._matchBonusLimit = value;
            }
        }

        public bool ForcedAction
        {
            get
            {
                return this._forcedAction;
            }
            set
            {
                this.__isset.forcedAction = true;
                this._forcedAction = value;
            }
        }

        /// <summary>
        /// Changing the contents of this list changes the result of Equals. It is the only list
        /// field that Equals inspects, and it does so through List.Equals.
        /// </summary>
        public List<ActionData> AdditionalActions
        {
            get
            {
                return this._additionalActions;
            }
            set
            {
                this.__isset.additionalActions = true;
                this._additionalActions = value;
            }
        }

        /// <summary>
        /// Any int is accepted, including 0 or negative values. This class gives no special meaning
        /// to any of them.
        /// </summary>
        public int NumTurnsDuration
        {
            get
            {
                return this._numTurnsDuration;
            }
            set
            {
                this.__isset.numTurnsDuration = true;
                this._numTurnsDuration = value;
            }
        }

        /// <summary>
        /// Only GetReinforcementCountParameter reads this together with MaxKeepReinforcementsCount.
        /// Setting it alone does not change the stored count.
        /// </summary>
        public bool KeepReinforcements
        {
            get
            {
                return this._keepReinforcements;
            }
            set
            {
                this.__isset.keepReinforcements = true;
                this._keepReinforcements = value;
            }
        }

        /// <summary>
        /// On the wire this is a list of I32 elements, not structs. Duplicates and undefined enum
        /// values are kept as they are.
        /// </summary>
        public List<CardSubType> SubTypeTargets
        {
            get
            {
                return this._subTypeTargets;
            }
            set
            {
                this.__isset.subTypeTargets = true;
                this._subTypeTargets = value;
            }
        }

        /// <summary>
        /// ExtraBoolValue (ID 51) is a general bool that this class only stores, writes and prints.
        /// </summary>
        public bool ExtraBoolValue
        {
            get
            {
                return this._extraBoolValue;
            }
            set
            {
                this.__isset.extraBoolValue = true;
                this._extraBoolValue = value;
            }
        }

        /// <summary>
        /// ClampVariableData (ID 52) is kept apart from ClampPowerData (ID 58) and
        /// ClampToughnessData (ID 59). All three are written only when non-null and flagged.
        /// </summary>
        public ClampVariableData ClampVariableData
        {
            get
            {
                return this._clampVariableData;
            }
            set
            {
                this.__isset.clampVariableData = true;
                this._clampVariableData = value;
            }
        }

        /// <summary>
        /// A count stored here has no effect on GetReinforcementCountParameter unless
        /// KeepReinforcements is true. If KeepReinforcements is true and this was never set, the
        /// method returns 0.
        /// </summary>
        public int MaxKeepReinforcementsCount
        {
            get
            {
                return this._maxKeepReinforcementsCount;
            }
            set
            {
                this.__isset.maxKeepReinforcementsCount = true;
                this._maxKeepReinforcementsCount = value;
            }
        }

        /// <summary>
        /// TargetFilterAdditive (ID 54) is a fourth, separate FilterData. It is not merged with
        /// TargetFilter here and is not compared in Equals.
        /// </summary>
        public FilterData TargetFilterAdditive
        {
            get
            {
                return this._targetFilterAdditive;
            }
            set
            {
                this.__isset.targetFilterAdditive = true;
                this._targetFilterAdditive = value;
            }
        }

        /// <summary>
        /// ControlType (ID 55) is an enum sent as I32. Like the other fields from ID 34 upward, it
        /// plays no part in Equals.
        /// </summary>
        public ControlType ControlType
        {
            get
            {
                return this._controlType;
            }
            set
            {
                this.__isset.controlType = true;
                this._controlType = value;
            }
        }

        public int ExecutionPriority
        {
            get
            {
                return this._executionPriority;
            }
            set
            {
                this.__isset.executionPriority = true;
                this._executionPriority = value;
            }
        }

        /// <summary>
        /// A list of LocalizationVarLinkData entries (ID 57), read element by element into fresh
        /// instances. This class only stores, writes and prints it.
        /// </summary>
        public List<LocalizationVarLinkData> LocalizationVarLink
        {
            get
            {
                return this._localizationVarLink;
            }
            set
            {
                this.__isset.localizationVarLink = true;
                this._localizationVarLink = value;
            }
        }

        public ClampVariableData ClampPowerData
        {
            get
            {
                return this._clampPowerData;
            }
            set
            {
                this.__isset.clampPowerData = true;
                this._clampPowerData = value;
            }
        }

        public ClampVariableData ClampToughnessData
        {
            get
            {
                return this._clampToughnessData;
            }
            set
            {
                this.__isset.clampToughnessData = true;
                this._clampToughnessData = value;
            }
        }

        /// <summary>
        /// TriggerDraw (ID 60) is not preset by the constructor, unlike
        /// DontActivateEnterBattlefield (ID 61). A fresh object therefore leaves TriggerDraw out of
        /// Write until it is assigned.
        /// </summary>
        public bool TriggerDraw
        {
            get
            {
                return this._triggerDraw;
            }
            set
            {
                this.__isset.triggerDraw = true;
                this._triggerDraw = value;
            }
        }

        /// <summary>
        /// The constructor sets this to false and flags it, so it is sent as false unless changed.
        /// </summary>
        public bool DontActivateEnterBattlefield
        {
            get
            {
                return this._DontActivateEnterBattlefield;
            }
            set
            {
                this.__isset.DontActivateEnterBattlefield = true;
                this._DontActivateEnterBattlefield = value;
            }
        }

        /// <summary>
        /// Travels as its own list field 62 next to the TargetResolver string (ID 17). This class
        /// does not check that the parameters fit the resolver named there.
        /// </summary>
        public List<TargetResolverParameter> TargetResolverParameters
        {
            get
            {
                return this._targetResolverParameters;
            }
            set
            {
                this.__isset.targetResolverParameters = true;
                this._targetResolverParameters = value;
            }
        }

        /// <summary>
        /// CustomAbilityName (ID 63) is the last field in Read, Write and ToString order. It is
        /// skipped by Write when null, even if flagged.
        /// </summary>
        public string CustomAbilityName
        {
            get
            {
                return this._customAbilityName;
            }
            set
            {
                this.__isset.customAbilityName = true;
                this._customAbilityName = value;
            }
        }

        /// <summary>
        /// Returns MaxKeepReinforcementsCount when KeepReinforcements is true, and -1 otherwise.
        /// For example, KeepReinforcements true with a count of 3 gives 3, and KeepReinforcements
        /// false gives -1 whatever the count holds. The flags are not checked, so fields that were
        /// never set act as false and 0. A stored count of -1 returns the same value as the false
        /// case.
        /// </summary>
        public int GetReinforcementCountParameter()
        {
            int keepReinforcements;
            if (this.KeepReinforcements)
            {
                keepReinforcements = this.MaxKeepReinforcementsCount;
            }
            else
            {
                // Returned in the false case even when MaxKeepReinforcementsCount holds a value
                // such as 5.
                keepReinforcements = -1;
            }
            return keepReinforcements;
        }

        /// <summary>
        /// Fills this object from a Thrift stream, reading field headers until the Stop marker.
        /// Each known ID is accepted only with its declared wire type. A field with a known ID but
        /// the wrong type, and any ID outside 1 to 63, is skipped with TProtocolUtil.Skip so the
        /// stream stays in step. Values are assigned through the properties, so each field read is
        /// flagged too. Fields missing from the stream keep whatever this object already held, so
        /// reading into a reused instance merges the data instead of resetting it.
        /// </summary>
        public void Read(TProtocol iprot)
        {
            // ReadStructBegin and the final ReadStructEnd enclose the whole struct. Nested Read
            // calls read their own begin and end markers, so this loop can hand the protocol
            // straight to them.
            iprot.ReadStructBegin();
            while (true)
            {
                // Each pass reads one field header. The loop ends only on a Stop header or on an
                // exception thrown by the protocol.
                TField field = iprot.ReadFieldBegin();
                if (field.Type == TType.Stop)
                {
                    break;
                }
                // Fields are matched by numeric ID only, never by name. If an ID appears twice,
                // the later value wins, and for list fields the second occurrence replaces the
                // first list entirely.
                switch (field.ID)
                {
                    case 1:
                        // The type check protects against a sender using a different schema.
                        // Reading an I32 where the stream holds a string would misread the bytes
                        // that follow, while skipping by the declared type reads exactly that one
                        // field.
                        if (field.Type != TType.I32)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            // The integer is cast to the enum without a range check. A value with
                            // no named member is kept as it is and written back unchanged later.
                            this.TargetType = (TargetType) iprot.ReadI32();
                        }
                        break;

                    case 2:
                        // Struct-typed fields accept only TType.Struct. A list or scalar under ID
                        // 2 is skipped, and TargetFilter keeps its previous value.
                        if (field.Type != TType.Struct)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            // The new FilterData is assigned before its Read runs, so the flag is
                            // set even if the nested read throws partway through. Any filter
                            // object held before is replaced, not updated.
                            this.TargetFilter = new FilterData();
                            this.TargetFilter.Read(iprot);
                        }
                        break;

                    case 3:
                        if (field.Type != TType.I32)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.ActionType = (ActionType) iprot.ReadI32();
                        }
                        break;

                    case 4:
                        if (field.Type != TType.Struct)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.ActionFilter = new FilterData();
                            this.ActionFilter.Read(iprot);
                        }
                        break;

                    case 5:
                        if (field.Type != TType.I32)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.Count = iprot.ReadI32();
                        }
                        break;

                    case 6:
                        if (field.Type != TType.I32)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.Power = iprot.ReadI32();
                        }
                        break;

                    case 7:
                        if (field.Type != TType.I32)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.Toughness = iprot.ReadI32();
                        }
                        break;

                    case 8:
                        if (field.Type != TType.I32)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.DurationType = (DurationType) iprot.ReadI32();
                        }
                        break;

                    case 9:
                        if (field.Type != TType.I32)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.LocationType = (LocationType) iprot.ReadI32();
                        }
                        break;

                    case 10:
                        if (field.Type != TType.I32)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.EvergreenType = (EvergreenType) iprot.ReadI32();
                        }
                        break;

                    case 11:
                        if (field.Type != TType.I32)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.ReplacementTriggerType = (ReplacementTriggerType) iprot.ReadI32();
                        }
                        break;

                    case 12:
                        if (field.Type != TType.Struct)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            // This is the recursive case. The nested ActionData starts from its
                            // constructor defaults and reads a whole inner struct, including its
                            // own Stop marker, before this loop moves on to the next outer field.
                            this.Action = new ActionData();
                            this.Action.Read(iprot);
                        }
                        break;

                    case 13:
                        // String fields accept only TType.String. The protocol's ReadString gives
                        // the decoded text, and an empty string is stored as a non-null value.
                        if (field.Type != TType.String)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.ContextString = iprot.ReadString();
                        }
                        break;

                    case 14:
                        if (field.Type != TType.I32)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.VariableCount = (VariableCountType) iprot.ReadI32();
                        }
                        break;

                    case 15:
                        if (field.Type != TType.I32)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.ActionConsiderationType = (ActionConsiderationType) iprot.ReadI32();
                        }
                        break;

                    case 16:
                        // Bool fields accept only TType.Bool. When the field is missing or has the
                        // wrong type, the constructor default stays, which for this field is true.
                        if (field.Type != TType.Bool)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.DestroyEffectConditionFail = iprot.ReadBool();
                        }
                        break;

                    case 17:
                        if (field.Type != TType.String)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.TargetResolver = iprot.ReadString();
                        }
                        break;

                    case 18:
                        if (field.Type != TType.Bool)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.EffectIsStackable = iprot.ReadBool();
                        }
                        break;

                    case 19:
                        if (field.Type != TType.Bool)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.ShowCastConfirmationPopup = iprot.ReadBool();
                        }
                        break;

                    case 20:
                        // Double fields accept only TType.Double. A sender that encodes the
                        // multiplier as an I32 has it skipped, leaving 0 on a fresh object.
                        if (field.Type != TType.Double)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.VariableCountMultiplier = iprot.ReadDouble();
                        }
                        break;

                    case 21:
                        if (field.Type != TType.I32)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.VariablePower = (VariableCountType) iprot.ReadI32();
                        }
                        break;

                    case 22:
                        if (field.Type != TType.Double)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.VariablePowerMultiplier = iprot.ReadDouble();
                        }
                        break;

                    case 23:
                        if (field.Type != TType.I32)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.VariableToughness = (VariableCountType) iprot.ReadI32();
                        }
                        break;

                    case 24:
                        if (field.Type != TType.Double)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.VariableToughnessMultiplier = iprot.ReadDouble();
                        }
                        break;

                    case 25:
                        if (field.Type != TType.I32)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.PositionInStack = (StackPosition) iprot.ReadI32();
                        }
                        break;

                    case 26:
                        if (field.Type != TType.I32)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.AdditionalTriggerType = (AdditionalTriggerType) iprot.ReadI32();
                        }
                        break;

                    case 27:
                        if (field.Type != TType.Bool)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.DestroyEffectWithCard = iprot.ReadBool();
                        }
                        break;

                    case 28:
                        if (field.Type != TType.I32)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.TargetPriority = (TargetPriority) iprot.ReadI32();
                        }
                        break;

                    case 29:
                        if (field.Type != TType.Bool)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.ReverseEffect = iprot.ReadBool();
                        }
                        break;

                    case 30:
                        if (field.Type != TType.Bool)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.ExecuteOnTakeDamage = iprot.ReadBool();
                        }
                        break;

                    case 31:
                        if (field.Type != TType.Struct)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.VariableCountData = new VariableCountData();
                            this.VariableCountData.Read(iprot);
                        }
                        break;

                    case 32:
                        if (field.Type != TType.Struct)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.VariablePowerData = new VariableCountData();
                            this.VariablePowerData.Read(iprot);
                        }
                        break;

                    case 33:
                        if (field.Type != TType.Struct)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.VariableToughnessData = new VariableCountData();
                            this.VariableToughnessData.Read(iprot);
                        }
                        break;

                    case 34:
                        if (field.Type != TType.I32)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.SubType = (CardSubType) iprot.ReadI32();
                        }
                        break;

                    case 35:
                        if (field.Type != TType.Struct)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.AdditionalFilter = new FilterData();
                            this.AdditionalFilter.Read(iprot);
                        }
                        break;

                    case 36:
                        if (field.Type != TType.Bool)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.Instant = iprot.ReadBool();
                        }
                        break;

                    case 37:
                        // List fields accept only TType.List. A Struct or scalar under ID 37 is
                        // skipped whole, and ContextData keeps its previous list or null.
                        if (field.Type != TType.List)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            // The list is created and assigned before its elements are read. A
                            // header announcing zero elements therefore still leaves a flagged,
                            // empty, non-null list, which Write will later send as a zero-length
                            // list.
                            this.ContextData = new List<ActionDataContextData>();
                            // The header's Count drives the loop. The element type in the header
                            // is not checked, and each element is read as an ActionDataContextData
                            // struct regardless.
                            TList contextList = iprot.ReadListBegin();
                            for (int i = 0; i < contextList.Count; i++)
                            {
                                ActionDataContextData contextItem = new ActionDataContextData();
                                contextItem.Read(iprot);
                                this.ContextData.Add(contextItem);
                            }
                            // ReadListEnd closes the list, balancing ReadListBegin, before control
                            // returns to the switch and then to ReadFieldEnd.
                            iprot.ReadListEnd();
                        }
                        break;

                    case 38:
                        if (field.Type != TType.Bool)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.EditLocked = iprot.ReadBool();
                        }
                        break;

                    case 39:
                        if (field.Type != TType.I32)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.MultiplierType = (MultiplierType) iprot.ReadI32();
                        }
                        break;

                    case 40:
                        if (field.Type != TType.I32)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.VariablePowerMultiplierType = (MultiplierType) iprot.ReadI32();
                        }
                        break;

                    case 41:
                        if (field.Type != TType.I32)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.VariableToughnessMultiplierType = (MultiplierType) iprot.ReadI32();
                        }
                        break;

                    case 42:
                        if (field.Type != TType.List)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            // As with the other lists, a previous Conditions list is dropped
                            // rather than added to, so a field 42 that appears twice keeps only
                            // its second list.
                            this.Conditions = new List<ConditionData>();
                            TList conditionList = iprot.ReadListBegin();
                            for (int i = 0; i < conditionList.Count; i++)
                            {
                                ConditionData condition = new ConditionData();
                                condition.Read(iprot);
                                this.Conditions.Add(condition);
                            }
                            iprot.ReadListEnd();
                        }
                        break;

                    case 43:
                        if (field.Type != TType.Bool)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.HasOptionalConditions = iprot.ReadBool();
                        }
                        break;

                    case 44:
                        if (field.Type != TType.Bool)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.HasMatchBonusLimit = iprot.ReadBool();
                        }
                        break;

                    case 45:
                        if (field.Type != TType.I32)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.MatchBonusLimit = iprot.ReadI32();
                        }
                        break;

                    case 46:
                        if (field.Type != TType.Bool)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.ForcedAction = iprot.ReadBool();
                        }
                        break;

                    case 47:
                        if (field.Type != TType.List)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            // Each element is a whole nested ActionData read recursively. A header
                            // Count of 2, for example, creates two fresh ActionData objects, each
                            // reading fields until its own Stop marker, and adds them in stream
                            // order.
                            this.AdditionalActions = new List<ActionData>();
                            TList actionList = iprot.ReadListBegin();
                            for (int i = 0; i < actionList.Count; i++)
                            {
                                ActionData additionalAction = new ActionData();
                                additionalAction.Read(iprot);
                                this.AdditionalActions.Add(additionalAction);
                            }
                            iprot.ReadListEnd();
                        }
                        break;

                    case 48:
                        if (field.Type != TType.I32)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.NumTurnsDuration = iprot.ReadI32();
                        }
                        break;

                    case 49:
                        if (field.Type != TType.Bool)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.KeepReinforcements = iprot.ReadBool();
                        }
                        break;

                    case 50:
                        if (field.Type != TType.List)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            // This list carries I32 elements rather than structs, so each element
                            // is read with ReadI32 and cast, with no check that it names a
                            // CardSubType member.
                            this.SubTypeTargets = new List<CardSubType>();
                            TList subTypeList = iprot.ReadListBegin();
                            for (int i = 0; i < subTypeList.Count; i++)
                            {
                                CardSubType subType = (CardSubType) iprot.ReadI32();
                                this.SubTypeTargets.Add(subType);
                            }
                            iprot.ReadListEnd();
                        }
                        break;

                    case 51:
                        if (field.Type != TType.Bool)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.ExtraBoolValue = iprot.ReadBool();
                        }
                        break;

                    case 52:
                        if (field.Type != TType.Struct)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.ClampVariableData = new ClampVariableData();
                            this.ClampVariableData.Read(iprot);
                        }
                        break;

                    case 53:
                        if (field.Type != TType.I32)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.MaxKeepReinforcementsCount = iprot.ReadI32();
                        }
                        break;

                    case 54:
                        if (field.Type != TType.Struct)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.TargetFilterAdditive = new FilterData();
                            this.TargetFilterAdditive.Read(iprot);
                        }
                        break;

                    case 55:
                        if (field.Type != TType.I32)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.ControlType = (ControlType) iprot.ReadI32();
                        }
                        break;

                    case 56:
                        if (field.Type != TType.I32)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.ExecutionPriority = iprot.ReadI32();
                        }
                        break;

                    case 57:
                        if (field.Type != TType.List)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.LocalizationVarLink = new List<LocalizationVarLinkData>();
                            TList linkList = iprot.ReadListBegin();
                            for (int i = 0; i < linkList.Count; i++)
                            {
                                LocalizationVarLinkData link = new LocalizationVarLinkData();
                                link.Read(iprot);
                                this.LocalizationVarLink.Add(link);
                            }
                            iprot.ReadListEnd();
                        }
                        break;

                    case 58:
                        if (field.Type != TType.Struct)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.ClampPowerData = new ClampVariableData();
                            this.ClampPowerData.Read(iprot);
                        }
                        break;

                    case 59:
                        if (field.Type != TType.Struct)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.ClampToughnessData = new ClampVariableData();
                            this.ClampToughnessData.Read(iprot);
                        }
                        break;

                    case 60:
                        if (field.Type != TType.Bool)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.TriggerDraw = iprot.ReadBool();
                        }
                        break;

                    case 61:
                        if (field.Type != TType.Bool)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.DontActivateEnterBattlefield = iprot.ReadBool();
                        }
                        break;

                    case 62:
                        if (field.Type != TType.List)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.TargetResolverParameters = new List<TargetResolverParameter>();
                            TList parameterList = iprot.ReadListBegin();
                            for (int i = 0; i < parameterList.Count; i++)
                            {
                                TargetResolverParameter parameter = new TargetResolverParameter();
                                parameter.Read(iprot);
                                this.TargetResolverParameters.Add(parameter);
                            }
                            iprot.ReadListEnd();
                        }
                        break;

                    case 63:
                        if (field.Type != TType.String)
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        else
                        {
                            this.CustomAbilityName = iprot.ReadString();
                        }
                        break;

                    // IDs outside 1 to 63 are skipped whole by their wire type, so a stream that
                    // carries extra fields still reads without error.
                    default:
                        TProtocolUtil.Skip(iprot, field.Type);
                        break;
                }
                // ReadFieldEnd runs after every field, whether it was read or skipped, keeping the
                // protocol's per-field calls balanced.
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
        }

        /// <summary>
        /// Serialises this object as a Thrift struct named ActionData. Value-type fields are
        /// written when flagged; reference fields (filters, strings, nested structs and lists) also
        /// need a non-null value. Passing forceIsSet as true bypasses both the flag and the null
        /// test for every field, so an int that was never assigned goes out as 0. Fields are
        /// written in ascending ID order from 1 to 63 and end with a Stop marker, which is what
        /// Read expects.
        /// </summary>
        public void Write(TProtocol oprot, bool forceIsSet = false)
        {
            TStruct struc = new TStruct("ActionData");
            oprot.WriteStructBegin(struc);
            // One TField instance is reused for every field. Each block overwrites Name, Type and
            // ID before WriteFieldBegin, so a new block must set all three or it would carry the
            // previous field's values into its header.
            TField field = new TField();
            // The true == comparison is the same as testing the flag directly. Either the flag or
            // forceIsSet is enough to write value-type fields like this one.
            if (true == this.__isset.targetType || forceIsSet)
            {
                field.Name = "targetType";
                field.Type = TType.I32;
                field.ID = 1;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int) this.TargetType);
                oprot.WriteFieldEnd();
            }
            // For reference fields, both the null test and the flag must pass. A flagged null
            // filter is left out instead of being written empty, so on the receiving side Read
            // leaves TargetFilter unset.
            if ((true == ((this.TargetFilter != null) && this.__isset.targetFilter)) || forceIsSet)
            {
                field.Name = "targetFilter";
                field.Type = TType.Struct;
                field.ID = 2;
                oprot.WriteFieldBegin(field);
                this.TargetFilter.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.actionType || forceIsSet)
            {
                field.Name = "actionType";
                field.Type = TType.I32;
                field.ID = 3;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int) this.ActionType);
                oprot.WriteFieldEnd();
            }
            if ((true == ((this.ActionFilter != null) && this.__isset.actionFilter)) || forceIsSet)
            {
                field.Name = "actionFilter";
                field.Type = TType.Struct;
                field.ID = 4;
                oprot.WriteFieldBegin(field);
                this.ActionFilter.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.count || forceIsSet)
            {
                field.Name = "count";
                field.Type = TType.I32;
                field.ID = 5;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(this.Count);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.power || forceIsSet)
            {
                field.Name = "power";
                field.Type = TType.I32;
                field.ID = 6;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(this.Power);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.toughness || forceIsSet)
            {
                field.Name = "toughness";
                field.Type = TType.I32;
                field.ID = 7;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(this.Toughness);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.durationType || forceIsSet)
            {
                field.Name = "durationType";
                field.Type = TType.I32;
                field.ID = 8;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int) this.DurationType);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.locationType || forceIsSet)
            {
                field.Name = "locationType";
                field.Type = TType.I32;
                field.ID = 9;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int) this.LocationType);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.evergreenType || forceIsSet)
            {
                field.Name = "evergreenType";
                field.Type = TType.I32;
                field.ID = 10;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int) this.EvergreenType);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.replacementTriggerType || forceIsSet)
            {
                field.Name = "replacementTriggerType";
                field.Type = TType.I32;
                field.ID = 11;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int) this.ReplacementTriggerType);
                oprot.WriteFieldEnd();
            }
            if ((true == ((this.Action != null) && this.__isset.action)) || forceIsSet)
            {
                field.Name = "action";
                field.Type = TType.Struct;
                field.ID = 12;
                oprot.WriteFieldBegin(field);
                // This call uses the default forceIsSet of false, so even a forced outer write
                // sends only the nested action's own flagged, non-null fields.
                this.Action.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if ((true == ((this.ContextString != null) && this.__isset.contextString)) || forceIsSet)
            {
                field.Name = "contextString";
                field.Type = TType.String;
                field.ID = 13;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(this.ContextString);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.variableCount || forceIsSet)
            {
                field.Name = "variableCount";
                field.Type = TType.I32;
                field.ID = 14;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int) this.VariableCount);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.actionConsiderationType || forceIsSet)
            {
                field.Name = "actionConsiderationType";
                field.Type = TType.I32;
                field.ID = 15;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int) this.ActionConsiderationType);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.destroyEffectConditionFail || forceIsSet)
            {
                field.Name = "destroyEffectConditionFail";
                field.Type = TType.Bool;
                // Some IDs here are written in hexadecimal; 0x10 is 16, matching case 16 in Read.
                // Because Read matches only on the number, any change to an ID must be made in
                // both Read and Write.
                field.ID = 0x10;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(this.DestroyEffectConditionFail);
                oprot.WriteFieldEnd();
            }
            if ((true == ((this.TargetResolver != null) && this.__isset.targetResolver)) || forceIsSet)
            {
                field.Name = "targetResolver";
                field.Type = TType.String;
                field.ID = 0x11;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(this.TargetResolver);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.effectIsStackable || forceIsSet)
            {
                field.Name = "effectIsStackable";
                field.Type = TType.Bool;
                field.ID = 0x12;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(this.EffectIsStackable);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.showCastConfirmationPopup || forceIsSet)
            {
                field.Name = "showCastConfirmationPopup";
                field.Type = TType.Bool;
                field.ID = 0x13;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(this.ShowCastConfirmationPopup);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.variableCountMultiplier || forceIsSet)
            {
                field.Name = "variableCountMultiplier";
                field.Type = TType.Double;
                // Decimal 20 sits between the hexadecimal neighbours 0x13 (19) and 0x15 (21), so
                // the ID sequence still runs without gaps.
                field.ID = 20;
                oprot.WriteFieldBegin(field);
                oprot.WriteDouble(this.VariableCountMultiplier);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.variablePower || forceIsSet)
            {
                field.Name = "variablePower";
                field.Type = TType.I32;
                field.ID = 0x15;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int) this.VariablePower);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.variablePowerMultiplier || forceIsSet)
            {
                field.Name = "variablePowerMultiplier";
                field.Type = TType.Double;
                field.ID = 0x16;
                oprot.WriteFieldBegin(field);
                oprot.WriteDouble(this.VariablePowerMultiplier);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.variableToughness || forceIsSet)
            {
                field.Name = "variableToughness";
                field.Type = TType.I32;
                field.ID = 0x17;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int) this.VariableToughness);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.variableToughnessMultiplier || forceIsSet)
            {
                field.Name = "variableToughnessMultiplier";
                field.Type = TType.Double;
                field.ID = 0x18;
                oprot.WriteFieldBegin(field);
                oprot.WriteDouble(this.VariableToughnessMultiplier);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.positionInStack || forceIsSet)
            {
                field.Name = "positionInStack";
                field.Type = TType.I32;
                field.ID = 0x19;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int) this.PositionInStack);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.additionalTriggerType || forceIsSet)
            {
                field.Name = "additionalTriggerType";
                field.Type = TType.I32;
                field.ID = 0x1a;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int) this.AdditionalTriggerType);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.destroyEffectWithCard || forceIsSet)
            {
                field.Name = "destroyEffectWithCard";
                field.Type = TType.Bool;
                field.ID = 0x1b;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(this.DestroyEffectWithCard);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.targetPriority || forceIsSet)
            {
                field.Name = "targetPriority";
                field.Type = TType.I32;
                field.ID = 0x1c;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int) this.TargetPriority);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.reverseEffect || forceIsSet)
            {
                field.Name = "reverseEffect";
                field.Type = TType.Bool;
                field.ID = 0x1d;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(this.ReverseEffect);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.executeOnTakeDamage || forceIsSet)
            {
                field.Name = "executeOnTakeDamage";
                field.Type = TType.Bool;
                field.ID = 30;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(this.ExecuteOnTakeDamage);
                oprot.WriteFieldEnd();
            }
            if ((true == ((this.VariableCountData != null) && this.__isset.variableCountData)) || forceIsSet)
            {
                field.Name = "variableCountData";
                field.Type = TType.Struct;
                field.ID = 0x1f;
                oprot.WriteFieldBegin(field);
                this.VariableCountData.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if ((true == ((this.VariablePowerData != null) && this.__isset.variablePowerData)) || forceIsSet)
            {
                field.Name = "variablePowerData";
                field.Type = TType.Struct;
                field.ID = 0x20;
                oprot.WriteFieldBegin(field);
                this.VariablePowerData.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if ((true == ((this.VariableToughnessData != null) && this.__isset.variableToughnessData)) || forceIsSet)
            {
                field.Name = "variableToughnessData";
                field.Type = TType.Struct;
                field.ID = 0x21;
                oprot.WriteFieldBegin(field);
                this.VariableToughnessData.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.subType || forceIsSet)
            {
                field.Name = "subType";
                field.Type = TType.I32;
                field.ID = 0x22;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int) this.SubType);
                oprot.WriteFieldEnd();
            }
            if ((true == ((this.AdditionalFilter != null) && this.__isset.additionalFilter)) || forceIsSet)
            {
                field.Name = "additionalFilter";
                field.Type = TType.Struct;
                field.ID = 0x23;
                oprot.WriteFieldBegin(field);
                this.AdditionalFilter.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.instant || forceIsSet)
            {
                field.Name = "instant";
                field.Type = TType.Bool;
                field.ID = 0x24;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(this.Instant);
                oprot.WriteFieldEnd();
            }
            if ((true == ((this.ContextData != null) && this.__isset.contextData)) || forceIsSet)
            {
                field.Name = "contextData";
                field.Type = TType.List;
                field.ID = 0x25;
                oprot.WriteFieldBegin(field);
                // The list header carries TType.Struct and the element count. A ContextData of 3
                // items, for example, writes a header with Count 3 followed by three struct
                // bodies. The count matches the elements because both come from the same list with
                // nothing in between.
                oprot.WriteListBegin(new TList(TType.Struct, this.ContextData.Count));
                foreach (ActionDataContextData data in this.ContextData)
                {
                    data.Write(oprot);
                }
                oprot.WriteListEnd();
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.editLocked || forceIsSet)
            {
                field.Name = "editLocked";
                field.Type = TType.Bool;
                field.ID = 0x26;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(this.EditLocked);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.multiplierType || forceIsSet)
            {
                field.Name = "multiplierType";
                field.Type = TType.I32;
                field.ID = 0x27;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int) this.MultiplierType);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.variablePowerMultiplierType || forceIsSet)
            {
                field.Name = "variablePowerMultiplierType";
                field.Type = TType.I32;
                field.ID = 40;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int) this.VariablePowerMultiplierType);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.variableToughnessMultiplierType || forceIsSet)
            {
                field.Name = "variableToughnessMultiplierType";
                field.Type = TType.I32;
                field.ID = 0x29;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int) this.VariableToughnessMultiplierType);
                oprot.WriteFieldEnd();
            }
            if ((true == ((this.Conditions != null) && this.__isset.conditions)) || forceIsSet)
            {
                field.Name = "conditions";
                field.Type = TType.List;
                field.ID = 0x2a;
                oprot.WriteFieldBegin(field);
                oprot.WriteListBegin(new TList(TType.Struct, this.Conditions.Count));
                foreach (ConditionData condition in this.Conditions)
                {
                    condition.Write(oprot);
                }
                oprot.WriteListEnd();
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.hasOptionalConditions || forceIsSet)
            {
                field.Name = "hasOptionalConditions";
                field.Type = TType.Bool;
                field.ID = 0x2b;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(this.HasOptionalConditions);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.hasMatchBonusLimit || forceIsSet)
            {
                field.Name = "hasMatchBonusLimit";
                field.Type = TType.Bool;
                field.ID = 0x2c;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(this.HasMatchBonusLimit);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.matchBonusLimit || forceIsSet)
            {
                field.Name = "matchBonusLimit";
                field.Type = TType.I32;
                field.ID = 0x2d;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(this.MatchBonusLimit);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.forcedAction || forceIsSet)
            {
                field.Name = "forcedAction";
                field.Type = TType.Bool;
                field.ID = 0x2e;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(this.ForcedAction);
                oprot.WriteFieldEnd();
            }
            if ((true == ((this.AdditionalActions != null) && this.__isset.additionalActions)) || forceIsSet)
            {
                field.Name = "additionalActions";
                field.Type = TType.List;
                field.ID = 0x2f;
                oprot.WriteFieldBegin(field);
                oprot.WriteListBegin(new TList(TType.Struct, this.AdditionalActions.Count));
                // Each nested action writes itself using its own flags and null tests. Any
                // AdditionalActions it holds are written in turn, to any depth.
                foreach (ActionData additionalAction in this.AdditionalActions)
                {
                    additionalAction.Write(oprot);
                }
                oprot.WriteListEnd();
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.numTurnsDuration || forceIsSet)
            {
                field.Name = "numTurnsDuration";
                field.Type = TType.I32;
                field.ID = 0x30;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(this.NumTurnsDuration);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.keepReinforcements || forceIsSet)
            {
                field.Name = "keepReinforcements";
                field.Type = TType.Bool;
                field.ID = 0x31;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(this.KeepReinforcements);
                oprot.WriteFieldEnd();
            }
            if ((true == ((this.SubTypeTargets != null) && this.__isset.subTypeTargets)) || forceIsSet)
            {
                field.Name = "subTypeTargets";
                field.Type = TType.List;
                field.ID = 50;
                oprot.WriteFieldBegin(field);
                // Declared as a list of I32. Each enum is cast to int, mirroring the ReadI32 cast
                // in Read case 50.
                oprot.WriteListBegin(new TList(TType.I32, this.SubTypeTargets.Count));
                foreach (CardSubType type in this.SubTypeTargets)
                {
                    oprot.WriteI32((int) type);
                }
                oprot.WriteListEnd();
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.extraBoolValue || forceIsSet)
            {
                field.Name = "extraBoolValue";
                field.Type = TType.Bool;
                field.ID = 0x33;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(this.ExtraBoolValue);
                oprot.WriteFieldEnd();
            }
            if ((true == ((this.ClampVariableData != null) && this.__isset.clampVariableData)) || forceIsSet)
            {
                field.Name = "clampVariableData";
                field.Type = TType.Struct;
                field.ID = 0x34;
                oprot.WriteFieldBegin(field);
                this.ClampVariableData.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.maxKeepReinforcementsCount || forceIsSet)
            {
                field.Name = "maxKeepReinforcementsCount";
                field.Type = TType.I32;
                field.ID = 0x35;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(this.MaxKeepReinforcementsCount);
                oprot.WriteFieldEnd();
            }
            if ((true == ((this.TargetFilterAdditive != null) && this.__isset.targetFilterAdditive)) || forceIsSet)
            {
                field.Name = "targetFilterAdditive";
                field.Type = TType.Struct;
                field.ID = 0x36;
                oprot.WriteFieldBegin(field);
                this.TargetFilterAdditive.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.controlType || forceIsSet)
            {
                field.Name = "controlType";
                field.Type = TType.I32;
                field.ID = 0x37;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int) this.ControlType);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.executionPriority || forceIsSet)
            {
                field.Name = "executionPriority";
                field.Type = TType.I32;
                field.ID = 0x38;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(this.ExecutionPriority);
                oprot.WriteFieldEnd();
            }
            if ((true == ((this.LocalizationVarLink != null) && this.__isset.localizationVarLink)) || forceIsSet)
            {
                field.Name = "localizationVarLink";
                field.Type = TType.List;
                field.ID = 0x39;
                oprot.WriteFieldBegin(field);
                oprot.WriteListBegin(new TList(TType.Struct, this.LocalizationVarLink.Count));
                foreach (LocalizationVarLinkData link in this.LocalizationVarLink)
                {
                    link.Write(oprot);
                }
                oprot.WriteListEnd();
                oprot.WriteFieldEnd();
            }
            if ((true == ((this.ClampPowerData != null) && this.__isset.clampPowerData)) || forceIsSet)
            {
                field.Name = "clampPowerData";
                field.Type = TType.Struct;
                field.ID = 0x3a;
                oprot.WriteFieldBegin(field);
                this.ClampPowerData.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if ((true == ((this.ClampToughnessData != null) && this.__isset.clampToughnessData)) || forceIsSet)
            {
                field.Name = "clampToughnessData";
                field.Type = TType.Struct;
                field.ID = 0x3b;
                oprot.WriteFieldBegin(field);
                this.ClampToughnessData.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.triggerDraw || forceIsSet)
            {
                field.Name = "triggerDraw";
                field.Type = TType.Bool;
                field.ID = 60;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(this.TriggerDraw);
                oprot.WriteFieldEnd();
            }
            if (true == this.__isset.DontActivateEnterBattlefield || forceIsSet)
            {
                field.Name = "DontActivateEnterBattlefield";
                field.Type = TType.Bool;
                field.ID = 0x3d;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(this.DontActivateEnterBattlefield);
                oprot.WriteFieldEnd();
            }
            if ((true == ((this.TargetResolverParameters != null) && this.__isset.targetResolverParameters)) || forceIsSet)
            {
                field.Name = "targetResolverParameters";
                field.Type = TType.List;
                field.ID = 0x3e;
                oprot.WriteFieldBegin(field);
                oprot.WriteListBegin(new TList(TType.Struct, this.TargetResolverParameters.Count));
                foreach (TargetResolverParameter parameter in this.TargetResolverParameters)
                {
                    parameter.Write(oprot);
                }
                oprot.WriteListEnd();
                oprot.WriteFieldEnd();
            }
            if ((true == ((this.CustomAbilityName != null) && this.__isset.customAbilityName)) || forceIsSet)
            {
                field.Name = "customAbilityName";
                field.Type = TType.String;
                field.ID = 0x3f;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(this.CustomAbilityName);
                oprot.WriteFieldEnd();
            }
            // WriteFieldStop is what ends Read's loop on the receiving side. Without it, a reader
            // would treat the bytes that follow as another field header.
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// Builds one line listing the flagged fields in ID order, using the same flag and null
        /// tests as Write but with no force option. For a fresh object with Count set to 2, the
        /// result is ActionData(Count: 2, DestroyEffectConditionFail: True, EffectIsStackable:
        /// False, ShowCastConfirmationPopup: False, DestroyEffectWithCard: True, ReverseEffect:
        /// False, ExecuteOnTakeDamage: True, Instant: False, DontActivateEnterBattlefield: False),
        /// because the constructor flags eight bools.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder("ActionData(");
            // first stays true until a field is printed, so the separator goes only between
            // entries. An object whose flags have all been cleared prints ActionData().
            bool first = true;
            if (this.__isset.targetType)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("TargetType: ");
                // Enums are appended as objects, which prints the member name, or just the number
                // for a value with no named member.
                builder.Append(this.TargetType);
            }
            if ((this.TargetFilter != null) && this.__isset.targetFilter)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("TargetFilter: ");
                builder.Append((this.TargetFilter == null) ? "<null>" : this.TargetFilter.ToString());
            }
            if (this.__isset.actionType)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("ActionType: ");
                builder.Append(this.ActionType);
            }
            if ((this.ActionFilter != null) && this.__isset.actionFilter)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("ActionFilter: ");
                builder.Append((this.ActionFilter == null) ? "<null>" : this.ActionFilter.ToString());
            }
            if (this.__isset.count)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("Count: ");
                builder.Append(this.Count);
            }
            if (this.__isset.power)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("Power: ");
                builder.Append(this.Power);
            }
            if (this.__isset.toughness)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("Toughness: ");
                builder.Append(this.Toughness);
            }
            if (this.__isset.durationType)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("DurationType: ");
                builder.Append(this.DurationType);
            }
            if (this.__isset.locationType)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("LocationType: ");
                builder.Append(this.LocationType);
            }
            if (this.__isset.evergreenType)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("EvergreenType: ");
                builder.Append(this.EvergreenType);
            }
            if (this.__isset.replacementTriggerType)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("ReplacementTriggerType: ");
                builder.Append(this.ReplacementTriggerType);
            }
            if ((this.Action != null) && this.__isset.action)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("Action: ");
                // Appending the nested Action calls its ToString, so nested actions print
                // recursively inside this object's parentheses.
                builder.Append(this.Action);
            }
            if ((this.ContextString != null) && this.__isset.contextString)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("ContextString: ");
                builder.Append(this.ContextString);
            }
            if (this.__isset.variableCount)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("VariableCount: ");
                builder.Append(this.VariableCount);
            }
            if (this.__isset.variableCountMultiplier)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("VariableCountMultiplier: ");
                // StringBuilder.Append(double) formats with the current culture, so a multiplier
                // of 1.5 can print as 1,5 on some systems.
                builder.Append(this.VariableCountMultiplier);
            }
            if (this.__isset.actionConsiderationType)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("ActionConsiderationType: ");
                builder.Append(this.ActionConsiderationType);
            }
            if (this.__isset.destroyEffectConditionFail)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("DestroyEffectConditionFail: ");
                // Bools print as True or False through StringBuilder.Append(bool).
                builder.Append(this.DestroyEffectConditionFail);
            }
            if ((this.TargetResolver != null) && this.__isset.targetResolver)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("TargetResolver: ");
                builder.Append(this.TargetResolver);
            }
            if (this.__isset.effectIsStackable)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("EffectIsStackable: ");
                builder.Append(this.EffectIsStackable);
            }
            if (this.__isset.showCastConfirmationPopup)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("ShowCastConfirmationPopup: ");
                builder.Append(this.ShowCastConfirmationPopup);
            }
            if (this.__isset.variablePower)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("VariablePower: ");
                builder.Append(this.VariablePower);
            }
            if (this.__isset.variablePowerMultiplier)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("VariablePowerMultiplier: ");
                builder.Append(this.VariablePowerMultiplier);
            }
            if (this.__isset.variableToughness)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("VariableToughness: ");
                builder.Append(this.VariableToughness);
            }
            if (this.__isset.variableToughnessMultiplier)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("VariableToughnessMultiplier: ");
                builder.Append(this.VariableToughnessMultiplier);
            }
            if (this.__isset.positionInStack)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("PositionInStack: ");
                builder.Append(this.PositionInStack);
            }
            if (this.__isset.additionalTriggerType)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("AdditionalTriggerType: ");
                builder.Append(this.AdditionalTriggerType);
            }
            if (this.__isset.destroyEffectWithCard)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("DestroyEffectWithCard: ");
                builder.Append(this.DestroyEffectWithCard);
            }
            if (this.__isset.targetPriority)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("TargetPriority: ");
                builder.Append(this.TargetPriority);
            }
            if (this.__isset.reverseEffect)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("ReverseEffect: ");
                builder.Append(this.ReverseEffect);
            }
            if (this.__isset.executeOnTakeDamage)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("ExecuteOnTakeDamage: ");
                builder.Append(this.ExecuteOnTakeDamage);
            }
            if ((this.VariableCountData != null) && this.__isset.variableCountData)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("VariableCountData: ");
                builder.Append(this.VariableCountData);
            }
            if ((this.VariablePowerData != null) && this.__isset.variablePowerData)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("VariablePowerData: ");
                builder.Append(this.VariablePowerData);
            }
            if ((this.VariableToughnessData != null) && this.__isset.variableToughnessData)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("VariableToughnessData: ");
                builder.Append(this.VariableToughnessData);
            }
            if (this.__isset.subType)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("SubType: ");
                builder.Append(this.SubType);
            }
            if ((this.AdditionalFilter != null) && this.__isset.additionalFilter)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("AdditionalFilter: ");
                builder.Append((this.AdditionalFilter == null) ? "<null>" : this.AdditionalFilter.ToString());
            }
            if (this.__isset.instant)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("Instant: ");
                builder.Append(this.Instant);
            }
            if ((this.ContextData != null) && this.__isset.contextData)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("ContextData: ");
                builder.Append(this.ContextData);
            }
            if (this.__isset.editLocked)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("EditLocked: ");
                builder.Append(this.EditLocked);
            }
            if (this.__isset.multiplierType)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("MultiplierType: ");
                builder.Append(this.MultiplierType);
            }
            if (this.__isset.variablePowerMultiplierType)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("VariablePowerMultiplierType: ");
                builder.Append(this.VariablePowerMultiplierType);
            }
            if (this.__isset.variableToughnessMultiplierType)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("VariableToughnessMultiplierType: ");
                builder.Append(this.VariableToughnessMultiplierType);
            }
            if ((this.Conditions != null) && this.__isset.conditions)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("Conditions: ");
                builder.Append(this.Conditions);
            }
            if (this.__isset.hasOptionalConditions)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("HasOptionalConditions: ");
                builder.Append(this.HasOptionalConditions);
            }
            if (this.__isset.hasMatchBonusLimit)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("HasMatchBonusLimit: ");
                builder.Append(this.HasMatchBonusLimit);
            }
            if (this.__isset.matchBonusLimit)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("MatchBonusLimit: ");
                builder.Append(this.MatchBonusLimit);
            }
            if (this.__isset.forcedAction)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("ForcedAction: ");
                builder.Append(this.ForcedAction);
            }
            if ((this.AdditionalActions != null) && this.__isset.additionalActions)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("AdditionalActions: ");
                builder.Append(this.AdditionalActions);
            }
            if (this.__isset.numTurnsDuration)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("NumTurnsDuration: ");
                builder.Append(this.NumTurnsDuration);
            }
            if (this.__isset.keepReinforcements)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("KeepReinforcements: ");
                builder.Append(this.KeepReinforcements);
            }
            if ((this.SubTypeTargets != null) && this.__isset.subTypeTargets)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("SubTypeTargets: ");
                builder.Append(this.SubTypeTargets);
            }
            if (this.__isset.extraBoolValue)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("ExtraBoolValue: ");
                builder.Append(this.ExtraBoolValue);
            }
            if ((this.ClampVariableData != null) && this.__isset.clampVariableData)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("ClampVariableData: ");
                builder.Append(this.ClampVariableData);
            }
            if (this.__isset.maxKeepReinforcementsCount)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("MaxKeepReinforcementsCount: ");
                builder.Append(this.MaxKeepReinforcementsCount);
            }
            if ((this.TargetFilterAdditive != null) && this.__isset.targetFilterAdditive)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("TargetFilterAdditive: ");
                builder.Append((this.TargetFilterAdditive == null) ? "<null>" : this.TargetFilterAdditive.ToString());
            }
            if (this.__isset.controlType)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("ControlType: ");
                builder.Append(this.ControlType);
            }
            if (this.__isset.executionPriority)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("ExecutionPriority: ");
                builder.Append(this.ExecutionPriority);
            }
            if ((this.LocalizationVarLink != null) && this.__isset.localizationVarLink)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("LocalizationVarLink: ");
                builder.Append(this.LocalizationVarLink);
            }
            if ((this.ClampPowerData != null) && this.__isset.clampPowerData)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("ClampPowerData: ");
                builder.Append(this.ClampPowerData);
            }
            if ((this.ClampToughnessData != null) && this.__isset.clampToughnessData)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("ClampToughnessData: ");
                builder.Append(this.ClampToughnessData);
            }
            if (this.__isset.triggerDraw)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("TriggerDraw: ");
                builder.Append(this.TriggerDraw);
            }
            if (this.__isset.DontActivateEnterBattlefield)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("DontActivateEnterBattlefield: ");
                builder.Append(this.DontActivateEnterBattlefield);
            }
            if ((this.TargetResolverParameters != null) && this.__isset.targetResolverParameters)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("TargetResolverParameters: ");
                builder.Append(this.TargetResolverParameters);
            }
            if ((this.CustomAbilityName != null) && this.__isset.customAbilityName)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                first = false;
                builder.Append("CustomAbilityName: ");
                builder.Append(this.CustomAbilityName);
            }
            // The closing parenthesis is added after the last field checked, whether or not any
            // field was printed.
            builder.Append(")");
            return builder.ToString();
        }

        /// <summary>
        /// MemberwiseClone copies every field by value. Ints, enums, bools, doubles and the Isset
        /// flags are independent in the clone, but filters, lists, strings and the nested Action
        /// are shared references. Adding to the clone's Conditions list also changes the original's
        /// list; assigning a new list through the clone's property does not.
        /// </summary>
        public object Clone()
        {
            return base.MemberwiseClone();
        }

        /// <summary>
        /// Compares a fixed set of fields: target type, filter and resolver; action type, filter,
        /// consideration type and additional actions; count, power, toughness and their variable
        /// types and multipliers; evergreen, duration, location and stack position; both trigger
        /// types; three effect bools; and the context string and popup flag. Other fields and all
        /// isset flags have no effect, so two objects that differ only in Conditions or Instant
        /// compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // A null or non-ActionData argument returns false. The as cast also accepts instances
            // of classes derived from ActionData.
            ActionData data = obj as ActionData;
            if (data == null)
            {
                return false;
            }
            // Filters are compared with the != operator as defined for FilterData. The resolver
            // uses string !=, which compares contents.
            if (((this._targetType != data.TargetType) || (this._targetFilter != data.TargetFilter)) || (this._targetResolver != data.TargetResolver))
            {
                return false;
            }
            // For AdditionalActions, List.Equals decides when this side's list is non-null. When
            // this side's list is null, the other side's list must be null too.
            if ((this._actionType != data.ActionType) || (this._actionFilter != data.ActionFilter) || (this._actionConsiderationType != data.ActionConsiderationType)
                || ((this._additionalActions != null) && !this._additionalActions.Equals(data.AdditionalActions))
                || ((this._additionalActions == null) && (data.AdditionalActions != null)))
            {
                return false;
            }
            // Count, Power and Toughness are checked here together with the three variable types
            // and multipliers. The nested VariableCountData structs and the clamp structs are not
            // part of this check.
            if ((this._count != data.Count) || (this._power != data.Power) || (this._toughness != data.Toughness) || (this._variableCount != data.VariableCount)
                || (this._variableCountMultiplier != data.VariableCountMultiplier) || (this._variablePower != data.VariablePower)
                || (this._variablePowerMultiplier != data.VariablePowerMultiplier) || (this._variableToughness != data.VariableToughness)
                || (this._variableToughnessMultiplier != data.VariableToughnessMultiplier))
            {
                return false;
            }
            if ((this._evergreenType != data.EvergreenType) || (this._durationType != data.DurationType) || (this._locationType != data.LocationType) || (this._positionInStack != data.PositionInStack))
            {
                return false;
            }
            if ((this._replacementTriggerType != data.ReplacementTriggerType) || (this._additionalTriggerType != data.AdditionalTriggerType))
            {
                return false;
            }
            // Of the bool fields, only these three and ShowCastConfirmationPopup below are
            // compared. Instant, ReverseEffect, ExecuteOnTakeDamage and the remaining bools are
            // not.
            if ((this._effectIsStackable != data.EffectIsStackable) || (this._destroyEffectConditionFail != data.DestroyEffectConditionFail) || (this._destroyEffectWithCard != data.DestroyEffectWithCard))
            {
                return false;
            }
            if ((this._contextString != data.ContextString) || (this._showCastConfirmationPopup != data.ShowCastConfirmationPopup))
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Holds one bool per field of the outer class, named like the wire field names. A default
        /// Isset has every flag false, and the outer constructor sets eight of them. As a value
        /// type it is copied on assignment, so var f = obj.__isset; f.count = false; leaves obj
        /// unchanged.
        /// </summary>
        [Serializable]
        public struct Isset
        {
            public bool targetType;
            public bool targetFilter;
            public bool actionType;
            public bool actionFilter;
            public bool count;
            public bool power;
            public bool toughness;
            public bool durationType;
            public bool locationType;
            public bool evergreenType;
            public bool replacementTriggerType;
            public bool action;
            public bool contextString;
            public bool variableCount;
            public bool variableCountMultiplier;
            public bool actionConsiderationType;
            /// <summary>
            /// Set to true by the outer constructor, as are effectIsStackable,
            /// showCastConfirmationPopup, destroyEffectWithCard, reverseEffect,
            /// executeOnTakeDamage, instant and DontActivateEnterBattlefield.
            /// </summary>
            public bool destroyEffectConditionFail;
            public bool targetResolver;
            public bool effectIsStackable;
            public bool showCastConfirmationPopup;
            public bool variablePower;
            public bool variablePowerMultiplier;
            public bool variableToughness;
            public bool variableToughnessMultiplier;
            public bool positionInStack;
            public bool additionalTriggerType;
            public bool destroyEffectWithCard;
            public bool targetPriority;
            public bool reverseEffect;
            public bool executeOnTakeDamage;
            public bool variableCountData;
            public bool variablePowerData;
            public bool variableToughnessData;
            public bool subType;
            public bool additionalFilter;
            public bool instant;
            public bool contextData;
            public bool editLocked;
            public bool multiplierType;
            public bool variablePowerMultiplierType;
            public bool variableToughnessMultiplierType;
            public bool conditions;
            public bool hasOptionalConditions;
            public bool hasMatchBonusLimit;
            public bool matchBonusLimit;
            public bool forcedAction;
            public bool additionalActions;
            public bool numTurnsDuration;
            public bool keepReinforcements;
            public bool subTypeTargets;
            public bool extraBoolValue;
            public bool clampVariableData;
            public bool maxKeepReinforcementsCount;
            public bool targetFilterAdditive;
            public bool controlType;
            public bool executionPriority;
            public bool localizationVarLink;
            public bool clampPowerData;
            public bool clampToughnessData;
            public bool triggerDraw;
            /// <summary>
            /// Capitalised to match the field and the wire name. Code that sets flags by name must
            /// use this exact spelling.
            /// </summary>
            public bool DontActivateEnterBattlefield;
            public bool targetResolverParameters;
            public bool customAbilityName;
        }
    }
}
