/*
 * Static string helpers: pulling digits and prices out of text, scaling store prices, tagging URLs
 * with a date parameter, and formatting counts, durations and collections for display and logging.
 * Most are single StringBuilder passes or simple arithmetic on the input. Long log output is split
 * by a recursive helper into numbered 400-character parts.
 */
namespace Studio {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Text;
	using UnityEngine;
    using UnityEngine.SceneManagement;

	public static class StudioStringLib{
		const int MAX_PRINT = 400;

		public static bool IsListNullOrEmpty<T>(List<T> objs) {
			return objs == null || objs.Count == 0;
		}

		/// <summary>
		/// Every digit anywhere in the name is appended in order, so "a1b2" gives 12, and a name
		/// with no digits gives 0.
		/// </summary>
		public static int GetNumber(string name)
		{
			int num=0;

			for(int i=0;i< name.Length;i++)
			{
				if( char.IsDigit(name[i]))
				{
					num *= 10;
					num+=(int)char.GetNumericValue(name[i]);
				}
			}
			return num;
		}


		/// <summary>
		/// Walks from the transform up to the root, putting each name and a dot in front, so "Btn"
		/// under "Canvas" yields "Canvas.Btn." with a trailing dot; the active scene name can then
		/// be put in front as well.
		/// </summary>
		public static string GetPath(Transform child, bool prependSceneName = true)
		{
			string path = string.Empty;
			while(child != null)
			{
				path = child.name + "." + path;
				child = child.parent;
			}
			if (prependSceneName) {
				path = SceneManager.GetActiveScene().name + "." + path;
			}
			return path;
		}

		//This is Multi price currency
		public static string GetNewPrice (string price, float multi) {
			// Splits the price into the text before the first digit or dot, every digit and dot,
			// and the text after. For example, "$0.99" with multi 3 gives 2.97, which rounds to 3,
			// minus 0.01, giving "$2.99". Math.Round sends midpoints to even, so 2.5 becomes 2 and
			// the result 1.99. If the digits don't parse, the input is returned unchanged.
			StringBuilder sbCurrencyStart = new StringBuilder ();
			StringBuilder sbCurrencyEnd = new StringBuilder ();
			StringBuilder sbPrice = new StringBuilder ();
			bool startReading = false;

			foreach (char c in price.ToCharArray ()) {
				if (IsFloatChar (c)) { //number 0-9
					startReading = true;
					sbPrice.Append (c);
				} else {
					if (startReading) { //PP symbol after price ex 0.99P
						sbCurrencyEnd.Append (c);
					} else { //PP symbol before price ex P0.99
						sbCurrencyStart.Append (c);
					}
				}
			}

			float newPrice;
			string result = price;
			if (float.TryParse (sbPrice.ToString (), out newPrice)) {
				newPrice *= multi;
				int tmp = (int)System.Math.Round (newPrice, 0);

				newPrice = (float)tmp-.01f;

				// "n2" follows the current culture, so the separators can differ from the input's.
				result = sbCurrencyStart.ToString () + newPrice.ToString ("n2") + sbCurrencyEnd.ToString();
			} 
			return result;
		}


		private static bool IsFloatChar(char c) {
			return (c >= '0' && c <= '9') || c == '.';
		}

		/// <summary>
		/// Appends dtDay, built from the year, a two-digit month and the day of the month divided
		/// by resetDays. With resetDays 7, days 14 to 20 all give 02, so the URL changes only when
		/// that block of days changes.
		/// </summary>
		public static string RandomizeDays(string url, int resetDays)
		{
			if (string.IsNullOrEmpty (url)) {
				return url;
			}
			// Trailing ? and & are removed first so the separator added below is not doubled.
			while ((url.Length > 2 && (url.EndsWith ("?") || url.EndsWith ("&")))) {
				url = url.Substring (0, url.Length - 1);
			}
			string randomUrl = url;
			if (!url.Contains ("?")) {
				randomUrl = randomUrl + "?";
			} else {
				randomUrl = randomUrl + "&";
			}

			int day = DateTime.Now.Day / resetDays;
			randomUrl = randomUrl + "dtDay=" + DateTime.Now.Year.ToString ()
			            + DateTime.Now.Month.ToString ("00")
			            + day.ToString ("00");
			return randomUrl;
		}

		public static string RandomizeWeekly(string url)
		{
			return RandomizeDays (url, 7);
		}

		public static string RandomizeDaily(string url)
		{
			return RandomizeDays (url, 1);
		}

		public static string RemoveParams(string url) {
			int paramIndex = url.IndexOf ('?');
			// Only a positive index is cut, so a ? at index 0 stays in place.
			if (paramIndex > 0) {
				url = url.Substring (0, paramIndex);
			}
			return url;
		}

        [System.Obsolete("Use ToStudioString instead")]
        public static string ToListString<T>(IEnumerable<T> objs) {
            return objs.ToStudioString();
        }


		/// <summary>
		/// Produces text like "Dictionary (String , Int32) [ (a,1) (b,2) ]"; a null dictionary
		/// gives empty brackets.
		/// </summary>
		public static string ToDictString<T1,T2>(Dictionary<T1,T2> objs) {
			StringBuilder sb = new StringBuilder ();
			
			sb.Append ("Dictionary (");
			sb.Append (typeof(T1).Name);
			sb.Append(" , ");
			sb.Append(typeof(T2).Name);
			sb.Append(") [ ");

			if (objs != null) {
				foreach (KeyValuePair<T1, T2> value in objs) {
					sb.Append ("(");
					sb.Append (value.Key);
					sb.Append (",");
					sb.Append (value.Value);
					sb.Append (") ");
				}
			}
			sb.Append("]");
			return sb.ToString ();
		}


		public static void PrintBigString( string name, string val) {
			PrintBigString (name, val, 1);
		}

		/// <summary>
		/// Each call logs at most 400 characters and recurses on the rest, so 900 characters log as
		/// parts [1], [2] and [3-end], and a short string logs once as [1-end].
		/// </summary>
		private static void PrintBigString( string name, string val, int part) {
			if (val.Length > MAX_PRINT) {
				StudioLog.Info (string.Format ("{0}[{1}] {2}", name, part, val.Substring (0, MAX_PRINT)));
				PrintBigString (name, val.Substring (MAX_PRINT), part + 1);
			} else {
				StudioLog.Info (string.Format ("{0}[{1}-end] {2}", name, part, val));
			}
		}

        [System.Obsolete("Use ToStudioString instead")]
		public static string GetTimeString(TimeSpan span) {
            return span.ToStudioString();
		}

		public static string GetTimeStringFromSeconds(int seconds) {
			// 125 seconds gives "02:05"; minutes aren't folded into hours, so 6000 seconds gives
			// "100:00".
			return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
		}

		/// <summary>
		/// Up to 999 days shows days, e.g. "999d". Above that, days are divided by 365.242, so 1000
		/// days shows "2.74y"; more than 999 years falls back to getNumberString with whole years.
		/// </summary>
		public static string GetDaysString(long numDays)
		{
			if (numDays <= 999) {
				return numDays.ToString () + "d";
			} 

			float years = ((float)numDays) / 365.242f;
			if (years <= 999) {
				return years.ToString ("n2") + "y";
			}

			return string.Format ("{0}y", getNumberString ((long)years));
		}
			
		/// <summary>
		/// First parses the whole text with the current culture. If that throws, it cuts everything
		/// after the last digit and before the first digit and parses again, so "1.99 EUR" becomes
		/// "1.99". Returns null when both attempts fail.
		/// </summary>
		private static decimal? getCurrency (string price)
		{
			try {
				return Decimal.Parse (price, NumberStyles.AllowDecimalPoint | NumberStyles.AllowCurrencySymbol | NumberStyles.AllowParentheses | NumberStyles.Number);
			} catch (Exception) {

			}


			try {
				if (price.LastIndexOfAny ("0123456789".ToCharArray ()) != price.Length - 1) {
					price = price.Remove (price.LastIndexOfAny("0123456789".ToCharArray())+1);
				}

				if (price.IndexOfAny ("0123456789".ToCharArray ()) != -1) {
					price = price.Substring (price.IndexOfAny ("0123456789".ToCharArray ()));
				}

				return Decimal.Parse (price, NumberStyles.AllowDecimalPoint | NumberStyles.AllowCurrencySymbol | NumberStyles.AllowParentheses | NumberStyles.Number);
			} catch (Exception) {

			}
			return null;
		}

        public static String getCurrencyString(String price)
        {
            var value = getCurrency(price);
            return (value!=null) ? value.Value.ToString() : null;
        }

        public static String getCurrencyString(float price)
        {
            return price.ToString();
        }

        public static String getFloatString(float val)
        {
            return val.ToString("n2");
        }


        /// <summary>
        /// With useK, 12,500 gives "12.5K" and 12,340,000 gives "12.34M", while 2,500,000 gives
        /// "2500K" because millions under 10M show whole thousands. Smaller values, and any value
        /// with useK false, use grouped digits such as "9,999".
        /// </summary>
        public static string getNumberString (long value, bool useK=true)
		{
            if (useK)
            {
                if (value >= 10000000)
                {//10M
                    float fVal = value / 1000000f;
                    return string.Format("{0:0.##}", fVal) + "M";
                }

                if (value >= 1000000)
                { //1M
                    float fVal = value / 1000f;
                    return string.Format("{0:0}", fVal) + "K";
                }

                if (value >= 10000)
                { //10K
                    float fVal = value / 1000f;
                    return string.Format("{0:0.##}", fVal) + "K";
                }
            }

			return value.ToString ("n0");
		}


        /**
         * Truncate string if name is too long
         * @param name
         * @param maxLength
         * @return
         */
        public static String Truncate(String name, int maxLength)
        {
            // When too long, it keeps maxLength+1 characters and cuts back to the last space, so
            // "hello world" with 5 takes "hello " and returns "hello"; with no space, the
            // maxLength+1 characters remain.
            name = name.Trim();

            if (name.Length > maxLength)
            {
                name = name.Substring(0, maxLength + 1);

                if (name.Contains(" "))
                {
                    name = name.Substring(0, name.LastIndexOf(' '));
                }
            }

            return name;
        }

        /// <summary>
        /// Cuts fixed-size chunks, trims each one and joins them with newlines, even in the middle
        /// of a word, so "abcdefg" with 3 gives "abc", "def" and "g" on three lines.
        /// </summary>
        public static string Break(string value, int maxCharPerLine)
        {
            string msg = string.Empty;
            for (int i = 0; i < value.Length; i += maxCharPerLine)
            {
                if (i != 0)
                {
                    msg += "\n";
                }
                
            

                if (i + maxCharPerLine > value.Length)
                {
                    msg += value.Substring(i).Trim();
                    break;
                }
                else
                {
                    msg += value.Substring(i, maxCharPerLine).Trim();
                }
            }
            return msg;
        }
	}

}
