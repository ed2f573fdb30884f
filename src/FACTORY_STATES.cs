/// <summary>
/// A building's state as MapItem.State holds it (the FactoryDetails.STATE_* numbers).
/// </summary>
public enum FACTORY_STATES
{
    WORKING = FactoryDetails.STATE_WORKING_ON,
    IDLE = FactoryDetails.STATE_FACTORYBUILDING_WORKING,
    READY = FactoryDetails.STATE_ITEM_READY,
    FINISHED = FactoryDetails.STATE_ITEM_READY_FOR_COLLECT
}
