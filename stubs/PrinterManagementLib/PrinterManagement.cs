// Stand-in for the PrinterManagement library that talks to the printers (devices that cannot be had here).
// Each printer is a folder printer/<printer id>/ under the path given to setGlobal; its status.ini holds
// the printer's state, one "key value" a line, and transferred files land in that folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace PrinterManagementLib
{
    public class PrinterManagement : IPrinterManagement
    {
        public event IPrinterManagementEvents_transferPerEventHandler transferPer;

        private string defaultPath;
        private string printerId;
        private volatile bool cancelled;

        public void setGlobal(string p_pConnType, string p_pId, string p_defaultPath)
        {
            printerId = p_pId;
            defaultPath = p_defaultPath;
        }

        private string folder(string id)
        {
            return (id == null || defaultPath == null) ? null : Path.Combine(defaultPath, "printer", id);
        }

        private string value(string key)
        {
            string dir = folder(printerId);
            if (dir == null || !File.Exists(Path.Combine(dir, "status.ini")))
                return "";
            foreach (string line in File.ReadAllLines(Path.Combine(dir, "status.ini")))
            {
                string[] kv = line.Trim().Split(new char[] { ' ' }, 2);
                if (kv[0] == key)
                    return kv.Length > 1 ? kv[1].Trim() : "";
            }
            return "";
        }

        private int number(string key)
        {
            int n;
            return int.TryParse(value(key), out n) ? n : 0;
        }

        public bool checkNetwork() { return value("network") != "0"; }
        public bool checkConnection() { string dir = folder(printerId); return dir != null && Directory.Exists(dir); }
        public bool checkCylarelMachine() { return value("maker") == "1"; }
        public string getUserPrinterName() { return value("name"); }
        public string getModel() { return value("model"); }
        public string getStatus() { return value("status"); }
        public string getSecurityValue() { return value("security"); }
        public int getFilaLength() { return number("length"); }
        public int getFilaRemains() { return number("remains"); }
        public string getFilaMaterial() { return value("material"); }
        public string getFilaColor() { return value("color"); }
        public bool getOpenMaterial() { return value("open_material") == "1"; }

        /// <summary>
        /// Copies the file into the printer's folder on a worker thread in 50 chunks (about 1.5 s),
        /// raising transferPer 0..100; -1 when the printer refuses it (no folder, no file, wrong password).
        /// </summary>
        public void startFileTransfer(string p_pConnType, string p_pFilePath, string p_pId, object p_pwd)
        {
            printerId = p_pId;
            string dir = folder(p_pId);
            string security = value("security");
            string password = security.StartsWith("1") ? security.Substring(1).Trim() : null;
            string source = (p_pFilePath ?? "").Replace('\\', Path.DirectorySeparatorChar);
            cancelled = false;
            new Thread(() =>
            {
                if (dir == null || !Directory.Exists(dir) || !File.Exists(source)
                    || (password != null && password != ((p_pwd as string) ?? "")))
                {
                    transferPer?.Invoke(-1);
                    return;
                }
                string target = Path.Combine(dir, Path.GetFileName(source));
                byte[] data = File.ReadAllBytes(source);
                int chunk = Math.Max(1, (data.Length + 49) / 50);
                using (FileStream fs = File.Create(target))
                {
                    for (int done = 0; done < data.Length && !cancelled; done += chunk)
                    {
                        transferPer?.Invoke(done * 100 / data.Length);
                        fs.Write(data, done, Math.Min(chunk, data.Length - done));
                        Thread.Sleep(30);
                    }
                }
                if (cancelled)
                    File.Delete(target);
                else
                    transferPer?.Invoke(100);
            }) { IsBackground = true }.Start();
        }

        public void cancelPrint()
        {
            cancelled = true;
        }
    }
}
