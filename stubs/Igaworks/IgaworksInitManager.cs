// Stand-in for the IGAWorks SDK start-up (analytics and ads): it only records that it started.
using UnityEngine;

public static class IgaworksInitManager
{
    /// <summary>True once Init has run.</summary>
    public static bool IsStarted = false;

    public static void Init()
    {
        IsStarted = true;
        Debug.Log("-> Igaworks init");
    }
}
