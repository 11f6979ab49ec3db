// The game server stand-in: every endpoint the client calls, each computing its answer from the request and the state.
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer.Data;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class Endpoints
    {
        public const int StoreRent = 2000, NewUserGold = 5000, NewUserMoney = 10, NewUserLeaflets = 10, ResidueBuy = 500, MaxStoreLevel = 10, MaxContainerLevel = 3;
        // CharacterState: 0 Wait/待命, 1 ShopMaager/店长, 2 DoorKeeper/迎宾, 3 Sale/后场, 4 BagManager/加工, 5 fly/ToExploration
        // CharacterSubType: 0 ordinary, 1 BagManager/加工店员, 2 queen/DoorArrive; ArchitectureType: 0 Public, 1 Building, 2 Processing
        const int Wait = 0, ShopManager = 1, DoorKeeper = 2, Sale = 3, Processer = 4, Fly = 5;
        const int SubProcesser = 1, SubQueen = 2, ArchPublic = 0, ArchBuilding = 1, ArchProcessing = 2;
        const int DInitial = 0, DAccepted = 1, DTaked = 2, DSent = 3;
        const string NoGold = "金币不足", NoStore = "店铺不存在";

        static string Now(double addSeconds = 0) => DateTime.Now.AddSeconds(addSeconds).ToString("yyyy-MM-ddTHH:mm:ss");

        public static void Map(Router r)
        {
            State s = r.State;

            // ---------- account ----------
            r.On("/register", false, q =>
            {
                string name = q.Str("username")?.Trim(), pw = q.Str("password"), pw2 = q.Str("password2");
                if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(pw)) return Reply.No("用户名和密码不能为空");
                if (pw2 != null && pw != pw2) return Reply.No("两次输入的密码不一致");
                if (s.Users.Any(u => u.Username == name)) return Reply.No("用户名已存在");
                var user = new User { Id = s.NewId(), Username = name, Password = pw, Gold = NewUserGold, Money = NewUserMoney, Leaflets = NewUserLeaflets, Regtime = Now() };
                s.Users.Add(user);
                return Reply.Ok(user.Id);
            });
            r.On("/login", false, q =>
            {
                string name = q.Str("username")?.Trim(), pw = q.Str("password");
                var user = s.Users.FirstOrDefault(u => u.Username == name);
                if (user == null || user.Password != pw) return Reply.No("用户名或密码错误");
                string token = Guid.NewGuid().ToString("N");
                s.Sessions[token] = user.Id;
                q.Ctx.Response.Cookies.Append("session", token, new CookieOptions { Path = "/", HttpOnly = true });
                return Reply.Ok(user);
            });
            r.On("/logout", false, q =>
            {
                if (q.Ctx.Request.Cookies.TryGetValue("session", out var token)) s.Sessions.Remove(token);
                q.Ctx.Response.Cookies.Delete("session");
                return Reply.Ok("");
            });
            r.On("/setNick", true, q =>
            {
                string nick = q.Str("nick")?.Trim();
                if (string.IsNullOrEmpty(nick)) return Reply.No("昵称不能为空");
                if (s.Users.Any(u => u != q.User && u.Nick == nick)) return Reply.No("昵称已被使用");
                q.User.Nick = nick; q.User.Gender = q.Bool(false, "gender");
                return Reply.Ok(q.User);
            });
            r.On("/DB", false, q => { s.Reset(); return Reply.Ok(""); });
            r.On("/rank", false, q => Reply.Ok(s.Users.OrderByDescending(u => u.Gold).ThenBy(u => u.Id).Take(50)
                .Select(u => new { Nick = string.IsNullOrEmpty(u.Nick) ? u.Username : u.Nick, Gold = u.Gold })));
            r.On("/heart", true, q => { q.User.LastHeart = DateTime.Now; return Reply.Ok(""); });
            r.On("/offlineEarn", true, q =>
            {
                var u = q.User; int earn = 0;
                if (u.LastHeart != null)
                {
                    int minutes = Math.Min(8 * 60, (int)(DateTime.Now - u.LastHeart.Value).TotalMinutes);
                    earn = minutes * 10 * s.Stores.Where(st => st.User == u && st.State == 0).Sum(st => st.Level);
                }
                u.Gold += earn; u.LastHeart = DateTime.Now;
                return Reply.Ok(earn);
            });

            // ---------- catalogue ----------
            r.On("/items", false, q => Reply.Ok(s.Cat.Items));
            r.On("/shelfs", false, q => Reply.Ok(s.Cat.Shelves));
            r.On("/characters", false, q => Reply.Ok(s.Cat.Characters));
            r.On("/customers", false, q => Reply.Ok(s.Cat.Customers));
            r.On("/explist", false, q => Reply.Ok(s.Cat.Explist));

            // ---------- map, buildings, stores ----------
            r.On("/viwe", false, q =>
            {
                double x = q.Dbl(0, "x"), y = q.Dbl(0, "y");
                var b = s.Cat.Buildings.OrderBy(v => Km(x, y, v.X, v.Y)).FirstOrDefault();
                if (b == null || Km(x, y, b.X, b.Y) > 1) return Reply.Ok(null);
                var o = JObject.FromObject(b);
                o["SelfBuilding"] = Own(s, q.User, b.Id);
                return Reply.Ok(o);
            });
            r.On("/storesByBuilding", false, q =>
            {
                int b = q.Int(0, "buildingId"), layer = q.Int(0, "layer");
                return Reply.Ok(s.Stores.Where(st => st.State == 0 && st.BuildingId == b && st.Layer == layer).OrderBy(st => st.Slot));
            });
            r.On("/store", false, q =>
            {
                var st = s.StoreById(q.Int(0, "id"));
                if (st == null) return Reply.No(NoStore);
                if (q.User != null && st.User == q.User) q.User.CurrentStoreId = st.Id;
                var o = JObject.FromObject(st);
                o["UserItems"] = JToken.FromObject(st.Bag);               // extras beyond Store's fields: the store's bag,
                o["UserCharacters"] = JToken.FromObject(st.Characters.Where(c => st.TypeCharacter.ContainsValue(c.Id)));   // its staff of the unlocked types (UserData.userCharacterDict),
                o["TradeTables"] = JToken.FromObject(st.TradeTable == null ? new TradeTable[0] : new[] { st.TradeTable }); // its trade table
                return Reply.Ok(o);
            });
            r.On("/createStore", true, q =>
            {
                var b = s.Cat.BuildingById(q.Int(0, "buildingId"));
                int layer = q.Int(-1, "layer"), slot = q.Int(-1, "slot"), bigType = q.Int(1, "bigType");
                if (b == null) return Reply.No("建筑不存在");
                if (layer < 0 || layer >= b.LayerNum || slot < 0 || slot >= b.Slots) return Reply.No("位置不存在");
                if (s.Stores.Any(st => st.State == 0 && st.BuildingId == b.Id && st.Layer == layer && st.Slot == slot)) return Reply.No("该位置已有店铺");
                if (bigType < 1 || bigType > 6) bigType = 1;
                if (q.User.Gold < StoreRent) return Reply.No(NoGold + "，开店需要" + StoreRent + "金币");
                q.User.Gold -= StoreRent;
                string name = q.Str("name")?.Trim();
                var store = new Store
                {
                    Id = s.NewId(), Name = string.IsNullOrEmpty(name) ? (q.User.Nick + "的店") : name, BigType = bigType,
                    BuildingId = b.Id, Layer = layer, Slot = slot, User = q.User, Spent = StoreRent,
                    LastRefreshRulesTime = Now(), LastRefreshShopSeedTime = Now(),
                };
                for (int i = 0; i < 2; i++)
                    store.Containers.Add(new Container { Id = s.NewId(), Name = "货柜" + (i + 1), MainType = i, Position = i, Img = "container" });
                store.TradeTable = new TradeTable { Id = s.NewId(), StoreId = store.Id };
                store.CharacterOffer = s.Cat.Characters.Where(c => c.Level == 1).Select(c => c.Id).ToList();
                s.Stores.Add(store);
                q.User.CurrentStoreId = store.Id;
                return Reply.Ok(store.Id);
            });
            r.On("/closeStore", true, q =>
            {
                var st = s.StoreById(q.Int(0, "id"));
                if (st == null || st.User != q.User || st.State != 0) return Reply.No(NoStore);
                st.State = 1;
                return Reply.Ok("");
            });
            r.On("/myStoreList", true, q => Reply.Ok(s.Stores.Where(st => st.User == q.User && st.State == 0)));
            r.On("/BuyedStores", true, q => Reply.Ok(s.Stores.Where(st => st.User == q.User)));
            r.On("/storeLevelUp", true, q => WithStore(q, st =>
            {
                if (st.Level >= MaxStoreLevel) return Reply.No("店铺已达到最高等级");
                int cost = (st.Level + 1) * 100;
                if (!Pay(q.User, st, cost)) return Reply.No(NoGold + "，升级需要" + cost + "金币");
                st.Level++; st.MaxRepertory += 500;
                return Reply.Ok(cost);
            }));
            r.On("/containerLevelUp", true, q => WithStore(q, st =>
            {
                var c = st.Containers.FirstOrDefault(v => v.Id == q.Int(0, "containerId"));
                if (c == null) return Reply.No("货柜不存在");
                if (c.Level >= MaxContainerLevel) return Reply.No("货柜已达到最高等级");
                int cost = (c.Level + 1) * 100;
                if (!Pay(q.User, st, cost)) return Reply.No(NoGold);
                c.Level++;
                return Reply.Ok(cost);
            }));

            // ---------- shelves and goods of a store ----------
            r.On("/unlockShelf", true, q => WithStore(q, st =>
            {
                int t = q.Int(-1, "unlockIndex");
                if (t < 0 || t > 8) return Reply.No("货架类型不存在");
                int next = Store.Get(st.UnlockLevel, t) + 1;
                var shelf = s.Cat.ShelfAt(st.BigType, t, next);
                if (shelf == null) return Reply.No("已解锁全部货架");
                if (!Pay(q.User, st, shelf.Price)) return Reply.No(NoGold);
                st.UnlockLevel = Store.Set(st.UnlockLevel, t, next);
                return Reply.Ok(st.UnlockLevel);
            }));
            r.On("/useShelf", true, q => WithStore(q, st =>
            {
                int t = q.Int(-1, "index"), level = q.Int(0, "level");
                if (t < 0 || t > 8 || level < 1 || level > Store.Get(st.UnlockLevel, t)) return Reply.No("货架未解锁");
                st.UseLevel = Store.Set(st.UseLevel, t, level);
                return Reply.Ok(st.UseLevel);
            }));
            r.On("/unlockItem", true, q => WithStore(q, st =>
            {
                int t = q.Int(-1, "unlockIndex");
                if (t < 0 || t > 8) return Reply.No("商品类型不存在");
                int next = Store.Get(st.UnlockItemLevel, t) + 1;
                var item = s.Cat.ItemAt(st.BigType, t, next);
                if (item == null) return Reply.No("已解锁全部商品");
                if (st.Level < item.OpenLevel) return Reply.No("店铺等级太低，需要" + item.OpenLevel + "级");
                if (!Pay(q.User, st, item.UnlockPrice)) return Reply.No(NoGold);
                st.UnlockItemLevel = Store.Set(st.UnlockItemLevel, t, next);
                return Reply.Ok(st.UnlockItemLevel);
            }));
            r.On("/useItem", true, q => WithStore(q, st =>
            {
                int t = q.Int(-1, "index"), level = q.Int(0, "level");
                if (t < 0 || t > 8 || level < 1 || level > Store.Get(st.UnlockItemLevel, t)) return Reply.No("商品未解锁");
                if (Store.Get(st.UseLevel, t) == 0) return Reply.No("请先使用货架");
                st.UseItemLevel = Store.Set(st.UseItemLevel, t, level);
                return Reply.Ok(st.UseItemLevel);
            }));
            r.On("/buyItem", true, q => WithStore(q, st =>
            {
                int t = q.Int(-1, "mainType"), level = q.Int(1, "level");
                var item = s.Cat.ItemAt(st.BigType, t, level);
                if (item == null) return Reply.No("商品不存在");
                if (st.Level < item.OpenLevel) return Reply.No("请先提高店铺等级");
                if (Store.Get(st.UnlockItemLevel, t) < level) return Reply.No("商品未解锁");
                if (!Pay(q.User, st, item.Price)) return Reply.No(NoGold);
                return Reply.Ok(Add(s, st.Bag, item, 1, item.SalePrice));
            }));
            r.On("/onSale", true, q => WithStore(q, st =>
            {
                var ui = st.Bag.FirstOrDefault(v => v.Id == q.Int(0, "userItemId"));
                var c = st.Containers.FirstOrDefault(v => v.Id == q.Int(0, "containerId"));
                if (ui == null || c == null) return Reply.No("物品或货柜不存在");
                int amount = q.Int(ui.Amount, "amount");
                if (amount < 1 || amount > ui.Amount) return Reply.No("数量不足");
                return Reply.Ok(Move(s, st.Bag, ui, amount, c.UserItems, q.Has("price") ? q.Int(ui.Price, "price") : (int?)null));
            }));
            r.On("/outSale", true, q => WithStore(q, st =>
            {
                var c = st.Containers.FirstOrDefault(v => v.Id == q.Int(0, "containerId"));
                var ui = c?.UserItems.FirstOrDefault(v => v.Id == q.Int(0, "userItemId"));
                if (ui == null) return Reply.No("物品或货柜不存在");
                int amount = Math.Min(ui.Amount, q.Int(ui.Amount, "amount"));
                if (amount < 1) return Reply.No("数量不足");
                return Reply.Ok(Move(s, c.UserItems, ui, amount, st.Bag, null));
            }));
            Reply KeepPlayer(Req q)
            {
                var u = q.User;
                u.Gold = q.Int(u.Gold, "gold"); u.Leaflets = q.Int(u.Leaflets, "leaflets"); u.Level = q.Int(u.Level, "userLevel");
                u.Exp = q.Int(u.Exp, "userExp"); u.Money = q.Int(u.Money, "money"); u.LastHeart = DateTime.Now;
                return Reply.Ok("");
            }
            // Visiting another player's store, the client syncs the player's own values; that store's goods and staff stay its owner's.
            r.On("/storeSync", true, q => s.StoreById(q.Int(0, "storeId")) is Store other && other.User != q.User ? KeepPlayer(q) : WithStore(q, st =>
            {
                if (q.Has("userItems"))
                {
                    var before = Totals(st.Bag);
                    var bag = new List<UserItem>();
                    foreach (var t in q.Json("userItems").OfType<JObject>())
                    {
                        var item = s.Cat.ItemById(ItemIdOf(t));
                        if (item == null) continue;
                        int id = (int?)t["Id"] ?? 0;
                        if (id <= 0) id = s.NewId(); else s.SeenId(id);
                        bag.Add(new UserItem { Id = id, Item = item, Amount = (int?)t["Amount"] ?? 0, Price = (int?)t["Price"] ?? item.SalePrice });
                    }
                    var after = Totals(bag);
                    foreach (var kv in before)   // what left the bag since the last sync went to customers
                    {
                        int sold = kv.Value - (after.TryGetValue(kv.Key, out int n) ? n : 0);
                        if (sold > 0) { st.TotalBuyTimes += sold; st.ToalEarn += sold * s.Cat.ItemById(kv.Key).SalePrice; }
                    }
                    st.Bag = bag.Where(v => v.Amount > 0).ToList();
                }
                foreach (var t in q.Json("userCharacters").OfType<JObject>())
                {
                    var uc = st.Characters.FirstOrDefault(v => v.Id == ((int?)t["Id"] ?? 0));
                    if (uc == null) continue;
                    uc.Working = (bool?)t["Working"] ?? uc.Working; uc.WorkTimer = (int?)t["WorkTimer"] ?? uc.WorkTimer;
                    uc.State = (int?)t["State"] ?? uc.State; uc.SubType = (int?)t["SubType"] ?? uc.SubType;
                    uc.StartTime = (string)t["StartTime"] ?? uc.StartTime; uc.EndTime = (string)t["EndTime"] ?? uc.EndTime;
                }
                return KeepPlayer(q);
            }, closedToo: true));
            r.On("/profit", true, q => WithStore(q, st => Reply.Ok(new
            {
                ToalEarn = st.ToalEarn, TotalBuyTimes = st.TotalBuyTimes, TotalGuest = Math.Max(st.TotalGuest, st.TotalBuyTimes),
                ProfitRate = st.Spent == 0 ? 0 : (int)Math.Round(100.0 * (st.ToalEarn - st.Spent) / st.Spent), // percent
            })));
            r.On("/deadStock", true, q => WithStore(q, st =>
            {
                var held = Totals(st.Bag.Concat(st.Containers.SelectMany(c => c.UserItems)).Concat(st.TradeTable?.UserItems ?? new List<UserItem>()));
                var byType = held.GroupBy(kv => s.Cat.ItemById(kv.Key).BigType).Select(g => new { T = g.Key, N = g.Sum(kv => kv.Value) }).OrderByDescending(g => g.N).FirstOrDefault();
                return Reply.Ok(byType?.T ?? st.BigType);
            }));
            r.On("/report", false, q =>
            {
                int b = q.Int(0, "buildingId"), layer = q.Int(0, "layer");
                var floor = s.Stores.Where(st => st.State == 0 && st.BuildingId == b && st.Layer == layer).ToList();
                var reports = new List<object>();
                int n = 3 + s.Rng.Next(3);
                for (int i = 0; i < n; i++)
                {
                    var target = floor.Count > 0 && s.Rng.Next(4) != 0 ? floor[s.Rng.Next(floor.Count)] : null;
                    int level = target?.Level ?? 1;
                    var pool = s.Cat.Customers.Where(c => c.UnLockLevel <= level).ToList();
                    if (pool.Count == 0) pool = s.Cat.Customers.OrderBy(c => c.UnLockLevel).Take(1).ToList();
                    if (pool.Count == 0) break;
                    if (target != null) target.TotalGuest++;
                    reports.Add(new { Guest = pool[s.Rng.Next(pool.Count)], SlotIndex = target?.Slot ?? -1 });
                }
                return Reply.Ok(reports);
            });

            // ---------- supplier shop and deliveries ----------
            r.On("/shop", true, q => WithStore(q, st =>
            {
                int type = q.Int(0, "itemType");
                int big = type >= 1 && type <= 6 ? type : st.BigType;
                var items = s.Cat.Items.Where(i => i.BigType == big && i.OpenLevel <= st.Level).ToList();
                var rules = new JObject();
                foreach (var i in items) rules[i.Id.ToString()] = new JObject { ["ResidueBuy"] = Residue(st, i.Id) };
                return Reply.Ok(new { ShopItems = items, StoreRules = rules });
            }));
            r.On("/refreshShop", true, q => WithStore(q, st =>
            {
                st.Residue.Clear(); st.LastRefreshRulesTime = Now();
                return Reply.Ok("");
            }));
            r.On("/buy", true, q => WithStore(q, st =>
            {
                var lines = Lines(s, q.Json("deliveryItems"));
                if (lines.Count == 0) return Reply.No("请选择商品");
                foreach (var l in lines) if (l.Amount > Residue(st, l.Item.Id)) return Reply.No(l.Item.Name + " 可采购数量不足");
                int cost = lines.Sum(l => l.Item.Price * l.Amount);
                if (!Pay(q.User, st, cost)) return Reply.No(NoGold);
                foreach (var l in lines) st.Residue[l.Item.Id] = Residue(st, l.Item.Id) - l.Amount;
                var b = s.Cat.BuildingById(q.Int(st.BuildingId, "shopBuildingId")) ?? s.Cat.BuildingById(st.BuildingId);
                var d = NewDelivery(s, st, lines, ArchBuilding, b?.Id ?? 0, b?.Name ?? "商城仓库", b?.X ?? 0, b?.Y ?? 0);
                return Reply.Ok(d.Id);
            }));
            r.On("/deliveryList", true, q =>
            {
                int uid = q.Int(q.User.Id, "userId");
                return Reply.Ok(s.Deliveries.Where(d => d.UserId == uid && !d.Done).Select(DeliveryJson).ToList());
            });
            r.On("/getDelivery", true, q =>
            {
                var d = s.Deliveries.FirstOrDefault(v => v.Id == q.Int(0, "deliveryId") && v.UserId == q.User.Id && !v.Done);
                if (d == null) return Reply.No("订单不存在");
                var st = s.StoreById(d.StoreId);
                if (st == null || st.State != 0) return Reply.No(NoStore);
                var carrier = s.CharacterById(d.CarrierId);
                if (carrier != null) { carrier.DeliveryId = 0; if (d.State >= DTaked) TakeOut(carrier.Bag, d.Lines); }
                foreach (var l in d.Lines) Add(s, st.Bag, l.Item, l.Amount, l.Item.SalePrice);
                d.Done = true;
                return Reply.Ok("");
            });

            // ---------- trade tables and buying from other players ----------
            r.On("/tradeTableList", false, q => Reply.Ok(s.TradeTables.SelectMany(t => t.UserItems.Select(ui => new { StoreId = t.StoreId, TradeTableId = t.Id, UserItem = ui })).ToList()));
            r.On("/onTradeTable", true, q => WithStore(q, st =>
            {
                var ui = st.Bag.FirstOrDefault(v => v.Id == q.Int(0, "userItemId"));
                var table = st.TradeTable != null && st.TradeTable.Id == q.Int(st.TradeTable.Id, "tradeTableId") ? st.TradeTable : null;
                if (ui == null || table == null) return Reply.No("物品或交易桌不存在");
                int amount = q.Int(ui.Amount, "amount");
                if (amount < 1 || amount > ui.Amount) return Reply.No("数量不足");
                return Reply.Ok(Move(s, st.Bag, ui, amount, table.UserItems, q.Has("price") ? q.Int(ui.Price, "price") : (int?)null));
            }));
            r.On("/outTradeTable", true, q => WithStore(q, st =>
            {
                var table = st.TradeTable;
                var ui = table?.UserItems.FirstOrDefault(v => v.Id == q.Int(0, "userItemId"));
                if (ui == null) return Reply.No("物品或交易桌不存在");
                int amount = Math.Min(ui.Amount, q.Int(ui.Amount, "amount"));
                if (amount < 1) return Reply.No("数量不足");
                return Reply.Ok(Move(s, table.UserItems, ui, amount, st.Bag, null));
            }));
            r.On("/userBuy", true, q =>
            {
                if (q.Has("tradeTableId"))   // (a) from a trade table into the buyer's bag
                {
                    var table = s.TradeTables.FirstOrDefault(t => t.Id == q.Int(0, "tradeTableId"));
                    var ui = table?.UserItems.FirstOrDefault(v => v.Id == q.Int(0, "userItemId"));
                    if (ui == null) return Reply.No("物品已售出");
                    var buyerStore = BuyerStore(s, q);
                    if (buyerStore == null) return Reply.No("请先开店");
                    int amount = q.Int(ui.Amount, "amount");
                    if (amount < 1 || amount > ui.Amount) return Reply.No("数量不足");
                    var seller = s.StoreById(table.StoreId);
                    if (!Trade(q.User, seller, buyerStore, ui.Price * amount)) return Reply.No(NoGold);
                    return Reply.Ok(Move(s, table.UserItems, ui, amount, buyerStore.Bag, null));
                }
                var sellerStore = s.StoreById(q.Int(0, "storeId"));
                if (sellerStore == null || sellerStore.State != 0) return Reply.No(NoStore);
                var lines = Lines(s, q.Json("deliveryItems"));
                if (lines.Count == 0) return Reply.No("请选择商品");
                var shelf = sellerStore.Containers.SelectMany(c => c.UserItems).ToList();
                foreach (var l in lines) if (shelf.Where(v => v.Item.Id == l.Item.Id).Sum(v => v.Amount) < l.Amount) return Reply.No(l.Item.Name + " 库存不足");
                int cost = lines.Sum(l => (shelf.FirstOrDefault(v => v.Item.Id == l.Item.Id)?.Price ?? l.Item.Price) * l.Amount);
                if (q.Has("storeId2"))   // (c) goods of another store's shelves delivered to my store
                {
                    var mine = s.StoreById(q.Int(0, "storeId2"));
                    if (mine == null || mine.User != q.User || mine.State != 0) return Reply.No(NoStore);
                    if (!Trade(q.User, sellerStore, mine, cost)) return Reply.No(NoGold);
                    TakeOut(sellerStore.Containers.Select(c => c.UserItems), lines);
                    var b = s.Cat.BuildingById(sellerStore.BuildingId);
                    return Reply.Ok(NewDelivery(s, mine, lines, ArchBuilding, sellerStore.BuildingId, sellerStore.Name, b?.X ?? 0, b?.Y ?? 0).Id);
                }
                // (b) into a bag: tarType true = my store's bag (tarId = store id), false = my character's bag (tarId = its id)
                List<UserItem> target; Store payer;
                if (q.Bool(true, "tarType"))
                {
                    payer = s.StoreById(q.Int(0, "tarId"));
                    if (payer == null || payer.User != q.User || payer.State != 0) return Reply.No(NoStore);
                    target = payer.Bag;
                }
                else
                {
                    var uc = s.CharacterById(q.Int(0, "tarId"));
                    if (uc == null || uc.UserId != q.User.Id) return Reply.No("店员不存在");
                    target = uc.Bag; payer = s.StoreOf(uc);
                }
                if (!Trade(q.User, sellerStore, payer, cost)) return Reply.No(NoGold);
                TakeOut(sellerStore.Containers.Select(c => c.UserItems), lines);
                UserItem last = null;
                foreach (var l in lines) last = Add(s, target, l.Item, l.Amount, l.Item.SalePrice);
                return Reply.Ok(last.Id);
            });
            r.On("/viewBag", true, q =>
            {
                int b = q.Int(0, "buildingId"), only = q.Int(-1, "storeId");
                var list = new List<object>();
                foreach (var st in s.Stores.Where(v => v.User == q.User && v.State == 0 && v.BuildingId == b && (only == -1 || v.Id == only)))
                    list.Add(new { Id = st.Id, Name = st.Name, Ok = true, Type = true, UserItems = st.Bag });
                foreach (var uc in s.AllCharacters.Where(v => v.UserId == q.User.Id && v.SubType != 0))
                    list.Add(new { Id = uc.Id, Name = uc.Character.Name, Ok = uc.ToType == ArchBuilding && uc.ToId == b, Type = false, UserItems = uc.Bag });
                return Reply.Ok(list);
            });
            r.On("/unload", true, q => WithStore(q, st =>
            {
                var uc = s.CharacterById(q.Int(0, "ucid"));
                if (uc == null || uc.UserId != q.User.Id) return Reply.No("店员不存在");
                var ui = uc.Bag.FirstOrDefault(v => v.Id == q.Int(0, "uiid"));
                if (ui == null) return Reply.No("物品不存在");
                uc.Bag.Remove(ui); st.Bag.Add(ui);
                return Reply.Ok(ui.Id);
            }));

            // ---------- staff ----------
            r.On("/unlockCharacter", true, q => WithStore(q, st =>
            {
                int type = q.Int(-1, "characterType");
                var c = s.Cat.CharacterAt(type, 1);
                if (c == null) return Reply.No("店员类型不存在");
                if (Store.Get(st.UnlockCharacterLevel, type) >= 1) return Reply.No("该店员已解锁");
                if (!Pay(q.User, st, c.Price)) return Reply.No(NoGold);
                var uc = NewCharacter(s, st, c);
                st.TypeCharacter[type] = uc.Id;
                st.UnlockCharacterLevel = Store.Set(st.UnlockCharacterLevel, type, 1);
                return Reply.Ok(uc);
            }));
            r.On("/useCharacter", true, q => WithStore(q, st =>
            {
                int type = q.Int(-1, "index"), level = q.Int(1, "level");
                if (!st.TypeCharacter.TryGetValue(type, out int ucId)) return Reply.No("请先解锁店员");
                var c = s.Cat.CharacterAt(type, level);
                if (c == null) return Reply.No("店员等级不存在");
                if (!Pay(q.User, st, c.Salary)) return Reply.No("支付失败，" + NoGold);
                var uc = st.Characters.First(v => v.Id == ucId);
                uc.Character = c; uc.Working = true; uc.WorkTimer = 0; uc.StartTime = Now(); uc.EndTime = Now(c.WorkTime);
                if (Store.Get(st.UnlockCharacterLevel, type) < level) st.UnlockCharacterLevel = Store.Set(st.UnlockCharacterLevel, type, level);
                st.UseCharacterLevel = Store.Set(st.UseCharacterLevel, type, level);
                return Reply.Ok(st.UseCharacterLevel);
            }));
            r.On("/useCharactered", true, q => WithStore(q, st =>
            {
                int type = q.Int(-1, "index");
                if (!st.TypeCharacter.TryGetValue(type, out int ucId)) return Reply.No("请先解锁店员");
                var uc = st.Characters.First(v => v.Id == ucId);
                uc.Working = false; uc.WorkTimer = 0;
                st.UseCharacterLevel = Store.Set(st.UseCharacterLevel, type, 0);
                return Reply.Ok(st.UseCharacterLevel);
            }));
            r.On("/shopManager", true, q => WithStaff(q, (st, uc) =>
            {
                if (uc.State != Wait) return Reply.No("当前店员忙碌ing");
                if (st.Manager != null) st.Manager.State = Wait;
                uc.State = ShopManager; st.Manager = uc;
                return Reply.Ok(uc);
            }));
            r.On("/doorKeeper", true, q => WithStaff(q, (st, uc) =>
            {
                if (uc.State != Wait) return Reply.No("当前店员忙碌ing");
                if (st.DoorKeeper != null) st.DoorKeeper.State = Wait;
                uc.State = DoorKeeper; st.DoorKeeper = uc;
                return Reply.Ok(uc);
            }));
            r.On("/goContainer", true, q => WithStaff(q, (st, uc) =>
            {
                var c = st.Containers.FirstOrDefault(v => v.Id == q.Int(0, "containerId"));
                if (c == null) return Reply.No("货柜不存在");
                if (uc.State != Wait && c.UserCharacter != uc) return Reply.No("当前店员忙碌ing");
                if (c.UserCharacter != null) c.UserCharacter.State = Wait;
                uc.State = Sale; c.UserCharacter = uc;
                return Reply.Ok(uc);
            }));
            r.On("/backContainer", true, q => WithStore(q, st =>
            {
                var c = st.Containers.FirstOrDefault(v => v.Id == q.Int(0, "containerId"));
                if (c == null) return Reply.No("货柜不存在");
                if (c.UserCharacter == null) return Reply.No("货柜没有店员");
                c.UserCharacter.State = Wait; c.UserCharacter = null;
                return Reply.Ok("");
            }));
            r.On("/dismissal", true, q => WithStaff(q, (st, uc) =>
            {
                Release(st, uc); uc.Working = false;
                return Reply.Ok(uc);
            }));
            r.On("/processer", true, q => WithStaff(q, (st, uc) =>
            {
                if (uc.State != Wait) return Reply.No("当前店员忙碌ing");
                uc.SubType = SubProcesser; uc.State = Processer;
                return Reply.Ok(uc);
            }));
            r.On("/characterShop", true, q => WithStore(q, st =>
            {
                int type = q.Int(0, "characterType");
                var offer = st.CharacterOffer.Select(id => s.Cat.CharacterById(id)).Where(c => c != null && (type <= 0 || c.CharacterType == type)).ToList();
                return Reply.Ok(new { ShopItems = offer, StoreRules = (object)null });
            }));
            r.On("/refreshCharacterShop", true, q => WithStore(q, st =>
            {
                st.CharacterOffer = s.Cat.Characters.GroupBy(c => c.CharacterType).Select(g => g.ElementAt(s.Rng.Next(g.Count())).Id).ToList();
                st.LastRefreshShopSeedTime = Now();
                return Reply.Ok("");
            }));
            r.On("/characterBuy", true, q => WithStore(q, st =>
            {
                var c = s.Cat.CharacterById(q.Int(0, "characterId"));
                if (c == null || !st.CharacterOffer.Contains(c.Id)) return Reply.No("该店员已被招募");
                int amount = Math.Max(1, q.Int(1, "amount"));
                if (!Pay(q.User, st, c.Price * amount)) return Reply.No(NoGold);
                st.CharacterOffer.Remove(c.Id);
                UserCharacter first = null;
                for (int i = 0; i < amount; i++) { var uc = NewCharacter(s, st, c); first = first ?? uc; }
                return Reply.Ok(first);
            }));
            r.On("/specialGuestList", true, q => WithStore(q, st => Reply.Ok(st.SpecialGuests
                .Select(g => new { G = g, C = st.Characters.FirstOrDefault(v => v.Id == g.UserCharacterId) }).Where(x => x.C != null)
                .Select(x => new { Uuid = x.G.Uuid, MyCharacter = x.C.Character, Percent = (float)Math.Min(1.0, (DateTime.Now - x.G.Since).TotalSeconds / Math.Max(1, x.C.Character.WorkTime)) })
                .ToList())));
            r.On("/goSpecialGuest", true, q => WithStaff(q, (st, uc) =>
            {
                string uuid = q.Str("uuid") ?? "";
                if (uuid == "") return Reply.No("贵宾不存在");
                st.SpecialGuests.RemoveAll(g => g.Uuid == uuid || g.UserCharacterId == uc.Id);
                st.SpecialGuests.Add(new SpecialGuest { Uuid = uuid, UserCharacterId = uc.Id, Since = DateTime.Now });
                return Reply.Ok("");
            }));
            r.On("/guestBuy", true, q => WithStore(q, st =>
            {
                var ui = st.Containers.SelectMany(c => c.UserItems).FirstOrDefault(v => v.Amount > 0);
                if (ui == null) return Reply.No("货品不足");
                foreach (var c in st.Containers) if (c.UserItems.Contains(ui)) { ui.Amount--; if (ui.Amount == 0) c.UserItems.Remove(ui); }
                q.User.Gold += ui.Price; st.ToalEarn += ui.Price; st.TotalBuyTimes++; st.TotalGuest++;
                st.SpecialGuests.RemoveAll(g => g.Uuid == q.Str("uuid"));
                return Reply.Ok(ui.Price);
            }));

            // ---------- processing centres and processers on the map ----------
            r.On("/processingList", false, q =>
            {
                double x = q.Dbl(0, "x"), y = q.Dbl(0, "y"), range = q.Dbl(0, "range");
                return Reply.Ok(s.Cat.Processings.Where(p => range <= 0 || Km(x, y, p.X, p.Y) <= range).ToList());
            });
            r.On("/processingItemList", false, q =>
            {
                var p = s.Cat.ProcessingById(q.Int(0, "id"));
                if (p == null) return Reply.No("加工中心不存在");
                return Reply.Ok(p.ItemIds.Select(s.Cat.ItemById).Where(i => i != null).ToList());
            });
            r.On("/processingBuy", true, q =>
            {
                var p = s.Cat.ProcessingById(q.Int(0, "processingId"));
                var st = s.StoreById(q.Int(0, "storeId"));
                if (p == null) return Reply.No("加工中心不存在");
                if (st == null || st.User != q.User || st.State != 0) return Reply.No(NoStore);
                var lines = Lines(s, q.Json("deliveryItems")).Where(l => p.ItemIds.Contains(l.Item.Id)).ToList();
                if (lines.Count == 0) return Reply.No("请选择商品");
                if (!Pay(q.User, st, lines.Sum(l => l.Item.Price * l.Amount))) return Reply.No(NoGold);
                var d = NewDelivery(s, st, lines, ArchProcessing, p.Id, p.Name, p.X, p.Y);
                var carrier = s.AllCharacters.FirstOrDefault(c => c.UserId == q.User.Id && c.SubType == SubProcesser && c.DeliveryId == 0);
                if (carrier == null) return Reply.Ok(null);   // waits in /deliveryList for /dispatch2
                carrier.DeliveryId = d.Id; d.CarrierId = carrier.Id; d.State = DSent;
                carrier.ToType = ArchProcessing; carrier.ToId = p.Id; carrier.ToName = p.Name; carrier.ToX = p.X; carrier.ToY = p.Y;
                carrier.Bag.AddRange(d.Lines.Select(l => new UserItem { Id = s.NewId(), Item = l.Item, Amount = l.Amount, Price = l.Item.SalePrice }));
                GoTo(s, carrier, ArchBuilding, st.BuildingId);
                return Reply.Ok(carrier);
            });
            r.On("/processerList", true, q => Reply.Ok(s.AllCharacters.Where(c => c.UserId == q.User.Id && c.SubType != 0).ToList()));
            r.On("/dispatch", true, q => WithMine(q, "id", uc =>
            {
                if (uc.DeliveryId != 0) return Reply.No("该店员正在派送");
                int toType = q.Int(ArchPublic, "ToType"), toId = q.Int(-1, "ToId");
                if (!GoTo(s, uc, toType, toId)) Route(uc, toType, toId, "", q.Dbl(uc.ToX, "x"), q.Dbl(uc.ToY, "y"));
                // the place left locks again unless it is the player's own building, as the client shows it
                if (uc.FromType == ArchProcessing && s.Cat.ProcessingById(uc.FromId) is Processing fp) fp.UnLock = false;
                if (uc.FromType == ArchBuilding && s.Cat.BuildingById(uc.FromId) is Building fb && !Own(s, q.User, fb.Id)) fb.UnLock = false;
                // to a building or centre not yet unlocked the character goes exploring (DoorArrive): its arrival calls /arrive
                if (toType == ArchProcessing && s.Cat.ProcessingById(toId) is Processing lp && !lp.UnLock
                    || toType == ArchBuilding && s.Cat.BuildingById(toId) is Building lb && !lb.UnLock && !Own(s, q.User, lb.Id)) uc.SubType = SubQueen;
                return Reply.Ok(uc);
            }));
            r.On("/arrive", true, q => WithMine(q, "id", uc =>
            {
                uc.State = Fly;
                if (uc.SubType == SubQueen) uc.SubType = SubProcesser;   // explored: a processer again
                if (uc.ToType == ArchProcessing && s.Cat.ProcessingById(uc.ToId) is Processing p) p.UnLock = true;
                if (uc.ToType == ArchBuilding && s.Cat.BuildingById(uc.ToId) is Building b && !b.SelfBuilding) b.UnLock = true;
                return Reply.Ok(uc);
            }));
            r.On("/arrive2", true, q => WithMine(q, "id", uc =>
            {
                var d = s.Deliveries.FirstOrDefault(v => v.Id == uc.DeliveryId && !v.Done);
                var st = d == null ? null : s.StoreById(d.StoreId);
                if (d != null && st != null && d.State == DAccepted)   // at the source: take the goods, head for the store
                {
                    d.State = DSent;
                    uc.Bag.AddRange(d.Lines.Select(l => new UserItem { Id = s.NewId(), Item = l.Item, Amount = l.Amount, Price = l.Item.SalePrice }));
                    GoTo(s, uc, ArchBuilding, st.BuildingId);
                }
                else if (d != null && d.State >= DTaked)   // at the store: the goods stay in its bag for /unload, the delivery is done
                {
                    d.Done = true; uc.DeliveryId = 0;
                    Route(uc, uc.ToType, uc.ToId, uc.ToName, uc.ToX, uc.ToY, 0);
                }
                else return Reply.No("没有配送任务");   // nothing carried: stays where it arrived (an answer the client moves on would bring it back here at once)
                return Reply.Ok(uc);
            }));
            r.On("/dispatch2", true, q => WithMine(q, "id", uc =>
            {
                var d = s.Deliveries.FirstOrDefault(v => v.Id == q.Int(0, "deliveryId") && v.UserId == q.User.Id && !v.Done);
                if (d == null) return Reply.No("订单不存在");
                if (d.State != DInitial) return Reply.No("订单已在派送");
                if (uc.DeliveryId != 0) return Reply.No("该店员正在派送");
                d.State = DAccepted; d.CarrierId = uc.Id; uc.DeliveryId = d.Id;
                Route(uc, d.FromType, d.FromId, d.FromName, d.FromX, d.FromY);
                return Reply.Ok(uc);
            }));
            r.On("/goHome", true, q => WithMine(q, "ucid", uc =>
            {
                var d = s.Deliveries.FirstOrDefault(v => v.Id == uc.DeliveryId && !v.Done);
                if (d != null && d.State == DAccepted) { d.State = DInitial; d.CarrierId = 0; uc.DeliveryId = 0; }
                var st = s.StoreOf(uc);
                GoTo(s, uc, ArchBuilding, st?.BuildingId ?? 0);
                return Reply.Ok(uc);
            }));
        }

        // ---------- helpers ----------
        /// <summary>The player's own open store named by storeId (closedToo: also a store the player has closed).</summary>
        static Reply WithStore(Req q, Func<Store, Reply> f, bool closedToo = false)
        {
            var st = q.S.StoreById(q.Int(0, "storeId"));
            if (st == null || st.User != q.User || (st.State != 0 && !closedToo)) return Reply.No(NoStore);
            q.User.CurrentStoreId = st.Id;
            return f(st);
        }
        static Reply WithStaff(Req q, Func<Store, UserCharacter, Reply> f) => WithStore(q, st =>
        {
            var uc = st.Characters.FirstOrDefault(v => v.Id == q.Int(0, "userCharacterId"));
            return uc == null ? Reply.No("店员不存在") : f(st, uc);
        });
        static Reply WithMine(Req q, string idName, Func<UserCharacter, Reply> f)
        {
            var uc = q.S.CharacterById(q.Int(0, idName));
            return uc == null || uc.UserId != q.User.Id ? Reply.No("店员不存在") : f(uc);
        }

        /// <summary>The player's own building: one where they have an open store.</summary>
        static bool Own(State s, User u, int buildingId) => s.Stores.Any(st => st.User == u && st.State == 0 && st.BuildingId == buildingId);
        static bool Pay(User u, Store st, int cost)
        {
            if (cost < 0 || u.Gold < cost) return false;
            u.Gold -= cost; if (st != null) st.Spent += cost;
            return true;
        }
        /// <summary>Buyer pays the seller (nothing changes hands when both are the same player).</summary>
        static bool Trade(User buyer, Store seller, Store buyerStore, int cost)
        {
            if (seller != null && seller.User == buyer) return true;
            if (!Pay(buyer, buyerStore, cost)) return false;
            if (seller != null) { seller.User.Gold += cost; seller.ToalEarn += cost; seller.TotalBuyTimes++; }
            return true;
        }
        static Store BuyerStore(State s, Req q)
        {
            var st = s.StoreById(q.Int(0, "storeId"));
            if (st != null && st.User == q.User && st.State == 0) return st;
            st = s.StoreById(q.User.CurrentStoreId);
            if (st != null && st.User == q.User && st.State == 0) return st;
            return s.Stores.FirstOrDefault(v => v.User == q.User && v.State == 0);
        }
        static int Residue(Store st, int itemId) => st.Residue.TryGetValue(itemId, out int n) ? n : ResidueBuy;

        /// <summary>Adds goods to a list, merged with an entry of the same catalogue item.</summary>
        static UserItem Add(State s, List<UserItem> list, Item item, int amount, int price)
        {
            var ui = list.FirstOrDefault(v => v.Item.Id == item.Id);
            if (ui != null) { ui.Amount += amount; return ui; }
            ui = new UserItem { Id = s.NewId(), Item = item, Amount = amount, Price = price };
            list.Add(ui);
            return ui;
        }
        /// <summary>Moves goods between bag, shelf and table as the client expects: merged into an entry of the same item (info = its id),
        /// the whole entry moved keeping its id (info = ""), or split off as a new entry (info = the new id).</summary>
        static object Move(State s, List<UserItem> from, UserItem ui, int amount, List<UserItem> to, int? price)
        {
            var same = to.FirstOrDefault(v => v.Item.Id == ui.Item.Id);
            if (same != null)
            {
                same.Amount += amount; if (price != null) same.Price = price.Value;
                ui.Amount -= amount; if (ui.Amount <= 0) from.Remove(ui);
                return same.Id;
            }
            if (amount >= ui.Amount)
            {
                from.Remove(ui); to.Add(ui); if (price != null) ui.Price = price.Value;
                return "";
            }
            ui.Amount -= amount;
            var part = new UserItem { Id = s.NewId(), Item = ui.Item, Amount = amount, Price = price ?? ui.Price };
            to.Add(part);
            return part.Id;
        }
        static void TakeOut(List<UserItem> list, List<DeliveryLine> lines) => TakeOut(new[] { list }, lines);
        /// <summary>Takes each line's amount out of the lists in turn: what one list lacks comes out of the next.</summary>
        static void TakeOut(IEnumerable<List<UserItem>> lists, List<DeliveryLine> lines)
        {
            foreach (var l in lines)
            {
                int left = l.Amount;
                foreach (var list in lists)
                foreach (var ui in list.Where(v => v.Item.Id == l.Item.Id).ToList())
                {
                    int n = Math.Min(left, ui.Amount); ui.Amount -= n; left -= n;
                    if (ui.Amount <= 0) list.Remove(ui);
                }
            }
        }
        static Dictionary<int, int> Totals(IEnumerable<UserItem> items) =>
            items.GroupBy(v => v.Item.Id).ToDictionary(g => g.Key, g => g.Sum(v => v.Amount));

        static int ItemIdOf(JToken t)
        {
            var item = t["Item"];
            if (item != null && item.Type == JTokenType.String) { try { item = JToken.Parse((string)item); } catch (Exception) { item = null; } }
            int id = item is JObject o ? ((int?)o["Id"] ?? 0) : 0;
            return id != 0 ? id : ((int?)t["Id"] ?? 0);
        }
        /// <summary>DeliveryItem JSON (Item, Amount, Id = catalogue item id) to catalogue lines; amounts of one item are added up.</summary>
        static List<DeliveryLine> Lines(State s, JArray a)
        {
            var lines = new List<DeliveryLine>();
            foreach (var t in a.OfType<JObject>())
            {
                var item = s.Cat.ItemById(ItemIdOf(t));
                int amount = (int?)t["Amount"] ?? 0;
                if (item == null || amount <= 0) continue;
                var same = lines.FirstOrDefault(l => l.Item == item);
                if (same != null) same.Amount += amount; else lines.Add(new DeliveryLine { Item = item, Amount = amount });
            }
            return lines;
        }
        static Delivery NewDelivery(State s, Store st, List<DeliveryLine> lines, int fromType, int fromId, string fromName, double x, double y)
        {
            var d = new Delivery { Id = s.NewId(), UserId = st.User.Id, StoreId = st.Id, FromName = fromName, FromType = fromType, FromId = fromId, FromX = x, FromY = y, Lines = lines, State = DInitial };
            s.Deliveries.Add(d);
            return d;
        }
        static object DeliveryJson(Delivery d)
        {
            var shallow = new { Id = d.Id, StoreId = d.StoreId, FromName = d.FromName, State = d.State, DeliveryItems = (object)null };
            return new
            {
                Id = d.Id, StoreId = d.StoreId, FromName = d.FromName, State = d.State,
                DeliveryItems = d.Lines.Select(l => new { Id = l.Item.Id, Item = l.Item, Amount = l.Amount, Delivery = shallow }).ToList(),
            };
        }

        static UserCharacter NewCharacter(State s, Store st, Character c)
        {
            var b = s.Cat.BuildingById(st.BuildingId);
            var uc = new UserCharacter { Id = s.NewId(), Character = c, UserId = st.User.Id, StoreId = st.Id, StartTime = Now(), EndTime = Now() };
            Route(uc, ArchBuilding, st.BuildingId, b?.Name, b?.X ?? 0, b?.Y ?? 0, 0);
            uc.FromType = uc.ToType; uc.FromId = uc.ToId; uc.FromName = uc.ToName; uc.FromX = uc.ToX; uc.FromY = uc.ToY;
            st.Characters.Add(uc);
            return uc;
        }
        static void Release(Store st, UserCharacter uc)
        {
            if (st.Manager == uc) st.Manager = null;
            if (st.DoorKeeper == uc) st.DoorKeeper = null;
            foreach (var c in st.Containers) if (c.UserCharacter == uc) c.UserCharacter = null;
            uc.State = Wait;
        }
        /// <summary>Sends a character to a building or processing centre by id; false when there is none.</summary>
        static bool GoTo(State s, UserCharacter uc, int toType, int toId)
        {
            if (toType == ArchBuilding && s.Cat.BuildingById(toId) is Building b) { Route(uc, ArchBuilding, b.Id, b.Name, b.X, b.Y); return true; }
            if (toType == ArchProcessing && s.Cat.ProcessingById(toId) is Processing p) { Route(uc, ArchProcessing, p.Id, p.Name, p.X, p.Y); return true; }
            return false;
        }
        /// <summary>A new leg from where the character is (the end of its last leg) to the target; travel takes 10 s plus 30 s a km.</summary>
        static void Route(UserCharacter uc, int toType, int toId, string toName, double x, double y, double seconds = -1)
        {
            uc.FromType = uc.ToType; uc.FromId = uc.ToId; uc.FromName = uc.ToName; uc.FromX = uc.ToX; uc.FromY = uc.ToY;
            uc.ToType = toType; uc.ToId = toId; uc.ToName = toName; uc.ToX = x; uc.ToY = y;
            if (seconds < 0) seconds = Math.Min(600, 10 + 30 * Km(uc.FromX, uc.FromY, x, y));
            uc.StartTime = Now(); uc.EndTime = Now(seconds);
        }
        static double Km(double lat1, double lng1, double lat2, double lng2)
        {
            double r = Math.PI / 180, dLat = (lat2 - lat1) * r, dLng = (lng2 - lng1) * r;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1 * r) * Math.Cos(lat2 * r) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return 6371 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }
    }
}
