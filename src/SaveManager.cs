/*
 * Wraps PlayerPrefs with one getter and one setter per saved value, each bound to a fixed key; ids
 * are appended to gem_ and tuto_, and artwork titles to artwork_. Getters return a default when a
 * key is missing: -1 for the spawn point, current level and language, 0 for counts, colour and
 * tutorials, and 1 for both volumes. Position writes can be paused with DisableSavePlayerPos and
 * resumed with EnableSavePlayerPos.
 */
using UnityEngine;

/// <summary>
/// The game's save, on PlayerPrefs. Level info (gems, position, spawn point, colour, tutorials,
/// counters) is wiped by ClearLevelInfo; the level, language, artworks and volumes are kept.
/// </summary>
public static class SaveManager
{
    // Gem and tutorial ids run below 100 (GemManager stops its loop there too).
    public const int maxIds = 100;
    /// <summary>
    /// Lives for the process only and is not saved, so it starts true on every run.
    /// </summary>
    static bool savePlayerPos = true;

    public static void ClearLevelInfo()
    {
        // Deletes the gem_ and tuto_ keys for ids 0 to 99 only, so a key for id 100 or more is
        // left in place.
        for (int i = 0; i < maxIds; i++)
        {
            PlayerPrefs.DeleteKey("gem_" + i);
            PlayerPrefs.DeleteKey("tuto_" + i);
        }
        PlayerPrefs.DeleteKey("playerPos_x");
        PlayerPrefs.DeleteKey("playerPos_y");
        PlayerPrefs.DeleteKey("playerPos_z");
        PlayerPrefs.DeleteKey("spawnPoint");
        PlayerPrefs.DeleteKey("pickedUpGems");
        PlayerPrefs.DeleteKey("maxGems");
        PlayerPrefs.DeleteKey("artworkCount");
        PlayerPrefs.DeleteKey("color");
    }

    // Gems: "picked up", an activable id, or "idle" when unset (read by GemManager).
    public static void SetGemToPlayer(int id)
    {
        PlayerPrefs.SetString("gem_" + id, "picked up");
    }
    public static void SetGemToActivable(int gemId, int activableId)
    {
        // Stores the activable id as text, so 7 becomes "7", in the same key that holds the
        // "picked up" marker.
        PlayerPrefs.SetString("gem_" + gemId, activableId.ToString());
    }

    // Player position, not written during a fan ride.
    public static void DisableSavePlayerPos()
    {
        savePlayerPos = false;
    }
    public static void EnableSavePlayerPos()
    {
        savePlayerPos = true;
    }
    public static void SetPlayerPosition(Vector3 pos)
    {
        // While disabled, the call returns without writing, so the last saved position stays.
        if (!savePlayerPos) return;
        PlayerPrefs.SetFloat("playerPos_x", pos.x);
        PlayerPrefs.SetFloat("playerPos_y", pos.y);
        PlayerPrefs.SetFloat("playerPos_z", pos.z);
    }
    public static Vector3 GetPlayerPosition()
    {
        // Missing keys read 0, so a cleared save gives (0, 0, 0), which looks the same as a real
        // position at the origin.
        return new Vector3(PlayerPrefs.GetFloat("playerPos_x"), PlayerPrefs.GetFloat("playerPos_y"), PlayerPrefs.GetFloat("playerPos_z"));
    }

    public static void SetCurrentSpawnPoint(int id)
    {
        PlayerPrefs.SetInt("spawnPoint", id);
    }
    public static int GetCurrentSpawnPoint()
    {
        // Returns -1 when no spawn point has been saved, for example after ClearLevelInfo.
        return PlayerPrefs.GetInt("spawnPoint", -1);
    }

    public static void SetPickedUpGems(int count)
    {
        PlayerPrefs.SetInt("pickedUpGems", count);
    }
    public static int GetPickedUpGems()
    {
        return PlayerPrefs.GetInt("pickedUpGems", 0);
    }

    public static void SetMaxGemsInLevel(int count)
    {
        PlayerPrefs.SetInt("maxGems", count);
    }
    public static int GetMaxGemsInLevel()
    {
        return PlayerPrefs.GetInt("maxGems", 0);
    }

    public static void SetArtworkCountInLevel(int count)
    {
        PlayerPrefs.SetInt("artworkCount", count);
    }
    public static int GetArtworkCountInLevel()
    {
        return PlayerPrefs.GetInt("artworkCount", 0);
    }

    public static void SaveColor(int color)
    {
        PlayerPrefs.SetInt("color", color);
    }
    public static int GetColor()
    {
        return PlayerPrefs.GetInt("color", 0);
    }

    public static void SetTuto(int id, int value)
    {
        PlayerPrefs.SetInt("tuto_" + id, value);
    }
    public static int GetTuto(int id)
    {
        return PlayerPrefs.GetInt("tuto_" + id, 0);
    }

    // Kept across levels.
    public static void SetCurrentLevel(int level)
    {
        PlayerPrefs.SetInt("currentLevel", level);
    }
    public static int GetCurrentLevel()
    {
        return PlayerPrefs.GetInt("currentLevel", -1);
    }

    public static void SetAvailableLevels(int count)
    {
        PlayerPrefs.SetInt("availableLevels", count);
    }

    public static void SetLanguage(int language)
    {
        PlayerPrefs.SetInt("language", language);
    }
    public static int GetLanguage()
    {
        return PlayerPrefs.GetInt("language", -1);
    }

    public static bool HasArtwork(string title)
    {
        // Any value other than 1, or a missing key, counts as not having the artwork. Two artworks
        // with the same title share one flag.
        return PlayerPrefs.GetInt("artwork_" + title, 0) == 1;
    }
    public static void AddArtwork(string title)
    {
        PlayerPrefs.SetInt("artwork_" + title, 1);
    }

    public static void SetFXVolume(float volume)
    {
        PlayerPrefs.SetFloat("fxVolume", volume);
    }
    public static float GetFXVolume()
    {
        // Both volumes default to 1 when never set.
        return PlayerPrefs.GetFloat("fxVolume", 1);
    }
    public static void SetMusicVolume(float volume)
    {
        PlayerPrefs.SetFloat("musicVolume", volume);
    }
    public static float GetMusicVolume()
    {
        return PlayerPrefs.GetFloat("musicVolume", 1);
    }
}
