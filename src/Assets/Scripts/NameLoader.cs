/*
 * Loads the first-names text resource as lines split on CRLF, with empty lines dropped, and
 * returns random entries from it. initialize must succeed before getRandomName is used; a failure
 * is only logged.
 */
using System;
using UnityEngine;

public class NameLoader
{
    public static string[] names;
    private static int length = 0;
    public static void initialize()
    {
        try
        {
            // open file
            TextAsset textAsset = Resources.Load<TextAsset>("first-names");
            if (textAsset == null)
            {
                throw (new NullReferenceException());
            }
            // Lines that end only in \n are not split by this call.
            names = textAsset.text.Split(new string[]{"\r\n"}, StringSplitOptions.RemoveEmptyEntries);
            length = names.Length;
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }

    public static string getRandomName()
    {
        // Range's int upper bound is exclusive, so the index runs from 0 to length - 1.
        return names[UnityEngine.Random.Range(0, length)];
    }
}
