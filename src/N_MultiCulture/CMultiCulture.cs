/*
 * Switches the thread's UI culture and looks up localized strings from one embedded resource set.
 * A culture counts as supported only when its resources return its own name under the
 * "__CultureName" key; otherwise the previous culture is restored. The ResourceManager is static,
 * so every instance and GetResourceString share the last one created.
 */
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;

namespace N_MultiCulture
{
  public class CMultiCulture
  {
    private const string _strCurrentCultureName = "__CultureName";

    private const string _strBaseName = "N_BrileVia._Sourcen.Resourcen.Resource";

    private string SupportedCurrentCulture
    {
      get { return CMultiCulture._strCurrentCultureName; }
    }

    public string CurrentCulture
    {
      get
      {
        try
        {
          return Thread.CurrentThread.CurrentUICulture.ToString();
        }
        catch
        {
          return string.Empty;
        }
      }
    }

    /// <summary>
    /// Falls back to "en-GB" only for names the runtime does not know. A known but unsupported name
    /// still reaches NewCurrentCulture, which then returns false and keeps the old culture.
    /// </summary>
    public CMultiCulture(string strCultureName)
    {
      if (ValidNETCultureName(strCultureName) == false) strCultureName = "en-GB";
      CreateResourceManager();
      NewCurrentCulture(strCultureName);
    }

    private void CreateResourceManager()
    {
      try
      {
        // The GetString probe makes a missing resource set fail here. The manager is then left
        // null, and later culture changes return false.
        _oResourceManager = new ResourceManager(_strBaseName, this.GetType().Assembly);
        if (_oResourceManager != null)
        {
          _oResourceManager.GetString(_strCurrentCultureName);
        }
      }
      catch
      {
        _oResourceManager = null;
      }
    }


    public bool NewCurrentCulture(string strNewCurrentCulture)
    {
      if (_oResourceManager == null) return false;
      if (ValidNETCultureName(strNewCurrentCulture) == false) return false;

      string strOldCulture = this.CurrentCulture;
      try
      {
        Thread.CurrentThread.CurrentUICulture = new CultureInfo(strNewCurrentCulture);
      }
      catch
      {
      }
      // For example, when "de-DE" is requested, a match needs the "__CultureName" value found for
      // de-DE to be "de-DE". If the lookup fails altogether, GetResourceString returns
      // "_CultureName", which never matches, and the old culture comes back.
      if (CMultiCulture.GetResourceString(SupportedCurrentCulture) == strNewCurrentCulture)
      {
        return true;
      }
      else
      {
        try
        {
          Thread.CurrentThread.CurrentUICulture = new CultureInfo(strOldCulture);
        }
        catch
        {
        }
        return false;
      }
    }

    /// <summary>
    /// Uses an exact, case-sensitive match against the names of all cultures the runtime knows, so
    /// "en-gb" is rejected.
    /// </summary>
    private bool ValidNETCultureName(string strCultureName)
    {
      CultureInfo oCultureInfo;

      CultureInfo[] RegisteredCultures = CultureInfo.GetCultures(CultureTypes.AllCultures);
      for (int iCounter = 0; iCounter < RegisteredCultures.Length; iCounter++)
      {
        oCultureInfo = RegisteredCultures[iCounter];
        if (strCultureName == oCultureInfo.Name) return true;
      }
      return false;
    }


    // === Static Methods ===
    static private ResourceManager _oResourceManager = null;

    /// <summary>
    /// Missing keys, lookup errors or an absent manager fall back to the key itself with one
    /// leading underscore removed, so "_Cancel" shows as "Cancel".
    /// </summary>
    public static string GetResourceString(string strResourceString)
    {
      if (string.IsNullOrEmpty(strResourceString)) return string.Empty;

      string strRetValue = string.Empty;
      if (_oResourceManager != null)
      {
        try
        {
          strRetValue = _oResourceManager.GetString(strResourceString);
        }
        catch
        {
          strRetValue = string.Empty;
        }
      }
      if (string.IsNullOrEmpty(strRetValue)) return DeleteFirstUnderline(strResourceString);
      return strRetValue;
    }

    private static string DeleteFirstUnderline(string strResourceString)
    {
      if (string.IsNullOrEmpty(strResourceString)) return string.Empty;
      if (strResourceString[0] == '_') return strResourceString.Remove(0, 1);
      return strResourceString;
    }
  }
}
