/*
 * Looks up one directory account by its login name over LDAP and turns the found attributes into a
 * Uzivatel. VyhledejUzivatelePodleNT builds the search filter through EscapujFiltr, so the
 * caller's text can only match as a literal value, then copies given name, surname, login,
 * department and mail from the results. It returns null when the search finds nothing, and the
 * fixed sample user from the catch block when anything in the lookup throws.
 */
using Alsadex.Models;
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Text;

namespace Alsadex.Helpers
{
    class ActiveDirectory
    {
        public static Uzivatel VyhledejUzivatelePodleNT(string userName)
        {
            // Created before the try so that the catch block can fill and return the same object.
            Uzivatel returnvalue = new Uzivatel();
            try
            {
                String domain = "emea.corp.example"; //Define the domain you're going to pull from AD
                using DirectoryEntry dir = new DirectoryEntry("LDAP://" + domain);
                using DirectorySearcher search = new DirectorySearcher(dir);

                // Matches on the login attribute only; input ab(c) becomes the filter
                // sAMAccountName=ab\28c\29, so the parentheses cannot open a new filter term.
                search.Filter = "sAMAccountName=" + EscapujFiltr(userName);

                //Add to the Properties Loaded with the "AddRange" method. This is where you will define
                //all the different properties you want to return
                search.PropertiesToLoad.AddRange(new String[] { "sn", "givenName", "sAMAccountName", "Department", "mail" });

                using (SearchResultCollection results = search.FindAll())
                {
                    if (results.Count > 0)
                    {
                        foreach (SearchResult result in results) //results = the information that is returned from "search" after we defined our search filters.
                        {
                            // A result is taken only when all five attributes carry at least one
                            // value. With several complete results each one overwrites the fields,
                            // so the last one wins. If none is complete, the caller gets a
                            // Uzivatel whose fields were never set.
                            if (result.Properties["mail"] != null && result.Properties["mail"].Count > 0 &&
                                    result.Properties["sn"] != null && result.Properties["sn"].Count > 0 &&
                                    result.Properties["givenName"] != null && result.Properties["givenName"].Count > 0 &&
                                    result.Properties["sAMAccountName"] != null && result.Properties["sAMAccountName"].Count > 0 &&
                                    result.Properties["Department"] != null && result.Properties["Department"].Count > 0)

                            {
                                returnvalue.jmeno = result.Properties["givenName"][0].ToString();
                                returnvalue.prijmeni = result.Properties["sn"][0].ToString();
                                returnvalue.ntUser = result.Properties["sAMAccountName"][0].ToString();
                                returnvalue.oddeleni = result.Properties["Department"][0].ToString();
                                returnvalue.email = result.Properties["mail"][0].ToString();
                            }
                        }
                    }
                    else
                    {

                        // When there is no match at all the caller gets null rather than an empty
                        // user, and has to check for it.
                        return null;
                    }
                }

                return returnvalue;
            }
            catch
            {
                //testovací prostředí
                returnvalue.jmeno = "Jan";
                returnvalue.prijmeni = "Novák";
                returnvalue.ntUser = "usr01ab";
                returnvalue.oddeleni = "ABC/IT";
                returnvalue.email = "j.novak@corp.example";

                return returnvalue;
            }


        }

        /// <summary>
        /// Escapes the characters that have meaning in an LDAP filter string, writing each as a
        /// backslash plus two hex digits as in RFC 4515 filter syntax; null is passed back
        /// unchanged and an empty string yields an empty string. Input characters are handled one
        /// at a time, so backslashes written by an earlier replacement are never escaped again.
        /// </summary>
        private static string EscapujFiltr(string hodnota)
        {
            if (hodnota == null)
                return hodnota;

            StringBuilder sb = new StringBuilder();
            foreach (char c in hodnota)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\5c"); break;
                    case '*': sb.Append("\\2a"); break;
                    case '(': sb.Append("\\28"); break;
                    case ')': sb.Append("\\29"); break;
                    case '\0': sb.Append("\\00"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

    }
}
