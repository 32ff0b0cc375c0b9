/*
 * Applies JSON overrides from the backend onto live static-data components by reflection. It keeps
 * serialized snapshots so the overrides can be reverted, and it polls for newer override versions.
 * UpdateRequestData chooses by the current version. A positive version fetches JSON through
 * InitializeDBService, zero applies no JSON, and a negative version fails. On success,
 * LoadOverrideData first reverts earlier overrides through Reset. It then snapshots each targeted
 * TBase component and walks each JSON entry into its fields through ParseOverrideData and
 * ParseObjectValue. The loaded version is then recorded and the polling coroutine is restarted.
 */
using MiniJSON;
using PRIDEREN.Service;
using PRIDEREN.Utilities;
using System;
using System.Collections.Generic;
using Thrift.Protocol;
using UnityEngine;

namespace PRIDEREN.Data
{
    public class DatabaseOverrider : MonoBehaviour
    {
        /// <summary>
        /// Holds the id of one overridden component and its Thrift bytes, captured before the
        /// override so Reset can write them back.
        /// </summary>
        private class RestoreData
        {
            public string m_sComponentId;
            public Type m_pType;
            public byte[] m_vBytes;

            public RestoreData(string sComponentId)
            {
                m_sComponentId = sComponentId;
            }

            public RestoreData(string sComponentId, Type pType)
            {
                m_sComponentId = sComponentId;
                m_pType = pType;
            }
        }

        protected Coroutine m_pUpdateCoroutine;
        protected string m_sLatestJson;
        /// <summary>
        /// -1 means nothing has been loaded, so any real version makes IsInitializeNeeded true.
        /// </summary>
        protected int m_iLatestLoadedVersion = -1;

        private readonly List<RestoreData> m_lRestoreData = new List<RestoreData>();

        /// <summary>
        /// Deserializes each snapshot back into the live component with the same id, in the order
        /// taken, then drops the snapshots. The restore step assumes each id still resolves to a
        /// TBase.
        /// </summary>
        public void Reset()
        {
            m_sLatestJson = string.Empty;
            m_iLatestLoadedVersion = -1;

            foreach (RestoreData pRestoreData in m_lRestoreData)
            {
                TBase pTBase = ComponentManager.Instance.GetComponent(pRestoreData.m_sComponentId) as TBase;
                TBaseExtension.FromByteArrayGeneric(pTBase, pRestoreData.m_vBytes);
            }

            m_lRestoreData.Clear();
        }

        public int GetLoadedVersion()
        {
            return m_iLatestLoadedVersion;
        }

        public string GetLatestJson()
        {
            return m_sLatestJson;
        }

        public int GetCurrentVersion()
        {
            int iCurrentVersion = ApplicationContextProxy.VersionModel.OverridedDataVersion;

            return iCurrentVersion;
        }

        /// <summary>
        /// Compares the applied version with the version model. For example, loaded 5 and current 6
        /// gives true; loaded -1 and current 0 also gives true.
        /// </summary>
        public bool IsInitializeNeeded()
        {
            bool bRet = false;

            int iAuthVersion = GetCurrentVersion();
            if (m_iLatestLoadedVersion != iAuthVersion)
            {
                bRet = true;
            }

            return bRet;
        }

        public IEnumerator<IServiceRequestStatus> UpdateRequestData()
        {
            var iVersion = GetCurrentVersion();
            string sJsonToLoad = null;

            Debug.Log("requesting SDO reserver");
            bool bSuccess = false;

            // Versions above zero need a backend fetch. Zero succeeds with null JSON, which still
            // runs Reset and so reverts any earlier overrides. Negative versions fall through to
            // the error status.
            if (iVersion > 0)
            {
                var getSd = ApplicationContextProxy.ServiceLocator.Get<InitializeDBService>();
                var pTask = getSd.GetSdChanges(iVersion);
                // StartCoroutine runs the task up to its first yield at once, so pTask.Current is
                // already set when the loop below polls it each frame.
                StartCoroutine(pTask);

                while (pTask.Current.State == ServiceRequestStatusState.Active)
                {
                    yield return ServiceRequestStatus.Active;
                }

                // Any final state other than Success leaves bSuccess false and yields the error
                // status.
                if (pTask.Current.State == ServiceRequestStatusState.Success)
                {
                    var status = pTask.Current as ServiceRequestStatus;
                    var res = status.Payload as ServiceResponseGetSdChanges;

                    bSuccess = true;
                    sJsonToLoad = res.Json;
                }
            }
            else if (iVersion == 0)
            {
                bSuccess = true;
            }

            if (bSuccess)
            {
                LoadOverrideData(sJsonToLoad);
                // The version is recorded only after the data is applied, so IsInitializeNeeded
                // compares against what is actually in memory.
                m_iLatestLoadedVersion = iVersion;

                StartUpdateCoroutine();

                yield return ServiceRequestStatus.Success;
            }
            else
            {
                yield return ServiceRequestStatus.CreateError("Failed to load DBs");
            }
        }

        public void LoadOverrideData(string sJson)
        {
            // Reset runs first so snapshots are taken from data without the previous overrides.
            Reset();

            var json = sJson;
            var j = Json.Deserialize(json);
            var jsonObj = j as Dictionary<string, object>;
            object comp = null;
            // The expected shape is an object whose "components" array holds objects, each with an
            // "id" and one or more field keys.
            if (jsonObj != null && jsonObj.TryGetValue("components", out comp) && comp != null)
            {
                var compList = comp as List<object>;

                foreach (var obj in compList)
                {
                    var dict = obj as Dictionary<string, object>;
                    // An entry needs an "id" and at least one other key. Non-object entries are
                    // skipped.
                    if (dict == null || dict.Count <= 1 || !dict.ContainsKey("id"))
                        continue;

                    var componentId = dict["id"].ToString();
                    var component = ComponentManager.Instance.GetComponent(componentId);

                    // Only TBase components are snapshotted. Others are still overridden below but
                    // cannot be reverted by Reset.
                    if (component is TBase)
                    {
                        RestoreData pRestoreData = new RestoreData(componentId);
                        pRestoreData.m_vBytes = (component as TBase).ToByteArray();

                        m_lRestoreData.Add(pRestoreData);
                    }
                    else
                    {
                        Debug.LogWarning("We are trying to override a Component that is not a TBase! Data will not be reverted for this component id: " + componentId);
                    }

                    // An id that resolves to no component is skipped. Every key except "id" is
                    // applied as a top-level override.
                    if (component != null)
                    {
                        foreach (string sKey in dict.Keys)
                        {
                            if (sKey != "id")
                            {
                                ParseOverrideData(component, sKey, dict[sKey]);
                            }
                        }
                    }
                }
            }
            else
            {
                Debug.Log("Can't find \"components\" field in json!");
            }

            // The cached player segment tag string is cleared after every load, whether or not
            // "components" was found.
            ApplicationContextProxy.UserProfile.ResetPlayerSegmentTagsStringCached();
        }

        /// <summary>
        /// Maps a JSON key to a field name. For example, "MaxLevel" becomes "_maxLevel". An empty
        /// key throws IndexOutOfRangeException.
        /// </summary>
        private static string GetFieldInternalKey(string sKey)
        {
            return "_" + sKey[0].ToString().ToLower() + sKey.Substring(1);
        }

        /// <summary>
        /// There are three cases. A dictionary recurses into the current value of the field named
        /// by sKey, or into pObject itself when sKey is null, as for list items and new instances.
        /// A list is merged in place into the named field. Any other value is set through
        /// ReflectionHelper.SetPropertyInfo using sKey unchanged, not the underscored field name.
        /// </summary>
        private static void ParseOverrideData(object pObject, string sKey, object pValue)
        {
            if (pValue == null)
                return;

            if (pObject == null)
                return;

            var type = pValue.GetType();
            if (pValue is System.Collections.IDictionary)
            {
                // MiniJSON builds objects as Dictionary<string, object>, so this cast matches what
                // Json.Deserialize produced.
                var pFieldDictionary = pValue as Dictionary<string, object>;

                object pSubObject;
                if (sKey == null)
                {
                    pSubObject = pObject;
                }
                else
                {
                    string sFiledKey = GetFieldInternalKey(sKey);
                    pSubObject = ReflectionHelper.GetFieldValue(pObject, sFiledKey);
                }

                foreach (KeyValuePair<string, object> pData in pFieldDictionary)
                {
                    ParseOverrideData(pSubObject, pData.Key, pData.Value);
                }
            }
            else if (pValue is System.Collections.IList)
            {
                var pNewList = pValue as System.Collections.IList;

                string sFiledKey = GetFieldInternalKey(sKey);
                System.Collections.IList pCurrentList = ReflectionHelper.GetFieldValue(pObject, sFiledKey) as System.Collections.IList;
                if (pCurrentList != null)
                {
                    // The element type is taken from the first generic argument. A non-generic
                    // list is left untouched.
                    Type[] pTypeArgs = pCurrentList.GetType().GetGenericArguments();
                    if (pTypeArgs.Length > 0)
                    {
                        Type pKeyType = pTypeArgs[0];

                        // The merge is by index. For example, current [a, b, c] with new [x, y]
                        // becomes [x, y]; current [a] with new [x, y, z] becomes [x, y, z].
                        // Dictionary elements modify the existing item in place instead of
                        // replacing it.
                        for (int i = 0; i < pNewList.Count; i++)
                        {
                            if (i < pCurrentList.Count)
                            {
                                object pValueToSet = pCurrentList[i];

                                if (pNewList[i] is System.Collections.IDictionary)
                                {
                                    ParseOverrideData(pValueToSet, null, pNewList[i]);
                                }
                                else
                                {
                                    try
                                    {
                                        // If conversion fails, the exception is swallowed and
                                        // pValueToSet keeps the existing element.
                                        pValueToSet = ParseObjectValue(pNewList[i], pKeyType);
                                    }
                                    catch { }
                                }

                                pCurrentList[i] = pValueToSet;
                            }
                            else
                            {
                                try
                                {
                                    // A new element that fails conversion is not appended, which
                                    // shortens the list compared with the JSON.
                                    pCurrentList.Add(ParseObjectValue(pNewList[i], pKeyType));
                                }
                                catch { }
                            }
                        }

                        // Removes from the end so the remaining indices stay valid while trimming
                        // down to the new length.
                        for (int i = pCurrentList.Count - 1; i >= pNewList.Count; i--)
                        {
                            pCurrentList.RemoveAt(i);
                        }
                    }
                }
                else
                {
                    Debug.LogErrorFormat("Field \"{0}\" is not a list, and is being parsed as list!", sKey);
                }
            }
            else
            {
                    ReflectionHelper.SetPropertyInfo(pObject, sKey, pValue);
            }
        }

        /// <summary>
        /// Enums go through Enum.ToObject, which accepts the integral numbers MiniJSON produces.
        /// Dictionaries create a new instance through its parameterless constructor and fill it
        /// recursively. Any other value uses Convert.ChangeType; for example, long 3 with an int
        /// field gives int 3.
        /// </summary>
        private static object ParseObjectValue(object pValue, Type pType)
        {
            object pRet = null;
            if (pType.IsEnum)
            {
                pRet = Enum.ToObject(pType, pValue);
            }
            else if (pValue is System.Collections.IDictionary)
            {
                var pNewInstance = Activator.CreateInstance(pType);
                ParseOverrideData(pNewInstance, null, pValue);
                pRet = pNewInstance;
            }
            else
            {
                pRet = Convert.ChangeType(pValue, pType);
            }

            return pRet;
        }

        protected void StartUpdateCoroutine()
        {
            // Stops any earlier poll so only one CheckUpdates coroutine runs at a time.
            if (m_pUpdateCoroutine != null)
            {
                StopCoroutine(m_pUpdateCoroutine);
            }

            m_pUpdateCoroutine = StartCoroutine(CheckUpdates());
        }

        protected System.Collections.IEnumerator CheckUpdates()
        {
            var fInterval = GameUtility.GetConfigurationValueFloat("static_data_override_update_interval", 60f); // Default -> 1 minute

            BackendServiceRequestRepo backendServiceRequestRepo = ApplicationContextProxy.BackendServiceRequestRepo;

            while (true)
            {
                // Real-time wait, so the poll interval is unaffected by time scale.
                yield return new WaitForSecondsRealtime(fInterval);

                // Drives the version refresh manually, one frame per step.
                var request = VersionService.UpdateOverrideDataVersion();
                while (request.MoveNext())
                {
                    yield return null;
                }

                // Ends the poll once a successful refresh reports a version different from the
                // loaded one. This coroutine only stops; it does not call UpdateRequestData
                // itself.
                if (request.Current.State == ServiceRequestStatusState.Success && IsInitializeNeeded())
                {
                    break;
                }
            }
        }
    }
}
