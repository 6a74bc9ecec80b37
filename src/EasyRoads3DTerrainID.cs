using UnityEngine;

/// <summary>
/// EasyRoads3DTerrainID stores the id of the terrain for which road meshes were created.
/// </summary>

public class EasyRoads3DTerrainID : MonoBehaviour
{
    /// <summary>
    /// The current terrainid of terrain the roads are on.
    /// </summary>
    
    public string terrainid;        //  The terrain id of the terrain the roads are on
}
