// Stand-in of the outside library HidLibrary: the USB HID link to a PWG III device. The device is
// the in-process stand-in PWGDevice, kept in a folder (env var PWG_DEVICE, else `device` beside
// the exe); it is plugged in while that folder exists.
using System;
using System.Collections.Generic;
using System.IO;

namespace HidLibrary
{
    /// <summary>
    /// Finds the devices plugged in.
    /// </summary>
    public static class HidDevices
    {
        const int VENDOR_ID = 0x471;
        const int PRODUCT_ID = 0x114A;

        /// <summary>
        /// Returns the device kept in the device folder, or none when the folder does not exist or the
        /// ids are not those of a PWG III.
        /// </summary>
        public static IEnumerable<HidDevice> Enumerate(int vendorId, int productId)
        {
            List<HidDevice> list = new List<HidDevice>();
            string folder = Environment.GetEnvironmentVariable("PWG_DEVICE");
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "device");
            if (vendorId == VENDOR_ID && productId == PRODUCT_ID && Directory.Exists(folder))
                list.Add(new HidDevice(folder));
            return list;
        }
    }//class HidDevices

    /// <summary>
    /// One plugged device: output reports go to the device, its replies come back as input reports.
    /// </summary>
    public class HidDevice
    {
        public enum DeviceMode
        {
            NonOverlapped,
            Overlapped
        }

        private readonly PWGDevice device;
        private readonly Queue<byte[]> replies = new Queue<byte[]>();

        internal HidDevice(string folder)
        {
            device = new PWGDevice(folder);
        }

        /// <summary>
        /// Opens the link; the stand-in needs nothing for it.
        /// </summary>
        public void OpenDevice(DeviceMode readMode, DeviceMode writeMode)
        {
        }

        /// <summary>
        /// Closes the link; the stand-in needs nothing for it.
        /// </summary>
        public void CloseDevice()
        {
        }

        /// <summary>
        /// True while the device folder exists.
        /// </summary>
        public bool IsConnected
        {
            get { return Directory.Exists(device.Root); }
        }

        /// <summary>
        /// Sends one 65-byte output report (report ID at [0]). When it completes a frame, the
        /// device's reply reports are queued for Read.
        /// </summary>
        public bool Write(byte[] data)
        {
            if (!IsConnected)
                return false;
            foreach (byte[] report in device.Receive(data))
                replies.Enqueue(report);
            return true;
        }

        /// <summary>
        /// Returns the next input report, or WaitTimedOut when the device has nothing to send.
        /// </summary>
        public HidDeviceData Read(int timeout)
        {
            if (replies.Count == 0)
                return new HidDeviceData(HidDeviceData.ReadStatus.WaitTimedOut);
            HidDeviceData data = new HidDeviceData(HidDeviceData.ReadStatus.Success);
            data.Data = replies.Dequeue();
            return data;
        }
    }//class HidDevice

    /// <summary>
    /// One input report and how reading it went.
    /// </summary>
    public class HidDeviceData
    {
        public enum ReadStatus
        {
            Success,
            WaitTimedOut,
            WaitFail,
            NoDataRead
        }

        public HidDeviceData(ReadStatus status)
        {
            Status = status;
            Data = new byte[65];
        }

        public ReadStatus Status { get; private set; }

        /// <summary>
        /// The 65-byte report, report ID at [0].
        /// </summary>
        public byte[] Data { get; set; }
    }//class HidDeviceData
}//namespace
