/*
 * App-wide static values: the other apps listed on the Apps tab, a currency format and the current
 * location, which other code may replace.
 */
using System.Globalization;

namespace Myapp
{
    public static class Myconstants
    {
        public static Other[] array_other =
        {
            new Other { gadget = "Learn Iqra", image = "iqra.png" },
            new Other { gadget = "Learn Shalat", image = "shalat.png" },
            new Other { gadget = "Juz Amma", image = "juzamma.png" },
        };

        public static string dummy = string.Empty;

        /// <summary>
        /// Formats 10 as "Rp 10,00", with the "Rp " prefix, comma decimals and dot grouping.
        /// </summary>
        public static NumberFormatInfo nfi = new NumberFormatInfo { CurrencySymbol = "Rp ", CurrencyDecimalSeparator = ",", CurrencyGroupSeparator = "." };

        public static Lokasi lokasi = new Lokasi();
    }
}
