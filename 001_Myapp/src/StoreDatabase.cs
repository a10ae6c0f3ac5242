/*
 * Data access over the SQLite connection from DependencyService, one connection per class
 * instance. StoreDatabase counts and lists Store rows by brand and priceold, and builds a shuffled
 * numbering of them in Store_Values. PesultDatabase saves, stamps and lists Pesult rows, and
 * GadgetDatabase finds an itemid by gadget name.
 */
using System;
using System.Collections.Generic;
using SQLite.Net;
using Xamarin.Forms;

namespace Myapp
{
    public class StoreDatabase
    {
        SQLiteConnection database;

        public StoreDatabase()
        {
            database = DependencyService.Get<ISQLite>().GetConnection();
        }

        public int GetCountGadget(string brand, int level)
        {
            return database.ExecuteScalar<int>("SELECT COUNT(*) FROM Store WHERE brand = ? AND priceold = ?", brand, level);
        }

        public List<Store> GetItemsKeyon(string brand, int level)
        {
            return database.Query<Store>("SELECT * FROM Store WHERE brand = ? AND priceold = ? ORDER BY pricenew", brand, level);
        }

        // a fresh random order of a level's items, numbered 1..n in Store_Values
        public void GenRandom1()
        {
            // Must come first: rows left from an earlier shuffle would otherwise be ranked
            // together with the new ones.
            database.Execute("DELETE FROM Store_Values");
        }

        public void GenRandom2(string brand, int level)
        {
            // One row per matching item, keyed by its pricenew, with abs(random()) as its sort
            // key.
            database.Execute("INSERT INTO Store_Values (pricenew, random1) SELECT pricenew, abs(random()) FROM Store WHERE brand = ? AND priceold = ?", brand, level);
        }

        public void GenRandom3()
        {
            // Each row's random2 counts the rows with a smaller random1, or an equal one and a
            // pricenew up to its own, so ties still get distinct ranks. For example, random1 of
            // 50, 10 and 30 for pricenew 1, 2 and 3 gives random2 of 3, 1 and 2.
            database.Execute("UPDATE Store_Values SET random2 = (SELECT COUNT(*) FROM Store_Values v WHERE v.random1 < Store_Values.random1 OR (v.random1 = Store_Values.random1 AND v.pricenew <= Store_Values.pricenew))");
        }

        public List<Store> GetItemsKeyonRandom(string brand, int level)
        {
            // Run after GenRandom3: each item's rank comes back in pricenew. There is no ORDER BY,
            // and columns not selected keep their defaults.
            return database.Query<Store>("SELECT s.brand, s.gadget, v.random2 AS pricenew, s.priceold, s.description, s.image1, s.image2, s.image3, s.image4 FROM Store s JOIN Store_Values v ON v.pricenew = s.pricenew WHERE s.brand = ? AND s.priceold = ?", brand, level);
        }
    }

    public class PesultDatabase
    {
        SQLiteConnection database;

        public PesultDatabase()
        {
            database = DependencyService.Get<ISQLite>().GetConnection();
        }

        public int GetCount()
        {
            return database.ExecuteScalar<int>("SELECT COUNT(*) FROM Pesult");
        }

        public int SaveItem(Pesult item)
        {
            return database.Insert(item);
        }

        public void UpdateStamp()
        {
            database.Execute("UPDATE Pesult SET stampx = ? WHERE stampx IS NULL", DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
        }

        public List<Pesult> GetItemsAll()
        {
            return database.Query<Pesult>("SELECT * FROM Pesult ORDER BY itemid");
        }
    }

    public class GadgetDatabase
    {
        SQLiteConnection database;

        public GadgetDatabase()
        {
            database = DependencyService.Get<ISQLite>().GetConnection();
        }

        public int GetKeyon(string city)
        {
            // MAX over no rows is NULL, which COALESCE turns into 0 when no row has that gadget.
            return database.ExecuteScalar<int>("SELECT COALESCE(MAX(itemid), 0) FROM Gadget WHERE gadget = ?", city);
        }
    }
}
