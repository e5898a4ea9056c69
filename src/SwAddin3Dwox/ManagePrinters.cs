using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SwAddin3Dwox
{
    /// <summary>
    /// The user's printers, read from printer\printer_list.ini beside the add-in: one printer a line,
    /// "connection-type printer-id model name", the name may hold spaces.
    /// </summary>
    public class ManagePrinters
    {
        /// <summary>
        /// (connection type, name, model, printer id) of each printer, in file order.
        /// </summary>
        public List<Tuple<string, string, string, string>> myPrinters = new List<Tuple<string, string, string, string>>();
        public int defaultIdx = -1;

        public ManagePrinters(SwAddin addin)
        {
            string listPath = addin.currentPath + "\\printer\\printer_list.ini";
            if (File.Exists(listPath))
            {
                foreach (string line in File.ReadAllLines(listPath))
                {
                    string[] token = line.Trim().Split(new char[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
                    if (token.Length == 4)
                    {
                        myPrinters.Add(Tuple.Create(token[0], token[3], token[2], token[1]));
                    }
                }
            }
            defaultIdx = myPrinters.Count > 0 ? 0 : -1;
        }

        public string[] getPrinterList()
        {
            return myPrinters.Select(p => p.Item2).ToArray();
        }
    }
}
