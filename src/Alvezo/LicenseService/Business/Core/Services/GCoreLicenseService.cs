/*
 * Talks to a license-monitoring service on the local machine through the SAMApi monitoring
 * interface to read installed licenses, check new ones and send notifications. Every service call
 * follows the same sequence: create a monitoring object, require it to be an ISAMMonitoring3,
 * connect, issue one request, and disconnect in a finally block. License lists come back through
 * the JsonData callback, which stores them in the shared _json field for the read methods. Before
 * Check contacts the service, it decodes licenses locally with LicgenContext and scans their
 * vendor info.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using com.sntl.licgen.parser;
using Alvezo.LicenseService.Business.Core.Models;

namespace Alvezo.LicenseService.Business.Core.Services
{
    public interface IGCoreLicenseService
    {
        LicenseInfo ReadLicenseInfo();

        string ReadLicenseInfoAsJson();

        IEnumerable<string> FilterSmartLicense(string[] licenses, bool onlyUpgradeLicenses);

        bool Check(string[] licenses, out TSAMMonitoringErrors? errors);
    
        void NotifyNewLicencesInstalled();

        void NotifyStartRevocation();
    }

    /// <summary>
    /// Mirrors one entry of the error JSON returned by the check command. Because Check
    /// deserializes case-insensitively, property names only need to match up to letter case. The
    /// nullable counters stay null when the JSON omits them.
    /// </summary>
    public class TSAMMonitoringError
    {
        public SAMApi.TSAMMonitoringErrorCode Code { get; set; }
        public string CodeStr { get; set; } = string.Empty;
        public string Message { get; set; } = null!;
        public string Eid { get; set; } = string.Empty;
        public string Activation { get; set; } = string.Empty;
        public string Feature { get; set; } = string.Empty;
        public int? CamConnectCount { get; set; } = null;
        public int? Days { get; set; } = null;
        public int? UpgradeQuantity { get; set; } = null;
        public string Name { get; set; } = string.Empty;

        public string Sku { get; set; } = string.Empty;
    }

    public class TSAMMonitoringErrors
    {
        public TSAMMonitoringError[] Result { get; set; } = null!;
    }

    public class GCoreLicenseService: IGCoreLicenseService, SAMApi.IJsonCallback
    {
        const string ip = "localhost";
        private string _json = string.Empty;

        public GCoreLicenseService()
        {
        }

        #region SAMApi.IJsonCallback
        /// <summary>
        /// Invoked by the monitoring interface while GetLicenceListAsJson runs. It keeps only the
        /// latest payload and ignores DataType.
        /// </summary>
        public void JsonData(string Data, int DataType)
        {
            _json = Data;
        }
        #endregion SAMApi.IJsonCallback

        /// <summary>
        /// Returns true only when creation returns 0, the connection succeeds, the list request
        /// reports success and the callback has left a non-empty payload in _json. _json is cleared
        /// first so that a failed attempt cannot hand back the previous call's data.
        /// </summary>
        private bool GetLicenseFromSAM()
        {
            _json = string.Empty;
            if (GngSAMApiInterface.CreateMonitoringObject(out SAMApi.ISAMMonitoring? iface, IntPtr.Zero) == 0)
            {
                try
                {
                    if (iface == null || (iface is not SAMApi.ISAMMonitoring3)) return false;
                    SAMApi.ISAMMonitoring3 iface3 = (iface as SAMApi.ISAMMonitoring3)!;
                    // Both Connect's return value and its out flag must be true before the list is
                    // requested.
                    if (iface3.Connect(out bool connectionSucceeded, ip, 3000) && connectionSucceeded && iface3.GetLicenceListAsJson(this, 1))     
                    {
                        return _json != string.Empty;
                    }
                }
                finally
                {
                    iface.Disconnect();
                }
            }
            return false;
        }

        /// <summary>
        /// Uses default System.Text.Json options, so property names in the payload must match the
        /// models exactly, including case. Null means the fetch failed.
        /// </summary>
        public LicenseInfo? ReadLicenseInfo()
        {
            if (GetLicenseFromSAM())
            {
                return JsonSerializer.Deserialize<LicenseInfo>(_json);
            }
            return null;
        }

        /// <summary>
        /// Ignores whether the fetch succeeded and returns whatever the callback stored. That is
        /// the empty string when the callback never ran.
        /// </summary>
        public string ReadLicenseInfoAsJson()
        {
            GetLicenseFromSAM();

            return _json;
        }

        public string DecodeLicense(string license)
        {
            LicgenContext lic = new LicgenContext();
            string xml = lic.parse(license);
            return xml;
        }

        /// <summary>
        /// Returns the text between the first &lt;section&gt; and the first &lt;/section&gt;, or
        /// empty when either tag is missing or the closing tag does not follow the opening one. For
        /// example, "&lt;a&gt;xy&lt;/a&gt;" with section "a" gives index 3 and end 5, so the result
        /// is "xy". "&lt;a&gt;&lt;/a&gt;" gives 3 for both and returns empty.
        /// </summary>
        public string DecodeXML(string license, string section)
        {
            string key1 = "<" + section + ">";
            string key2 = "</" + section + ">";
            int index = license.IndexOf(key1);
            if (index < 0) return string.Empty;
            index += key1.Length;
            int end = license.IndexOf(key2);
            if (end < 0 || end <= index) return string.Empty;
            return license.Substring(index, end - index);
        }

        /// <summary>
        /// Keeps a license when its base64 vendor info, decoded as UTF-8, contains "SWID". When
        /// onlyUpgradeLicenses is true, the vendor info must also contain "upgsku"="U_. A license
        /// without a licenseVendorInfo section yields an empty string, decodes to no bytes and is
        /// dropped. Invalid base64 makes Convert.FromBase64String throw, which aborts the whole
        /// call. Kept licenses stay in input order.
        /// </summary>
        public IEnumerable<string> FilterSmartLicense(string[] licenses, bool onlyUpgradeLicenses)
        {
            List<string> licenseList = new();
            foreach (var license in licenses)
            {
                var xml = DecodeLicense(license);
                var vendorInfoB64 = DecodeXML(xml, "licenseVendorInfo");
                var vendorInfoXml = Convert.FromBase64String(vendorInfoB64);
                string vendorInfoString = Encoding.UTF8.GetString(vendorInfoXml);
                bool isSmartLicense = vendorInfoString.Contains("SWID");
                bool isUpgradeLicense = vendorInfoString.Contains("\"upgsku\"=\"U_");
                if (isSmartLicense && (!onlyUpgradeLicenses || isUpgradeLicense)) licenseList.Add(license);
            }
            return licenseList;
        }

        public bool ContainsGCoreUpgradeLicense(string[] licenses)
        {
            return FilterSmartLicense(licenses, true).Any();

        }

        /// <summary>
        /// Returns true with errors null, without contacting the service, when no license qualifies
        /// as a smart upgrade license. Otherwise the service's error code decides the result, and a
        /// non-OK code leaves the parsed error list in errors. Any earlier failure, including
        /// SAMCommand returning false, produces a single SAM_ConnectFailed entry and returns false.
        /// </summary>
        public bool Check(string[] licenses, out TSAMMonitoringErrors? errors)
        {
            errors = null;
            if (!FilterSmartLicense(licenses, true).Any()) return true;
            if (GngSAMApiInterface.CreateMonitoringObject(out SAMApi.ISAMMonitoring? iface, IntPtr.Zero) == 0)
            {
                try
                {
                    if (iface != null && iface is SAMApi.ISAMMonitoring3)
                    {
                        SAMApi.ISAMMonitoring3 ifaceEx = (iface as SAMApi.ISAMMonitoring3)!;
                        if (ifaceEx != null && ifaceEx.Connect(out bool connectionSucceeded, ip, 3000) && connectionSucceeded)
                        {
                            // All licenses are sent in one command, separated by CRLF.
                            string license = String.Join("\r\n", licenses);
                            if (ifaceEx.SAMCommand(SAMApi.TSAMMonitoringCommandType.SAMCommand_CheckNewLicences, license, out SAMApi.TSAMMonitoringErrorCode errCode, out string json))
                            {
                                if (errCode != SAMApi.TSAMMonitoringErrorCode.SAM_OK)
                                {

                                    var options = new JsonSerializerOptions
                                    {
                                        PropertyNameCaseInsensitive = true,
                                    };

                                    errors = JsonSerializer.Deserialize<TSAMMonitoringErrors>(json, options)!;
                                }
                                return errCode == SAMApi.TSAMMonitoringErrorCode.SAM_OK;
                            }
                        }
                    }
                }
                finally
                {
                    iface.Disconnect();
                }
            }
            errors = new TSAMMonitoringErrors
            {
                Result = new TSAMMonitoringError[]
                {
                    new TSAMMonitoringError 
                    {
                        Code = SAMApi.TSAMMonitoringErrorCode.SAM_ConnectFailed,
                        Message = "Can not connect to GCore SAM or interface invalid"
                    }
                }
            };
            return false;
        }

        /// <summary>
        /// The command's error code and JSON reply are discarded, and creation or connection
        /// failures are ignored, so callers get no feedback.
        /// </summary>
        public void NotifyNewLicencesInstalled()
        {
            if (GngSAMApiInterface.CreateMonitoringObject(out SAMApi.ISAMMonitoring? iface, IntPtr.Zero) == 0)
            {
                try
                {
                    if (iface == null || (iface is not SAMApi.ISAMMonitoring3)) return;
                    SAMApi.ISAMMonitoring3 iface3 = (iface as SAMApi.ISAMMonitoring3)!;
                    if (iface3.Connect(out bool connectionSucceeded, ip, 3000) && connectionSucceeded)
                    {
                        iface3.SAMCommand(SAMApi.TSAMMonitoringCommandType.SAMCommand_NotifyNewLicences, string.Empty, out SAMApi.TSAMMonitoringErrorCode result, out string json);
                    }
                }
                finally
                {
                    iface.Disconnect();
                }
            }
        }

        /// <summary>
        /// Works like NotifyNewLicencesInstalled but sends the ExploreLicences command. The reply
        /// is not inspected.
        /// </summary>
        public void NotifyStartRevocation()
        {
            if (GngSAMApiInterface.CreateMonitoringObject(out SAMApi.ISAMMonitoring? iface, IntPtr.Zero) == 0)
            {
                try
                {
                    if (iface == null || (iface is not SAMApi.ISAMMonitoring3)) return;
                    SAMApi.ISAMMonitoring3 iface3 = (iface as SAMApi.ISAMMonitoring3)!;
                    if (iface3.Connect(out bool connectionSucceeded, ip, 3000) && connectionSucceeded)
                    {
                        iface3.SAMCommand(SAMApi.TSAMMonitoringCommandType.SAMCommand_ExploreLicences, string.Empty, out SAMApi.TSAMMonitoringErrorCode result, out string json);
                    }
                }
                finally
                {
                    iface.Disconnect();
                }
            }
        }
    }
}
