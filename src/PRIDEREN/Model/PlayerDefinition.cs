/*
 * A plain data holder for one player. It stores an id, a name, a username, a planeswalker and a
 * deck, read and written through properties with no checks. A new instance has every field null
 * until the setters fill it.
 */
namespace PRIDEREN.Model
{
    public class PlayerDefinition
    {

        private string _id;
        private string _name;
        private string _username;
        private Planeswalker _planeswalker;
        private Deck _deck;

        public PlayerDefinition()
        {

        }

        public string Id
        {

            get
            {
                return _id;
            }

            set
            {
                _id = value;
            }
        }

        public string Name
        {

            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }

        public string Username
        {

            get
            {
                return _username;
            }

            set
            {
                _username = value;
            }
        }

        public Planeswalker Planeswalker
        {

            get
            {
                return _planeswalker;
            }

            set
            {
                _planeswalker = value;
            }
        }

        /// <summary>
        /// The getter returns whatever Deck was last assigned. Nothing here copies or validates it.
        /// </summary>
        public Deck Deck
        {

            get
            {
                return _deck;
            }

            set
            {
                _deck = value;
            }
        }
    }
}
