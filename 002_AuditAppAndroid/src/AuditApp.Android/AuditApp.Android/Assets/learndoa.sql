CREATE TABLE Store (brand TEXT, gadget TEXT, pricenew INTEGER, priceold INTEGER, description TEXT, image1 TEXT, image2 TEXT, image3 TEXT, image4 TEXT);
CREATE TABLE Store_Values (pricenew INTEGER, random1 INTEGER, random2 INTEGER, random3 INTEGER);
CREATE TABLE Pesult (itemid INTEGER PRIMARY KEY AUTOINCREMENT, brand TEXT, pricenew INTEGER, priceold INTEGER, description TEXT, stampx TEXT);
CREATE TABLE Gadget (itemid INTEGER PRIMARY KEY AUTOINCREMENT, brand TEXT, pricenew INTEGER, priceold INTEGER, gadget TEXT);
