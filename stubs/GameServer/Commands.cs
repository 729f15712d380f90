// Stand-in for the game's server (not available here): the game commands (ToS_* -> ToC_*), each computed from the request and the user's record.
using System;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;

namespace GameServerStandIn
{
	public partial class Server
	{
		public long Now { get { return (StoppedClock ?? DateTimeOffset.UtcNow.ToUnixTimeSeconds()) + ClockOffset; } }
		long Day { get { return (Now + 8 * 3600) / 86400; } }					// China time
		long Week { get { return (Now + 8 * 3600 - 4 * 86400) / 604800; } }	// weeks start on Monday (1970-01-05)

		public User GetUser(string userId)
		{
			User u;
			if(!Users.TryGetValue(userId, out u))
				Users[userId] = u = new User { userId = userId };
			RollWeek(u);
			return u;
		}

		object Game(string cmd, string data)
		{
			Type type = typeof(ToS_PACKETBASE).Assembly.GetType(cmd);
			if(type == null || !type.IsSubclassOf(typeof(ToS_PACKETBASE)))
				throw new Refuse(107, "未知命令。");
			ToS_PACKETBASE tos = (ToS_PACKETBASE)JsonReader.Deserialize(data, type);
			User u;
			if(tos.accessToken == null || !Tokens.TryGetValue(tos.accessToken, out string uid) || uid != tos.userId || !Users.TryGetValue(uid, out u))
				throw new Refuse(10004, "登录已失效，请重新开始游戏。");
			RollWeek(u);
			Regen(u);
			before = new[] { u.life, u.money, u.gold };
			ToC_PACKETBASE toc = Dispatch(u, tos);
			Fill(u, toc);
			return toc;
		}

		ToC_PACKETBASE Dispatch(User u, ToS_PACKETBASE tos)
		{
			switch(tos)
			{
			case ToS_INIT p: return Init(u, p);
			case ToS_PLAYGAME p: return Play(u, p);
			case ToS_FINISHGAME p: return Finish(u, p);
			case ToS_BUYITEM p: return Buy(u, new ToC_BUYITEM(), Prices.Find(PriceData.item, "I", p.itemCode), f => Add(u.items, f["I"], 1));
			case ToS_BUYLIFE p: return Buy(u, new ToC_BUYLIFE(), Offer(u, "LIFE", PriceData.life, "L", p.lifeCount.ToString()), f => u.life += p.lifeCount, 722);
			case ToS_BUYMONEY p:
				Dictionary<string, string> coins = Offer(u, "MONEY", PriceData.money, "M", p.moneyCount.ToString()) ?? throw new Refuse(723, "商品代码错误。");
				Pay(u, 0, Prices.I(coins, "G"));
				u.money += p.moneyCount;
				if(coins.ContainsKey("SALE")) u.promotion = null;
				return new ToC_BUYMONEY();
			case ToS_CHARACTERUNLOCK p:
				if(u.characters.ContainsKey(p.characterCode ?? "")) throw new Refuse(700, "已经拥有这个角色。");
				return Buy(u, new ToC_CHARACTERUNLOCK(), Offer(u, "CHAR", PriceData.character, "C", p.characterCode), f => u.characters[f["C"]] = 1);
			case ToS_RIDEUNLOCK p:
				if(u.rides.ContainsKey(p.rideCode ?? "")) throw new Refuse(700, "已经拥有这个坐骑。");
				return Buy(u, new ToC_RIDEUNLOCK(), Offer(u, "RIDE", PriceData.ride, "R", p.rideCode), f => u.rides[f["R"]] = new Ride());
			case ToS_CHARACTERLEVELUP p:
				if(!u.characters.TryGetValue(p.characterCode ?? "", out int level)) throw new Refuse(721, "没有这个角色。");
				LevelUp(u, p.characterCode, level);
				u.characters[p.characterCode]++;
				return new ToC_CHARACTERLEVELUP();
			case ToS_RIDELEVELUP p:
				Ride r = OwnedRide(u, p.rideCode);
				LevelUp(u, r.evolution > 0 ? p.rideCode + "_EV" + r.evolution : p.rideCode, r.level);
				r.level++;
				return new ToC_RIDELEVELUP();
			case ToS_RIDEEVOLUTION p:
				Ride e = OwnedRide(u, p.rideCode);
				if(e.evolution > 0 || e.level < MaxLevel) throw new Refuse(725, "满级后才能进化。");
				return Buy(u, new ToC_RIDEEVOLUTION(), Offer(u, "RIDEEV", PriceData.ev_ride, "R", p.rideCode), f => { e.evolution = 1; e.level = 1; });
			case ToS_ADDPETSLOT p:
				if(u.petSlots >= 2) throw new Refuse(700, "灵兽位置已满。");
				Pay(u, 0, Prices.I(Prices.F(PriceData.petslot[0]), "G"));
				u.petSlots++;
				return new ToC_ADDPETSLOT { totalPetSlot = u.petSlots };
			case ToS_BUYPET p:
				Pay(u, Prices.I(PetPrices(), "M"), 0);
				string newPet = PickPet(RollClass());
				AddPet(u, newPet);
				return new ToC_BUYPET { newPetId = newPet };
			case ToS_COMBINEPET p: return Combine(u, p);
			case ToS_COLLECTPETPRODUCT p:
				Pet pet = OwnedPet(u, p.petId);
				string[] special = Special(p.petId);
				if(special == null || pet.productAt > Now) throw new Refuse(700, "还没有生产完成。");
				Grant(u, special[3]);
				pet.productAt = Now + int.Parse(special[2]);
				return new ToC_COLLECTPETPRODUCT();
			case ToS_REVIVE p:
				if(u.sKey == null || u.revived) throw new Refuse(700, "现在不能复活。");
				Pay(u, 0, RevivePrice);
				u.revived = true;
				return new ToC_REVIVE();
			case ToS_OPENREWARDBOX p:
				if(u.rewardBoxes <= 0) throw new Refuse(700, "没有奖励箱。");
				u.rewardBoxes--;
				int pick = Rng.Next(5);
				string reward = pick < 4 ? "ITM" + (pick + 1) + ":1" : "MONEY:" + 500 * (1 + Rng.Next(4));
				Grant(u, reward);
				return new ToC_OPENREWARDBOX { reward = reward };
			case ToS_LIFETICK p: return new ToC_LIFETICK();
			case ToS_REFRESHBILLING p: return Billing(u);
			case ToS_AGREE p: u.agreed = 1; return new ToC_AGREE();
			case ToS_COACC p: u.agreed = 1; return new ToC_COACC();
			case ToS_SYSTEMALERT p:
				u.alerts.Remove(p.systemAlertCode ?? "");
				return new ToC_SYSTEMALERT { systemAlertCode = p.systemAlertCode };
			case ToS_INVITEDLIST p:
				return new ToC_INVITEDLIST { invitedList = u.invited.ToArray(), invitedCount = u.invited.Count, invitePopupText = Texts["INVITEPOPUPTEXT"],
					inviteSMSPopupText = Texts["INVITESMSPOPUPTEXT"], inviteFriendText = Texts["INVITEFRIENDTEXT"], inviteNoticeText = Texts["INVITENOTICETEXT"] };
			case ToS_INVITEFRIEND p:
				if(string.IsNullOrEmpty(p.friendId) || u.invited.Contains(p.friendId)) throw new Refuse(780, "已经邀请过这位好友了。");
				u.invited.Add(p.friendId);
				return new ToC_INVITEFREIND { invitedCount = u.invited.Count, msgText = Texts["INVITEFRIENDTEXT"], C_RewardBoxCount = Box(u, u.invited.Count) };
			case ToS_SENDMESSAGE p: return SendLife(u, p);
			case ToS_MESSAGELIST p: return new ToC_MESSAGELIST { messages = new Dictionary<string, P_Message>(u.messages) };
			case ToS_ACCEPTMESSAGE p:
				List<string> keys = p.msgCode == "ALL" ? u.messages.Keys.ToList() : u.messages.ContainsKey(p.msgCode ?? "") ? new List<string> { p.msgCode } : null;
				if(keys == null) throw new Refuse(751, "没有这条消息。");
				foreach(string k in keys)
					u.messages.Remove(k);
				u.life += keys.Count;
				return new ToC_ACCEPTMESSAGE();
			case ToS_MSGBLOCKTOGGLE p:
				u.msgBlock = p.msgBlock == "Y" ? "Y" : "N";
				return new ToC_MSGBLOCKTOGGLE { msgBlock = u.msgBlock };
			case ToS_EVENT p:
				if(string.IsNullOrEmpty(p.eventCode)) throw new Refuse(790, "活动代码错误。");
				if(u.events.ContainsKey(p.eventCode)) throw new Refuse(791, "已经参加过这个活动了。");
				u.events[p.eventCode] = p.eventValue;
				return new ToC_EVENT { eventId = p.eventCode, eventVal = p.eventValue };
			case ToS_POSTTOWEIBO p: return new ToC_POSTTOWEIBO();
			case ToS_REMOVEDATA p:
				Users[u.userId] = new User { userId = u.userId, friends = u.friends };
				return new ToC_REMOVEDATA();
			}
			throw new Refuse(107, "未知命令。");
		}

		// Sets cmd and the changed data every reply carries (checkChangedData).
		void Fill(User u, ToC_PACKETBASE t)
		{
			u = Users[u.userId];
			Regen(u);
			t.cmd = t.GetType().Name;
			long next = u.nextLifeTime == 0 ? -1 : u.nextLifeTime - Now;
			t.C_PlayerDatas = t.C_PlayerDatas ?? new Dictionary<string, string>();
			t.C_NotifyMsgList = u.notices.Count > 0 ? u.notices.ToArray() : null;
			t.C_ActionPopup = u.actionPopup;
			u.notices.Clear();
			u.actionPopup = null;
			t.C_PlayerDatas["LIFE"] = "CHANGED:" + (u.life - before[0]) + ",LIFE:" + u.life + ",NEXTLIFETIME:" + next;
			t.C_PlayerDatas["MONEY"] = "CHANGED:" + (u.money - before[1]) + ",MONEY:" + u.money;
			t.C_PlayerDatas["GOLD"] = "CHANGED:" + (u.gold - before[2]) + ",GOLD:" + u.gold;
			t.C_ItemDatas = PriceData.item.Select(e => Prices.F(e)["I"]).ToDictionary(c => c, c => u.items.TryGetValue(c, out int n) ? n : 0);
			t.C_CharacterDatas = u.characters.ToDictionary(c => c.Key, c => new P_Character { level = c.Value.ToString() });
			t.C_RideDatas = u.rides.ToDictionary(r => r.Key, r => new P_Ride { level = r.Value.level.ToString(), evolution = r.Value.evolution.ToString() });
			t.C_PetDatas = u.pets.ToDictionary(p => p.Key, p => {
				string[] special = Special(p.Key);
				return new P_Pet { type = "ABCD".Substring("NRSL".IndexOf(p.Key[4]), 1), count = p.Value.count,
					leftProductSec = special == null ? -1 : (int)Math.Max(0, p.Value.productAt - Now), product = special == null ? null : special[3] };
			});
		}

		ToC_INIT Init(User u, ToS_INIT p)
		{
			u.countryCode = p.countryCode;
			u.deviceToken = p.deviceToken ?? u.deviceToken;
			ToC_INIT t = new ToC_INIT {
				todayMissionStatus = u.missionDay == Day ? 0 : 1, agreed = u.agreed, bestScore = u.bestScore, bestDist = u.bestDist,
				weekScore = u.weekScore, myLastWeekScore = u.lastWeekScore, messageCount = u.messages.Count,
				resetRecordTime = (int)(604800 - (Now + 8 * 3600 - 4 * 86400) % 604800), totalPetSlot = u.petSlots,
				enabledAddPetSlot = 1, enabledEvolution = 1, enabledCombiePet = 1, enabledGift = 1,
				resetRecordMsg = u.weekResetMsg ? Texts["RESETRECORDMSG"] : "", bestOpts = u.bestOpts, weekOpts = u.weekOpts, myLastWeekOpts = u.lastWeekOpts,
				msgBlock = u.msgBlock, rcmClientVer = RcmClientVer, rcmClientMsg = RcmClientMsg, couponUrl = gameBase + "/coupon",
				urlBillingCheck = Url + "/billing/notify", eventButton = EventButton, noticeMsg = NoticeMessages, tipImageList = new[] { Url + "/img/tip1.png" },
				characterOrder = new[] { "CHAR1", "CHAR2", "CHAR3", "CHAR4", "CHAR5" }, rideOrder = new[] { "RIDE1", "RIDE2", "RIDE3", "RIDE4", "RIDE5" },
				invitedList = u.invited.ToArray(), textDatas = new Dictionary<string, string>(Texts), statDatas = Stats(u),
				lastOptions = new Dictionary<string, string>(u.lastOptions), initOptions = new Dictionary<string, string> { { "TRYPLAY", TryPlay } },
				friendDatas = FriendDatas(u), eventDatas = new Dictionary<string, int>(u.events), C_PriceDatas = PriceData,
				C_SystemAlertList = u.alerts.Count > 0 ? new Dictionary<string, P_Message>(u.alerts) : null, C_AttendanceEvent = Attendance, C_SpecialProduct = u.promotion };
			u.weekResetMsg = false;
			return t;
		}

		ToC_PLAYGAME Play(User u, ToS_PLAYGAME p)
		{
			string ch = p.characterCode ?? "", ride = p.rideCode ?? "", pet = p.petId ?? "", pet2 = p.petId2 ?? "", items = p.buyItemList ?? "";
			if(!u.characters.ContainsKey(ch) || (ride != "" && !u.rides.ContainsKey(ride)))
				throw new Refuse(721, "没有这个角色或坐骑。");
			if(pet != "") OwnedPet(u, pet);
			if(pet2 != "") OwnedPet(u, pet2);
			if(u.life <= 0)
				throw new Refuse(720, "鞋子不够了。");
			string[] list = items.Split(',', StringSplitOptions.RemoveEmptyEntries);
			int money = 0, gold = 0;
			foreach(string c in list)
			{
				Dictionary<string, string> f = Prices.Find(PriceData.item, "I", c);
				if(f == null) throw new Refuse(721, "道具代码错误。");
				if(!u.items.TryGetValue(c, out int n) || n == 0) { money += Prices.I(f, "M"); gold += Prices.I(f, "G"); }
			}
			Pay(u, money, gold);
			foreach(string c in list)
				if(u.items.TryGetValue(c, out int n) && n > 0) u.items[c] = n - 1;
			u.life--;
			u.lastOptions = new Dictionary<string, string> { { "CHARACTER", ch }, { "RIDE", ride }, { "PET", pet }, { "PET2", pet2 } };
			u.playOpts = "C:" + ch + ",R:" + ride + ",P:" + pet;
			u.revived = false;
			string random = Rng.Next(100000, 1000000).ToString();
			u.sKey = Secu(p.userId, p.accessToken, items, ch, ride, pet + pet2, random);
			return new ToC_PLAYGAME { sKey = u.sKey, petId = pet, petId2 = pet2, playItems = items, characterCode = ch, rideCode = ride,
				random = random, gameNotice = "", playOptions = new[] { "PLAYMONEYMAX:" + PlayMoneyMax } };
		}

		ToC_FINISHGAME Finish(User u, ToS_FINISHGAME p)
		{
			if(u.sKey == null && p.sCode != null && p.sCode == u.finishedCode)
				return u.finished;	// the same FINISH again (its reply was lost): the same reply
			if(u.sKey == null)
				throw new Refuse(700, "没有进行中的游戏。");
			if(p.sCode != Secu(p.userId, p.playScore.ToString(), p.playDistance.ToString(), p.playMoney.ToString(), p.beatCount.ToString(),
				p.todayMissionSuccess.ToString(), SecurityData.SHAstring(u.sKey)))
				throw new Refuse(160, "游戏数据验证失败。");
			u.sKey = null;
			int money = Math.Max(0, Math.Min(p.playMoney, PlayMoneyMax));
			u.money += money;
			u.stats["PLAY"]++;
			u.stats["DIST"] += p.playDistance;
			u.stats["BEAT"] += p.beatCount;
			u.stats["MONEY"] += money;
			bool best = p.playScore > u.bestScore, week = p.playScore > u.weekScore;
			if(best) { u.bestScore = p.playScore; u.bestDist = p.playDistance; u.bestOpts = u.playOpts; }
			if(week) { u.weekScore = p.playScore; u.weekDist = p.playDistance; u.weekOpts = u.playOpts; }
			int box = 0;
			if(p.todayMissionSuccess == 1 && u.missionDay != Day)
			{
				u.missionDay = Day;
				u.rewardBoxes += box = 1;
			}
			u.finishedCode = p.sCode;
			System.Threading.Thread.Sleep(FinishDelay * 1000);
			return u.finished = new ToC_FINISHGAME { todayMissionStatus = u.missionDay == Day ? 0 : 1, bestScore = u.bestScore, bestDist = u.bestDist,
				weekScore = u.weekScore, myLastWeekScore = u.lastWeekScore, weekDist = u.weekDist, messageCount = u.messages.Count,
				bestOpts = u.bestOpts, weekOpts = u.weekOpts, resetRecordMsg = "", statDatas = Stats(u), updatedFriendDatas = FriendDatas(u),
				playResult = new[] { "NEWBESTSCORE:" + (best ? "Y" : "N"), "NEWWEEKSCORE:" + (week ? "Y" : "N") }, C_RewardBoxCount = box, promotion = u.promotion };
		}

		ToC_COMBINEPET Combine(User u, ToS_COMBINEPET p)
		{
			Pet main = OwnedPet(u, p.mainPetId);
			OwnedPet(u, p.materialPetId);
			char cls = p.mainPetId[4];
			if(cls != p.materialPetId[4] || cls == 'L' || (p.mainPetId == p.materialPetId && main.count < 2))
				throw new Refuse(700, "这两个灵兽不能合成。");
			Pay(u, Prices.I(PetPrices(), cls == 'N' ? "CMB_D_M" : cls == 'R' ? "CMB_C_M" : "CMB_B_M"), 0);
			RemovePet(u, p.materialPetId);
			string newPet = "";
			if(Rng.NextDouble() < CombineRate)
			{
				RemovePet(u, p.mainPetId);
				newPet = PickPet("RSL"["NRS".IndexOf(cls)]);
				AddPet(u, newPet);
			}
			return new ToC_COMBINEPET { newPetId = newPet };
		}

		ToC_SENDMESSAGE SendLife(User u, ToS_SENDMESSAGE p)
		{
			if(p.friendId == null || !u.friends.Contains(p.friendId))
				throw new Refuse(106, "不是你的好友。");
			if(u.nextSend.TryGetValue(p.friendId, out long next) && next > Now)
				throw new Refuse(750, "还不能给这位好友送鞋子，请稍后再试。");
			u.nextSend[p.friendId] = Now + SendLifeSeconds;
			string code = "life";
			if(Users.TryGetValue(p.friendId, out User to))
			{
				code = u.userId + ":" + (++to.msgSeq);
				to.messages[code] = new P_Message { type = "LIFE", text = Texts["LIFEMSG"] };
			}
			return new ToC_SENDMESSAGE { msgText = Texts[p.type == "WIN" ? "SENDWINTEXT" : "SENDLIFETEXT"], msgCode = code,
				nextSendLifeTime = SendLifeSeconds, C_RewardBoxCount = Box(u, ++u.sentLives) };
		}

		// REFRESHBILLING has no reply class of its own; payments not yet reported go out once as PAYMENT.
		ToC_PACKETBASE Billing(User u)
		{
			ToC_PACKETBASE t = new ToC_PACKETBASE();
			List<Payment> paid = u.payments.Where(p => !p.reported).ToList();
			if(paid.Count > 0)
				t.C_PlayerDatas = new Dictionary<string, string> { { "PAYMENT", "PAIDCASH:" + paid.Sum(p => p.cash) + ",PAYMENTGOLD:" + paid.Sum(p => p.gold) } };
			paid.ForEach(p => p.reported = true);
			return t;
		}

		// What a buy of code pays: the user's promotion of that product at its price (marked SALE: bought, it is offered no more), else the price table's entry.
		Dictionary<string, string> Offer(User u, string type, string[] list, string key, string code)
		{
			P_PromotionPopup p = u.promotion;
			if(p == null || p.productType != type || p.productId != code || p.options == null || !p.options.ContainsKey("PRICEVALUE"))
				return Prices.Find(list, key, code);
			return new Dictionary<string, string> { { key, code }, { p.options.GetValueOrDefault("PRICETYPE") == "GOLD" ? "G" : "M", p.options["PRICEVALUE"] }, { "SALE", "Y" } };
		}

		// Pays the entry's M (coins) and G (ruby), then applies it; no entry = unknown code.
		T Buy<T>(User u, T toc, Dictionary<string, string> entry, Action<Dictionary<string, string>> apply, int unknown = 721)
		{
			if(entry == null) throw new Refuse(unknown, "商品代码错误。");
			Pay(u, Prices.I(entry, "M"), Prices.I(entry, "G"));
			apply(entry);
			if(entry.ContainsKey("SALE")) u.promotion = null;
			return toc;
		}

		void Pay(User u, int money, int gold)
		{
			if(u.money < money) throw new Refuse(731, "金币不足。");
			if(u.gold < gold) throw new Refuse(732, "红宝石不足。");
			u.money -= money;
			u.gold -= gold;
		}

		void LevelUp(User u, string code, int level)
		{
			if(level >= MaxLevel) throw new Refuse(725, "已经是最高等级了。");
			Dictionary<string, string> link = Prices.Find(PriceData.leveluptype, "CODE", code);
			string[] steps = link == null ? null : Prices.F(PriceData.leveluplist.First(e => Prices.F(e)["TYPE"] == link["TYPE"]))["X"].Split('|');
			if(steps == null || level >= steps.Length) throw new Refuse(725, "等级错误。");
			Pay(u, int.Parse(steps[level]), 0);
		}

		// Grants "KIND:n": MONEY (coins), GOLD (ruby), LIFE or an item code.
		void Grant(User u, string what)
		{
			string[] kv = what.Split(':');
			int n = int.Parse(kv[1]);
			if(kv[0] == "MONEY") u.money += n;
			else if(kv[0] == "GOLD") u.gold += n;
			else if(kv[0] == "LIFE") u.life += n;
			else Add(u.items, kv[0], n);
		}

		static void Add(Dictionary<string, int> d, string key, int n)
		{
			d[key] = (d.TryGetValue(key, out int v) ? v : 0) + n;
		}

		int Box(User u, int count)
		{
			if(count % RewardEvery != 0) return 0;
			u.rewardBoxes++;
			return 1;
		}

		// Lives come back one per LifeSeconds up to LifeMax; bought or gifted lives may go past it.
		void Regen(User u)
		{
			if(u.life >= LifeMax) { u.nextLifeTime = 0; return; }
			if(u.nextLifeTime == 0) u.nextLifeTime = Now + LifeSeconds;
			while(u.life < LifeMax && u.nextLifeTime <= Now)
			{
				u.life++;
				u.nextLifeTime += LifeSeconds;
			}
			if(u.life >= LifeMax) u.nextLifeTime = 0;
		}

		void RollWeek(User u)
		{
			if(u.week == 0) u.week = Week;
			if(u.week == Week) return;
			bool last = u.week == Week - 1;
			u.lastWeekScore = last ? u.weekScore : 0;
			u.lastWeekDist = last ? u.weekDist : 0;
			u.lastWeekOpts = last ? u.weekOpts : "";
			u.weekResetMsg = u.lastWeekScore > 0;
			u.weekScore = u.weekDist = 0;
			u.weekOpts = "";
			u.week = Week;
		}

		Dictionary<string, P_FriendData> FriendDatas(User u)
		{
			Dictionary<string, P_FriendData> d = new Dictionary<string, P_FriendData>();
			foreach(string id in u.friends)
			{
				if(!Users.TryGetValue(id, out User f)) continue;
				RollWeek(f);
				d[id] = new P_FriendData { bscr = f.bestScore, twscr = f.weekScore, lwscr = f.lastWeekScore, twdst = f.weekDist, lwdst = f.lastWeekDist,
					nmls = (int)Math.Max(0, (u.nextSend.TryGetValue(id, out long t) ? t : 0) - Now), bopts = f.bestOpts, twopts = f.weekOpts, msgblk = f.msgBlock };
			}
			return d;
		}

		static Dictionary<string, string> Stats(User u)
		{
			return u.stats.ToDictionary(s => s.Key, s => s.Value.ToString());
		}

		static string Secu(params string[] args)
		{
			return SecurityData.SHAstring(string.Join("_", args.Select(a => "@" + a + "@")));
		}

		Ride OwnedRide(User u, string code)
		{
			if(code == null || !u.rides.TryGetValue(code, out Ride r)) throw new Refuse(721, "没有这个坐骑。");
			return r;
		}

		Pet OwnedPet(User u, string code)
		{
			if(code == null || !u.pets.TryGetValue(code, out Pet p) || p.count <= 0) throw new Refuse(721, "没有这个灵兽。");
			return p;
		}

		Dictionary<string, string> PetPrices()
		{
			return Prices.F(PriceData.pet.First(e => !e.StartsWith("SPECIAL")));
		}

		string[] Special(string code)
		{
			return PriceData.pet.Select(e => e.Split(';')).FirstOrDefault(a => a[0] == "SPECIAL" && a[1] == code);
		}

		// Pet classes by chance: N 70 %, R 20 %, S 8 %, L 2 %.
		char RollClass()
		{
			int r = Rng.Next(100);
			return r < 70 ? 'N' : r < 90 ? 'R' : r < 98 ? 'S' : 'L';
		}

		string PickPet(char cls)
		{
			string[] list = PetPrices()["LIST"].Split(',').Where(c => c[4] == cls).ToArray();
			return list[Rng.Next(list.Length)];
		}

		void AddPet(User u, string code)
		{
			if(!u.pets.TryGetValue(code, out Pet p))
			{
				string[] special = Special(code);
				u.pets[code] = p = new Pet { productAt = special == null ? 0 : Now + int.Parse(special[2]) };
			}
			p.count++;
		}

		void RemovePet(User u, string code)
		{
			if(--u.pets[code].count <= 0) u.pets.Remove(code);
		}
	}
}
