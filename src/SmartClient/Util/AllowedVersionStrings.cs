using System;

namespace Talrotro.SmartClient.Util
{
   public static class AllowedVersionStrings
   {
      public const string LatestTargeted = "latest-targeted";
      public const string LatestInstalled = "latest-installed";
      public const string ObtainFromServer = "obtain-from-server";
      public const string RequireSpecificVersion = "require-specific-version";

      /// <summary>
      /// new Version throws on a malformed string; the result looks like
      /// "require-specific-version,1.2.3".
      /// </summary>
      public static string ComposeSpecificVersion(string version)
      {           
         Version v = new Version(version);
         return string.Format("{0},{1}", RequireSpecificVersion, v);
      }

      public static bool GetSpecificVersion(string allowedVersions, out string version)
      {
         version = null;
         // A null allowedVersions throws here. Exactly two comma-separated parts are required, so
         // "require-specific-version,1.2,3" is rejected.
         string[] strSet = allowedVersions.Split(',');

         // there should for 2 items: require-specific-version,<versionstring>
         if (strSet.Length != 2 || strSet[0] != RequireSpecificVersion)
            return false;
                        
         string v = GetVersion(strSet[1]);
         if (v == string.Empty)
         {
            // the version part was not valid as a proper version string
            return false;
         }
         
         // GetVersion can keep a lone major number or a trailing or doubled '.', as in "1.2.",
         // which is not a proper version either.
         Version parsed;
         if (!Version.TryParse(v, out parsed))
            return false;
         version = parsed.ToString();

         return true;
      }
      
      public static string[] GetVersionStrings(string allowedVersions)
      {      	
         // Valid entries are compacted to the front in place, then the array is trimmed, so
         // "latest-installed,1.2.*" yields ["1.2."].
         string[] strSet = allowedVersions.Split(',');
         
         int k = 0;
         int j = 0;
         for (; j < strSet.Length; ++j)
         {
            string v = GetVersion(strSet[j]);
            if (v == string.Empty)
            {
               // the version part was not valid as a proper version string
               continue;
            }

            strSet[k] = v;
            ++k;
         }
         
         Array.Resize<string>(ref strSet, k);
         return strSet;
      }

      // token can contain versions like '99.11.*'
      // make sure the version string part of the token is ok
      // NOTE : currenlty the version string part can
      // only contain digits or '.'. So we can only
      // handle revision number like  -99.11.1.232
      // alpha or special charastes like '-' in revision
      // number (like -alpha_1) are not supported
      private static string GetVersion(string token)
      {
         int l = token.Length;
         int i = 0;
         for (; i < l; ++i)
         {
            if (Char.IsDigit(token, i) == false)
            {
               // '.' in version strings are allowed, 
               // ignore them if found anywhere.
               if (token[i] == '.')
                  continue;
               
               // we have reached the 'major' or the 'minor revision' part.
               break;
            }
         }
         return token.Substring(0, i);
      }

   }
}
