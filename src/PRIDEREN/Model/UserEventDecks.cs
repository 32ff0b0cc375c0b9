using System;
using System.Collections.Generic;
using PRIDEREN.Data;

namespace PRIDEREN.Model
{
    /// <summary>
    /// The decks the player built for events, kept on the device (UserProfile loads and persists
    /// them): event id, then deck node id, then planeswalker static id, to the card ids. A node
    /// stands for the deck slots GameEvent.GetDeckAssignNodes gives, so a per-event deck is stored
    /// under every node of the event.
    /// </summary>
    public class UserEventDecks
    {
        private readonly Dictionary<string, Dictionary<string, Dictionary<string, List<string>>>> _decks;

        public UserEventDecks(Dictionary<string, Dictionary<string, Dictionary<string, List<string>>>> serializedDecks)
        {
            _decks = serializedDecks ?? new Dictionary<string, Dictionary<string, Dictionary<string, List<string>>>>();
        }

        /// <summary>
        /// A new, empty event deck for a planeswalker.
        /// </summary>
        public static DeckInfo CreateInfo(string planeswalkerStaticId)
        {
            DeckInfo info = new DeckInfo();
            info.Id = Guid.NewGuid().ToString();
            info.PlaneswalkerId = planeswalkerStaticId;
            info.Cards = new List<string>();
            info.Wishlist = new List<string>();
            info.IsEventDeck = true;
            return info;
        }

        /// <summary>
        /// The saved deck of this planeswalker for the event node, or null when none is saved.
        /// </summary>
        public DeckInfo GetDeck(GameEvent gameEvent, string nodeId, string planeswalkerStaticId)
        {
            Dictionary<string, Dictionary<string, List<string>>> nodes;
            Dictionary<string, List<string>> planeswalkers;
            List<string> cards;
            string[] deckNodes = gameEvent.GetDeckAssignNodes(nodeId);
            if (deckNodes.Length == 0
                || !_decks.TryGetValue(gameEvent.Id, out nodes)
                || !nodes.TryGetValue(deckNodes[0], out planeswalkers)
                || !planeswalkers.TryGetValue(planeswalkerStaticId, out cards))
            {
                return null;
            }

            DeckInfo info = CreateInfo(planeswalkerStaticId);
            info.Cards = new List<string>(cards);
            info.Completed = info.Cards.Count == Constants.kMaxCardsInDeck;
            return info;
        }

        public void SetDeck(GameEvent gameEvent, string nodeId, string planeswalkerStaticId, List<string> cards)
        {
            Dictionary<string, Dictionary<string, List<string>>> nodes;
            if (!_decks.TryGetValue(gameEvent.Id, out nodes))
            {
                nodes = new Dictionary<string, Dictionary<string, List<string>>>();
                _decks[gameEvent.Id] = nodes;
            }
            foreach (string deckNode in gameEvent.GetDeckAssignNodes(nodeId))
            {
                Dictionary<string, List<string>> planeswalkers;
                if (!nodes.TryGetValue(deckNode, out planeswalkers))
                {
                    planeswalkers = new Dictionary<string, List<string>>();
                    nodes[deckNode] = planeswalkers;
                }
                planeswalkers[planeswalkerStaticId] = new List<string>(cards);
            }
        }

        public List<string> GetEventsList()
        {
            return new List<string>(_decks.Keys);
        }

        public void RemoveEvent(string eventId)
        {
            _decks.Remove(eventId);
        }

        public void Clear()
        {
            _decks.Clear();
        }

        public Dictionary<string, Dictionary<string, Dictionary<string, List<string>>>> ToSerializedFormat()
        {
            return _decks;
        }
    }
}
