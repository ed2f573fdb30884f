using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using SimpleJSON;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Helpers used all over the game: the game clock, text and time formatting, rewards by time,
/// map layers and collision, and the local save files.
/// </summary>
public static class Util
{
    private const long MILLIS_PER_DAY = 24L * 60 * 60 * 1000;

    /// <summary>
    /// Seconds the server's clock is ahead of this device's (set from the welcome answer).
    /// </summary>
    public static long ServerTimeDiffernceInSeconds = 0;

    // The wall-clock instant the game clock counts from; taken on first use, no earlier than where the
    // last launch's clock ended (kept under this PlayerPrefs key).
    private const string DEVICE_TIME_KEY = "deviceTime";
    private static long startMillis = -1;
    private static long lastSinceStart;

    private static uint buildCrc;

    /// <summary>
    /// The game clock in milliseconds: this device's clock (kept as it stands, for the next launch), plus
    /// the debug day shift and (USE_TRUE_TIME, the default) the server's time difference; without it,
    /// the device's own clock.
    /// </summary>
    public static long getCurrentMillis(bool USE_TRUE_TIME = true)
    {
        long device = deviceMillis();
        PlayerPrefs.SetString(DEVICE_TIME_KEY, device.ToString());
        long millis = device + (long)AdsManager.timeIncrementer * MILLIS_PER_DAY;
        if (USE_TRUE_TIME)
        {
            millis += ServerTimeDiffernceInSeconds * 1000;
        }
        return millis;
    }

    /// <summary>
    /// This device's clock in milliseconds: the wall-clock instant taken at first use plus the engine's
    /// real time since start.
    /// </summary>
    public static long deviceMillis()
    {
        long sinceStart = (long)(Time.realtimeSinceStartup * 1000);
        if (startMillis < 0)
        {
            startMillis = Math.Max(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), long.Parse(PlayerPrefs.GetString(DEVICE_TIME_KEY, "0"))) - sinceStart;
        }
        else if (sinceStart < lastSinceStart)
        {
            // The engine started again: the clock goes on from where it was.
            startMillis += lastSinceStart - sinceStart;
        }
        lastSinceStart = sinceStart;
        return startMillis + sinceStart;
    }

    /// <summary>
    /// Seconds from this device's clock to the server's, given the server's time in milliseconds.
    /// </summary>
    public static long getDiffernceFromServerTime(long serverTimeInMillis)
    {
        return (serverTimeInMillis - deviceMillis()) / 1000;
    }

    /// <summary>
    /// Back from a pause: the wall clock may have run on while the engine's did not, so the clock
    /// catches up with it (it never goes back).
    /// </summary>
    public static void resetTimeOnPause()
    {
        long wall = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        if (startMillis < 0 || wall > deviceMillis())
        {
            startMillis = wall - (long)(Time.realtimeSinceStartup * 1000);
        }
    }

    public static string getCurrentSceneName()
    {
        return SceneManager.GetActiveScene().name;
    }

    public static string AppendString(params string[] parts)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < parts.Length; i++)
        {
            sb.Append(parts[i]);
        }
        return sb.ToString();
    }

    /// <summary>
    /// A remaining time as text: "2d 5h", "3h 20m", "4m 05s" or "30s"; "Not" once it has run out.
    /// </summary>
    public static string GetTimeStringfromMilliseconnds(long millis)
    {
        if (millis < 0)
        {
            return "Not";
        }
        TimeSpan t = TimeSpan.FromMilliseconds(millis);
        if (t.Days > 0)
        {
            return AppendString(t.Days.ToString(), "d ", t.Hours.ToString(), "h");
        }
        if (t.Hours > 0)
        {
            return AppendString(t.Hours.ToString(), "h ", t.Minutes.ToString("00"), "m");
        }
        if (t.Minutes > 0)
        {
            return AppendString(t.Minutes.ToString(), "m ", t.Seconds.ToString("00"), "s");
        }
        return AppendString(t.Seconds.ToString(), "s");
    }

    /// <summary>
    /// The day label for a zero-based day number: day 0 reads "DAY 1".
    /// </summary>
    public static string GetDayString(int day)
    {
        return AppendString(SupermallConstants.DAY, " ", (day + 1).ToString());
    }

    /// <summary>
    /// XP for making something that takes this long: one per started ten minutes, at least one.
    /// </summary>
    public static int CalculateXp(long millis)
    {
        return Mathf.Max(1, Mathf.CeilToInt(millis / 600000f));
    }

    /// <summary>
    /// Gems to skip this much time: one per started four minutes; nothing once it has run out.
    /// </summary>
    public static int CalculateGems(long millis)
    {
        if (millis <= 0)
        {
            return 0;
        }
        return Mathf.Max(1, Mathf.CeilToInt(millis / 240000f));
    }

    /// <summary>
    /// The draw depth of something standing on a tile: the tile's draw rank, raised a tenth per
    /// layer (or per tile row the item spans) so it sorts over what lies on the same tile.
    /// </summary>
    public static float getLayerValue(int tileIndex, int layer)
    {
        return tileIndex + layer / 10f;
    }

    /// <summary>
    /// A size in pixels given for a 1920-pixel-high screen, scaled to this screen's height.
    /// </summary>
    public static int getScaleValueConsiderHeight(int value)
    {
        return Mathf.RoundToInt(value * Screen.height / 1920f);
    }

    public static bool isOnScreen(Vector3 position)
    {
        Camera cam = Camera.main;
        if (cam == null)
        {
            return false;
        }
        Vector3 p = cam.WorldToViewportPoint(position);
        return p.x >= 0f && p.x <= 1f && p.y >= 0f && p.y <= 1f;
    }

    public static bool isApproximatelyEqual(float a, float b)
    {
        return Mathf.Abs(a - b) < 0.01f;
    }

    /// <summary>
    /// True when the pointer is over a UI element, so the tap belongs to the UI and not the map.
    /// </summary>
    public static bool IsPointerOverUIObject()
    {
        if (EventSystem.current == null)
        {
            return false;
        }
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        return results.Count > 0;
    }

    /// <summary>
    /// Marks the size x size tiles from (row, col) on the map's walk grid as walkable or not.
    /// </summary>
    public static void writeCollisionCell(int row, int col, int size, bool walkable)
    {
        if (GridMap.Instance == null || GridMap.Instance.grid == null)
        {
            return;
        }
        for (int x = row; x < row + size; x++)
        {
            for (int y = col; y < col + size; y++)
            {
                if (x >= 0 && y >= 0 && x < MapInfo.MAP_SIZE && y < MapInfo.MAP_SIZE)
                {
                    GridMap.Instance.grid[x, y].walkable = walkable;
                }
            }
        }
    }

    public static void writeCollisionCell(int row, int col, MapItem item, bool walkable)
    {
        writeCollisionCell(row, col, Mathf.Max(1, item.getTotalRows), walkable);
    }

    public static bool isFenceType(Decorative_type decorativeType, FACTORY_TYPE factoryType)
    {
        if (factoryType != FACTORY_TYPE.DECORATIVE)
        {
            return false;
        }
        return decorativeType == Decorative_type.FENCE || decorativeType == Decorative_type.FENCE_1
            || decorativeType == Decorative_type.FENCE_2 || decorativeType == Decorative_type.FENCE_3
            || decorativeType == Decorative_type.FENCE_4 || decorativeType == Decorative_type.FENCE_5
            || decorativeType == Decorative_type.FENCE_6 || decorativeType == Decorative_type.FENCE_7
            || decorativeType == Decorative_type.FENCE_8 || decorativeType == Decorative_type.FENCE_9
            || decorativeType == Decorative_type.FENCE_10;
    }

    /// <summary>
    /// The number with at least two digits ("07"), so names sort by it as text.
    /// </summary>
    public static string getdubbleDigitNumber(int number)
    {
        return number.ToString("00");
    }

    public static bool InternetAvailbale()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public static bool isWeekend()
    {
        DayOfWeek day = DateTimeOffset.FromUnixTimeMilliseconds(getCurrentMillis(true)).ToLocalTime().DayOfWeek;
        return day == DayOfWeek.Saturday || day == DayOfWeek.Sunday;
    }

    public static void reshuffle<T>(List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T tmp = list[i];
            list[i] = list[j];
            list[j] = tmp;
        }
    }

    /// <summary>
    /// The name to show for a player: the name given, else a guest name from the user id.
    /// </summary>
    public static string getUserName(string name, string userId)
    {
        if (!string.IsNullOrEmpty(name) && !name.Equals("Name"))
        {
            return name;
        }
        if (string.IsNullOrEmpty(userId))
        {
            return "Guest";
        }
        return AppendString("Guest", userId.Length > 4 ? userId.Substring(userId.Length - 4) : userId);
    }

    /// <summary>
    /// The CRC-32 of the game's code file, worked out once (at the start) and kept; 0 when the
    /// file cannot be read.
    /// </summary>
    public static uint Crc32()
    {
        if (buildCrc == 0)
        {
            buildCrc = codeFileCrc();
        }
        return buildCrc;
    }

    /// <summary>
    /// The CRC-32 of the game's code file as it is now.
    /// </summary>
    public static uint codeFileCrc()
    {
        string path = typeof(Util).Assembly.Location;
        if (string.IsNullOrEmpty(path) || !File.Exists(path))
        {
            return 0;
        }
        return Crc32(File.ReadAllBytes(path));
    }

    public static uint Crc32(byte[] data)
    {
        uint crc = 0xFFFFFFFF;
        for (int i = 0; i < data.Length; i++)
        {
            crc ^= data[i];
            for (int k = 0; k < 8; k++)
            {
                crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
        }
        return ~crc;
    }

    public static void WriteToBinaryFile<T>(string filePath, T objectToWrite, bool append = false)
    {
        using (Stream stream = File.Open(filePath, append ? FileMode.Append : FileMode.Create))
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(stream, objectToWrite);
        }
    }

    /// <summary>
    /// The object saved in the file, or null when there is no such file.
    /// </summary>
    public static T ReadFromBinaryFile<T>(string filePath) where T : class
    {
        if (!File.Exists(filePath))
        {
            return null;
        }
        using (Stream stream = File.Open(filePath, FileMode.Open))
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            return (T)binaryFormatter.Deserialize(stream);
        }
    }

    public static T Deserialize<T>(byte[] data) where T : class
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            return (T)binaryFormatter.Deserialize(stream);
        }
    }

    public static void WriteJsonFile(JSONNode node, string filePath)
    {
        File.WriteAllText(filePath, node.ToString());
    }
}
