/*
 * Keeps an ordered stack of cards as the child transforms of this object, so stack order is Unity
 * sibling order: index 0 is the first card and childCount-1 the last. AddCard reparents a card,
 * places it and then raises OnCardAdded. The getters, finders and Shuffle walk the children and
 * read their Card component, skipping children that have none, while Count and GetIndex count
 * every child transform.
 */
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Data;
using UnityEngine.Events;
using PRIDEREN.Service;

namespace PRIDEREN.Model
{
    public class CardStack : Lorrorio.Core.CoreMonoBehaviour
    {
        /// <summary>
        /// Listeners attached through OnCardAdded are invoked once for each AddCard call that
        /// succeeds.
        /// </summary>
        CardAddedEvent _cardAdded = new CardAddedEvent();

        public CardAddedEvent OnCardAdded { get { return _cardAdded; } }

        public int Count { get { return transform.childCount; } }

        /// <summary>
        /// A null card returns false with no reparenting and no event; any other card returns true.
        /// </summary>
        public virtual bool AddCard(Card card, StackPosition position = StackPosition.Last)
        {
            if (null == card)
                return false;

            // Reparenting first makes the card a child, so the childCount read below already
            // includes it.
            card.transform.SetParent(this.transform);
            if (position == StackPosition.Last)
                card.transform.SetAsLastSibling();
            else if (position == StackPosition.First)
                card.transform.SetAsFirstSibling();
            else if (card.transform.parent.childCount > 1)
            {
                // Range with int bounds excludes the maximum, so any slot up to the end can be
                // picked: with three cards already present the count is four and the index is 0 to
                // 3. A card that is the only child keeps its place.
                int index = UnityEngine.Random.Range(0, card.transform.parent.childCount);
                card.transform.SetSiblingIndex(index);
            }

            // Raised only after the card has its final position, so handlers see the new order.
            OnCardAdded.Invoke(card);

            return true;
        }

        public Card GetFirst()
        {
            if (Count > 0)
                return transform.GetChild(0).GetComponent<Card>();
            return null;
        }

        public Card GetLast()
        {
            if (Count > 0)
                return transform.GetChild(Count-1).GetComponent<Card>();
            return null;
        }

        /// <summary>
        /// The index counts every child transform, so a child without a Card yields null.
        /// </summary>
        public Card GetIndex(int index)
        {
            if (Count > 0 && index < Count)
                return transform.GetChild(index).GetComponent<Card>();
            return null;
        }

        public List<Card> GetCards()
        {
            return GetChildComponents<Card>();
        }

        /// <summary>
        /// Only direct children are searched, in sibling order.
        /// </summary>
        public List<T> GetChildComponents<T>() where T : Component {
            List<T> childCards = new List<T>();            
            foreach (Transform transform in this.transform)
            {
                T card = transform.GetComponent<T>();
                if (null != card)
                    childCards.Add(card);
            }
            return childCards;
        }

        public Card FindCard(string id)
        {
            foreach (Transform transform in this.transform)
            {
                Card card = transform.GetComponent<Card>();
                if (null != card && string.Equals(card.Id, id))
                    return card;
            }
            return null;
        }

        public bool TryFindCard(string id, out Card card)
        {
            card = FindCard(id);
            return null != card;
        }

        public Card FindCardByStaticID(string staticID)
        {
            foreach (Transform transform in this.transform)
            {
                Card card = transform.GetComponent<Card>();
                if (null != card && string.Equals(card.StaticID, staticID))
                    return card;
            }
            return null;                        
        }

        /// <summary>
        /// Among title matches, destroyed or charmed creatures are passed over and the search
        /// continues, so a later duplicate can still be returned. A matching card that is not a
        /// creature is returned at once.
        /// </summary>
        public Card FindCardByName(string name)
        {
            foreach (Transform transform in this.transform)
            {
                Card card = transform.GetComponent<Card>();
                if (null != card && string.Equals(card.Data.Title, name))
                {
                    if(card.IsCreature)
                    {
                        Creature c = card.GetComponent<Creature>();
                        if (c.IsDestroyed || c.HasCharmed)
                            continue;
                    }
                    return card;                        
                }
            }
            return null;
        }

        public bool TryFindCardByName(string name, out Card card)
        {
            card = FindCardByName(name);
            return null != card;
        }

        /// <summary>
        /// After the list is shuffled, each card is moved to sibling index 0, 1, 2 and so on in the
        /// new order.
        /// </summary>
        public void Shuffle()
        {
            List<Card> cards = GetCards();
            RandomEngine.Shuffle<Card>(cards);
            for (int i = 0; i < cards.Count; i++)
                cards[i].transform.SetSiblingIndex(i);
        }

        public bool Contains(Card card)
        {
            foreach (Transform transform in this.transform)
            {
                Card candidate = transform.GetComponent<Card>();
                if (candidate == card)
                    return true;
            }
            return false;
        }

        public void SetCardIndex(string id, int index)
        {
            SetCardIndex(FindCard(id), index);
        }

        /// <summary>
        /// Unlike SetCardFirst and SetCardLast, this overload does not check that the card is a
        /// child of this stack.
        /// </summary>
        public void SetCardIndex(Card card, int index)
        {
            if (null == card)
                return;
            card.transform.SetSiblingIndex(index);
        }

        public void SetCardFirst(Card card)
        {
            if (null == card || card.transform.parent != this.transform)
                return;
            card.transform.SetSiblingIndex(0);
        }

        public void SetCardLast(Card card)
        {
            if (null == card || card.transform.parent != this.transform)
                return;
            // Count - 1 is the last slot because the card has just been checked to be a child
            // here.
            card.transform.SetSiblingIndex(Count - 1);
        }

        /// <summary>
        /// The predicate runs only for children with a Card, and matches come back in stack order.
        /// </summary>
        public List<Card> FindCards(System.Func<Card, bool> funcMatch)
        {
            List<Card> results = new List<Card>();
            foreach (Transform transform in this.transform)
            {
                Card card = transform.GetComponent<Card>();
                if (null != card && funcMatch(card))
                    results.Add(card);
            }
            return results;
        }
    }
}
