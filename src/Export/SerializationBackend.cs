/*
 * Exposes a Persist entry point that forwards the database and path to the FlatJson backend, which
 * takes them in reverse order.
 */
using PRIDEREN.Data;
using Newtonsoft.Json;
using Lorrorio.Unity.Serialization;
using Thrift.Protocol;
using Export.FlatJson;
using UnityEngine;

namespace Export
{
    public static class SerializationBackend
    {

        public static void Persist<T>(string path, T t) where T : StaticDB, TBase, new()
        {
			FlatJson.SerializationBackend.Persist(t, path);
        }


    }
}
