/*
 * Wraps a player segment tag record. SetData converts the record's raw start and expiry values to
 * DateTime once, so the date getters return cached values. GetSegment reads the stored record
 * directly.
 */
using PRIDEREN.Utilities;

namespace PRIDEREN.Model
{
    [System.Diagnostics.DebuggerDisplayAttribute("{DebuggerDisplay}")]
    public class PlayerSegmentTag
    {
        private Data.PlayerSegmentTagData m_pData;
        private System.DateTime m_stStartAt;
        private System.DateTime m_stExpireAt;

        public PlayerSegmentTag(Data.PlayerSegmentTagData pData)
        {
            SetData(pData);
        }

        /// <summary>
        /// Calling this again with new data replaces the stored record and re-parses both dates.
        /// </summary>
        public void SetData(Data.PlayerSegmentTagData pData)
        {
            m_pData = pData;
            m_stStartAt = Service.NetworkSerializationUtilities.DeserializeDateValue(pData.Start_at);
            m_stExpireAt = Service.NetworkSerializationUtilities.DeserializeDateValue(pData.Expire_at);
        }

        public System.DateTime GetStartAt()
        {
            return m_stStartAt;
        }

        public System.DateTime GetExpireAt()
        {
            return m_stExpireAt;
        }

        public bool HasExpireDate()
        {
            return true;
        }

        public string GetSegment()
        {
            return m_pData.Segment;
        }

        /// <summary>
        /// The debugger shows the segment name for this object.
        /// </summary>
        public string DebuggerDisplay
        {
            get { return string.Format("{0}", GetSegment()); }
        }
    }
}
