/*
 * Checks only the ID of a WidgetAppInfo before an uninstall command file is built. It throws
 * InvalidWidgetAppInfoException unless the ID is non-empty and exactly 8 bytes in UTF-8, and
 * otherwise returns CHAIN_DATA_HANDLED.
 */
using System.Text;
using ClonerMetro.Common.JSon;
using ClonerMetro.HandleException.Exceptions;
using ClonerMetro.Common.Validation.Base;

namespace ClonerMetro.Common.Validation.ValidationHandler
{
    public class WidgetAppInfoCreateUninstallCmdFileValidationHandler
        : IChainHandler<WidgetAppInfo>
    {
        public HandlerResult ProcessRequest(WidgetAppInfo requestData)
        {
            // The byte count is taken from the UTF-8 encoding, so multi-byte characters count more
            // than once toward the 8.
            UTF8Encoding encoding = new UTF8Encoding();

            //check id
            if (string.IsNullOrEmpty(requestData.ID)
                            || encoding.GetBytes(requestData.ID).Length != 8)
                throw new InvalidWidgetAppInfoException("ID of widget app is not type of string");

            return HandlerResult.CHAIN_DATA_HANDLED;
        }

    }
}
