/*
 * Profile fields for the current player, as filled in by a social network implementation; a
 * profile counts as invalid only when it has no first name.
 */
using FCCommon;

namespace Social
{
    public class SNUserData
    {
        public string id;
        public string firstName;
        public string lastName;
        public bool male;
        public string email;
        public string photoURL;
        public string pageURL;
        public string birthday;
        public string timezone;
        public string locale;

        public bool IsInvalid()
        {
            return string.IsNullOrEmpty(firstName);
        }

        /// <summary>
        /// male is skipped because it is a bool; each string field is passed by ref to
        /// StringUtils.SetNullToEmpty, so it can be replaced in place.
        /// </summary>
        public void SetNullStringsToEmpty()
        {
            StringUtils.SetNullToEmpty(ref id);
            StringUtils.SetNullToEmpty(ref firstName);
            StringUtils.SetNullToEmpty(ref lastName);
            StringUtils.SetNullToEmpty(ref email);
            StringUtils.SetNullToEmpty(ref photoURL);
            StringUtils.SetNullToEmpty(ref pageURL);
            StringUtils.SetNullToEmpty(ref birthday);
            StringUtils.SetNullToEmpty(ref timezone);
            StringUtils.SetNullToEmpty(ref locale);
        }
    }
}
