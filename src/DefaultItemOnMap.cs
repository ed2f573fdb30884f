/// <summary>
/// A factory type placed at a given row and column of the map.
/// </summary>
[System.Serializable]
public struct DefaultItemOnMap
{
    public FACTORY_TYPE FactoryType;
    public int row;
    public int col;
}
