// Stand-in for NGUI's NGUIDebug: on-screen log lines, written to the log instead.
using UnityEngine;

public static class NGUIDebug
{
    public static void Log(params object[] objs)
    {
        Debug.Log(string.Join(" ", System.Array.ConvertAll(objs, o => o == null ? "null" : o.ToString())));
    }
}
