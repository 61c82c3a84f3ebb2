/*
 * Serializable hangar slot holding a plane body, four part slots, a material and selection flags.
 * PlaneStats adds up the stats of every filled part on first read. It caches the result until
 * ResetPlaneStats clears and rebuilds it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
public class HangarModel
{
	int		id; 
    public int              ID              { get { return id; } set { id = value; } }

    int planeBodyID = -1;
    public int PlaneBodyID { get { return planeBodyID; } set { planeBodyID = value; } }

    /// <summary>
    /// Four slots; empty slots stay null and are skipped when stats are computed.
    /// </summary>
    PlanePartModel[] planeParts = new PlanePartModel[4];
    public PlanePartModel[] PlaneParts { get { return planeParts; } set { planeParts = value; } }
    
    bool isSelecting;
    public bool IsSelecting { get { return isSelecting; } set { isSelecting = value; } }

    bool isUsingForPlay;
    public bool IsUsingForPlay { get { return isUsingForPlay; } set { isUsingForPlay = value; } }

    PlaneStatsModel model;
    public PlaneStatsModel PlaneStats {
        get {
            if (model == null)
            {
                model = new PlaneStatsModel();
                List<InvStat> stats = new List<InvStat>();
                foreach (var item in planeParts)
                {
                    if (item == null) continue;
                    var parentItem = InvDatabase.FindByID(item.partID);
                    // A temporary item is built from the database entry so that the part's stored
                    // quality feeds into CalculateStats.
                    InvGameItem tempItem = new InvGameItem(item.partID, parentItem) { quality = item.quanlty };
                    stats.AddRange(tempItem.CalculateStats());
                }
                model = InvStat.CaculateStatsModel(stats);
            }

            return model;
        }
    }

    int materialID;
    public int PlaneMaterialID { get {return materialID; } set { materialID = value; } }

    /// <summary>
    /// Call this after changing parts, so the cached stats are recomputed from the current slots.
    /// </summary>
    public void ResetPlaneStats(){
        model = null;
        model = PlaneStats;
    }
}
