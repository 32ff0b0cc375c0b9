/*
 * Holds a start Point and an end Point for a single move through plain get/set properties. Nothing
 * is checked on assignment, and both fields stay at their default until set.
 */
namespace PRIDEREN.Model
{
    public class Move
    {

        private Point _from;

        private Point _to;

        public Move()
        {

        }

        public Point From
        {

            get
            {
                return _from;
            }

            set
            {
                _from = value;
            }
        }

        public Point To
        {

            get
            {
                return _to;
            }

            set
            {
                _to = value;
            }
        }
    }
}
