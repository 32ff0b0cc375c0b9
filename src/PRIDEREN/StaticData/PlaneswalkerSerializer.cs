/*
 * Loads planeswalker entities from every .bytes file in the planeswalker resource directory when
 * that directory exists, otherwise from the single Planeswalkers file; with neither, the result is
 * an empty list. Each DB is initialised before its entities are taken.
 */
using Export;
using PRIDEREN.Data;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace PRIDEREN.StaticData
{
    public static class PlaneswalkerSerializer
    {
        public static List<Entity> Load()
        {
            List<Entity> entities = new List<Entity>();
            if (Directory.Exists(ResourcePaths.GamePlaneswalkersResourcePath))
            {
                string[] files = Directory.GetFiles(ResourcePaths.GamePlaneswalkersResourcePath);
                foreach(string file in files)
                {
                    // Unity ".meta" sidecars such as "X.bytes.meta" also contain ".bytes", hence
                    // the second check.
                    if (file.Contains(".bytes") && !file.Contains(".meta"))
                    {
                        DB db = Export.SerializationFrontEnd.Accept<DB>(file);
                        db.Init(false, true);
                        for (int i = 0; i < db.Entities.Count; ++i)
                        {
                            var entity = db.Entities[i];
                            entities.Add(entity);
                        }
                    }
                }
            }
            else if( File.Exists(ResourcePaths.Planeswalkers)  )
            {
                DB db = Export.SerializationFrontEnd.Accept<DB>(ResourcePaths.Planeswalkers);
                db.Init(false, true);
                entities.AddRange(db.Entities);
            }
            return entities;
        }
    }
}
