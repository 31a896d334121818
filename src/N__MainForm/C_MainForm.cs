using System;
using System.Windows.Forms;


namespace N__MainForm
{
    public class C_MainForm
    {
        public static string CreateVersionString()
        {
            return CreateVersionString(string.Empty);
        }

        public static string CreateVersionString(string strCurrentCultureName)
        {
            string strAppVersion = string.Empty;


            string strVersion = Application.ProductVersion;
            string[] sArr = strVersion.Split('.');


            string strBrileVia = "EMIS-Organizer";  // geht schief, wenn man nicht aus VS startet 


            if (sArr.Length >= 1)
            {
                strAppVersion = strBrileVia;
                strAppVersion += " " + sArr[0];
            }
            if (sArr.Length >= 2)
                strAppVersion += "." + sArr[1];
            if (sArr.Length >= 3)
                strAppVersion += "." + sArr[2];
            if (sArr.Length >= 4)
            {
                if (sArr[3] != "0")
                    strAppVersion += "." + sArr[3];
            }

            if (!string.IsNullOrEmpty(strCurrentCultureName))
            {
                strAppVersion += " [" + strCurrentCultureName + "]";
            }

#if (DEBUG)
            strAppVersion += " (Debug)"; 
#endif

            return strAppVersion;
        }

    }
}
