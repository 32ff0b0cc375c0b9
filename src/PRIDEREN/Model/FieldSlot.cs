
/*
 * Pair of a slot id and the id of the card placed in it.
 */
namespace PRIDEREN.Model
{
    public class FieldSlot
    {
		private string _id;
		public string Id { get { return _id; } set { _id = value; } }
		private string _card;
		public string Card { get { return _card; } set { _card = value; } }
    }
}
