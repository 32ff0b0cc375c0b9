namespace PRIDEREN.Controller
{
    /// <summary>
    /// Hands out ascending numbers from a start value: the ids of cards and players and the age
    /// of creatures as they enter the battlefield.
    /// </summary>
    public class AutoNumber
    {
        private int _current;

        public AutoNumber(int start)
        {
            _current = start;
        }

        public int Next()
        {
            _current++;
            return _current;
        }
    }
}
