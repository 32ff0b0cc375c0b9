using UnityEngine;

namespace Solmevio.DataCollection
{
    /// <summary>
    /// A collector keeps what it gathers in PlayerPrefs under its key until it is sent.
    /// </summary>
    public abstract class DataCollectorBase
    {
        private readonly string _saveKey;

        public SendRule SendRule { get; private set; }

        protected DataCollectorBase(string saveKey)
        {
            _saveKey = saveKey;
            SendRule = new SendRule(this);
        }

        public abstract bool HasData { get; }

        protected string LoadSaved()
        {
            return PlayerPrefs.GetString(_saveKey, string.Empty);
        }

        protected void Save(string data)
        {
            PlayerPrefs.SetString(_saveKey, data);
            PlayerPrefs.Save();
        }

        public virtual void ClearSave()
        {
            PlayerPrefs.DeleteKey(_saveKey);
            PlayerPrefs.Save();
        }
    }
}
