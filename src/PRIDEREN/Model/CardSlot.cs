/*
 * Plain mutable holder for one card slot's values: an id, a Card string, mana data, a castable
 * flag and a CardSlotState. Each property is a bare get and set with no checks or side effects, so
 * keeping the values consistent with one another is left to callers.
 */
using PRIDEREN.Data;

namespace PRIDEREN.Model
{
    public class CardSlot
    {
        private string _id;
        private string _card;
        private ManaData _mana;
        private bool _castable;
        private CardSlotState _state;

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Card
        {
            get { return _card; }
            set { _card = value; }
        }

        public ManaData Mana
        {
            get { return _mana; }
            set { _mana = value; }
        }

        public bool Castable
        {
            get { return _castable; }
            set { _castable = value; }
        }

        public CardSlotState State
        {
            get { return _state; }
            set { _state = value; }
        }
    }
}
