/*
 * Searches the directory over LDAP and turns matching entries into Opravneni objects, copying
 * given name, surname, account name, department and mail. VyhledejUzivatele builds a prefix filter
 * from the shape of the typed text and returns every match that has all five attributes.
 * VyhledejUzivatelePodleNT matches one account name exactly. Both send user text through
 * EscapeLdapFilterValue before it enters a filter, and both return null when the search finds no
 * entry at all. They differ on errors: the first discards the exception and returns what it has
 * gathered, while the second rethrows.
 */
using KompetencniMatice.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.DirectoryServices;
using System.Linq;
using System.Text;

namespace KompetencniMatice.Helpers
{
    public class ActiveDirectory
    {
        /// <summary>
        /// Returns null when the directory finds no entry. Otherwise it returns a list, which can
        /// still be empty if no entry has all five required attributes.
        /// </summary>
        public static ObservableCollection<Opravneni> VyhledejUzivatele(string userName)
        {
            ObservableCollection<Opravneni> seznamUzivatelu = new ObservableCollection<Opravneni>();
            string ldaphost = "ad.corp.example";
            // Set when the text is null or contains any digit. In that case the account name is
            // searched instead of surname or given name.
            Boolean jeCislo = false;

            // Connection string for AD

            using DirectoryEntry de = new DirectoryEntry("LDAP://" + ldaphost);

            using DirectorySearcher ds = new DirectorySearcher(de);
            string filtr;

            // A null name counts as numeric, so it never reaches the Contains and Split calls
            // below. Escaping turns it into an empty value, and the filter becomes
            // sAMAccountName=*.
            if (userName == null)
                jeCislo = true;
            else
                for (int i = 0; i < userName.Length; i++)
                {
                    // One digit anywhere is enough, and the loop does not stop early. For example,
                    // "ab12" searches account names that start with ab12.
                    if (char.IsNumber(userName[i]))
                    {
                        jeCislo = true;
                    }
                }
            if (jeCislo)
            {
                filtr = "sAMAccountName=" + EscapeLdapFilterValue(userName) + "*";
            }
            else
            {
                // Without a space the whole text is used as a surname prefix: "Nov" gives sn=Nov*.
                if (!userName.Contains(" "))
                {
                    filtr = "sn=" + EscapeLdapFilterValue(userName) + "*";
                }
                else
                {
                    // The first word is the surname and the second is the given name, both as
                    // prefixes: "Novak Jan" gives sn=Novak* and givenName=Jan*. Words after the
                    // second are ignored. With two spaces in a row the second part is empty, so
                    // givenName=* matches any given name.
                    filtr = $"(&(objectCategory=person)(objectClass=user)(&(sn={EscapeLdapFilterValue(userName.Split(' ')[0])}*)" +
                        $"(givenName={EscapeLdapFilterValue(userName.Split(' ')[1])}*)))";
                }
            }
            ds.Filter = filtr;
            ds.PropertiesToLoad.AddRange(new string[] { "sn", "givenName", "sAMAccountName", "Department", "Description", "mail" });
            try
            {
                // The using block disposes the result collection also when the method returns null
                // from inside it.
                using (SearchResultCollection adUsers = ds.FindAll())
                {
                    // No hits at all give null rather than an empty list, so callers have to
                    // handle both.
                    if (adUsers.Count > 0)
                        foreach (SearchResult result in adUsers)
                        {
                            // An entry missing any of mail, sn, givenName, sAMAccountName or
                            // Department is skipped. Only the first value of each attribute is
                            // copied.
                            if (result.Properties["mail"] != null && result.Properties["mail"].Count > 0 && 
                            result.Properties["sn"] != null && result.Properties["sn"].Count > 0 && 
                            result.Properties["givenName"] != null && result.Properties["givenName"].Count > 0 &&
                            result.Properties["sAMAccountName"] != null && result.Properties["sAMAccountName"].Count > 0 &&
                            result.Properties["Department"] != null && result.Properties["Department"].Count > 0)
                            {
                                Opravneni osoba = new Opravneni();
                                osoba.jmeno = result.Properties["givenName"][0].ToString();
                                osoba.prijmeni = result.Properties["sn"][0].ToString();
                                osoba.nt = result.Properties["sAMAccountName"][0].ToString();
                                osoba.oddeleni = result.Properties["Department"][0].ToString();
                                osoba.email = result.Properties["mail"][0].ToString();
                                seznamUzivatelu.Add(osoba);
                            }
                        }
                    else
                    {
                        return null;
                    }
                }
            }
            catch
            {

            }
            // This line is also reached after a search error, because the catch above discards the
            // exception; the entries gathered before the error are returned.
            return seznamUzivatelu;
        }
        /// <summary>
        /// Looks up one exact account name, with no wildcard. Returns null when nothing is found.
        /// If entries exist but none has all five attributes, the returned object has no fields
        /// filled. If several qualify, the values of the last one remain.
        /// </summary>
        public static Opravneni VyhledejUzivatelePodleNT(string userName)
        {
            Opravneni osoba = new Opravneni();
            try
            {
                string ldaphost = "ad.corp.example";
                using DirectoryEntry de = new DirectoryEntry("LDAP://" + ldaphost);

                using DirectorySearcher ds = new DirectorySearcher(de);
                string filtr;
                // There is no trailing asterisk, so "abc" matches only the account abc and not
                // abcd.
                filtr = "sAMAccountName=" + EscapeLdapFilterValue(userName);
                ds.Filter = filtr;
                ds.PropertiesToLoad.AddRange(new string[] { "sn", "givenName", "sAMAccountName", "Department", "mail" });
                using (SearchResultCollection adUsers = ds.FindAll())
                {
                    if (adUsers.Count > 0)
                        foreach (SearchResult result in adUsers)
                        {
                            if (result.Properties["mail"] != null && result.Properties["mail"].Count > 0 && 
                            result.Properties["sn"] != null && result.Properties["sn"].Count > 0 && 
                            result.Properties["givenName"] != null && result.Properties["givenName"].Count > 0 &&
                            result.Properties["sAMAccountName"] != null && result.Properties["sAMAccountName"].Count > 0 &&
                            result.Properties["Department"] != null && result.Properties["Department"].Count > 0)
                            {
                                osoba.jmeno = result.Properties["givenName"][0].ToString();
                                osoba.prijmeni = result.Properties["sn"][0].ToString();
                                osoba.nt = result.Properties["sAMAccountName"][0].ToString();
                                osoba.oddeleni = result.Properties["Department"][0].ToString();
                                osoba.email = result.Properties["mail"][0].ToString();
                            }
                        }
                    else
                    {
                        return null;
                    }
                }
            }
            catch
            {
                // A directory error reaches the caller instead of passing for the requested user.
                throw;
            }
            return osoba;
        }

        /// <summary>
        /// Escapes the characters that carry meaning in an LDAP search filter as a backslash plus
        /// two hex digits, so user text is matched literally: "a*b" becomes a\2ab and cannot act as
        /// a wildcard. All other characters pass unchanged, and null gives an empty string.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (value == null)
                return string.Empty;
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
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
