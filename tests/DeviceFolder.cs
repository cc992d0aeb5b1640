using System;
using System.IO;

/// <summary>
/// A fresh copy of the device state shipped beside the tests (device/), found by the device
/// stand-in through PWG_DEVICE.
/// </summary>
public static class DeviceFolder
{
    /// <summary>
    /// Copies device/ to a new temp folder, sets PWG_DEVICE to it and returns it.
    /// </summary>
    public static string Create()
    {
        string source = Path.Combine(Path.GetDirectoryName(typeof(DeviceFolder).Assembly.Location), "device");
        string folder = Path.Combine(Path.GetTempPath(), "pwgdevice-" + Guid.NewGuid().ToString("N"));
        foreach (string dir in Directory.GetDirectories(source, "*", SearchOption.AllDirectories))
            Directory.CreateDirectory(folder + dir.Substring(source.Length));
        Directory.CreateDirectory(folder);
        foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            File.Copy(file, folder + file.Substring(source.Length));
        Environment.SetEnvironmentVariable("PWG_DEVICE", folder);
        return folder;
    }
}//class DeviceFolder
