/*
 * Wraps a FavoriteDeckInfo record and exposes its Id, StaticId and DeckId through getter methods.
 * SetDeckId writes into the wrapped record itself, so anything else holding that record sees the
 * change.
 */
using PRIDEREN.Data;

namespace PRIDEREN.Model
{
    public class FavoriteDeck
    {
        private FavoriteDeckInfo m_pInfo;

        public FavoriteDeck(FavoriteDeckInfo pInfo)
        {
            SetDeckInfo(pInfo);
        }

        public string GetId()
        {
            return m_pInfo.Id;
        }

        public string GetStaticId()
        {
            return m_pInfo.StaticId;
        }

        /// <summary>
        /// Replaces the wrapped record; every getter reads from it on each call.
        /// </summary>
        public void SetDeckInfo(FavoriteDeckInfo pInfo)
        {
            m_pInfo = pInfo;
        }

        public string GetDeckId()
        {
            return m_pInfo.DeckId;
        }

        public void SetDeckId(string sDeckId)
        {
            m_pInfo.DeckId = sDeckId;
        }
    }
}
