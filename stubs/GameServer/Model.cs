// The game server stand-in: the data classes (named and spelled as the client reads them) and the in-memory state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace GameServer.Data
{
    // ---- catalogue (read from data.json) ----
    public class Item { public int Id; public string Name; public int BigType; public int MainType; public int Level; public int Price; public int SalePrice; public int UnlockPrice; public int OpenLevel; public int EXP; public string Img; public string Des; }
    public class Shelf { public int Id; public string Name; public int BigType; public int MainType; public int Level; public int Price; public string Img; }
    public class Character { public int Id; public string Name; public int CharacterType; public int Level; public int Price; public int Salary; public int WorkTime; public int LevelUp4Gold; public string Img; }
    public class Customer { public int Id; public string Name; public int BigType; public int UnLockLevel; }
    public class Explist { public int Level; public int Exp; }
    /// <summary>X = latitude, Y = longitude (as the client's x=/y= and FromX/FromY); Slots = store places per floor.</summary>
    public class Building { public int Id; public string Name; public int Sharp; public int LayerNum; public int Slots; public double X; public double Y; public bool SelfBuilding; public bool UnLock; }
    public class Processing { public int Id; public string Name; public bool UnLock; public double X; public double Y; public List<int> ItemIds = new List<int>(); }

    public class Catalogue
    {
        public List<Item> Items = new List<Item>();
        public List<Shelf> Shelves = new List<Shelf>();
        public List<Character> Characters = new List<Character>();
        public List<Customer> Customers = new List<Customer>();
        public List<Explist> Explist = new List<Explist>();
        public List<Building> Buildings = new List<Building>();
        public List<Processing> Processings = new List<Processing>();

        public static Catalogue Load()
        {
            string path = Path.Combine(AppContext.BaseDirectory, "data.json");
            var c = JsonConvert.DeserializeObject<Catalogue>(File.ReadAllText(path));
            c.Items = c.Items.OrderBy(i => i.BigType).ThenBy(i => i.MainType).ThenBy(i => i.Level).ToList();
            c.Shelves = c.Shelves.OrderBy(i => i.BigType).ThenBy(i => i.MainType).ThenBy(i => i.Level).ToList();
            c.Characters = c.Characters.OrderBy(i => i.CharacterType).ThenBy(i => i.Level).ToList();
            c.Explist = c.Explist.OrderBy(e => e.Level).ToList();
            return c;
        }
        public Item ItemById(int id) => Items.FirstOrDefault(i => i.Id == id);
        public Item ItemAt(int bigType, int mainType, int level) => Items.FirstOrDefault(i => i.BigType == bigType && i.MainType == mainType && i.Level == level);
        public Shelf ShelfAt(int bigType, int mainType, int level) => Shelves.FirstOrDefault(i => i.BigType == bigType && i.MainType == mainType && i.Level == level);
        public Character CharacterAt(int type, int level) => Characters.FirstOrDefault(c => c.CharacterType == type && c.Level == level);
        public Character CharacterById(int id) => Characters.FirstOrDefault(c => c.Id == id);
        public Building BuildingById(int id) => Buildings.FirstOrDefault(b => b.Id == id);
        public Processing ProcessingById(int id) => Processings.FirstOrDefault(p => p.Id == id);
    }

    // ---- player state ----
    public class User
    {
        public int Id; public string Nick = ""; public bool Gender; public int Gold; public int Money; public int Leaflets; public int Level = 1; public int Exp; public string Regtime;
        [JsonIgnore] public string Username; [JsonIgnore] public string Password;
        [JsonIgnore] public DateTime? LastHeart; [JsonIgnore] public int CurrentStoreId;
    }

    public class UserItem { public int Id; public Item Item; public int Amount; public int Price; }

    public class UserCharacter
    {
        public int Id; public Character Character;
        public int State; public int SubType; public bool Working; public int WorkTimer;
        public string StartTime; public string EndTime;
        public int FromType; public int FromId; public string FromName; public double FromX; public double FromY;
        public int ToType; public int ToId; public string ToName; public double ToX; public double ToY;
        [JsonIgnore] public int UserId; [JsonIgnore] public int StoreId;
        [JsonIgnore] public List<UserItem> Bag = new List<UserItem>();
        [JsonIgnore] public int DeliveryId; // delivery being fetched or carried, 0 = none
    }

    public class Container
    {
        public int Id; public string Name; public int MainType; public int Position; public int Level = 1; public string Img;
        public List<UserItem> UserItems = new List<UserItem>();
        public UserCharacter UserCharacter;
    }

    public class TradeTable { public int Id; public List<UserItem> UserItems = new List<UserItem>(); [JsonIgnore] public int StoreId; }

    public class SpecialGuest { public string Uuid; public int UserCharacterId; public DateTime Since; }

    public class Store
    {
        public int Id; public string Name; public int BigType; public int Level = 1; public int State; // 0 open, 1 closed, 2 forced closed
        public int BuildingId; public int Layer; public int Slot; public int MaxRepertory = 1000; public bool systemStore;
        public string UnlockLevel = Csv(9); public string UseLevel = Csv(9);
        public string UnlockItemLevel = Csv(9); public string UseItemLevel = Csv(9);
        public string UnlockCharacterLevel = Csv(3); public string UseCharacterLevel = Csv(3);
        public string LastRefreshRulesTime; public string LastRefreshShopSeedTime;
        public User User;
        public List<Container> Containers = new List<Container>();
        public UserCharacter Manager; public UserCharacter DoorKeeper;

        [JsonIgnore] public List<UserItem> Bag = new List<UserItem>();
        [JsonIgnore] public List<UserCharacter> Characters = new List<UserCharacter>();
        [JsonIgnore] public Dictionary<int, int> TypeCharacter = new Dictionary<int, int>(); // CharacterType -> the unlocked UserCharacter id
        [JsonIgnore] public TradeTable TradeTable;
        [JsonIgnore] public Dictionary<int, int> Residue = new Dictionary<int, int>();      // item id -> ResidueBuy
        [JsonIgnore] public List<int> CharacterOffer = new List<int>();                      // character shop: catalogue ids
        [JsonIgnore] public List<SpecialGuest> SpecialGuests = new List<SpecialGuest>();
        [JsonIgnore] public int ToalEarn, Spent, TotalBuyTimes, TotalGuest;

        public static string Csv(int n) => string.Join(",", Enumerable.Repeat("0", n));
        public static int Get(string csv, int i) { var p = csv.Split(','); return i >= 0 && i < p.Length && int.TryParse(p[i], out int v) ? v : 0; }
        public static string Set(string csv, int i, int value) { var p = csv.Split(','); if (i >= 0 && i < p.Length) p[i] = value.ToString(); return string.Join(",", p); }
    }

    public class DeliveryLine { public Item Item; public int Amount; }

    public class Delivery
    {
        public int Id; public int UserId; public int StoreId; public string FromName; public int State; // DeliveryState: 0 Initial, 1 Accepted, 2 TakedGoods, 3 Sent
        public int FromType; public int FromId; public double FromX; public double FromY;
        public List<DeliveryLine> Lines = new List<DeliveryLine>();
        public int CarrierId; public bool Done;
    }

    /// <summary>One server's whole state: the catalogue and everything the players changed.</summary>
    public class State
    {
        public Catalogue Cat;
        public List<User> Users = new List<User>();
        public Dictionary<string, int> Sessions = new Dictionary<string, int>();
        public List<Store> Stores = new List<Store>();
        public List<Delivery> Deliveries = new List<Delivery>();
        public Random Rng;
        int nextId = 1;
        public int NewId() => nextId++;
        public void SeenId(int id) { if (id >= nextId) nextId = id + 1; }

        public State() { Reset(); }
        /// <summary>Back to the seeded start: the catalogue as in data.json, no players (also what /DB does).</summary>
        public void Reset()
        {
            Cat = Catalogue.Load(); Users.Clear(); Sessions.Clear(); Stores.Clear(); Deliveries.Clear();
            Rng = new Random(20240416); nextId = 1;
        }

        public Store StoreById(int id) => Stores.FirstOrDefault(s => s.Id == id);
        public User UserById(int id) => Users.FirstOrDefault(u => u.Id == id);
        public IEnumerable<UserCharacter> AllCharacters => Stores.SelectMany(s => s.Characters);
        public UserCharacter CharacterById(int id) => AllCharacters.FirstOrDefault(c => c.Id == id);
        public Store StoreOf(UserCharacter uc) => StoreById(uc.StoreId);
        public IEnumerable<TradeTable> TradeTables => Stores.Where(s => s.State == 0 && s.TradeTable != null).Select(s => s.TradeTable);
    }
}
