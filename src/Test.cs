/*
 * Test component that logs UTC time on the A key and parses pipe-separated integer pairs.
 */
using ICSharpCode.SharpZipLib.Zip;
using Ixberex;
using UnityEngine;
using System;
using System.Net.NetworkInformation;
using Debug = UnityEngine.Debug;

using UnityEngine.Networking;
using UnityEngine.UI;

public class Test : MonoBehaviour
{
    private Text text;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            print(DateTime.UtcNow);
        }
    }

    /// <summary>
    /// Reads the first two '|'-separated fields, so "12|5" gives [12, 5], "7" gives [7, 0] and
    /// extra fields are ignored; non-numeric text makes Int32.Parse throw.
    /// </summary>
    int[] StringTo2Array(string s)
    {
        int[] result = new int[2];
        string[] parts = s.Split('|');

        result[0] = Int32.Parse(parts[0]);
        if (parts.Length > 1)
        {
            result[1] = Int32.Parse(parts[1]);
        }
        else
        {
            result[1] = 0;  
        }

        return result;
    }

    void Fun()
    {
        Fun3();
        Fun3();
    }

    void Fun3()
    {
        Fun();
    }

    int Fun4()
    {
        return 2;
    }
}
