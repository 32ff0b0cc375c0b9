/*
 * Plain holder for a space identifier, which stays null until it is assigned.
 */
namespace PRIDEREN.Model
{
    public class Space
    {
        private string _id;

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }
    }
}
