/*
 * Converts between relation text in Google contact data and EnumVars values. EnumFromString parses
 * phone and website relation strings into REL_TYPE, and GetGoogleRel turns a numeric ID back into
 * relation text. The website labels returned by GetGoogleRel, home-page and work, are the same
 * strings EnumFromString accepts, and work needs isWebSite to map to WORK_SITE.
 */
using System;
using CALSAFEN.Client.Libs.Common;

namespace CALSAFEN.Client.Libs.Util
{
    /// <summary>
    /// Google.Contact.Relation 객체 변환 컨버터
    /// </summary>
    public class ContactRelConvertor
    {
        /// <summary>
        /// This prefix is stripped before parsing; GetGoogleRel writes it in front of each phone
        /// relation.
        /// </summary>
        private const string _relUri = @"http://schemas.google.com/g/2005#";

        /// <summary>
        /// 스트링을 EnumVars.REL_TYPE으로 변환한다.
        /// </summary>
        /// <param name="rel"></param>
        /// <param name="isWebSite"></param>
        /// <returns></returns>
        public static EnumVars.REL_TYPE EnumFromString(string rel, bool isWebSite = false)
        {
            EnumVars.REL_TYPE result;

            // The prefix is removed, dashes become underscores and the text is uppercased, because
            // Enum.IsDefined is case-sensitive. A value ending in #home_fax gives HOME_FAX,
            // home-page gives HOME_PAGE, and anything unknown falls back to OTHER. A null rel
            // throws.
            if (Enum.IsDefined(typeof(EnumVars.REL_TYPE), rel.Replace(_relUri, "").Replace("-", "_").ToUpper()))
            {
                result = (EnumVars.REL_TYPE)Enum.Parse(typeof(EnumVars.REL_TYPE), rel.Replace(_relUri, "").Replace("-", "_").ToUpper());
            }
            else
            {
                result = EnumVars.REL_TYPE.OTHER;
            }

            // The comparison is exact, so only a bare work, and not the prefixed form, is turned
            // into WORK_SITE when isWebSite is set.
            if (isWebSite && rel == "work")
            {
                result = EnumVars.REL_TYPE.WORK_SITE;
            }

            return result;
        }


        /// <summary>
        /// 전달받은 ID에 해당하는 구글 레이블값을 가져온다.
        /// </summary>
        /// <param name="relID"></param>
        /// <returns></returns>
        public static string GetGoogleRel(int relID)
        {
            string retVal = string.Empty;

            // Phone IDs are checked before website IDs, so if a number is defined in both enums
            // the phone relation wins.
            if (relID == (int)EnumVars.Phone_REL_TYPE.HOME)
                retVal = "http://schemas.google.com/g/2005#home";
            else if (relID == (int)EnumVars.Phone_REL_TYPE.WORK)
                retVal = "http://schemas.google.com/g/2005#work";
            else if (relID == (int)EnumVars.Phone_REL_TYPE.OTHER)
                retVal = "http://schemas.google.com/g/2005#other";
            else if (relID == (int)EnumVars.Phone_REL_TYPE.MOBILE)
                retVal = "http://schemas.google.com/g/2005#mobile";
            else if (relID == (int)EnumVars.Phone_REL_TYPE.MAIN)
                retVal = "http://schemas.google.com/g/2005#main";
            else if (relID == (int)EnumVars.Phone_REL_TYPE.HOME_FAX)
                retVal = "http://schemas.google.com/g/2005#home_fax";
            else if (relID == (int)EnumVars.Phone_REL_TYPE.WORK_FAX)
                retVal = "http://schemas.google.com/g/2005#work_fax";
            else if (relID == (int)EnumVars.Website_REL_TYPE.PROFILE)
                retVal = "profile";
            else if (relID == (int)EnumVars.Website_REL_TYPE.BLOG)
                retVal = "blog";
            else if (relID == (int)EnumVars.Website_REL_TYPE.HOME_PAGE)
                retVal = "home-page";
            else if (relID == (int)EnumVars.Website_REL_TYPE.WORK_SITE)
                retVal = "work";
            // An ID that matches neither enum returns an empty string.
            return retVal;
        }

    }
}
