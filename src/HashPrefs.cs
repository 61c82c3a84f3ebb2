/*
 * Wraps PlayerPrefs so that each int, float or string is stored next to an HMAC-SHA512 digest of
 * its value. Every key maps to two PlayerPrefs entries, one for the value and one for the digest.
 * A read recomputes the digest and returns the type's default when the two differ. The HMAC key
 * comes from the device identifier, so a digest only matches on the device that wrote it.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Replaces PlayerPrefs by storing a hash key along with the value to prevent exploits.
/// </summary>
public sealed class HashPrefs
{
    private const string Int32 = "System.Int32";
    private const string Single = "System.Single";
    private const string String = "System.String";

    /// <summary>
    /// Holds the two PlayerPrefs names derived from one user key: "__pref__" plus the key for the
    /// value and "__hash__" plus the key for the digest.
    /// </summary>
    private struct keyStruct
    {
        public string pref;
        public string hash;

        public keyStruct(string key)
        {
            pref = "__pref__" + key;
            hash = "__hash__" + key;
        }
    }

    private static HMACSHA512 hmacsha512 = new HMACSHA512(
           Encoding.ASCII.GetBytes(SystemInfo.deviceUniqueIdentifier));

    private static string getHashString(byte[] byteArray)
    {
        var hash = hmacsha512.ComputeHash(byteArray);
        var hashedResult = string.Empty;
        foreach (var b in hash)
            hashedResult += Convert.ToString(b, 16);
        return hashedResult;
    }

    private static string Encode<T>(T value)
    {
        var byteArray = new byte[0];
        // Dispatches on the type's full name. Any type other than int, float or string hashes an
        // empty byte array.
        switch (typeof(T).ToString())
        {
            case Int32:
                byteArray = BitConverter.GetBytes(Convert.ToInt32(value));
                break;
            case Single:
                byteArray = BitConverter.GetBytes(Convert.ToSingle(value));
                break;
            case String:
                byteArray = Encoding.ASCII.GetBytes(Convert.ToString(value));
                break;
            default:
                break;
        }
        return getHashString(byteArray);
    }

    private static T Decode<T>(T value, string hash)
    {
        // On a mismatch the result is 0, 0f or null, so a tampered value and a missing value look
        // the same to callers.
        return (Encode(value).Equals(hash)) ? value : default(T);
    }

    private static keyStruct parseKey(string key)
    {
        // Rejecting empty keys here stops every public method before it touches PlayerPrefs.
        if (string.IsNullOrEmpty(key))
            throw new ArgumentException("The parameter cannot be Null or Empty!", "key");
        return new keyStruct(key);
    }

    public static void SetInt(string key, int value)
    {
        setValue<int>(key, value);
    }
    public static int GetInt(string key)
    {
        return getValue<int>(key);
    }

    public static void SetFloat(string key, float value)
    {
        setValue<float>(key, value);
    }
    public static float GetFloat(string key)
    {
        return getValue<float>(key);
    }

    public static void SetString(string key, string value)
    {
        setValue<string>(key, value);
    }
    public static string GetString(string key)
    {
        return getValue<string>(key);
    }

    private static void setValue<T>(string key, T value)
    {
        var hashPref = parseKey(key);
        switch (typeof(T).ToString())
        {
            case Int32:
                PlayerPrefs.SetInt(hashPref.pref, Convert.ToInt32(value));
                break;
            case Single:
                PlayerPrefs.SetFloat(hashPref.pref, Convert.ToSingle(value));
                break;
            case String:
                PlayerPrefs.SetString(hashPref.pref, Convert.ToString(value));
                break;
            default:
                break;
        }
        // The digest is written after the value. Both must be present for HasKey to report the
        // key.
        PlayerPrefs.SetString(hashPref.hash, Encode<T>(value));
    }

    private static T getValue<T>(string key)
    {
        var hashPref = parseKey(key);
        var value = default(T);
        switch (typeof(T).ToString())
        {
            case Int32:
                // Convert.ChangeType moves the stored primitive into T, which the compiler cannot
                // cast directly from a generic parameter.
                value = (T)Convert.ChangeType(PlayerPrefs.GetInt(hashPref.pref), typeof(T));
                break;
            case Single:
                value = (T)Convert.ChangeType(PlayerPrefs.GetFloat(hashPref.pref), typeof(T));
                break;
            case String:
                value = (T)Convert.ChangeType(PlayerPrefs.GetString(hashPref.pref), typeof(T));
                break;
            default:
                break;
        }
        // For a key that was never set, PlayerPrefs returns 0 or "" and an empty digest, which
        // cannot equal a computed digest, so the default is returned.
        return Decode(value, PlayerPrefs.GetString(hashPref.hash));
    }

    public static bool HasKey(string key)
    {
        var hashPref = parseKey(key);
        // Only reports true when both the value entry and the digest entry exist.
        return PlayerPrefs.HasKey(hashPref.pref) && PlayerPrefs.HasKey(hashPref.hash);
    }

    public static void DeleteKey(string key)
    {
        var hashPref = parseKey(key);
        PlayerPrefs.DeleteKey(hashPref.pref);
        PlayerPrefs.DeleteKey(hashPref.hash);
    }

    public static void DeleteAll()
    {
        // Clears every PlayerPrefs entry, including ones not written through this class.
        PlayerPrefs.DeleteAll();
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
