/// <summary>
/// The FactoryMode value of a building's mode animator: 3 is the building standing open
/// (MapItemView goes back to it after its edit effect, 5).
/// </summary>
public enum FACTORY_MODE
{
    FACTORY_MODE_OPEN = 3
}
