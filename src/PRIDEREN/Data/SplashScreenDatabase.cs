/*
 * Collects the SplashScreenData components from the splash-screen DB resource and picks one of
 * them at random during initialization; that choice is returned until Reset. Initialized is
 * derived from the list rather than stored, and is true only while at least one splash entry was
 * found. Reset drops the list, the loaded DB and the choice, so the next Initialize reloads the
 * resource and picks again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Export;

namespace PRIDEREN.Data
{
    public interface ISplashScreenDatabase : IDatabase
    {
        SplashScreenData GetRandomSplashData();
        List<SplashScreenData> GetSplashScreens();
    }

    public class SplashScreenDatabase : MonoBehaviour, ISplashScreenDatabase
    {
        private DB m_pSplashScreenDB = null;

        private List<SplashScreenData> m_lSplashScreens = null;
        private SplashScreenData m_pRandomSplashScreenData = null;

        /// <summary>
        /// With no stored flag, a DB that holds no splash components leaves this false, and every
        /// later Initialize call rescans.
        /// </summary>
        public bool Initialized { get { return m_lSplashScreens != null && m_lSplashScreens.Count > 0; } }

        public SplashScreenData GetRandomSplashData()
        {
            return m_pRandomSplashScreenData;
        }

        public List<SplashScreenData> GetSplashScreens()
        {

            if (Initialized)
            {
                return m_lSplashScreens;
            }
            else
            {
                // Returns a fresh empty list instead of null when nothing is loaded.
                return new List<SplashScreenData>();
            }
        }

        public System.Collections.Generic.IEnumerator<PRIDEREN.Service.IServiceRequestStatus> Initialize()
        {
            // The parsed DB is kept across calls, so a repeated Initialize after an empty scan
            // does not deserialize the resource again.
            if (m_pSplashScreenDB == null)
            {
                m_pSplashScreenDB = SerializationFrontEnd.Accept<DB>(ResourcePaths.SplashScreens);
                m_pSplashScreenDB.Init();
            }

            if (!Initialized)
            {
                m_lSplashScreens = new List<SplashScreenData>();

                for (int i = 0; i < m_pSplashScreenDB.Entities.Count; i++)
                {
                    var splashData = m_pSplashScreenDB.Entities[i].GetComponent<SplashScreenData>();
                    if (splashData != null)
                    {
                        m_lSplashScreens.Add(splashData);
                    }
                }

                if (m_lSplashScreens.Count > 0)
                {
                    // Random.Range with int arguments excludes the upper bound: with 3 entries the
                    // index is 0, 1 or 2.
                    int index = UnityEngine.Random.Range(0, m_lSplashScreens.Count);
                    m_pRandomSplashScreenData = m_lSplashScreens[index];
                }
            }

            yield return PRIDEREN.Service.ServiceRequestStatus.Success;
        }

        public void Reset()
        {
            if (m_lSplashScreens != null)
            {
                m_lSplashScreens.Clear();
            }
            m_lSplashScreens = null;
            m_pSplashScreenDB = null;
            m_pRandomSplashScreenData = null;
        }

    } //class 
} //namespace
