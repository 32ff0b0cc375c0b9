using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using UnityEngine;
using Lorrorio.Core;
using PRIDEREN.Controller;
using PRIDEREN.Model;
using PRIDEREN.Actions;
using PRIDEREN.Conditions;
using PRIDEREN.Effects;
using PRIDEREN.Selectors;
using PRIDEREN.LoopPrevention;
using PRIDEREN.Abilities;
using PRIDEREN.Data;

namespace PRIDEREN.Abilities {
    public class AbilityRunner {
        private static Dictionary<TriggerType, TriggerBase> _triggerResolvers = new Dictionary<TriggerType, TriggerBase>();

        private AbilityEventData m_pAbilityEventData = null;
        private TriggerType? m_eTriggerType;
        private TriggerTiming m_eTriggerTiming;
        private SourceType m_eSourceType;
        private SelectionStatus m_eSelectionStatus;
        private TargetGroup _targetGroup = new TargetGroup();
        private List<ActionGroup> _actionGroups = new List<ActionGroup>();

        // Search for all the custom 'TriggerBase' implementations.
        static AbilityRunner() {
            // Scans the game's script assembly once per process; any TriggerBase subclass marked
            // with TriggerResolverAttribute becomes the single shared resolver for its trigger
            // type.
            Assembly assembly = Assembly.Load("Assembly-CSharp");
            Type[] types = assembly.GetTypes();
            for (int typeIndex = 0, typeCount = types.Length; typeIndex < typeCount; typeIndex++) {
                Type type = types[typeIndex];
                if (type.IsSubclassOf(typeof(TriggerBase))) {
                    object[] attributes = type.GetCustomAttributes(true);
                    for (int attributeIndex = 0, attributeCount = attributes.Length; attributeIndex < attributeCount; attributeIndex++) {
                        object attribute = attributes[attributeIndex];
                        if (attribute is TriggerResolverAttribute) {
                            TriggerResolverAttribute triggerResolver = attribute as TriggerResolverAttribute;
                            // When two resolver classes claim the same trigger type, the first one
                            // found in type order is kept and later ones are silently ignored.
                            if (!_triggerResolvers.ContainsKey(triggerResolver.type)) {
                                // Resolvers are created through a parameterless constructor and
                                // shared by every runner, so a resolver without one throws during
                                // static initialisation.
                                _triggerResolvers.Add(triggerResolver.type, (Activator.CreateInstance(type) as TriggerBase));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new instance of the 'AbilityRunner' class.
        /// </summary>
        public AbilityRunner() {
        }

        /// <summary>
        /// Creates a new instance of the 'AbilityRunner' class.
        /// </summary>
        /// <param name="pAbilityEventData">Data about the merged abilities.</param>
        /// <param name="eTriggerType">Type of trigger to check.</param>
        /// <param name="eTriggerTiming">Timing of the trigger to check.</param>
        /// <param name="eSourceType">Source of the trigger to check.</param>
        public AbilityRunner(
            AbilityEventData pAbilityEventData, 
            TriggerType? eTriggerType,
            TriggerTiming eTriggerTiming = TriggerTiming.After, 
            SourceType eSourceType = SourceType.This
        ) {
            m_pAbilityEventData = pAbilityEventData;
            m_eTriggerType = eTriggerType;
            m_eTriggerTiming = eTriggerTiming;
            m_eSourceType = eSourceType;
        }

        /// <summary>
        /// Returns the description of a trigger.
        /// </summary>
        public static string GetDescription(CardData cardData, AbilityData abilityData) {
            TriggerBase triggerResolver;
            // Trigger types with no registered resolver get a placeholder text instead of an
            // exception.
            if (!_triggerResolvers.TryGetValue(abilityData.TriggerType, out triggerResolver)) {
                return "NO_IMP";
            }

            return triggerResolver.GetDescription(cardData, abilityData);
        }

        /// <summary>
        /// Returns a trigger's subject depending on a given action affect.
        /// </summary>
        public static string GetSubject(CardData cardData, AbilityData abilityData, ActionData action) {
            TriggerBase triggerResolver;
            if (!_triggerResolvers.TryGetValue(abilityData.TriggerType, out triggerResolver)) {
                return "UNKNOWN";
            }

            // Get subject from the context card if the action targets 'ContextCard'.
            if(action.TargetType == TargetType.ContextCard) {
                return triggerResolver.GetContextSubject(cardData, abilityData);
            }

            // Otherwise, get subject from the source card.
            return triggerResolver.GetTriggerSubject(cardData, abilityData);
        }

        /// <summary>
        /// Returns merged data about abilities.
        /// </summary>
        public AbilityEventData AbilityEventData {
            get { return m_pAbilityEventData; }
        }

        /// <summary>
        /// Returns the trigger type to check for.
        /// </summary>
        public TriggerType? Type {
            get { return m_eTriggerType; }
        }

        /// <summary>
        /// Returns the timing of the trigger to check for.
        /// </summary>
        public TriggerTiming Timing {
            get { return m_eTriggerTiming; }
        }

        /// <summary>
        /// Returns the source of the trigger to check for.
        /// </summary>
        public SourceType Source {
            get { return m_eSourceType; }
        }

        /// <summary>
        /// Returns the target group from all action runners.
        /// </summary>
        public TargetGroup TargetGroup {
            get { return _targetGroup; }
        }

        /// <summary>
        /// Returns the successfulness state of the ability runner.
        /// </summary>
        public SelectionStatus SelectionStatus {
            get { return m_eSelectionStatus; }
        }

        /// <summary>
        /// Returns true when the ability runner was canceled by the user.
        /// </summary>
        public Boolean Canceled {
            get { return m_eSelectionStatus == SelectionStatus.Canceled; }
        }

        /// <summary>
        /// Returns true when an error occurred while running abilities.
        /// </summary>
        public Boolean Error {
            get { return m_eSelectionStatus == SelectionStatus.Error; }
        }

        /// <summary>
        /// Executes a common way of running abilities.
        /// </summary>
        public IEnumerator DoExecute(LoopPreventionSystem pLoopPreventionSystem, SelectorBase selector, List<Ability> abilities = null, LocationType location = LocationType.None) {
            // Target selection must finish before resolution, because DoResolve only runs action
            // groups whose status DoBegin set to Success.
            CoreTask task = CoreTask.Wrap(DoBegin(selector, abilities, location, pLoopPreventionSystem));
            if (task.Prime()) {
                yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(task);
            }

            // Don't go any further if the player canceled selection.
            if (m_eSelectionStatus != SelectionStatus.Success) {
                yield break;
            }

            // Resolve actions
            task = CoreTask.Wrap(DoResolve(pLoopPreventionSystem));
            if (task.Prime()) {
                yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(task);
            }
        }

        /// <summary>
        /// Runs an effect from the action data found on source card.
        /// </summary>
        public IEnumerator DoBegin(SelectorBase selector, List<Ability> lAbilities = null, LocationType location = LocationType.None, LoopPreventionSystem pLoopPreventionSystem = null) {
            // A disabled source card counts as a cancellation, which makes DoExecute skip
            // resolution as well.
            if (null != m_pAbilityEventData.SourceCard && m_pAbilityEventData.SourceCard.IsDisabled) {
                m_eSelectionStatus = SelectionStatus.Canceled;
                yield break;
            }

            // Once the loop prevention countdown has run out, no further ability starts, which
            // stops triggers from feeding each other without end.
            if (pLoopPreventionSystem != null && pLoopPreventionSystem.IsCountdownOver()) {
                m_eSelectionStatus = SelectionStatus.Canceled;
                yield break;
            }

            // Retrieve the trigger resolver. This implementation will answer the questions
            // if a specific trigger type is about to run.
            TriggerBase pResolver = null;
            // A null trigger type skips the resolver lookup and its Check, so every ability that
            // matches timing, location and source is accepted.
            if (m_eTriggerType != null && !_triggerResolvers.TryGetValue(m_eTriggerType.Value, out pResolver)) {
                Debug.LogError(string.Format("[TriggerRunner] Unable to resolve type '{0}.{1}', No implementation was found.", m_eSourceType, m_eTriggerType));
                // Exits without changing the status, so it keeps whatever value it had before this
                // call.
                yield break;
            }

            // Find all abilities on the source card.
            if (lAbilities == null && null != m_pAbilityEventData.SourceCard) {
                lAbilities = new List<Ability>(m_pAbilityEventData.SourceCard.GetComponents<Ability>());
            }

            // If we didn't find any ability to run, don't go any further.
            if (lAbilities == null || lAbilities.Count <= 0) {
                yield break;
            }

            // The runner may be reused, so groups from an earlier call are dropped before new ones
            // are built.
            _actionGroups.Clear();

            // Check if we should run the abilities.
            for (int abilityIndex = 0; abilityIndex < lAbilities.Count; abilityIndex++) {
                Boolean locationMatch = false;
                if (lAbilities[abilityIndex].Data.TriggerTiming == m_eTriggerTiming) {
                    // An ability with no source location only matches a call made with no
                    // location; otherwise the ability location, the requested location and the
                    // card's current location must all agree.
                    if ((location == LocationType.None && lAbilities[abilityIndex].Data.SourceLocation == LocationType.None) ||
                        (location == lAbilities[abilityIndex].Data.SourceLocation && m_pAbilityEventData.SourceCard.Location == location)) {
                        locationMatch = true;
                    }
                }

                // Triggers (like Flashback) on cards still in hand hae a SourceLocation set to Battlefield, but they're not
                // too interested in waiting for the card to be moved to the battlefield zone to activate. Thus, we accept the location match here:
                if (location == LocationType.Hand && lAbilities[abilityIndex].Data.ExtraBoolValue && lAbilities[abilityIndex].Data.TriggerTiming == m_eTriggerTiming
                                && m_pAbilityEventData.SourceCard.Location == location) {
                    locationMatch = true;
                }

                if (locationMatch) {
                    // One group is built per matching ability, and every action in it shares that
                    // ability's execution type.
                    ActionGroup pActionGroup = new ActionGroup(lAbilities[abilityIndex].Data.ExecutionType);

                    // Make sure the action belongs to this trigger type.
                    if (m_eTriggerType == null || (lAbilities[abilityIndex].Data.TriggerType == m_eTriggerType.Value)) {
                        if (lAbilities[abilityIndex].Data.SourceType == m_eSourceType) {
                            // A failed trigger check still removes the permanent effects of
                            // actions flagged DestroyEffectConditionFail, so effects tied to a
                            // condition that no longer holds do not stay behind.
                            if (pResolver != null && !pResolver.Check(m_pAbilityEventData, lAbilities[abilityIndex].Data)) {
                                // The trigger wasn't in the right "zone" or "state".
                                // Check for effects with an "ExpireOnResolution" flag associated with this ability.

                                for (int actionIndex = 0; actionIndex < lAbilities[abilityIndex].Data.Actions.Count; actionIndex++) {
                                    ActionData actionData = lAbilities[abilityIndex].Data.Actions[actionIndex];
                                    if (actionData != null && actionData.DestroyEffectConditionFail) {
                                        EffectController.DestroyPermanentEffectsGlobal(m_pAbilityEventData.SourceCard, lAbilities[abilityIndex].Data.Actions[actionIndex]);
                                    }
                                }
                                continue;
                            } else {
                                // The trigger is valid, let's execute the action.
                                // Create a sequence for all the actions on this ability.
                                for (int actionIndex = 0; actionIndex < lAbilities[abilityIndex].Data.Actions.Count; actionIndex++) {
                                    // Chain reuses the previous runner's target group object, so
                                    // targets chosen for the previous action also apply to this
                                    // one.
                                    if (lAbilities[abilityIndex].Data.Actions[actionIndex].TargetType == TargetType.Chain) {
                                        // We cannot use a chain target as the first target.
                                        if (actionIndex == 0) {
                                            Debug.LogError("[AbilityRunner] ActionData.TargetType was set to 'Chain' but it is the first action!");
                                            // A misplaced Chain action aborts the whole call,
                                            // including abilities that would have matched later in
                                            // the list.
                                            yield break;
                                        } else {
                                            // This index only lines up while no action is skipped
                                            // before the chain, because runners are added one per
                                            // action in order.
                                            pActionGroup.ActionRunners.Add(new ActionRunner(m_pAbilityEventData, lAbilities[abilityIndex].Data.Actions[actionIndex], pActionGroup.ActionRunners[actionIndex - 1].TargetGroup, lAbilities[abilityIndex].Data.OptionalForCasting));
                                        }
                                    } else if (lAbilities[abilityIndex].Data.Actions[actionIndex].TargetType == TargetType.ChainController) {
                                        // We cannot use a chain target as the first target.
                                        if (actionIndex == 0) {
                                            Debug.LogError("[AbilityRunner] ActionData.TargetType was set to 'ChainController' but it is the first action!");
                                            yield break;
                                        } else {
                                            // ChainController starts with an empty target group;
                                            // the controllers of the previous action's targets are
                                            // filled in later, in the selection pass.
                                            pActionGroup.ActionRunners.Add(new ActionRunner(m_pAbilityEventData, lAbilities[abilityIndex].Data.Actions[actionIndex], new TargetGroup(), lAbilities[abilityIndex].Data.OptionalForCasting));
                                        }
                                    } else {
                                        pActionGroup.ActionRunners.Add(new ActionRunner(m_pAbilityEventData, lAbilities[abilityIndex].Data.Actions[actionIndex], null, lAbilities[abilityIndex].Data.OptionalForCasting));
                                    }
                                }
                            }
                        }
                    }

                    // Don't add the action group if it's empty.
                    if (pActionGroup.ActionRunners.Count > 0) {
                        _actionGroups.Add(pActionGroup);
                    }
                }
            }

            // If we didn't find any ability to run, don't go any further.
            if (_actionGroups.Count <= 0) {
                yield break;
            }

            // Apply "Before" triggers.
            int groupSuccessfulNB = 0;

            for (int groupIndex = 0; groupIndex < _actionGroups.Count; groupIndex++) {
                int actionSuccessfulNB = 0;
                ActionGroup group = _actionGroups[groupIndex];
                // A group starts as successful; only a failing action that counts toward the group
                // status can lower it.
                group.GroupStatus = SelectionStatus.Success;

                for (int actionRunnerIndex = 0; actionRunnerIndex < group.ActionRunners.Count; actionRunnerIndex++) {
                    ActionRunner pActionRunner = group.ActionRunners[actionRunnerIndex];
                    SelectionStatus actionStatus = SelectionStatus.Success;
                    bool bOptionalAction = pActionRunner.Optional;

                    // Check conditions first.
                    bool bHasConditions = pActionRunner.ActionData.Conditions != null && pActionRunner.ActionData.Conditions.Count > 0;
                    // When conditions fail, the action's own selection is skipped and its status
                    // becomes Error.
                    if (bHasConditions
                        && !ConditionRunner.Check(m_pAbilityEventData, pActionRunner.ActionData.Conditions, pActionRunner.ActionData.HasOptionalConditions, true)) {
                        actionStatus = SelectionStatus.Error;
                    }

                    // Handle the copy of chained property.
                    if (pActionRunner.ActionData.TargetType == TargetType.ChainResult) {
                        // ChainResult copies the previous runner's status and the result group
                        // that runner produced, not the targets it selected.
                        if (actionRunnerIndex >= 1 && actionStatus != SelectionStatus.Error) {
                            ActionRunner previousRunner = group.ActionRunners[actionRunnerIndex - 1];
                            pActionRunner.SelectionStatus = previousRunner.SelectionStatus;
                            pActionRunner.TargetGroup = previousRunner.AbilityEventData.TargetGroupResult;
                        }
                    }

                    // Handle normal target type and chain target type.
                    else if (pActionRunner.ActionData.TargetType != TargetType.Chain && pActionRunner.ActionData.TargetType != TargetType.ChainController) {
                        // 'DoBegin' is used to 'save' the target of the actions.
                        if (actionStatus != SelectionStatus.Error) {
                            // Player or AI target selection happens here, and the coroutine is
                            // waited on before the next action picks its targets.
                            CoreTask task = CoreTask.Wrap(pActionRunner.DoBegin(selector));
                            if (task.Prime()) {
                                yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(task);
                            }
                            // Targets from every selecting action collect in the runner-wide
                            // TargetGroup that callers read.
                            _targetGroup.Add(pActionRunner.TargetGroup);
                            actionStatus = pActionRunner.SelectionStatus;
                        }
                    }

                    // Handle chain target type.
                    else if (actionRunnerIndex >= 1 && group.ActionRunners[actionRunnerIndex - 1] != null) {
                        ActionRunner previousRunner = group.ActionRunners[actionRunnerIndex - 1];
                        if (actionStatus != SelectionStatus.Error) {
                            // A chained action inherits the previous action's status unless its
                            // own conditions already failed.
                            pActionRunner.SelectionStatus = previousRunner.SelectionStatus;
                        }
                        if (!bOptionalAction) {
                            // An optional previous action makes the chained one optional too, so
                            // its failure does not cancel the group.
                            bOptionalAction = previousRunner.Optional;
                        }                        

                        if (pActionRunner.ActionData.TargetType == TargetType.ChainController) {
                            // Get controllers of targeted cards from the previous action.
                            TargetGroup newGroup = new TargetGroup();
                            // Controllers are listed once each; e.g. three targeted creatures with
                            // two controllers give two players.
                            if (previousRunner.ActionData.TargetType != TargetType.ChainController) {
                                for (int creatureIndex = 0; creatureIndex < previousRunner.TargetGroup.Creatures.Count; creatureIndex++) {
                                    PlayerController controller = previousRunner.TargetGroup.Creatures[creatureIndex].Card.Controller;
                                    if (!newGroup.Players.Contains(controller)) {
                                        // Only creatures set the context card, and only for the
                                        // first creature of each controller, so with several
                                        // creatures the context card is the last one that added a
                                        // new controller.
                                        pActionRunner.AbilityEventData.ContextCard = previousRunner.TargetGroup.Creatures[creatureIndex].Card;
                                        newGroup.Players.Add(controller);
                                    }
                                }

                                for (int supportIndex = 0; supportIndex < previousRunner.TargetGroup.Supports.Count; supportIndex++) {
                                    PlayerController controller = previousRunner.TargetGroup.Supports[supportIndex].Card.Controller;
                                    if (!newGroup.Players.Contains(controller)) {
                                        newGroup.Players.Add(controller);
                                    }
                                }

                                for (int cardIndex = 0; cardIndex < previousRunner.TargetGroup.Cards.Count; cardIndex++) {
                                    PlayerController controller = previousRunner.TargetGroup.Cards[cardIndex].Controller;
                                    if (!newGroup.Players.Contains(controller)) {
                                        newGroup.Players.Add(controller);
                                    }
                                }
                            } else {
                                // When the previous action was also ChainController, its player
                                // list is passed on as is.
                                pActionRunner.TargetGroup.Players.AddRange(previousRunner.TargetGroup.Players);
                            }

                            pActionRunner.TargetGroup.Players.AddRange(newGroup.Players);
                        }
                        // In the case of ChainResult, clone the group
                        else if (previousRunner.ActionData.TargetType == TargetType.ChainResult) {
                            // Assigns the same target group object rather than a copy, so changes
                            // to one show in the other.
                            pActionRunner.TargetGroup = previousRunner.TargetGroup;
                        }
                    }

                    // Add successful target to ActionGroup.TargetsGroup
                    // We only propagate the action status to the group status if ExecutionType is either Sequence or SequenceStopOnSucess
                    if (actionStatus != SelectionStatus.Success) {
                        // Sequence and Parallel groups take on any non-success status; the Force
                        // and StopsOnSucess types only do so for a Canceled or Error status on a
                        // non-optional action.
                        if ((group.ExecutionType != ActionExecutionType.ForceSequence 
                             && group.ExecutionType != ActionExecutionType.ForceParallel
                             && group.ExecutionType != ActionExecutionType.SequenceStopsOnSucess) 
                            || ((actionStatus == SelectionStatus.Canceled || actionStatus == SelectionStatus.Error) && !bOptionalAction)
                        ) {
                            // If the action is canceled, we stop right here.
                            group.GroupStatus = actionStatus;

                            // For SequenceStopOnSucess, we don't want to stop right here (we could find
                            // something that pass the condition later)
                            if (group.ExecutionType == ActionExecutionType.SequenceStopsOnSucess) {
                                // For SequenceStopsOnSucess the remaining actions are still
                                // checked, because a later one can still succeed.
                                continue;
                            } else {
                                break;
                            }
                        } else if (actionStatus == SelectionStatus.Canceled && group.ExecutionType == ActionExecutionType.SequenceStopsOnSucess) {
                            // A cancellation on an optional action still ends selection for a
                            // SequenceStopsOnSucess group.
                            break;
                        }
                    } else {
                        // Only count success action in the case of ForceSequence
                        actionSuccessfulNB++;
                    }
                }

                // For ForceSequence & ForceParallel, we set the groupStatus to error if all Actions in the group are not validated
                if (group.ExecutionType == ActionExecutionType.ForceSequence || group.ExecutionType == ActionExecutionType.ForceParallel) {
                    if (group.GroupStatus != SelectionStatus.Canceled) {
                        if (actionSuccessfulNB == 0) {
                            group.GroupStatus = SelectionStatus.Error;
                        }

                        if (group.GroupStatus == SelectionStatus.Success) {
                            groupSuccessfulNB++;
                        }
                        // A successful Force group counts toward the total but never ends the
                        // loop; a canceled one falls through to the check below.
                        continue;
                    }
                }

                if (group.ExecutionType == ActionExecutionType.SequenceStopsOnSucess) {
                    // A SequenceStopsOnSucess group counts as successful as soon as one action
                    // succeeded, whatever status failing actions left on it before.
                    if (actionSuccessfulNB > 0) {
                        group.GroupStatus = SelectionStatus.Success;
                        groupSuccessfulNB++;
                    }
                } else {
                    // If all the groups are canceled of have 0 success or if one group has no success,
                    // we don't want to go any further.
                    if (group.GroupStatus == SelectionStatus.Canceled || group.GroupStatus == SelectionStatus.Error) {
                        // A failed or canceled Sequence, Parallel or canceled Force group resets
                        // the count and stops the loop, so the whole run fails even when earlier
                        // groups succeeded.
                        groupSuccessfulNB = 0;
                        if (group.GroupStatus == SelectionStatus.Canceled) {
                            m_eSelectionStatus = SelectionStatus.Canceled;
                        }

                        break;
                    }

                    groupSuccessfulNB++;
                }                
            }

            // The result is Success when at least one group counted, Error when none did, and
            // Canceled once a group was canceled.
            if (m_eSelectionStatus != SelectionStatus.Canceled) {
                if (groupSuccessfulNB > 0) {
                    m_eSelectionStatus = SelectionStatus.Success;
                } else {
                    m_eSelectionStatus = SelectionStatus.Error;
                }
            }
        }

        /// <summary>
        /// Returns false when every counted ability lacks a valid target, or as soon as such an
        /// ability is linked to other abilities; otherwise true, also when no ability is counted at
        /// all.
        /// </summary>
        public Boolean HasValidTarget(SelectorBase selector, global::PRIDEREN.Data.TriggerType eTriggerFilter, int? iCountFilter = null) {
            // Find all abilities on the source card.
            List<Ability> lAbilities = new List<Ability>(m_pAbilityEventData.SourceCard.GetComponents<Ability>());
            int validAbilitiesNB = 0;
            int validAbilitiesWithoutTargetNB = 0;

            // Try to find a valid action runner for each abilities.
            for (int abilityIndex = 0; abilityIndex < lAbilities.Count; abilityIndex++) {
                Ability currentAbility = lAbilities[abilityIndex];
                Boolean filterMatch = false;
                if (currentAbility.Data.TriggerType == eTriggerFilter) {
                    filterMatch = true;

                    // Check count condition too if a count filter was specified
                    if (iCountFilter != null && eTriggerFilter == TriggerType.OnCardAbilityActivated) {
                        // Filter has count on it for the ability to activate
                        if (currentAbility.Data.Filter.Count.Value == iCountFilter.Value) {
                            filterMatch = true;
                        } else {
                            filterMatch = false;
                        }
                    }
                }

                // Force a non optional ability
                if (filterMatch && !currentAbility.Data.OptionalForCasting) {
                    validAbilitiesNB++;
                    bool bInvalidConditions = false;

                    // Check ability conditions
                    if (currentAbility.Data.Conditions != null && !ConditionRunner.Check(m_pAbilityEventData, currentAbility.Data.Conditions, currentAbility.Data.HasOptionalConditions, true)) {
                        bInvalidConditions = true;
                    }
                    int validActionsWithoutTargetNB = 0;
                    bool bIsPrecedentChained = false;

                    // Try to find a valid target for each action in the ability.
                    for (int i = 0; i < currentAbility.Data.Actions.Count; i++) {
                        // Get the action and create an action runner from it.
                        ActionRunner actionRunner = new ActionRunner(m_pAbilityEventData, currentAbility.Data.Actions[i], null, false);
                        Boolean bHasConditions = actionRunner.ActionData.Conditions != null && actionRunner.ActionData.Conditions.Count > 0;

                        // Check for conditions on the action.
                        if (!ConditionRunner.Check(m_pAbilityEventData, actionRunner.ActionData.Conditions, actionRunner.ActionData.HasOptionalConditions, true)) {
                            // Conditions must be satisfied to be valid.
                            validActionsWithoutTargetNB++;
                            bIsPrecedentChained = true;

                        } else if (!bHasConditions && !actionRunner.HasAValidTarget(selector)) {
                            // Find a target on the battlefield or players to counta as a validAction
                            validActionsWithoutTargetNB++;
                            bIsPrecedentChained = true;

                        } else {
                            // Invalidate when the action targets a chained action.
                            bool bIsActionChained = actionRunner.ActionData.TargetType == TargetType.Chain || actionRunner.ActionData.TargetType == TargetType.ChainController;
                            // A Chain or ChainController action that follows an action with no
                            // valid target also counts as having none.
                            if (bIsActionChained && bIsPrecedentChained) {
                                validActionsWithoutTargetNB++;
                                bIsPrecedentChained = true;
                            } else {
                                bIsPrecedentChained = false;
                            }
                        }
                    }

                    // The ability counts as having no target only when every one of its actions
                    // has none; e.g. 2 of 3 actions without targets still leave it usable.
                    bool bCouldFindNoValidTargetForAction = validActionsWithoutTargetNB >= currentAbility.Data.Actions.Count;
                    // Make sure the conditions was satisfied or that there is an action that can target something.
                    // Invalid abilities can be because the source card is in the wrong location or there is confliction rules.
                    if (bInvalidConditions || bCouldFindNoValidTargetForAction) {
                        validAbilitiesWithoutTargetNB++;
                        if (currentAbility.Data.LinkedToOtherAbilities) {
                            return false;
                        }
                    }
                }
            }

            // Returns false only when at least one ability was counted and all counted abilities
            // had no valid target.
            if (validAbilitiesNB == validAbilitiesWithoutTargetNB && validAbilitiesWithoutTargetNB > 0) {
                return false;
            } else {
                return true;
            }
        }

        public Boolean HasValidEffect() {
            return true;
        }

        /// <summary>
        /// Runs the ability(ies).
        /// </summary>
        public IEnumerator DoResolve(LoopPreventionSystem pLoopPreventionSystem = null) {
            if (null != m_pAbilityEventData.SourceCard && m_pAbilityEventData.SourceCard.IsDisabled) {
                yield break;
            }
            
            // Before applying a new continuous effect, destroy the one that was previously applied.
            if (m_eTriggerType == TriggerType.Static) {
                EffectController[] allEffectControllers = GameObject.FindObjectsOfType<EffectController>();

                for (int groupIndex = 0; groupIndex < _actionGroups.Count; groupIndex++) {
                    ActionGroup actionGroup = _actionGroups[groupIndex];
                    // Only groups and runners that passed selection are looked at, matching what
                    // the resolution loop below will apply.
                    if (actionGroup.GroupStatus != SelectionStatus.Success) {
                        continue;
                    }

                    for (int actionIndex = 0; actionIndex < actionGroup.ActionRunners.Count; actionIndex++) {
                        ActionRunner actionRunner = actionGroup.ActionRunners[actionIndex];
                        if (actionRunner.SelectionStatus != SelectionStatus.Success) {
                            continue;
                        }

                        // Look in all effect controllers, if there is any continuous effect that match this trigger
                        List<EffectController> targetEffectControllers = actionRunner.TargetGroup.GetEffectControllers();
                        for (int i = 0; i < allEffectControllers.Length; i++) {
                            IEffect effect = allEffectControllers[i].GetPermanentCardEffect(actionRunner.AbilityEventData.SourceCard, actionRunner.ActionData);
                            if (effect != null ) {
                                int targetControllerIndex = targetEffectControllers.IndexOf(allEffectControllers[i]);
                                // Controllers that are still among the targets keep their effect;
                                // only controllers that are no longer targeted have it removed.
                                if (targetControllerIndex == -1) {
                                    CoreTask task = CoreTask.Wrap(allEffectControllers[i].RemoveEffect(effect, false, false));
                                    if (task.Prime()) {
                                        yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(task);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Run all actions in the order they were created.
            bool hasLogged = false;
            bool bResetNextGroup = false;

            for (int groupIndex = 0; groupIndex < _actionGroups.Count; groupIndex++) {
                // The chain result is cleared at the start of every group, so a ChainResult action
                // only sees results from its own group.
                this.AbilityEventData.TargetGroupResult.Clear();
                ActionGroup actionGroup = _actionGroups[groupIndex];

                // - If group is not valid (could not find valid targets) we don't want to apply it.
                // - Also stop the ability resolution if the loop prevention threshold has been reached
                if (actionGroup.GroupStatus != SelectionStatus.Success) {
                    continue;
                }

                switch (actionGroup.ExecutionType) {
                    case ActionExecutionType.Sequence:
                    case ActionExecutionType.ForceSequence:
                    case ActionExecutionType.SequenceStopsOnSucess:
                        for (int actionRunnerIndex = 0; actionRunnerIndex < actionGroup.ActionRunners.Count; actionRunnerIndex++) {
                            ActionRunner actionRunner = actionGroup.ActionRunners[actionRunnerIndex];

                            bool bSuccess = actionRunner.SelectionStatus == SelectionStatus.Success;
                            bool bCountdownOver = pLoopPreventionSystem != null && pLoopPreventionSystem.IsCountdownOver();
                            // Actions whose selection failed are skipped, and once the countdown
                            // runs out all remaining actions are skipped as well.
                            if(!bSuccess || bCountdownOver) {
                                continue;
                            }

                            // for chained actions, we don't want to clear the output group 
                            if (bResetNextGroup && actionRunner.ActionData.TargetType != TargetType.Chain) {
                                this.AbilityEventData.TargetGroupResult.Clear();
                                bResetNextGroup = false;
                            }

                            CoreTask task = CoreTask.Wrap(actionRunner.DoResolve());
                            if (task.Prime()) {
                                yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(task);
                            }
                            // The runner status follows the last resolved action, so a later
                            // failing action can replace an earlier success.
                            m_eSelectionStatus = actionRunner.SelectionStatus;

                            // Log trigger message
                            if (!hasLogged && Type != TriggerType.Static && null != m_pAbilityEventData.SourceCard) {
                                if (!m_pAbilityEventData.CastCardTrigger || m_pAbilityEventData.SourceCard != m_pAbilityEventData.TriggerCard) { // to avoid triggering it infinitely, double check if the source card is not the trigger card
                                    if (m_eSelectionStatus == SelectionStatus.Success) {
                                        hasLogged = true;
                                        // Saga cards are only logged for OnChapterRead triggers.
                                        if (!m_pAbilityEventData.SourceCard.ContainsAnySubType(new List<CardSubType> { CardSubType.Saga }, false) || Type == TriggerType.OnChapterRead) {
                                            CombatLog.Instance.LogTrigger(m_pAbilityEventData.SourceCard);
                                        }
                                    }
                                }
                            }

                            // SequenceStopsOnSucess resolves actions in order until the first one
                            // succeeds.
                            if(actionGroup.ExecutionType == ActionExecutionType.SequenceStopsOnSucess && actionRunner.SelectionStatus == SelectionStatus.Success) {
                                break;
                            }

                            // Reset the group after 'ChainResult' was used.
                            if (actionRunner.ActionData.TargetType == TargetType.ChainResult) {
                                bResetNextGroup = true;
                            }
                        }
                        break;

                    // Start ActionRunners in parallel.
                    case ActionExecutionType.Parallel:
                    case ActionExecutionType.ForceParallel:
                        // The actions in this group are started together and waited on as one, so
                        // they must not depend on each other's results.
                        CoreTaskGroup taskGroup = new CoreTaskGroup();

                        for (int actionRunnerIndex = 0; actionRunnerIndex < actionGroup.ActionRunners.Count; actionRunnerIndex++) {
                            ActionRunner actionRunner = actionGroup.ActionRunners[actionRunnerIndex];

                            bool bSuccess = actionRunner.SelectionStatus == SelectionStatus.Success;
                            bool bCountdownOver = pLoopPreventionSystem != null && pLoopPreventionSystem.IsCountdownOver();
                            if (!bSuccess || bCountdownOver) {
                                continue;
                            }

                            // for chained actions, we don't want to clear the output group 
                            if (bResetNextGroup && actionRunner.ActionData.TargetType != TargetType.Chain) {
                                this.AbilityEventData.TargetGroupResult.Clear();
                                bResetNextGroup = false;
                            }

                            // The status is read right after the task is added, before the action
                            // resolves, so here it is the status from selection.
                            taskGroup.AddTask(actionRunner.DoResolve());

                            // Log trigger message
                            if (!hasLogged && Type != TriggerType.Static && null != m_pAbilityEventData.SourceCard) {
                                if (!m_pAbilityEventData.CastCardTrigger || m_pAbilityEventData.SourceCard != m_pAbilityEventData.TriggerCard) { // to avoid triggering it infinitely, double check if the source card is not the trigger card
                                    if (actionRunner.SelectionStatus == SelectionStatus.Success) {
                                        hasLogged = true;
                                        if (!m_pAbilityEventData.SourceCard.ContainsAnySubType(new List<CardSubType> { CardSubType.Saga }, false) || Type == TriggerType.OnChapterRead) {
                                            CombatLog.Instance.LogTrigger(m_pAbilityEventData.SourceCard);
                                        }
                                    }
                                }
                            }

                            if (actionRunner.ActionData.TargetType == TargetType.ChainResult) {
                                // This clears the reset flag instead of setting it, so in parallel
                                // groups ChainResult never causes a later clear.
                                bResetNextGroup = false;
                            }
                        }

                        CoreTask waitTask = CoreTask.Wrap(taskGroup.Wait());
                        if (waitTask.Prime()) {
                            yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(waitTask);
                        }
                        break;
                }
            }

            // Remove Ability Effect that have EndOfTurnType different from "SourceLeavesBattlefield" (stuff like "Destroy all creature" / "Discard your hand")
            if (EffectController.HasAbilityEffectsAdded()) {
                CoreTask task = CoreTask.Wrap(DoDestroyOnlyThisAbilityEffects(m_pAbilityEventData.SourceController));
                if (task.Prime()) {
                    yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(task);
                }
            }
        }

        /// <summary>
        /// Destroy all ability effect from all controllers
        /// </summary>
        private IEnumerator DoDestroyOnlyThisAbilityEffects(PlayerController sourceController) {

            // Every EffectController in the scene is visited one after another, each waited on
            // before the next.
            EffectController[] effectControllers = GameObject.FindObjectsOfType<EffectController>();

            for (int i = 0; i < effectControllers.Length; i++) {
                CoreTask task = CoreTask.Wrap(effectControllers[i].DoDestroyOnlyThisAbilityEffects(sourceController, false));
                if (task.Prime()) {
                    yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(task);
                }
            }

            // The source player's battlefield view is refreshed once, after every controller has
            // been cleaned up.
            sourceController.BattlefieldController.UpdateView(false);
        }

        /// <summary>
        /// Removes permanent abilities previously added by the specified abilities.
        /// </summary>
        public IEnumerator DoRemoveStaticAbilities(Card pCard, List<Ability> abilities = null) {
            // Find all abilities on the source card.
            if (abilities == null && pCard != null) {
                abilities = new List<Ability>(pCard.GetComponents<Ability>());
            }

            // If we didn't find any ability to run, don't go any further.
            if (abilities == null || abilities.Count <= 0) {
                yield break;
            }

            for (int abilityIndex = 0; abilityIndex < abilities.Count; abilityIndex++) {
                // Make sure the action belongs to this trigger type.
                Ability currentAbility = abilities[abilityIndex];
                // With a null trigger type nothing is removed, unlike DoBegin, where a null type
                // matches every trigger type.
                if (m_eTriggerType != null &&
                   (currentAbility.Data.TriggerType == m_eTriggerType.Value &&
                   currentAbility.Data.SourceType == m_eSourceType)) {
                    for (int i = 0; i < currentAbility.Data.Actions.Count; i++) {
                        EffectController.DestroyPermanentEffectsGlobal(pCard, currentAbility.Data.Actions[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Groups the action runners created from a single ability.
        /// </summary>
        private class ActionGroup {
            private ActionExecutionType _executionType;
            private SelectionStatus _groupStatus;
            /// <summary>
            /// Holds the action runners in ability order, and the index of a runner matches the
            /// index of its action.
            /// </summary>
            private List<ActionRunner> _actionRunners = new List<ActionRunner>();

            public ActionGroup(ActionExecutionType executionType) {
                _executionType = executionType;
            }

            public List<ActionRunner> ActionRunners {
                get { return _actionRunners; }
            }

            public ActionExecutionType ExecutionType {
                get { return _executionType; }
            }

            public SelectionStatus GroupStatus {
                get { return _groupStatus; }
                set { _groupStatus = value; }
            }
        }
    }
}
