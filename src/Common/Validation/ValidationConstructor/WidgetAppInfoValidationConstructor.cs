using ClonerMetro.Common.CommandFile;
using ClonerMetro.Common.JSon;
using ClonerMetro.Common.Validation.Base;
using ClonerMetro.Common.Validation.ValidationHandler;

namespace ClonerMetro.Common.Validation.ValidationConstructor
{
    public class WidgetAppInfoValidationConstructor
    {
        private readonly E_WOPS_CMD cmd;

        public WidgetAppInfoValidationConstructor(E_WOPS_CMD cmd)
        {
            this.cmd = cmd;
        }

        public ChainManager<WidgetAppInfo> Construct()
        {
            if (cmd == E_WOPS_CMD.WOPS_CMD_DELETE)
            {
                return new ChainManager<WidgetAppInfo>().Add(new WidgetAppInfoCreateUninstallCmdFileValidationHandler());
            }
            return new ChainManager<WidgetAppInfo>().Add(new WidgetAppInfoCreateInstallUpdateCmdFileValidationHandler());
        }
    }
}
