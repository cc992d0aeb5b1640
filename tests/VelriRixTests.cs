/*
 * Points the web-service URL in the VelriRix settings at a loopback port and checks the result
 * code and translated message of StaticGlobals.MakeSignature and EraseDevice. Two tests start
 * LicenceServer on a free port and expect PWGS_ENOAUTH; the third leaves the port without a
 * listener and expects PWGS_EWBSEXCEPTION. SetTranslation must run before each call, since the
 * messages come from StaticGlobals.LOC. Each finally puts the old URL back and closes any server,
 * because the settings and globals are shared.
 */
using System;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using PWGGlobals;
using VELRIRIX;
using Xunit;

namespace PWGUser.Tests
{
    /// <summary>
    /// The maker's web service as the program meets it: the licence-server stand-in refuses,
    /// an unreachable service gives WBS_EXCEPTION; both texts come translated.
    /// </summary>
    public class VelriRixTests
    {
        /// <summary>
        /// Points the service URL of the program's settings to 127.0.0.1:port, returns the old URL.
        /// </summary>
        private static string SetServiceUrl(string url)
        {
            // The Settings class is found by name inside the assembly of CVelriRix, and its static
            // Default property gives the shared instance.
            Type type = typeof(CVelriRix).Assembly.GetType("VelriRix.Properties.Settings");
            ApplicationSettingsBase settings = (ApplicationSettingsBase)type.GetProperty("Default").GetValue(null);
            // Setting names are indexer keys; the change lives only in memory, since nothing here
            // saves the settings.
            string old = (string)settings["VelriRix_ServiceReference_pwg3service"];
            settings["VelriRix_ServiceReference_pwg3service"] = url;
            return old;
        }

        private static int FreePort()
        {
            // Port 0 lets the system choose a free port; the listener is stopped at once, so the
            // port is free but not reserved.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// As MainForm's constructor does.
        /// </summary>
        private static void SetTranslation(string culture)
        {
            // Same order as MainForm's constructor: set the rule, hand LOC to VelriRix, then pick
            // the language.
            StaticGlobals.LOC.SetRule(StaticGlobals.translateRuleFunction);
            StaticGlobals.VelriRix.SetTranslate(StaticGlobals.LOC);
            StaticGlobals.LOC.SetLanguage(culture);
        }

        [Fact]
        public void MakeSignature_EndsInTheServiceRefusal_Translated()
        {
            int port = FreePort();
            // Returns the running HttpListener, which finally closes.
            HttpListener server = LicenceServer.Server.Start(port);
            string old = SetServiceUrl("http://127.0.0.1:" + port + "/pwg3service.asmx");
            try
            {
                SetTranslation("it-IT");
                DeviceFolder.Create();
                Assert.Equal(1, StaticGlobals.PWGIII.Connect());
                // With the server up, VelriRix reports a connection, unlike the third test.
                Assert.True(StaticGlobals.VelriRix.IsConnected());

                string message = "";
                int outcome = StaticGlobals.MakeSignature(0, ref message);

                Assert.Equal((int)CVelriRix.Error.PWGS_ENOAUTH, outcome);
                // The refusal arrives already translated into the chosen Italian.
                Assert.Equal("Non autorizzato", message);
            }
            finally
            {
                SetServiceUrl(old);
                server.Close();
                // LOC is global, so the language is reset to English for later tests.
                StaticGlobals.LOC.SetLanguage("en-US");
            }
        }

        [Fact]
        public void EraseDevice_NeedsTheServiceKey_AndEndsInItsRefusal()
        {
            int port = FreePort();
            HttpListener server = LicenceServer.Server.Start(port);
            string old = SetServiceUrl("http://127.0.0.1:" + port + "/pwg3service.asmx");
            try
            {
                SetTranslation("en-US");
                string device = DeviceFolder.Create();
                Assert.Equal(1, StaticGlobals.PWGIII.Connect());
                // Read before the erase to prove afterwards that the refusal left it untouched.
                byte[] unique = System.IO.File.ReadAllBytes(System.IO.Path.Combine(device, "data", "UNIQUE.BIN"));

                string message = "";
                Assert.Equal((int)CVelriRix.Error.PWGS_ENOAUTH, StaticGlobals.EraseDevice(0, ref message));
                Assert.Equal("Not authorized", message);
                // A refused erase leaves UNIQUE.BIN byte for byte as it was.
                Assert.Equal(unique, System.IO.File.ReadAllBytes(System.IO.Path.Combine(device, "data", "UNIQUE.BIN")));
            }
            finally
            {
                SetServiceUrl(old);
                server.Close();
            }
        }

        [Fact]
        public void MakeSignature_WithoutService_GivesWebServiceException()
        {
            // The port was free a moment ago and nothing listens on it, so no service can be
            // reached.
            string old = SetServiceUrl("http://127.0.0.1:" + FreePort() + "/pwg3service.asmx");
            try
            {
                SetTranslation("en-US");
                Assert.False(StaticGlobals.VelriRix.IsConnected());

                string message = "";
                int outcome = StaticGlobals.MakeSignature(0, ref message);

                // With no service, the result is PWGS_EWBSEXCEPTION and its English text.
                Assert.Equal((int)CVelriRix.Error.PWGS_EWBSEXCEPTION, outcome);
                Assert.Equal("Web service not reachable", message);
            }
            finally
            {
                SetServiceUrl(old);
            }
        }
    }//class VelriRixTests
}//namespace
