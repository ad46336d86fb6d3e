// Stand-in for the store's product catalog as the billing service (UnityEngine.Purchasing) would answer it: the products the game sells, with their prices in US dollars.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class Catalog
    {
        public class Entry
        {
            public string title;
            public string description;
            public decimal price;
        }

        public const string Currency = "USD";

        public static readonly Dictionary<string, Entry> Products = new Dictionary<string, Entry>
        {
            { "ad_pass", new Entry { title = "Ad Pass", description = "No more ads, and 50 tickets", price = 4.99m } },
            { "gum_coin_1", new Entry { title = "Coin Pack S", description = "A small pack of coins", price = 0.99m } },
            { "gum_coin_2", new Entry { title = "Coin Pack M", description = "A medium pack of coins", price = 4.99m } },
            { "gum_coin_3", new Entry { title = "Coin Pack L", description = "A large pack of coins", price = 9.99m } },
            { "gum_ticket_pack_1", new Entry { title = "Ticket Pack 1", description = "50 tickets", price = 4.98m } },
            { "gum_ticket_pack_2", new Entry { title = "Ticket Pack 2", description = "50 + 50 tickets", price = 4.98m } },
            { "gum_ticket_pack_3", new Entry { title = "Ticket Pack 3", description = "200 tickets", price = 9.98m } },
        };

        /// <summary>The price as the store shows it, e.g. "$4.99".</summary>
        public static string PriceString(decimal price)
        {
            return "$" + price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
