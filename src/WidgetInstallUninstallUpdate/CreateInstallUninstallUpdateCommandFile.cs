/*
 * One link in a chain of handlers that prepares widget operations for a printer; it turns the
 * printer's listCommand entries into a single command file on disk. Each widget is validated
 * against its command, and entries with validation errors are skipped. Delete commands carry only
 * the widget ID, while install and update commands carry the parsed version, framework version,
 * file size and the widget file's bytes. The file path is stored in operationCommandFilePath, and
 * the printer record is then passed to the successor if there is one.
 */
namespace ClonerMetro.WidgetInstallUninstallUpdate
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using ClonerMetro.Common;
    using ClonerMetro.Common.CommandFile;
    using ClonerMetro.Common.Validation.Base;
    using ClonerMetro.Common.Validation.ValidationConstructor;
    using ClonerMetro.Common.FileCreator;
    using ClonerMetro.Common.JSon;

    public class CreateInstallUninstallUpdateCommandFile : InstallUninstallUpdateWidgetHandler
    {
        private PRINT_SETTING printer;

        public PRINT_SETTING Printer
        {
            get
            {
                // Reads take the same lock as ProcessRequest, so a caller never reads the record
                // while it is being processed.
                lock (this)
                {
                    return this.printer;
                }
            }
        }

        public override bool ProcessRequest(PRINT_SETTING printerSetting)
        {
            lock (this)
            {
                // Initial Result
                bool result = false;
                // Stays null when there is no command list or every entry failed validation, and
                // in that case no file is written.
                INSTALL_UNINSTALL_UPDATE_CMD_FILE? installUninstallUpdateCmdFile = null;

                // Set Declare Value.
                this.printer = printerSetting;

                // Process creating file.
                if (this.printer.listCommand != null)
                {
                    // Create List Command Byte Array
                    byte[] listCmds = new byte[0];
                    foreach(KeyValuePair<WidgetAppInfo, E_WOPS_CMD> widget in this.printer.listCommand)
                    {
                        // A new validation chain is built for each entry because its rules depend
                        // on the command type.
                        ChainManager<WidgetAppInfo> validationJob = new WidgetAppInfoValidationConstructor(widget.Value).Construct();
                        List<Exception> errorMessages;
                        validationJob.ProcessRequest(widget.Key, out errorMessages);

                        if (errorMessages.Count <= 0)
                        {
                            if (widget.Value == E_WOPS_CMD.WOPS_CMD_DELETE)
                            {
                                WOPS_CMD_DELETE_STR cmdDelete = new WOPS_CMD_DELETE_STR(widget.Key.ID);

                                listCmds = Common.Utilities.AppendByteArray(listCmds, cmdDelete.ToByteArray());
                            }
                            else
                            {
                                long fileSize = new FileInfo(widget.Key.Widget_LocalPath).Length;
                                // Version and framework parts are parsed with int.Parse, so any
                                // non-numeric part throws, and the file length is cast to int.
                                WOPS_CMD_INSTALL_OR_UPDATE_WIDGET_STR cmdInstallOrUpdateWidget =   new WOPS_CMD_INSTALL_OR_UPDATE_WIDGET_STR(
                                                widget.Value,
                                                widget.Key.ID,
                                                new WGT_VER_INF(int.Parse(widget.Key.Version.Major), int.Parse(widget.Key.Version.Minor), int.Parse(widget.Key.Version.Revision)),
                                                new WGT_FRMWK_INF(int.Parse(widget.Key.Framework.Major), int.Parse(widget.Key.Framework.Minor), int.Parse(widget.Key.Framework.Revision)),
                                                (int)fileSize,
                                                File.ReadAllBytes(widget.Key.Widget_LocalPath));

                                listCmds = Common.Utilities.AppendByteArray(listCmds, cmdInstallOrUpdateWidget.ToByteArray());
                            }
                        }
                    }

                    // Create Install Uninstall Update Command File
                    if (listCmds.Length > 0)
                    {
                        installUninstallUpdateCmdFile = new INSTALL_UNINSTALL_UPDATE_CMD_FILE(listCmds);
                    }
                }

                if (installUninstallUpdateCmdFile != null)
                {
                    // The file name is keyed by the printer's sysOID, so printers with the same
                    // sysOID share one command file path.
                    string pathCommandFile = Path.Combine(AppSetting.gsTempAppDataFolder, this.printer.sysOID + "_cmdFile.data");

                    IClonerFileCreator fileCreator = new CreatorFile();

                    fileCreator.CreateFile(installUninstallUpdateCmdFile.Value.ToByteArray(), pathCommandFile);

                    // Success is confirmed by checking that the file exists after creation.
                    if (File.Exists(pathCommandFile))
                    {
                        this.printer.operationCommandFilePath = pathCommandFile;
                        result = true;
                    }
                }

                // Go to next of Chain.
                if (this.successor != null)
                {
                    // When a successor exists, its result replaces this handler's result, so the
                    // chain returns the outcome of its last link.
                    result = this.successor.ProcessRequest(this.printer);
                }

                return result;
            }
        }
    }
}
