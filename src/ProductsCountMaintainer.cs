/*
 * Keeps running per-product totals for three tallies (produced organic items, sold items, bought
 * non-organic items) in one shared object, and moves it to and from storage. getInstance lazily
 * builds that object through loadData, reading a saved binary file or starting empty, and
 * setInstanceNull forces the next call to rebuild it. The add methods and saveData do nothing
 * unless isDebug is true. getProductCountMainterObject and setProductCountMainterObject turn the
 * three dictionaries into JSON and back, using paired key and value arrays per tally.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ProductsCountMaintainer
{
    /// <summary>
    /// Gates every add method, saveData and the file read in loadData; when false, counts stay
    /// empty and nothing is written.
    /// </summary>
    public static bool isDebug = true;
    public static string CurrentfilePath = "productsDetail.txt";
    /// <summary>
    /// Product name mapped to its accumulated total; each name appears at most once because updates
    /// replace the entry.
    /// </summary>
    public Dictionary<string, int> organicPrductsProduced = new Dictionary<string, int>();
    public Dictionary<string, int> productsSoldCount = new Dictionary<string, int>();
    public Dictionary<string, int> unOrganicProductsBaught = new Dictionary<string, int>();
    /// <summary>
    /// The single shared object; null until the first getInstance or loadData call, and again after
    /// setInstanceNull.
    /// </summary>
    private static ProductsCountMaintainer instance;

    /// <summary>
    /// Private, so objects come only from loadData, either fresh or read back from the file.
    /// </summary>
    private ProductsCountMaintainer()
    {
    }

    public void addOrganicProductsProduced(string productName, int count)
    {
        if (!isDebug)
        {
            return;
        }

        int temp = 0;
        // An existing entry is removed and re-added with the summed total, e.g. stored 4 plus
        // count 3 becomes 7; a new name starts at count.
        bool TryGetValue = this.organicPrductsProduced.TryGetValue(productName, out temp);
        if (TryGetValue)
        {
            temp = temp + count;
            this.organicPrductsProduced.Remove(productName);
            this.organicPrductsProduced.Add(productName, temp);
        }
        else
        {
            this.organicPrductsProduced.Add(productName, count);
        }
    }

    public void addProductsSoldCount(string productName, int count)
    {
        if (!isDebug)
        {
            return;
        }

        int temp = 0;
        bool TryGetValue = this.productsSoldCount.TryGetValue(productName, out temp);
        if (TryGetValue)
        {
            temp = temp + count;
            this.productsSoldCount.Remove(productName);
            this.productsSoldCount.Add(productName, temp);
        }
        else
        {
            this.productsSoldCount.Add(productName, count);
        }
    }

    public void saveData()
    {
        if (!isDebug)
        {
            return;
        }

        // Bumps the profile's global data version before writing, so each save moves that counter
        // on by one.
        PlayerProfile.getInstance().DataGlobalVersion++;
        // Overwrites the file under AdsManager.FilePath with the whole object, not appending.
        Util.WriteToBinaryFile<ProductsCountMaintainer>(AdsManager.FilePath + CurrentfilePath, this, false);
    }

    public static void loadData()
    {
        // Only builds once; later calls return at once until setInstanceNull clears the field.
        if (ProductsCountMaintainer.instance == null)
        {
            if (isDebug)
            {
                ProductsCountMaintainer loaded = Util.ReadFromBinaryFile<ProductsCountMaintainer>(AdsManager.FilePath + CurrentfilePath);
                // A null read falls back to a fresh empty object.
                if (loaded == null)
                {
                    instance = new ProductsCountMaintainer();
                }
                else
                {
                    instance = loaded;
                }
            }
            else
            {
                instance = new ProductsCountMaintainer();
            }
        }
    }

    /// <summary>
    /// Used for sales by enum id; the enum's ToString name becomes the dictionary key.
    /// </summary>
    public void addSoldProductsCount(int count, PRODUCT_IDS id)
    {
        if (!isDebug)
        {
            return;
        }

        string name = id.ToString();

        // Reports the sale twice to the to-do tracker, once with -1 and once with the product's
        // numeric id, before recording the count.
        ToDoHandler.getInstance().updateAchivement(-1, TaskType.SELL_PRODUCTS, count);
        ToDoHandler.getInstance().updateAchivement((int)id, TaskType.SELL_PRODUCTS, count);
        this.addProductsSoldCount(name, count);
    }

    public void addunOrganicProductsBaught(string productName, int count)
    {
        if (!isDebug)
        {
            return;
        }

        int temp = 0;
        bool TryGetValue = this.unOrganicProductsBaught.TryGetValue(productName, out temp);
        if (TryGetValue)
        {
            temp = temp + count;
            this.unOrganicProductsBaught.Remove(productName);
            this.unOrganicProductsBaught.Add(productName, temp);
        }
        else
        {
            this.unOrganicProductsBaught.Add(productName, count);
        }
    }

    public void printPrductsDetails()
    {
    }

    /// <summary>
    /// Fills the shared instance's dictionaries, not this object's, from JSON shaped like
    /// getProductCountMainterObject's output. Example: keys [{"0":"Milk"},{"1":"Egg"}] and values
    /// [{"Milk":3},{"Egg":5}] first give the key list Milk, Egg, then each value entry is matched
    /// to the first key it holds, adding Milk 3 and Egg 5.
    /// </summary>
    public void setProductCountMainterObject(string the_JSON_string)
    {
        JSONNode jsonNode = JSONNode.Parse(the_JSON_string);

        List<string> keys = new List<string>();
        var ary = jsonNode["organicProuctsProduces_key"].AsArray;
        for (int i = 0; i < ary.Count; i++)
        {
            JSONNode N2 = ary[i];
            // Each key entry holds its name under its own array index as a string, so position i
            // must match the index written on save.
            string s = (string)N2["" + i];
            keys.Add(s);
        }

        ary = jsonNode["organicProuctsProduces_value"].AsArray;

        // A tally is cleared only when its value array has entries; an empty array leaves existing
        // counts untouched.
        if (ary.Count > 0)
        {
            instance.organicPrductsProduced.Clear();
        }

        for (int i = 0; i < ary.Count; i++)
        {
            JSONNode ns = ary[i];

            for (int j = 0; j < keys.Count; j++)
            {
                // Takes the first key for which this entry gives a non-null string, then stops;
                // Dictionary.Add throws if that key was already added.
                string temp = (string)ns[keys[j]];
                if (temp != null)
                {
                    instance.organicPrductsProduced.Add(keys[j], System.Convert.ToInt32(temp));
                    break;
                }
            }
        }

        keys.Clear();
        ary = jsonNode["productsSoldCount_key"].AsArray;
        for (int i = 0; i < ary.Count; i++)
        {
            JSONNode N2 = ary[i];
            string s = (string)N2["" + i];
            keys.Add(s);
        }

        ary = jsonNode["productsSoldCount_value"].AsArray;
        if (ary.Count > 0)
        {
            instance.productsSoldCount.Clear();
        }

        for (int i = 0; i < ary.Count; i++)
        {
            JSONNode ns = ary[i];

            for (int j = 0; j < keys.Count; j++)
            {
                string temp = (string)ns[keys[j]];
                if (temp != null)
                {
                    instance.productsSoldCount.Add(keys[j], System.Convert.ToInt32(temp));
                    break;
                }
            }
        }

        keys.Clear();
        ary = jsonNode["unOrganicProductsBaught_key"].AsArray;
        for (int i = 0; i < ary.Count; i++)
        {
            JSONNode N2 = ary[i];
            string s = (string)N2["" + i];
            keys.Add(s);
        }

        ary = jsonNode["unOrganicProductsBaught_value"].AsArray;
        if (ary.Count > 0)
        {
            instance.unOrganicProductsBaught.Clear();
        }

        for (int i = 0; i < ary.Count; i++)
        {
            JSONNode ns = ary[i];

            for (int j = 0; j < keys.Count; j++)
            {
                string temp = (string)ns[keys[j]];
                if (temp != null)
                {
                    instance.unOrganicProductsBaught.Add(keys[j], System.Convert.ToInt32(temp));
                    break;
                }
            }
        }
    }

    public static void setInstanceNull()
    {
        ProductsCountMaintainer.instance = null;
    }

    /// <summary>
    /// Builds, per tally, a key array of {"index":name} objects and a value array of {name:count}
    /// objects, both walked in the dictionary's own order.
    /// </summary>
    public JSONObject getProductCountMainterObject()
    {
        JSONObject productCountMainterObject = new JSONObject();

        {
            JSONArray ary = new JSONArray();
            int counter = 0;

            foreach (KeyValuePair<string, int> pair in this.organicPrductsProduced)
            {
                JSONObject jsonData = new JSONObject();
                jsonData.Add("" + counter, new JSONString(pair.Key));
                ++counter;

                ary.Add(jsonData);
            }

            productCountMainterObject.Add("organicProuctsProduces_key", ary);

            ary = new JSONArray();
            foreach (KeyValuePair<string, int> pair in this.organicPrductsProduced)
            {
                JSONObject jsonData = new JSONObject();
                jsonData.Add(pair.Key, new JSONNumber(pair.Value));
                ary.Add(jsonData);
            }

            productCountMainterObject.Add("organicProuctsProduces_value", ary);
        }

        {
            int counter = 0;
            JSONArray ary = new JSONArray();

            foreach (KeyValuePair<string, int> pair in this.productsSoldCount)
            {
                JSONObject jsonData = new JSONObject();
                jsonData.Add("" + counter, new JSONString(pair.Key));
                ++counter;

                ary.Add(jsonData);
            }

            productCountMainterObject.Add("productsSoldCount_key", ary);

            ary = new JSONArray();
            foreach (KeyValuePair<string, int> pair in this.productsSoldCount)
            {
                JSONObject jsonData = new JSONObject();
                jsonData.Add(pair.Key, new JSONNumber(pair.Value));
                ary.Add(jsonData);
            }

            productCountMainterObject.Add("productsSoldCount_value", ary);
        }

        {
            int counter = 0;
            JSONArray ary = new JSONArray();

            foreach (KeyValuePair<string, int> pair in this.unOrganicProductsBaught)
            {
                JSONObject jsonData = new JSONObject();
                jsonData.Add("" + counter, new JSONString(pair.Key));
                ++counter;

                ary.Add(jsonData);
            }

            productCountMainterObject.Add("unOrganicProductsBaught_key", ary);

            ary = new JSONArray();
            foreach (KeyValuePair<string, int> pair in this.unOrganicProductsBaught)
            {
                JSONObject jsonData = new JSONObject();
                jsonData.Add(pair.Key, new JSONNumber(pair.Value));
                ary.Add(jsonData);
            }

            productCountMainterObject.Add("unOrganicProductsBaught_value", ary);
        }

        return productCountMainterObject;
    }

    public static ProductsCountMaintainer getInstance()
    {
        // Calls loadData every time, so the first call may read the file.
        ProductsCountMaintainer.loadData();
        return ProductsCountMaintainer.instance;
    }
}
