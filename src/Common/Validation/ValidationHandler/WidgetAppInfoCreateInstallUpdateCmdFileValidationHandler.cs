/*
 * Checks a WidgetAppInfo before an install or update command file is built from it, and returns
 * CHAIN_DATA_HANDLED only if every check passes. Checks run in a fixed order: the ID's UTF-8 byte
 * length, then the three version parts, then the three framework parts, then whether the local
 * widget file exists and how large it is. The first failed check throws
 * InvalidWidgetAppInfoException, so a caller learns of only one problem per call.
 */
using System;
using System.Text;
using System.IO;
using ClonerMetro.Common.JSon;
using ClonerMetro.HandleException.Exceptions;
using ClonerMetro.Common.Validation.Base;

namespace ClonerMetro.Common.Validation.ValidationHandler
{
    public class WidgetAppInfoCreateInstallUpdateCmdFileValidationHandler
        : IChainHandler<WidgetAppInfo>
    {
        public HandlerResult ProcessRequest(WidgetAppInfo requestData)
        {
            // The ID must be non-empty and exactly 8 bytes once encoded as UTF-8, which is not the
            // same as 8 characters: "ABCD1234" is 8 bytes and passes, "éééé" is also 8 bytes and
            // passes, but "ABCDEFGÉ" is 9 bytes and fails.
            UTF8Encoding encoding = new UTF8Encoding();

            //check id
            if (string.IsNullOrEmpty(requestData.ID)
                            || encoding.GetBytes(requestData.ID).Length != 8)
                throw new InvalidWidgetAppInfoException("ID of widget app is not type of string");

            //check version
            int version_major = 0;
            // int.TryParse with its default style accepts surrounding whitespace and a leading
            // sign, so " -3" passes, while null, "" and out-of-range text such as "3000000000"
            // fail.
            if (!int.TryParse(requestData.Version.Major, out version_major))
                throw new InvalidWidgetAppInfoException("Version's major of widget app is not type of integer");

            int version_minor = 0;
            if (!int.TryParse(requestData.Version.Minor, out version_minor))
                throw new InvalidWidgetAppInfoException("Version's minor of widget app is not type of integer");

            int version_rev = 0;
            if (!int.TryParse(requestData.Version.Revision, out version_rev))
                throw new InvalidWidgetAppInfoException("Version's revision of widget app is not type of integer");

            //check framework
            int framework_major = 0;
            // The framework parts are parsed by the same rules as the version parts above.
            if (!int.TryParse(requestData.Framework.Major, out framework_major))
                throw new InvalidWidgetAppInfoException("Framework's major of widget app is not type of integer");

            int framework_minor = 0;
            if (!int.TryParse(requestData.Framework.Minor, out framework_minor))
                throw new InvalidWidgetAppInfoException("Framework's minor of widget app is not type of integer");

            int framework_rev = 0;
            if (!int.TryParse(requestData.Framework.Revision, out framework_rev))
                throw new InvalidWidgetAppInfoException("Framework's revision of widget app is not type of integer");

            //check widget's app file exist
            if (!File.Exists(requestData.Widget_LocalPath))
                throw new InvalidWidgetAppInfoException("Widget app's file is not exist");

            // The file length has to fit in an Int32: a file of 2,147,483,648 bytes is rejected,
            // and one a single byte smaller passes.
            FileInfo widget_file_info = new FileInfo(requestData.Widget_LocalPath);
            if (widget_file_info.Length > (long)Int32.MaxValue)
                throw new InvalidWidgetAppInfoException("Widget app's file is too large to transfer to printer");

            return HandlerResult.CHAIN_DATA_HANDLED;
        }

    }
}
