/*
 * A static wrapper over the termb.dll reader library that copies the fields of a card into a
 * BaseDataModel under lower-case column names. OpenCardReader opens a port and GetPersonInfo()
 * reads the card. CloseCardReader closes the port, and the native library keeps the connection
 * between these calls. GetPersonInfo(int) runs the whole open, read and close sequence in one
 * call. Failures come back as false, null or -1 instead of exceptions.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using DorsaVo.BaseCom.Model;
using DorsaVo.BaseCom.Util;

namespace DorsaVo.BaseCom
{
	public class PersonICard
	{
		[DllImport("termb.dll", EntryPoint = "InitComm")]
		private static extern int InitComm(int X);

		[DllImport("termb.dll", EntryPoint = "CloseComm")]
		private static extern int CloseComm();

		[DllImport("termb.dll", EntryPoint = "Authenticate")]
		private static extern int Authenticate();

		[DllImport("termb.dll", EntryPoint = "Read_Content")]
		private static extern int Read_Content(int Active);

		[DllImport("termb.dll", EntryPoint = "GetPeopleName")]
		private static extern int GetPeopleName(StringBuilder lpBuffer, uint strLen);

		[DllImport("termb.dll", EntryPoint = "GetPeopleAddress")]
		private static extern int GetPeopleAddress(StringBuilder lpBuffer, uint strLen);

		[DllImport("termb.dll", EntryPoint = "GetPeopleIDCode")]
		private static extern int GetPeopleIDCode(StringBuilder lpBuffer, uint strLen);

		[DllImport("termb.dll", EntryPoint = "GetPeopleBirthday")]
		private static extern int GetPeopleBirthday(StringBuilder lpBuffer, uint strLen);

		[DllImport("termb.dll", EntryPoint = "GetPeopleNation")]
		private static extern int GetPeopleNation(StringBuilder lpBuffer, uint strLen);

		[DllImport("termb.dll", EntryPoint = "GetPeopleSex")]
		private static extern int GetPeopleSex(StringBuilder lpBuffer, uint strLen);

		[DllImport("termb.dll", EntryPoint = "GetDepartment")]
		private static extern int GetDepartment(StringBuilder lpBuffer, uint strLen);

		[DllImport("termb.dll", EntryPoint = "GetStartDate")]
		private static extern int GetStartDate(StringBuilder lpBuffer, uint strLen);

		[DllImport("termb.dll", EntryPoint = "GetEndDate")]
		private static extern int GetEndDate(StringBuilder lpBuffer, uint strLen);

		[DllImport("termb.dll", EntryPoint = "GetPhotoBMP")]
		private static extern int GetPhotoBMP(StringBuilder lpBuffer, uint strLen);

		[DllImport("termb.dll", EntryPoint = "GetAppAddress")]
		private static extern int GetAppAddress(uint index, StringBuilder lpBuffer, uint strLen);

		[DllImport("kernel32", EntryPoint = "GetModuleFileNameA")]
		private static extern int GetModuleFileName(int hModule, string lpFileName, int nSize);

		public static bool OpenCardReader(int port)
		{
			bool result;
			try
			{
				// InitComm returning 1 means the port opened; any exception from the native call,
				// such as a missing termb.dll, gives false.
				result = (PersonICard.InitComm(port) == 1);
			}
			catch (Exception)
			{
				result = false;
			}
			return result;
		}

		// 获取用户信息
		public static BaseDataModel GetPersonInfo()
		{
			// Returns null when the card can't be read or any step throws; otherwise the model
			// holds all ten text columns, some possibly empty.
			try
			{
				// 用于保存身份证读卡器返回的信息
				BaseDataModel student = new BaseDataModel();
				// Each field is read into a buffer of 100 spaces, matching the 100 passed as
				// strLen; refilling it before every call keeps the previous field's text out.
				string value = "";
				value = value.PadLeft(100);
				StringBuilder stringBuilder = new StringBuilder(value);
				// 验证身份证读卡器的安全性
				int num = PersonICard.Authenticate();
				// Only the value from Read_Content(1) is tested, and anything but 1 ends with
				// null.
				num = PersonICard.Read_Content(1);
				// 验证读卡器与身份证是否有效
				if (num != 1)
				{
					return null;
				}
				// 获取信息
				num = PersonICard.GetPeopleName(stringBuilder, 100u); 
				student.SetColumnValue("name", stringBuilder.ToString().Trim());
				stringBuilder.Length = 0;
				stringBuilder.Append(value);
				num = PersonICard.GetPeopleAddress(stringBuilder, 100u); 
				student.SetColumnValue("address", stringBuilder.ToString().Trim());
				stringBuilder.Length = 0;
				stringBuilder.Append(value);
				num = PersonICard.GetPeopleIDCode(stringBuilder, 100u); 
				student.SetColumnValue("idcode", stringBuilder.ToString().Trim());
				stringBuilder.Length = 0;
				stringBuilder.Append(value);
				num = PersonICard.GetPeopleBirthday(stringBuilder, 100u); 
				string text = stringBuilder.ToString().Trim();
				// Dashes are inserted at index 6 first and then at 4, so the earlier position
				// stays valid: "19900115" becomes "199001-15" and then "1990-01-15". Strings of 6
				// characters or fewer are stored unchanged.
				if (text.Length > 6)
				{
					text = text.Insert(6, "-").Insert(4, "-");
				}
				student.SetColumnValue("birthday", text);
				stringBuilder.Length = 0;
				stringBuilder.Append(value);
				num = PersonICard.GetPeopleNation(stringBuilder, 100u); 
				student.SetColumnValue("nation", stringBuilder.ToString().Trim());
				stringBuilder.Length = 0;
				stringBuilder.Append(value);
				num = PersonICard.GetPeopleSex(stringBuilder, 100u); 
				student.SetColumnValue("sex", stringBuilder.ToString().Trim());
				stringBuilder.Length = 0;
				stringBuilder.Append(value);
				num = PersonICard.GetDepartment(stringBuilder, 100u); 
				student.SetColumnValue("department", stringBuilder.ToString().Trim());
				stringBuilder.Length = 0;
				stringBuilder.Append(value);
				num = PersonICard.GetStartDate(stringBuilder, 100u); 
				student.SetColumnValue("startdate", stringBuilder.ToString().Trim());
				stringBuilder.Length = 0;
				stringBuilder.Append(value);
				num = PersonICard.GetEndDate(stringBuilder, 100u); 
				student.SetColumnValue("enddate", stringBuilder.ToString().Trim());
				stringBuilder.Length = 0;
				stringBuilder.Append(value);
				// Only entry index 0 is read.
				num = PersonICard.GetAppAddress(0u, stringBuilder, 100u); 
				student.SetColumnValue("appaddress", stringBuilder.ToString().Trim());
				try
				{
					// The photo is loaded from zp.bmp in the startup folder; if that fails, the
					// photo column is left unset but the other fields are still returned.
					string path = System.IO.Path.Combine(Application.StartupPath, "zp.bmp");
					student.SetColumnValue("photo", FileTools.ImageFromFile(path));
				}
				catch
				{
				}
				return student;
			}
			catch (Exception)
			{
			}
			return null;
		}

		public static BaseDataModel GetPersonInfo(int port)
		{
			// Port 0 skips opening and relies on any connection already open, yet the reader is
			// still closed afterwards.
			if (port != 0 && !PersonICard.OpenCardReader(port))
			{
				return null;
			}
			BaseDataModel result = PersonICard.GetPersonInfo();
			// The reader is closed whether or not a card was read.
			PersonICard.CloseCardReader();
			return result;
		}

		public static int CloseCardReader()
		{
			try
			{
				// Returns CloseComm's own code, or -1 if the native call throws.
				return PersonICard.CloseComm();
			}
			catch
			{
			}
			return -1;
		}
	}
}
