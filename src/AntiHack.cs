using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The check for a modified build, made before the game talks to its server. No setting or
/// start turns it off. What it checks is what can be read where the game runs: the package the
/// build carries, the game's code file against the checksum taken at start (Util.Crc32), and
/// code-patching libraries loaded into the game.
/// </summary>
public class AntiHack
{
    private const string PACKAGE_NAME = "com.fenvotro.supermarket";

    private static readonly string[] PATCHERS = { "0Harmony", "HarmonyLib", "MelonLoader", "BepInEx", "MonoMod.RuntimeDetour" };

    /// <summary>
    /// True when the build has been tampered with.
    /// </summary>
    public static bool isModApk()
    {
        if (!PACKAGE_NAME.Equals(Application.identifier))
        {
            return true;
        }
        uint crcAtStart = Util.Crc32();
        if (crcAtStart == 0 || Util.codeFileCrc() != crcAtStart)
        {
            return true;
        }
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            string name = assembly.GetName().Name;
            for (int i = 0; i < PATCHERS.Length; i++)
            {
                if (PATCHERS[i].Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
        }
        return false;
    }
}
