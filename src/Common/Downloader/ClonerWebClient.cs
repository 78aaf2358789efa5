/*
 * Extends WebClient so that every request it creates gets a timeout taken from application
 * settings according to TimeoutType, or a timeout passed in directly.
 */
using System;
using System.ComponentModel;
using System.Net;

namespace ClonerMetro.Common.Downloader
{
    [DesignerCategory("Code")]
    public class ClonerWebClient : WebClient
    {
        /// <summary>
        /// Starts at the general URL-access timeout; each request uses whatever value this holds at
        /// the moment the request is created.
        /// </summary>
        private int defaulTimeOut = AppSetting.gAppSetting.accessURLTimeout;
        private TimeoutType timeoutType;

        /// <summary>
        /// Write-only; assigning it replaces any timeout given to the int constructor.
        /// </summary>
        public TimeoutType TimeoutType
        {
            set
            {
                timeoutType = value;
                SetTimeoutBaseOnTimeoutType();
            }
        }

        public ClonerWebClient()
            : base()
        {
        }
        public ClonerWebClient(int timeout)
            : base()
        {
            defaulTimeOut = timeout;
        }
        
        public ClonerWebClient(TimeoutType timeoutType)
            : base()
        {
            this.timeoutType = timeoutType;
            SetTimeoutBaseOnTimeoutType();
        }

        /// <summary>
        /// BackupTimeout and GetPrinterInfoTimeout map to their own settings; every other type
        /// falls back to accessURLTimeout.
        /// </summary>
        private void SetTimeoutBaseOnTimeoutType()
        {
            int timeout = AppSetting.gAppSetting.accessURLTimeout;
            if (timeoutType == TimeoutType.BackupTimeout)
            {
                timeout = AppSetting.gAppSetting.accessBkupFileTimeout;
            }
            else if (timeoutType == TimeoutType.GetPrinterInfoTimeout)
            {
                timeout = AppSetting.gAppSetting.accessPrinterWgInfoTimeout;
            }
            defaulTimeOut = timeout;
        }
        protected override WebRequest GetWebRequest(Uri address)
        {
            var result = base.GetWebRequest(address);
            // WebRequest.Timeout is in milliseconds, so the setting values are used as
            // milliseconds.
            result.Timeout = defaulTimeOut;

            return result;
        }
    }
}
