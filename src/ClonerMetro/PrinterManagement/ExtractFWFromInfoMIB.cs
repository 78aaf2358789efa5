/*
 * Pulls a firmware version out of printer description text. It takes the second ';'-separated
 * segment of sysDescr, splits it on commas, and the first token holding the ESS or Controller key
 * gives the version. If that yields nothing, the same ESS search runs on hrDevicesDescr. The
 * result is an empty string when neither text matches.
 */
using System;
using System.Linq;
using ClonerMetro.Common;

namespace ClonerMetro.PrinterManagement
{
    /// <summary>
    /// Date:28/03/2015
    /// Get FW version from SNMP Information
    /// </summary>
    public static class ExtractFWFromInfoMIB
    {
        /// <summary>
        /// Three characters long, matching the Substring(3) below that strips the key from the
        /// token.
        /// </summary>
        private const string KEY_ESS = "ESS";
        private const string KEY_CONTROLLER = "Controller";

        /// <summary>
        /// sysDescr is split without a null check, so it must be non-null. hrDevicesDescr must also
        /// be non-null whenever the first pass finds nothing.
        /// </summary>
        public static string GetFWFromInfoMIB(string sysDescr, string hrDevicesDescr)
        {
            string[] arrayFWInfo = sysDescr.Split(';');
            string FWInfo = string.Empty;

            if (arrayFWInfo.Length > 1)
            {
                foreach (string t in arrayFWInfo[1].Split(','))
                {
                    string stringSplit = t.Trim();
                    if (stringSplit.Contains(KEY_ESS))
                    {
                        // Drops the token's first three characters and trims. For example, "X;ESS
                        // 1.2, Y" gives the segment "ESS 1.2, Y", then the token "ESS 1.2", then
                        // "1.2".
                        FWInfo = stringSplit.Substring(3, stringSplit.Length - 3).Trim();
                        break;
                    }
                    else if (stringSplit.Contains(KEY_CONTROLLER))//For M181 format data Controller
                    {
                        // Drops the ten characters of "Controller". Only sysDescr is searched for
                        // this key; the fallback looks for ESS alone.
                        FWInfo = stringSplit.Substring(10, stringSplit.Length - 10).Trim();
                        break;
                    }
                }
            }

            if(string.IsNullOrEmpty(FWInfo))
            {
                //in some cases finding from OID = .1.3.6.1.2.1.1.1
                //backup by read HDR device description instance
                string[] arrayHdrFWInfo = hrDevicesDescr.Split(';');
                if (arrayHdrFWInfo.Length > 1)
                {
                    foreach (string t in arrayHdrFWInfo[1].Split(','))
                    {
                        string stringSplit = t.Trim();
                        if (stringSplit.Contains(KEY_ESS))
                        {
                            FWInfo = stringSplit.Substring(3, stringSplit.Length - 3).Trim();
                            break;
                        }
                    }
                }
            }

            return FWInfo;
        }
    }
}
