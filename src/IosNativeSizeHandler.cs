/*
 * Gets the device's native screen width and height from native functions linked into the iOS
 * build.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class IosNativeSizeHandler
{
    //从.mm文件中定义的方法获取设备信息
    [DllImport("__Internal")]
    private static extern int GetDeviceNativeWidth();

    [DllImport("__Internal")]
    private static extern int GetDeviceNativeHeight();
    /// <summary>
    /// These only work in an iOS player, because "__Internal" resolves to statically linked native
    /// code.
    /// </summary>
    public static int GetNativeWidth()
    {
        return GetDeviceNativeWidth();
    }

    public static int GetNativeHeight()
    {
        return GetDeviceNativeHeight();
    }
}
