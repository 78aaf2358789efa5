/*
 * Base for a chain of handlers: each one processes a printer record and may pass it on to the
 * successor given through SetSuccessor.
 */
namespace ClonerMetro.WidgetInstallUninstallUpdate
{
    public abstract class InstallUninstallUpdateWidgetHandler
    {
        protected InstallUninstallUpdateWidgetHandler successor;
        public abstract bool ProcessRequest(PRINT_SETTING printerSetting);
        public void SetSuccessor(InstallUninstallUpdateWidgetHandler successor)
        {
            this.successor = successor;
        }
    }
}
