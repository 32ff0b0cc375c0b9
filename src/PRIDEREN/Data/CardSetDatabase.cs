/*
 * Builds, for each card-set group, a lookup of card sets by series and a lookup of lists by
 * format, then answers queries against the group chosen by GameUtility.GetSalvageScheduleIndex.
 * Initialize runs synchronously. It loads the card-set DB and the group DB and indexes the card
 * sets by entity id. For each group entity, in DB order, it appends one series map and one format
 * map built from that group's references. The list position therefore equals the group entity's
 * position, and every query must come after Initialize with an index inside that range.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Service;
using PRIDEREN.Utilities;

namespace PRIDEREN.Data
{
    public class CardSetDatabase : MonoBehaviour, ICardSetDatabase, IDatabase
    {
        private DB _db;
        private DB _dbGroup;

        /// <summary>
        /// Entry i belongs to the i-th group entity. A group without CardSetGroupData still adds
        /// empty maps so the two lists stay aligned.
        /// </summary>
        private readonly List<Dictionary<SeriesType, CardSetData>> m_lGroupSeriesMap = new List<Dictionary<SeriesType, CardSetData>>();
        private readonly List<Dictionary<FormatType, List<CardSetData>>> m_lGroupFormatMap = new List<Dictionary<FormatType, List<CardSetData>>>();

        public bool Initialized { get; private set; }

        public IEnumerator<IServiceRequestStatus> Initialize()
        {
            _db = Export.SerializationFrontEnd.Accept<DB>(ResourcePaths.CardSets);
            _db.Init();

            _dbGroup = Export.SerializationFrontEnd.Accept<DB>(ResourcePaths.CardSetGroups);
            _dbGroup.Init();

            Dictionary<string, CardSetData> dCardSets = new Dictionary<string, CardSetData>();
            foreach (Entity entity in _db.Entities)
            {
                // A later entity with the same id replaces an earlier one. The value is null when
                // the entity has no CardSetData.
                dCardSets[entity.Id] = entity.GetComponent<CardSetData>();
            }

            foreach (Entity entity in _dbGroup.Entities)
            {
                CardSetGroupData cardSetGroupData = entity.GetComponent<CardSetGroupData>();
                Dictionary<SeriesType, CardSetData> seriesMap = new Dictionary<SeriesType, CardSetData>();
                Dictionary<FormatType, List<CardSetData>> formatMap = new Dictionary<FormatType, List<CardSetData>>();

                if (cardSetGroupData != null)
                {
                    foreach (string cardSetRef in cardSetGroupData.CardSetsRefs)
                    {
                        // The indexer throws KeyNotFoundException for a reference that is not in
                        // the card-set DB. The null check below only skips ids whose entity lacked
                        // CardSetData.
                        CardSetData cardSetData = dCardSets[cardSetRef];

                        if (cardSetData == null)
                        {
                            continue;
                        }

                        // When two referenced sets share a series, the later reference wins.
                        seriesMap[cardSetData.Series] = cardSetData;

                        List<CardSetData> list;
                        // Lists keep reference order. For example, refs A(Standard), B(Wild),
                        // C(Standard) give Standard → [A, C] and Wild → [B].
                        if (formatMap.TryGetValue(cardSetData.Format, out list))
                        {
                            list.Add(cardSetData);
                        }
                        else
                        {
                            formatMap.Add(cardSetData.Format, new List<CardSetData>
                            {
                                cardSetData
                            });
                        }
                    }
                }

                m_lGroupSeriesMap.Add(seriesMap);
                m_lGroupFormatMap.Add(formatMap);
            }

            Initialized = true;
            yield return ServiceRequestStatus.Success;
        }

        public void Reset()
        {
        }

        public List<CardSetData> GetAllCardSets()
        {
            int index = GameUtility.GetSalvageScheduleIndex();
            // Returns a copy, so callers may change the list without touching the stored map.
            return new List<CardSetData>(m_lGroupSeriesMap[index].Values);
        }

        public CardSetData GetCardSetBySeries(SeriesType series)
        {
            int index = GameUtility.GetSalvageScheduleIndex();
            CardSetData result;
            // Returns null when the current group has no set for that series.
            m_lGroupSeriesMap[index].TryGetValue(series, out result);
            return result;
        }

        public List<CardSetData> GetCardSetsByFormat(FormatType format)
        {
            List<CardSetData> cardSetDatas;

            int index = GameUtility.GetSalvageScheduleIndex();
            m_lGroupFormatMap[index].TryGetValue(format, out cardSetDatas);
            // Always returns a new list: empty when the format is missing, otherwise a copy, so
            // the stored list cannot be altered by callers.
            if (cardSetDatas == null)
            {
                cardSetDatas = new List<CardSetData>();
            }
            else
            {
                cardSetDatas = new List<CardSetData>(cardSetDatas);
            }

            return cardSetDatas;
        }
    }
}
