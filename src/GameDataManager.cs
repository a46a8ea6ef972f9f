/*
 * Wraps PlayerPrefs for ints, floats and strings, and stores arrays as one string joined by '|'.
 * Reading splits that string back and parses each part, and empty parts read as 0 in int arrays.
 */
using System;
using UnityEngine;

/// <summary>
/// 存档读写，数组保存为以'|'连接的字符串
/// </summary>
public class GameDataManager
{
    private const char Separator = '|';

    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(key);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    // 没有存档时返回一个空元素
    public static string[] GetStringArray(string key)
    {
        return PlayerPrefs.GetString(key).Split(Separator);
    }

    public static void SetStringArray(string key, string[] value)
    {
        // Example: {"a", "b"} is stored as "a|b".
        PlayerPrefs.SetString(key, string.Join(Separator, value));
    }

    public static int[] GetIntArray(string key)
    {
        // Example: the stored "3||7" reads back as {3, 0, 7}; an item that is not an integer makes
        // int.Parse throw.
        return Array.ConvertAll(GetStringArray(key), item => item == "" ? 0 : int.Parse(item));
    }

    public static void SetIntArray(string key, int[] value)
    {
        SetStringArray(key, Array.ConvertAll(value, item => item.ToString()));
    }
}
