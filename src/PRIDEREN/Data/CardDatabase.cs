/*
 * Loads card entities asynchronously into a dictionary keyed by entity Id and serves lookups from
 * it. Initialize wraps Load in a CoreTask and yields Active on each step until Load finishes, then
 * yields Success. Load reads the card list and loads it in two batches. Each batch is a
 * CoreTaskGroup of LoadCard coroutines, and it is awaited before the next batch starts. Loaded and
 * Initialized turn true only after both batches end, even if some cards failed.
 */
using Lorrorio.Core;
using PRIDEREN.Service;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PRIDEREN.Data
{
    public class CardDatabase : MonoBehaviour, ICardDatabase
    {
        /// <summary>
        /// Keys are the Id of each entity the serializer returns, which is not necessarily the list
        /// name passed to LoadCard.
        /// </summary>
        private readonly Dictionary<string, Entity> _cards = new Dictionary<string, Entity>();
        private bool _loaded;

        public bool Loaded { get { return _loaded; } }
        public bool Initialized { get { return _loaded; } }

        public IEnumerator<IServiceRequestStatus> Initialize()
        {
            CoreTask task = CoreTask.Wrap(Load());

            while (task.MoveNext())
            {
                yield return ServiceRequestStatus.Active;
            }

            yield return ServiceRequestStatus.Success;
        }

        /// <summary>
        /// Dictionary Values and Keys are live views, so reading them while Load is running sees a
        /// partial set.
        /// </summary>
        public IEnumerable<Entity> GetCards()
        {
            return _cards.Values;
        }

        public IEnumerable<string> GetCardIds()
        {
            return _cards.Keys;
        }

        /// <summary>
        /// Returns null for an unknown id.
        /// </summary>
        public Entity GetCard(string id)
        {
            Entity card = null;
            _cards.TryGetValue(id, out card);
            return card;
        }

        /// <summary>
        /// The split is cards.Count / 2 with integer division. For example, with 7 cards the first
        /// batch takes indices 0 to 2 and the second takes 3 to 6. With 0 or 1 card the first batch
        /// is empty, and ShouldWait decides whether to wait on it.
        /// </summary>
        private IEnumerator Load()
        {
            List<string> cards = CollectionSerializer.GetCardList();

            CoreTaskGroup group = new CoreTaskGroup();

            int i = 0;
            // Load the first half of the cards.
            while (i < cards.Count / 2)
            {
                group.AddTask(LoadCard(cards[i]));
                i++;
            }

            if (group.ShouldWait())
            {
                yield return StartCoroutine(group.Wait());
            }

            group = new CoreTaskGroup();

            // Load the remaining cards.
            while (i < cards.Count)
            {
                group.AddTask(LoadCard(cards[i]));
                i++;
            }

            if (group.ShouldWait())
            {
                yield return StartCoroutine(group.Wait());
            }

            _loaded = true;
        }

        private IEnumerator LoadCard(string card)
        {
            if (!_cards.ContainsKey(card))
            {
                CardSerializer serializer = new CardSerializer();
                IEnumerator<ServiceRequestStatus> request = serializer.LoadEntityFromFileAsync(card);

                // Runs the serializer request as a nested coroutine, so request.Current holds its
                // final status afterwards.
                yield return StartCoroutine(request);

                ServiceRequestStatus status = request.Current;

                // Any state other than Success or Error is dropped silently. Add throws if an
                // earlier card already stored the same entity Id.
                if (status.State == ServiceRequestStatusState.Success)
                {
                    Entity entity = (Entity) status.Payload;
                    _cards.Add(entity.Id, entity);
                }
                else if (status.State == ServiceRequestStatusState.Error)
                {
                    Debug.LogError("[CardDatabase] card loading error: " + status.Error);
                }
            }
        }

        public void Reset()
        {

        }
    }
}
