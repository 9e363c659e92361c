/*
 * Static holder for the fixed web addresses the app opens, the client version string sent with
 * service requests, and an email syntax check.
 */
using System;
using System.Net.Mail;

namespace LanvaNo
{
    public class Util
    {
        public static string UrlResetPassword
        {
            get { return "https://lottery-portal.example/sk/administracia/zabudnute-heslo#form"; }
        }

		public static string UrlEula
        {
            get { return "https://lottery-portal.example/sk/mobilna-verzia/vop"; }
        }

		public static string UrlGamePlan
        {
            get { return "https://lottery-portal.example/sk/mobilna-verzia/herny-plan"; }
        }

		public static string UrlHowtoPlay
        {
            get { return "https://lottery-portal.example/sk/mobilna-verzia/ako-hrat"; }
        }

        public static string UrlFacebook
        {
            get { return "https://www.facebook.com/examplelotterypage"; }
        }

        public static string UrlGoogleMaps
        {
            get { return "https://www.google.sk/maps/place/Example+Street+1,+000+00+Example+City"; }
        }

        public static string Version
        {
            get { return "A-2.0"; }
        }

        /// <summary>
        /// Returns false for null or empty input. Otherwise the address passes exactly when the
        /// MailAddress constructor accepts it, and any exception it throws yields false; for
        /// example, "abc" has no @ sign and is rejected. Only the text is parsed, and no mailbox or
        /// domain is contacted.
        /// </summary>
        public static bool CheckMailAddr(string email)
        {
            if (string.IsNullOrEmpty(email))
    			return false;

            try
            {
                new MailAddress (email);
                return true;
            }
            catch
            {
                return false;
            }
    	}
    }
}
