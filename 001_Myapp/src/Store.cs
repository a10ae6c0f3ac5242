/*
 * Data shapes shared by the SQLite tables and the web JSON. The connection maps query columns to
 * properties by name, and its Insert uses the class name as the table. Renaming a class or a
 * property therefore changes what is read or written.
 */
namespace Myapp
{
    public partial class Store
    {
        public Store() { }

        public Store(string gadget)
        {
            this.gadget = gadget;
        }

        /// <summary>
        /// Fills only the two bounds of a price range; all other properties keep their defaults.
        /// </summary>
        public Store(int pricemin, int pricemax)
        {
            this.pricemin = pricemin;
            this.pricemax = pricemax;
        }

        public int pricemin { get; set; }

        public int pricemax { get; set; }

        public string image { get; set; }

        public string image1 { get; set; }

        public string image2 { get; set; }

        public string image3 { get; set; }

        public string image4 { get; set; }

        public string stampx { get; set; }

        public string stampy { get; set; }

        public string link { get; set; }

        public string custom1 { get; set; }

        public string custom6 { get; set; }
    }

    public partial class Pesult
    {
        public string stampx { get; set; }
    }

    public partial class Gadget
    {
        public Gadget() { }

        public Gadget(string brand, int pricenew, int priceold)
        {
            this.brand = brand;
            this.pricenew = pricenew;
            this.priceold = priceold;
        }

        public string gadget { get; set; }
    }

    public class Brand
    {
        public int itemid { get; set; }

        public string brand { get; set; }

        public int total { get; set; }
    }

    public class Other
    {
        public string gadget { get; set; }

        public string image { get; set; }
    }

    /// <summary>
    /// Generic wrapper for an items array; the three *Object classes below nest it under value,
    /// matching JSON shaped {"value":{"items":[...]}}.
    /// </summary>
    public class Items<T>
    {
        public T[] items { get; set; }
    }

    public class BrandObject
    {
        public Items<Brand> value { get; set; }
    }

    public class GadgetObject
    {
        public Items<Gadget> value { get; set; }
    }

    public class StoreObject
    {
        public Items<Store> value { get; set; }
    }
}
