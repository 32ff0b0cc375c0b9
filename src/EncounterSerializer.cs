/*
 * Stores encounters as one file per entity plus a JSON manifest of their ids, and rebuilds a
 * single EncounterDataDB from them. SaveEncounterDBSplit wraps each entity in its own DB, writes
 * it to GameData/Encounters/<id>.bytes beside the data folder, then writes the id list to
 * StaticData/EncounterDBManifest.json. GetEncounterDbSplit reads that manifest and merges the
 * entities of each listed file back, in manifest order.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Text;

using PRIDEREN;
using PRIDEREN.Data;

using System.IO;
using UnityEngine;

public class EncounterSerializer
{
	public EncounterSerializer()
	{

	}

    public static EncounterDataDB GetEncounterDbSplit()
    {
        EncounterDataDB encounterDB = new EncounterDataDB();
        encounterDB.Entities = new List<PRIDEREN.Data.Entity>();
        encounterDB.Init(false, true);

        byte[] manifestContent = File.ReadAllBytes(Path.Combine(Application.dataPath, "../GameData/StaticData/EncounterDBManifest.json"));

        // An empty manifest file yields null; a missing manifest or encounter file makes
        // File.ReadAllBytes throw instead.
        if ( manifestContent.Length <= 0 )
        {
            return null;
        }

        List<string> encounterIds = JsonConvert.DeserializeObject<List<string>>(Encoding.UTF8.GetString(manifestContent));

        string resourcesPath = Path.Combine(Application.dataPath, "../GameData/Encounters/");
        for ( int i = 0; i < encounterIds.Count; ++i )
        {
            string datapath = Path.Combine(resourcesPath, encounterIds[i] + ".bytes");
            byte[] encounterBytes = File.ReadAllBytes(datapath);
            // An empty encounter file is logged and skipped, so the remaining encounters still
            // load.
            if (encounterBytes.Length <= 0)
            {
                Debug.LogErrorFormat("[ENCOUNTER] Could not load asset <{0}>", datapath);
            }
            else
            {
                DB db = Export.SerializationFrontEnd.Accept<DB>(encounterBytes);
                db.Init(false, true);
                encounterDB.AddEntities(db.Entities);
            }
        }

        return encounterDB;
    }

    public static void SaveEncounterDBSplit(EncounterDataDB encounterDB)
    {
        var entities = encounterDB.Entities;
        List<string> encounterIds = new List<string>();

        for ( int i = 0; i < entities.Count; ++i )
        {
            DB db = new DB();
            db.Entities = new List<PRIDEREN.Data.Entity>();
            db.Components = new Components();
            db.Init(false, true);
            db.AddEntity(entities[i]);

            var guid = entities[i].Id;
            string datapath = Path.Combine(Application.dataPath, "../GameData/Encounters/");
            var file = Path.Combine(datapath, guid + ".bytes");

            Export.SerializationBackend.Persist<DB>( file, db );
            encounterIds.Add(guid);
        }

        // Written after all entity files, listing ids in entity order; this list alone decides
        // which files the loader reads.
        File.WriteAllBytes(Path.Combine( Path.Combine(Application.dataPath, "../GameData/StaticData" ), "EncounterDBManifest.json"), Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(encounterIds, Formatting.Indented)));
    }
}
