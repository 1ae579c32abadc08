/*
 * Builds a machine identifier string from WMI. ComputerCode joins the system product identifiers,
 * the first disk serial and the first processor id with commas, computing them once and caching
 * the result for the process. Each getter catches its own failures, so a missing class or null
 * property gives an empty or "unknow" part instead of an exception.
 */
using System;

namespace DorsaVo.BaseCom.Util
{
	public class ComputerTools
	{
		private static string _ComputerCode = "";
		public static string ComputerCode
		{
			get
			{
                // The joined string always contains two commas, so after the first computation it
                // is never "" and WMI is not queried again.
                if (ComputerTools._ComputerCode == "")
                {
                    ComputerTools._ComputerCode = string.Format("{0},{1},{2}", GetSystemId(), GetDiskID(), GetCpuID());
                }
				return ComputerTools._ComputerCode;
			}
		}

        public static string GetSystemId()
        {
            string text = "";
            try
            {
                System.Management.ManagementClass managementClass = new System.Management.ManagementClass("Win32_ComputerSystemProduct");
                System.Management.ManagementObjectCollection instances = managementClass.GetInstances();
                foreach (System.Management.ManagementObject mo in instances)
                {
                    // Concatenates IdentifyingNumber and UUID of every instance. A null property
                    // throws, and the catch returns whatever was gathered before it.
                    text += mo.Properties["IdentifyingNumber"].Value.ToString().Trim();
                    text += mo.Properties["UUID"].Value.ToString().Trim();
                }
            }
            catch
            {
            }
            return text;
        }
        public static string GetCpuID()
        {
            try
            {
                string text = "";
                System.Management.ManagementClass managementClass = new System.Management.ManagementClass("Win32_Processor");
                System.Management.ManagementObjectCollection instances = managementClass.GetInstances();
                foreach (System.Management.ManagementObject mo in instances)
                {
                    // Takes the first non-empty ProcessorId. A WMI failure or null property
                    // returns "unknow" rather than an empty string.
                    text = mo.Properties["ProcessorId"].Value.ToString().Trim();
                    if (text != "")
                    {
                        break;
                    }
                }
                return text;
            }
            catch
            {
                return "unknow";
            }
        }
        public static string GetDiskID()
        {
            string text = "";
            try
            {
                System.Management.ManagementClass managementClass = new System.Management.ManagementClass("Win32_PhysicalMedia");
                System.Management.ManagementObjectCollection instances = managementClass.GetInstances();
                foreach (System.Management.ManagementObject mo in instances)
                {
                    // The per-instance try lets a device whose SerialNumber is null be skipped, so
                    // the loop moves on to the next one.
                    try
                    {
                        text = mo.Properties["SerialNumber"].Value.ToString().Trim();
                    }
                    catch
                    {
                    }
                    if (text != "")
                    {
                        break;
                    }
                }
            }
            catch
            {
            }
            return text;
        }
    }
}
