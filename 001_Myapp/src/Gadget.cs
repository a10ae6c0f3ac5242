/*
 * Data classes for the SQLite.Net store: Store rows hold one item's brand, gadget, position
 * (pricenew), group (priceold) and description; Gadget carries a brand, group and starting
 * position into the detail page; Pesult records a saved bookmark.
 */
using SQLite.Net;
using SQLite.Net.Attributes;

namespace Myapp
{
    public partial class Store
    {
        public string brand { get; set; }

        public string gadget { get; set; }

        public int pricenew { get; set; }

        public int priceold { get; set; }

        public string description { get; set; }

    }

    public partial class Store_Values
    {
        public int pricenew { get; set; }

        public int random1 { get; set; }

        public int random2 { get; set; }

        public int random3 { get; set; }

    }

    public partial class Pesult
    {

        /// <summary>
        /// The detail page sets this id itself as row count plus one.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int itemid { get; set; }

        public string brand { get; set; }

        public int pricenew { get; set; }

        public int priceold { get; set; }

        public string description { get; set; }

    }

    public partial class Gadget
    {
        [PrimaryKey, AutoIncrement]
        public int itemid { get; set; }

        public string brand { get; set; }

        public int pricenew { get; set; }

        public int priceold { get; set; }

    }
}
