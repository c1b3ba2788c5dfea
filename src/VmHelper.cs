/*
 * Replaces $key$ tokens in text with their values, one pair after another. For example, "Hi
 * $name$" with name=Ann becomes "Hi Ann".
 */
using System;
using System.Collections.Generic;

public static class VmHelper
    {
        public static String LanguageSubst(String content, Dictionary<String, String> substs)
        {
            String result = content;
            foreach (KeyValuePair<String, String> subs in substs)
            {
                string what = "$" + subs.Key + "$";
                result = result.Replace(what, subs.Value);
            }

            return result;
        }

        public static String LanguageSubst(String content, String key, String value)
        {
            // Wraps the single pair in a dictionary so that both overloads share one replacement
            // path.
            var d = new Dictionary<String, String>();
            d.Add(key, value);
            return LanguageSubst(content, d);
        }
    }
