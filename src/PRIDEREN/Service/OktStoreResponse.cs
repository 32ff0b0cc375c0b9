namespace PRIDEREN.Service
{
    /// <summary>
    /// The store host's answer to a validation: the receipt handed on to the game server.
    /// </summary>
    [System.Serializable]
    public class OktStoreResponse
    {
        public string data;
    }
}
