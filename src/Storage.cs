/*
 * Keeps the user name and password in a private shared-preferences file that is opened on first
 * use, and mirrors each value in a static field so later reads skip the preferences lookup.
 * Setters write through with a synchronous Commit before updating the cached field. A key that was
 * never stored reads back as an empty string.
 */
using Android.Content;
using Android.App;

namespace LanvaNo
{
	public class Storage
	{
		private static ISharedPreferences prefs;
        private static string userName;
        private static string userPassword;

        private static ISharedPreferences Prefs
        {
			get
            {
                if (prefs == null)
                    prefs = Application.Context.GetSharedPreferences("Zaldevo", FileCreationMode.Private);
				return prefs;
			}
		}

		private static void PutString(string key, string value)
		{
            Prefs.Edit().PutString(key, value).Commit();
		}

		private static string GetString(string key, string defValue)
		{
            return Prefs.GetString(key, defValue);
		}

        public static string UserName
        {
            get
            {
                // A null field means the value has not been read yet; after a read it holds the
                // stored value or the empty default.
                if (userName == null)
                    userName = GetString("UserName", string.Empty);
                return userName;
            }
            set
            {
                PutString("UserName", value);
                userName = value;
            }
        }

        public static string UserPassword
        {
            get
            {
                if (userPassword == null)
                    userPassword = GetString("UValue", string.Empty);
                return userPassword;
            }
            set
            {
                PutString("UValue", value);
                userPassword = value;
            }
		}
	}
}
