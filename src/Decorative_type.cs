/// <summary>
/// Decoration kinds, and a struct pairing each kind with its icon sprite.
/// </summary>
[System.Serializable]
public struct DecorativeIconData
{
    public Decorative_type type;
    public UnityEngine.Sprite sp;
}
public enum Decorative_type
{
    /// <summary>
    /// NONE is -1, so BUSH is 0. Later variants such as POND_5 and BUSH_5 come after LAMP_4, so the
    /// numbers are not grouped by kind.
    /// </summary>
    NONE = -1, BUSH, BUSH_1, BUSH_2, BUSH_3, BUSH_4, POND, POND_1, POND_2, POND_3, POND_4, SCULPTURE, SCULPTURE_1, SCULPTURE_2, SCULPTURE_3, SCULPTURE_4, SCULPTURE_5, FENCE, FENCE_1, FENCE_2, FENCE_3, FENCE_4, LAMP, LAMP_1, LAMP_2, LAMP_3, LAMP_4, POND_5, BUSH_5, SCULPTURE_6, SCULPTURE_7, SCULPTURE_8, SCULPTURE_9, SCULPTURE_10, SCULPTURE_11, SCULPTURE_12, SCULPTURE_13, SCULPTURE_14, SCULPTURE_15, FENCE_5, FENCE_6, FENCE_7, FENCE_8, FENCE_9, FENCE_10, ROAD, ROAD_1, ROAD_2, ROAD_3, ROAD_4, ROAD_5
}
