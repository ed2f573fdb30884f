/*
 * Records a count of stored factory or decorative items and writes both enum types as integers,
 * plus the count, as short-keyed JSON.
 */
using SimpleJSON;

public class StoredItem
{
    public FACTORY_TYPE factoryType;
    public Decorative_type decorativeType;
    public int count;

    public StoredItem()
    {

    }

    public JSONObject getJson()
    {
        JSONObject obj = new JSONObject();

        obj.Add("fT", new JSONNumber((double)((int)factoryType)));
        obj.Add("dT", new JSONNumber((double)((int)decorativeType)));
        obj.Add("cnt", new JSONNumber((double)count));
        return obj;
    }
}
