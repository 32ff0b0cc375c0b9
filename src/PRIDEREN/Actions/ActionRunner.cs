/*
 * Runs one ability action in two phases: it first gathers targets into a TargetGroup, then hands
 * them to the resolver registered for the action's type. A static constructor scans the
 * game-script assembly once and keeps one shared ActionBase instance per ActionType. DoBegin fills
 * the target group from the ability event data, from the selector or from the shared
 * SelectionCache, and records the outcome in the selection status. DoResolve prunes null entries
 * from that group and runs the resolver coroutine. DoExecute chains both phases and skips
 * DoResolve when DoBegin ends Canceled, while HasAValidTarget answers before any selection whether
 * the target type can find something to act on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Facebook.Unity;
using Lorrorio.Core;
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Selectors;
using UnityEngine;

namespace PRIDEREN.Actions
{
    public class ActionRunner
    {
        /// <summary>
        /// Shared by every runner. It is filled once in the static constructor and only read
        /// afterwards, in DoResolve, so one resolver instance per action type serves every runner.
        /// </summary>
        private static Dictionary<ActionType, ActionBase> _actionResolvers;

        private AbilityEventData _abilityEventData;
        private ActionData _actionData;
        private TargetGroup _targetGroup;
        private bool _optional;
        /// <summary>
        /// Written by DoBegin and DoResolve and read by DoExecute between the two phases. It keeps
        /// the enum's default value until one of those methods sets it.
        /// </summary>
        private SelectionStatus _selectionStatus;

        /// <summary>
        /// Runs once, before the class is first used. A type qualifies only if it derives from
        /// ActionBase, which excludes ActionBase itself, and carries ActionResolverAttribute. Each
        /// qualifying class needs a public parameterless constructor for Activator.CreateInstance,
        /// as AddSubtypeAction has.
        /// </summary>
        static ActionRunner()
        {
            _actionResolvers = new Dictionary<ActionType, ActionBase>();
            // Loads by name the assembly Unity compiles game scripts into, so resolver classes
            // that live in any other assembly are never registered.
            Assembly assembly = Assembly.Load("Assembly-CSharp");
            Type[] types = assembly.GetTypes();
            for (int i = 0, l = types.Length; i < l; i++)
            {
                Type type = types[i];
                if (!type.IsSubclassOf(typeof(ActionBase)))
                    continue;

                object[] attribs = type.GetCustomAttributes(true);
                for (int j = 0, l2 = attribs.Length; j < l2; j++)
                {
                    object atb = attribs[j];
                    if (atb is ActionResolverAttribute)
                    {
                        ActionResolverAttribute resolverAttribute = atb as ActionResolverAttribute;
                        // When two classes claim the same ActionType, the one GetTypes returns
                        // first is kept and the other is ignored without a message. GetTypes does
                        // not promise an order, so which one wins is not fixed.
                        if (!_actionResolvers.ContainsKey(resolverAttribute.type))
                        {
                            _actionResolvers.Add(resolverAttribute.type, Activator.CreateInstance(type) as ActionBase);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Leaves every field at its default. ActionData has no setter, so a runner built this way
        /// has no action data for DoBegin, DoResolve or HasAValidTarget to read.
        /// </summary>
        public ActionRunner()
        {
        }

        /// <summary>
        /// A null target group is replaced by a new empty one so DoBegin can always append to it. A
        /// group that is passed in is used as given, so the caller sees every target DoBegin
        /// appends to it.
        /// </summary>
        public ActionRunner(AbilityEventData abilityEventData, ActionData actionData, TargetGroup targetGroup = null, bool optional = false)
        {
            _abilityEventData = abilityEventData;
			_actionData = actionData;
            _optional = optional;
            _targetGroup = targetGroup != null ? targetGroup : new TargetGroup();
        }

        public AbilityEventData AbilityEventData
        {
            get
            {
                return _abilityEventData;
            }
            set
            {
                _abilityEventData = value;
            }
        }

        public ActionData ActionData
        {
            get
            {
                return _actionData;
            }
        }

        public TargetGroup TargetGroup
        {
            get
            {
                return _targetGroup;
            }
            set
            {
                _targetGroup = value;
            }
        }

        public SelectionStatus SelectionStatus
        {
            get
            {
                return _selectionStatus;
            }
            set
            {
                _selectionStatus = value;
            }
        }

        /// <summary>
        /// True when the runner was built as optional or when the action data has at least one
        /// condition; a null Conditions list counts like an empty one. Example: built with optional
        /// false and two conditions, this returns true.
        /// </summary>
        public bool Optional
        {
            get
            {
                if (null != _actionData.Conditions)
                {
                    return _optional || _actionData.Conditions.Count > 0;
                }
                return _optional;
            }
        }

        /// <summary>
        /// Runs selection and then resolution back to back. DoResolve is skipped when the
        /// selection was canceled, including a cancel that came from a popup.
        /// </summary>
        public IEnumerator DoExecute(SelectorBase selector)
        {
            // Each phase is started as a coroutine only when Prime returns true; otherwise nothing
            // is yielded for that phase.
            CoreTask task = CoreTask.Wrap(DoBegin(selector));
            if (task.Prime())
            {
                yield return CoroutineHelper.Instance.StartCoroutine(task);
            }

            // Only Canceled stops here. Any other status, including one DoBegin never set, goes on
            // to resolution.
            if (_selectionStatus == SelectionStatus.Canceled)
            {
                yield break;
            }

            task = CoreTask.Wrap(DoResolve());

            if (task.Prime())
            {
                yield return CoroutineHelper.Instance.StartCoroutine(task);
            }
        }

        /// <summary>
        /// Reports only through the selection status and by appending to the target group. The
        /// steps run in order: state guards, an optional confirmation popup, an optional option
        /// popup, gathering targets by TargetType, waiting for the request, caching, dropping
        /// ownerless cards, and appending.
        /// </summary>
        public IEnumerator DoBegin(SelectorBase selector)
        {
            // Check source card state to make sure we should continue
            if (null != _abilityEventData.SourceCard && _abilityEventData.SourceCard.IsDisabled)
            {
                // A disabled source card stops the action before any popup and marks it Canceled,
                // so DoExecute never resolves it.
                _selectionStatus = SelectionStatus.Canceled;
                yield break;
            }

            if (_abilityEventData.SourceController != null && _abilityEventData.SourceController != null)
            {
                Player player = _abilityEventData.SourceController.Player;
                // A controller whose player is at zero health or less cancels the same way. A
                // controller that has no player passes this check.
                if (player != null && player.Health <= 0)
                {
                    _selectionStatus = SelectionStatus.Canceled;
                    yield break;
                }
            }

            SelectionRequest selection = null;

            // Prompt the player for a yes/no confirm popup (when we know anything will happen on resolution)
            string title = LocalizationHelper.GetActionTypeLoc(_actionData.ActionType);

            // The popup title is the localized action type, except for DoNothing with a source
            // card, which shows the card's localized title instead.
            if (_actionData.ActionType == ActionType.DoNothing)
            {
                Card sourceCard = _abilityEventData.SourceCard;
                if (sourceCard != null)
                {
                    title = Lorrorio.Localization.Localization.GetString(sourceCard.Data.Title);
                }
            }

            string description = string.Empty;
            string planeswalkerAbilityTitle = string.Empty;

            // The description comes from the source card when there is one, otherwise from the
            // planeswalker ability data. That data yields the literal "(null)" when it has no
            // DescriptionKey. With neither source, title extras and description stay empty
            // strings.
            if (_abilityEventData.SourceCard != null)
            {
                description = Model.DescriptionGenerator.GetPopupCardDescription(_abilityEventData.SourceCard);
            }
            else if (_abilityEventData.SourcePlaneswalkerAbilityData != null)
            {
                if (_abilityEventData.SourcePlaneswalkerAbilityData.DescriptionKey != null)
                {
                    planeswalkerAbilityTitle = DescriptionGenerator.GetAbilityTitleLocalized(_abilityEventData.SourcePlaneswalkerAbilityData);
                    description = DescriptionGenerator.GetAbilityDescLocalized(_abilityEventData.SourcePlaneswalkerAbilityData);
                }
                else
                {
                    description = "(null)";
                }
            }

            // The confirmation popup appears in three cases: the action asks for it and the source
            // is a spell or absent; a user-input selector picks one or several from the library;
            // or DoNothing asks for it. Because && binds tighter than ||, the middle case needs
            // all three of its parts. The last case adds DoNothing with a non-spell source card,
            // since the first case already covers the others.
            if ((_actionData.ShowCastConfirmationPopup && (_abilityEventData.SourceCard == null || _abilityEventData.SourceCard.IsSpell)) ||
                selector is UserInputSelector && (_actionData.TargetType == TargetType.PickOne || _actionData.TargetType == TargetType.PickMultiple) && _actionData.TargetFilter.LocationType == LocationType.Library ||
                _actionData.ActionType == ActionType.DoNothing && _actionData.ShowCastConfirmationPopup
                )
            {
                selection = new SelectionRequest();

                CoreTask task = CoreTask.Wrap(selector.DoShowConfirmationPopup(selection, title, description, planeswalkerAbilityTitle, _abilityEventData.SourceCard, _abilityEventData.SourceController, _actionData));
                if (task.Prime())
                {
                    yield return CoroutineHelper.Instance.StartCoroutine(task);
                }

                // Canceling the confirmation ends DoBegin before any target is gathered and leaves
                // the target group untouched.
                if (selection.Status == SelectionStatus.Canceled)
                {
                    Debug.LogWarning("[ActionRunner] Aborted; selection request was canceled.");
                    _selectionStatus = selection.Status;
                    yield break;
                }
            }

            bool bShowOptionPopup = false;

            // SelectOption reuses the confirmation popup as a two-way choice. The answer is stored
            // in the event data instead of ending the action.
            if (_actionData.ActionType == ActionType.SelectOption)
            {
                bShowOptionPopup = true;
            }

            if (bShowOptionPopup)
            {
                selection = new SelectionRequest();

                // The popup shows the source card when it is a creature and the trigger card
                // otherwise. SourceCard is read without a null check, so SelectOption needs a
                // source card.
                Card sourceOrTriggerCard = _abilityEventData.SourceCard;
                if (!sourceOrTriggerCard.IsCreature)
                {
                    sourceOrTriggerCard = _abilityEventData.TriggerCard;
                }

                CoreTask task = CoreTask.Wrap(selector.DoShowConfirmationPopup(selection, title, description, planeswalkerAbilityTitle, sourceOrTriggerCard, _abilityEventData.SourceController, _actionData));
                if (task.Prime())
                {
                    yield return CoroutineHelper.Instance.StartCoroutine(task);
                }

                // A canceled answer stores 1 and any other answer stores 2. If the switch below
                // assigns no new request, this popup request is the one waited on at the end, so a
                // canceled answer then cancels the whole action.
                if (selection.Status == SelectionStatus.Canceled)
                {
                    _abilityEventData.SelectedOption = 1;
                }
                else
                {
                    _abilityEventData.SelectedOption = 2;
                }
            }

            // The selector gets the event data before any of the Select or SelectOne calls below
            // use it.
            selector.SetAbilityEventData(_abilityEventData);

            // Prompt the player for card selection
            switch (_actionData.TargetType)
            {
                // The source card goes into the list that matches its kind. A creature or support
                // card without the matching component adds nothing but still succeeds, and
                // SourceCard must not be null.
                case TargetType.AbilityCard:
                {
                    selection = new SelectionRequest();
					if (_abilityEventData.SourceCard.IsCreature)
					{
                        Creature creature = _abilityEventData.SourceCard.GetComponent<Creature>();
						if (null != creature)
						{
							selection.Creatures.Add(creature);
						}
					}
					else if (_abilityEventData.SourceCard.IsSupport)
					{
                        Support support = _abilityEventData.SourceCard.GetComponent<Support>();
						if (null != support)
						{
							selection.Supports.Add(support);
						}
					}
					else if (_abilityEventData.SourceCard.IsSpell)
					{
						selection.Cards.Add(_abilityEventData.SourceCard);
					}
					selection.Status = SelectionStatus.Success;
                    
                    break;
                }
                case TargetType.AbilityController:
                {
                    selection = new SelectionRequest();
                    selection.Players.Add(_abilityEventData.SourceController);
                    selection.Status = SelectionStatus.Success;
                    break;
                }
                // The opponent is whatever player controller GameController returns as next after
                // the source player's id.
                case TargetType.Opponent:
                {
                    selection = new SelectionRequest();
                    selection.Players.Add(GameController.Instance.GetNextPlayerController(_abilityEventData.SourceController.Player.Id));
                    selection.Status = SelectionStatus.Success;
                    break;
                }
                // Mirrors AbilityCard but uses the trigger card, which must not be null.
                case TargetType.TriggerCard:
                {
                    selection = new SelectionRequest();
                    if (_abilityEventData.TriggerCard.IsCreature)
                    {
                        Creature creature = _abilityEventData.TriggerCard.GetComponent<Creature>();
                        if (null != creature)
                        {
                            selection.Creatures.Add(creature);
                        }
                    }
                    else if (_abilityEventData.TriggerCard.IsSupport)
                    {
                        Support support = _abilityEventData.TriggerCard.GetComponent<Support>();
                        if (null != support)
                        {
                            selection.Supports.Add(support);
                        }
                    }
                    else if (_abilityEventData.TriggerCard.IsSpell)
                    {
                        selection.Cards.Add(_abilityEventData.TriggerCard);
                    }
                    selection.Status = SelectionStatus.Success;
                    break;
                }
                case TargetType.TriggerController:
                {
                    selection = new SelectionRequest();
                    selection.Players.Add(_abilityEventData.TriggerController);
                    selection.Status = SelectionStatus.Success;
                    break;
                }
                // Unlike the other card cases, a null context card is allowed and gives an empty
                // successful selection. A spell context card is not added.
                case TargetType.ContextCard:
                {
                    selection = new SelectionRequest();
                    if (null != _abilityEventData.ContextCard)
                    {
                        if (_abilityEventData.ContextCard.IsCreature)
                        {
                            Creature creature = _abilityEventData.ContextCard.GetComponent<Creature>();
                            if (null != creature)
                            {
                                selection.Creatures.Add(creature);
                            }
                        }
                        else if (_abilityEventData.ContextCard.IsSupport)
                        {
                            Support support = _abilityEventData.ContextCard.GetComponent<Support>();
                            if (null != support)
                            {
                                selection.Supports.Add(support);
                            }
                        }
                    }
                    selection.Status = SelectionStatus.Success;
                    break;
                }
                case TargetType.ContextController:
                {
                    selection = new SelectionRequest();
                    selection.Players.Add(_abilityEventData.ContextController);
                    selection.Status = SelectionStatus.Success;
                    break;
                }
                case TargetType.Each:
                {
                    // The selector decides the targets. Each passes CastCardTrigger in the same
                    // argument position where Other passes true.
                    selection = selector.SelectEach(_actionData.TargetFilter, _abilityEventData.SourceController, _actionData, _abilityEventData.SourceCard, _abilityEventData.CastCardTrigger, _optional, title, description, planeswalkerAbilityTitle);
                    break;
                }
                case TargetType.One:
                {
                    // Both select-one results are cleared first, so LastSelectOneTarget and
                    // SelectOneRest never pick up a result left from an earlier select-one.
                    SingletonBehaviour<SelectionCache>.Instance.LastSelectOneTargetSelection = null;
                    SingletonBehaviour<SelectionCache>.Instance.LastSelectOneRestSelection = null;

                    // A cached request for this ActionData skips the prompt. Entries are stored
                    // after a successful One or Another selection below and removed at the start
                    // of DoResolve, so a cached one exists only when DoBegin runs again before
                    // resolution.
                    selection = SingletonBehaviour<SelectionCache>.Instance.Get(_actionData);
                    if (selection == null)
                    {
                        int minPickValue = 1;
                        int maxPickValue = 1;
                        // Count must have a value here, because reading .Value of an empty
                        // nullable throws.
                        int numCardsRequired = _actionData.TargetFilter.Count.Value;
                        // Exactly one pick, with min and max both 1. This call differs from the
                        // Another call only in its fifth argument, false here and true there.
                        selection = selector.SelectOne(_actionData.TargetFilter, _abilityEventData.SourceController, _abilityEventData.SourceCard, _actionData, false, minPickValue, maxPickValue, numCardsRequired, true, title, description, planeswalkerAbilityTitle, true);
                    }

                    // Set even when the request came from the cache.
                    _targetGroup.Direct = true;

                    break;
                }
                case TargetType.Another:
                {
                    selection = SingletonBehaviour<SelectionCache>.Instance.Get(_actionData);
                    if (selection == null)
                    {
                        int minPickValue = 1;
                        int maxPickValue = 1;
                        int numCardsRequired = _actionData.TargetFilter.Count.Value;
                        selection = selector.SelectOne(_actionData.TargetFilter, _abilityEventData.SourceController, _abilityEventData.SourceCard, _actionData, true, minPickValue, maxPickValue, numCardsRequired, true, title, description, planeswalkerAbilityTitle, true);
                    }
                    break;
                }
                case TargetType.Other:
                {
                    selection = selector.SelectEach(_actionData.TargetFilter, _abilityEventData.SourceController, _actionData, _abilityEventData.SourceCard, true, _optional, title, description, planeswalkerAbilityTitle);
                    break;
                }
                case TargetType.FirstCount:
                {
                    selection = selector.SelectFirstCount(_abilityEventData, _actionData.TargetFilter, _actionData, _abilityEventData.SourceController, _abilityEventData.SourceCard);
                    break;
                }
                case TargetType.RandomCount:
                {
                    selection = selector.SelectRandomCount(_actionData.TargetFilter, _actionData, _abilityEventData.SourceController, _abilityEventData.SourceCard);
                    break;
                }
                case TargetType.LastCount:
                {
                    selection = selector.SelectLastCount(_actionData.TargetFilter, _actionData, _abilityEventData.SourceController, _abilityEventData.SourceCard);
                    break;
                }
                case TargetType.LastPickOneTarget:
                {
                    // The prior pick is copied into a new request, so marking it Success does not
                    // change the cached one. With no prior pick, the request keeps its earlier
                    // value, which is null or the popup request.
                    SelectionRequest prior = SingletonBehaviour<SelectionCache>.Instance.LastPickOneTargetSelection;
                    if (prior != null)
                    {
                        selection = new SelectionRequest();
                        selection.CopyFrom(prior);
                        selection.Status = PRIDEREN.Selectors.SelectionStatus.Success;
                    }
                    _targetGroup.Direct = true;
                    break;
                }
                case TargetType.LastSelectOneTarget:
                {
                    SelectionRequest prior = SingletonBehaviour<SelectionCache>.Instance.LastSelectOneTargetSelection;
                    if (prior != null)
                    {
                        selection = new SelectionRequest();
                        selection.CopyFrom(prior);
                        selection.Status = PRIDEREN.Selectors.SelectionStatus.Success;
                    }
                    _targetGroup.Direct = true;
                    break;
                }
                case TargetType.PickOne:
                {
                    SingletonBehaviour<SelectionCache>.Instance.LastPickOneTargetSelection = null;
                    SingletonBehaviour<SelectionCache>.Instance.LastPickOneTargetSelection = null;

                    // A cached request again skips the prompt, but PickOne results are never added
                    // to the cache in DoBegin.
                    selection = SingletonBehaviour<SelectionCache>.Instance.Get(_actionData);
                    if (selection == null)
                    {
                        int minPickValue = 1;
                        int maxPickValue = 1;
                        int numCardsRequired = _actionData.TargetFilter.Count.Value;
                        selection = selector.SelectPickOne(_actionData.TargetFilter, _abilityEventData.SourceController, _abilityEventData.SourceCard, _actionData, minPickValue, maxPickValue, numCardsRequired, true, title, description, planeswalkerAbilityTitle);
                    }

                    _targetGroup.Direct = true;

                    break;
                }
                case TargetType.PickMultiple:
                {
                    selection = SingletonBehaviour<SelectionCache>.Instance.Get(_actionData);
                    if (selection == null)
                    {
                        // The minimum of 0 lets the player pick nothing, and the maximum comes
                        // from the filter's Count. The library is replenished first when
                        // ShouldReplenishLibrary says so for this filter and event.
                        int minPickValue = 0;
                        int maxPickValue = _actionData.TargetFilter.Count.Value;
                        int numCardsRequired = 4;
                        Player controllingPlayer = _abilityEventData.SourceController.Player;
                        if (controllingPlayer.Library.ShouldReplenishLibrary(_actionData.TargetFilter, 4, null, _abilityEventData))
                        {
                            controllingPlayer.GenerateLibraryCards(false);
                        }
                        selection = selector.SelectPickOne(_actionData.TargetFilter, _abilityEventData.SourceController, _abilityEventData.SourceCard, _actionData, minPickValue, maxPickValue, numCardsRequired, true, title, description, planeswalkerAbilityTitle);
                    }

                    _targetGroup.Direct = true;

                    break;
                }
                case TargetType.PickOneRest:
                {
                    // Unlike LastPickOneTarget, the cached request object itself is reused and its
                    // status is overwritten in place.
                    if (SingletonBehaviour<SelectionCache>.Instance.LastPickOneRestSelection != null)
                    {
                        selection = SingletonBehaviour<SelectionCache>.Instance.LastPickOneRestSelection;
                        selection.Status = SelectionStatus.Success;
                    }

                    _targetGroup.Direct = true;
                    break;
                }
                case TargetType.SelectOneRest:
                {
                    if (SingletonBehaviour<SelectionCache>.Instance.LastSelectOneRestSelection != null)
                    {
                        selection = SingletonBehaviour<SelectionCache>.Instance.LastSelectOneRestSelection;
                        selection.Status = SelectionStatus.Success;
                    }

                    _targetGroup.Direct = true;
                    break;
                }
                // Copies all four lists of the event's earlier target group. With no earlier
                // group, the request keeps its earlier value.
                case TargetType.PreviousAbilityTargets:
                {
                    if (_abilityEventData.TargetGroup != null)
                    {
                        selection = new SelectionRequest();
                        selection.Creatures.AddRange(_abilityEventData.TargetGroup.Creatures);
                        selection.Cards.AddRange(_abilityEventData.TargetGroup.Cards);
                        selection.Supports.AddRange(_abilityEventData.TargetGroup.Supports);
						selection.Players.AddRange(_abilityEventData.TargetGroup.Players);
                        selection.Status = SelectionStatus.Success;
                    }

                    break;
                }
                case TargetType.Gems:
                {
					// Only a card type filter that includes Planeswalker lets the selector pick
					// planeswalkers. Every other Gems action gets an empty successful selection.
					if (_actionData.TargetFilter.CardTypeFilter != null && _actionData.TargetFilter.CardTypeFilter.CardTypes != null && _actionData.TargetFilter.CardTypeFilter.CardTypes.Contains(CardType.Planeswalker))
					{
						selection = selector.SelectPlaneswalkers(_actionData.TargetFilter, _abilityEventData.SourceController);
					}
					else
					{
						selection = new SelectionRequest();
						selection.Status = SelectionStatus.Success;
					}
                    break;
                }
                case TargetType.CardOwnerController:
                {
                    selection = new SelectionRequest();
                    // Targets the owner of the source card, or the source controller when there is
                    // no source card.
                    if (_abilityEventData.SourceCard != null)
                    {
                        selection.Players.Add(_abilityEventData.SourceCard.Owner);
                    }
                    else
                    {
                        selection.Players.Add(_abilityEventData.SourceController);
                    }
                    selection.Status = SelectionStatus.Success;
                    break;
                }
                case TargetType.TurnController:
                {
                    selection = new SelectionRequest();
                    selection.Players.Add(GameController.Instance.GetCurrentPlayerController());
                    selection.Status = SelectionStatus.Success;
                    break;
                }
            }

            // Null when the target type has no case or a reuse case found nothing. The status then
            // stays as it was and no targets are added.
            if (null != selection)
            {
                // Wait for the selection request to get processed
                while (selection.IsActive)
                {
                    yield return null;
                }

                _selectionStatus = selection.Status;

                if (selection.Status == SelectionStatus.Canceled)
                {
                    Debug.LogWarning("[ActionRunner] Aborted; selection request was canceled.");
                    yield break;
                }

                // Only One and Another results are cached, and only on Success.
                if (_actionData.TargetType == TargetType.One || _actionData.TargetType == TargetType.Another)
                {
                    if (selection.Status == SelectionStatus.Success)
                    {
                        SingletonBehaviour<SelectionCache>.Instance.Add(_actionData, selection);
                    }
                }

                // Remove cards not owned by the player
                // Ownership gets lost when a card is sent to a zone it doesn't belong
                selection.Creatures.RemoveAll(creature => creature.Card.Owner == null);
                // Ownerless entries are dropped from the request itself, and only after the
                // caching step above.
                selection.Supports.RemoveAll(support => support.Card.Owner == null);
                selection.Cards.RemoveAll(card => card.Owner == null);

                // Add selections to the target group
                _targetGroup.Players.AddRange(selection.Players);
                // Targets are appended, so a group passed to the constructor keeps whatever
                // targets it already held.
                _targetGroup.Creatures.AddRange(selection.Creatures);
                _targetGroup.Supports.AddRange(selection.Supports);
                _targetGroup.Cards.AddRange(selection.Cards);
            }
        }

        /// <summary>
        /// Lists types that always return true without checking anything, types checked through
        /// EvaluateEach with two flag pairs, and picking types checked by location. Every unlisted
        /// type, such as SelectOneRest or SelectOption targets, returns false.
        /// </summary>
        public bool HasAValidTarget(SelectorBase selector)
        {
            switch (_actionData.TargetType)
            {    
                case TargetType.AbilityCard:
                case TargetType.TriggerCard:
                case TargetType.Other:
                case TargetType.Another:
                case TargetType.Chain:
                case TargetType.AbilityController:
                case TargetType.TriggerController:
                case TargetType.ContextCard:
                case TargetType.ContextController:
                case TargetType.ChainController:
                case TargetType.PreviousAbilityTargets:
                case TargetType.Gems:
                case TargetType.PickOneRest:
                case TargetType.Opponent:
                case TargetType.CardOwnerController:
                case TargetType.TurnController:
                    {
                        return true;
                    }
                case TargetType.Each:
                case TargetType.FirstCount:
                case TargetType.LastCount:
                case TargetType.RandomCount:
                {
                    // Broad selections pass true, false as the last two flags. Single-target types
                    // below pass false, true.
                    return selector.EvaluateEach(_actionData.TargetFilter, _actionData, _abilityEventData.SourceController, true, false);
                }
                case TargetType.One:
                case TargetType.LastSelectOneTarget:
                {
                    return selector.EvaluateEach(_actionData.TargetFilter, _actionData, _abilityEventData.SourceController, false, true);
                }
                case TargetType.PickOne:
                case TargetType.PickMultiple:
                case TargetType.LastPickOneTarget:
                {
                    // Battlefield picks are checked like One. Graveyard, library and hand picks
                    // are checked through EvaluatePickOne, and any other location has no valid
                    // target.
                    if (_actionData.TargetFilter.LocationType == LocationType.Battlefield)
                    {
                        return selector.EvaluateEach(_actionData.TargetFilter, _actionData, _abilityEventData.SourceController, false, true);
                    }
                    else if (_actionData.TargetFilter.LocationType == LocationType.Graveyard
                        || _actionData.TargetFilter.LocationType == LocationType.Library
                        || _actionData.TargetFilter.LocationType == LocationType.Hand)
                    {
                        return selector.EvaluatePickOne(_actionData.TargetFilter, _abilityEventData.SourceController);
                    }
                    else
                    {
                        return false;
                    }
                }
                default:
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Repeats DoBegin's guards because state can change while selection waits on the player. A
        /// disabled source returns without touching the status, while a defeated source player sets
        /// Canceled.
        /// </summary>
        public IEnumerator DoResolve()
        {
            // Check source card state to make sure we should continue
            if (null != _abilityEventData.SourceCard && _abilityEventData.SourceCard.IsDisabled)
            {
                yield break;
            }

           if (_abilityEventData.SourceController != null && _abilityEventData.SourceController != null)
            {
                Player player = _abilityEventData.SourceController.Player;
                if (player != null && player.Health <= 0)
                {
                    _selectionStatus = SelectionStatus.Canceled;
                    yield break;
                }
            }

            // Drops the cached selection for this action before resolving, so the next run of the
            // same action prompts again.
            SingletonBehaviour<SelectionCache>.Instance.Remove(_actionData);

            // Find the appropriate action resolver
            ActionBase action = null;
            // With no registered resolver, an error is logged and the status is left as DoBegin
            // set it.
            if (!_actionResolvers.TryGetValue(_actionData.ActionType, out action))
            {
                Debug.LogError(string.Format("[ActionRunner] Unable to resolve type '{0}', No implementation was found.", _actionData.ActionType));
                yield break;
            }

            ValidateTargetGroup();

            // A fresh context per resolution; the resolver reports a cancel through its Canceled
            // flag, which sets the final status below.
            ActionContext context = new ActionContext();

            // Execute the action we found
            CoreTask task = CoreTask.Wrap(action.DoResolve(_abilityEventData, _actionData, _targetGroup, context));
            if (task.Prime())
            {
                yield return CoroutineHelper.Instance.StartCoroutine(task);
            }

            if (context.Canceled)
            {
                _selectionStatus = SelectionStatus.Canceled;
            }
            else
            {
                _selectionStatus = SelectionStatus.Success;
            }
        }

        /// <summary>
        /// Removes null creatures and cards, stepping the index back after each removal so the
        /// element that shifted into that slot is checked too. Example: [a, null, null, b] removes
        /// index 1 twice and keeps [a, b]. Unity's overloaded == also treats destroyed components
        /// as null. Supports and players are not checked.
        /// </summary>
        private void ValidateTargetGroup()
        {
            for (int i = 0; i < _targetGroup.Creatures.Count; i++)
            {
                if (null == _targetGroup.Creatures[i])
                {
                    _targetGroup.Creatures.RemoveAt(i);
                    i--;
                }
            }
            for (int i = 0; i < _targetGroup.Cards.Count; i++)
            {
                if (null == _targetGroup.Cards[i])
                {
                    _targetGroup.Cards.RemoveAt(i);
                    i--;
                }
            }
        }
    }
}
