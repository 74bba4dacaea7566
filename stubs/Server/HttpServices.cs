// Stands in for the game maker's HTTP servers: daily attendance (EventService), event league
// (EventLeagueHelper), gacha (TallenorGacha), notice (TallenorNotice), ranking (NetEventHandler) and the
// SponsorPay install ping. Requests are told apart by the last segment of their path, so any base URL
// from the settings file works.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

sealed class HttpServices
{
	// Result codes of the client's EventServiceConsts enums (INVALID_EVENT is 1 in history, 2 in attend).
	const int OK = 0, ERROR_UNKNOWN = -1, EMPTY_EVENT = 3, HISTORY_INVALID_EVENT = 1, NOT_YET = 1, ATTEND_INVALID_EVENT = 2;

	readonly ServerStub _server;
	readonly object _lock;
	readonly Random _random = new Random();

	// Daily attendance: one event from three days before the first start to three weeks ahead, a reward per attend index.
	readonly DateTime _eventStart, _eventEnd;
	readonly string[] _attendRewards = { "G500", "C2", "B3", "G1000", "X3", "C5", "G3000" };
	readonly Dictionary<string, int> _attendCount;
	readonly Dictionary<string, DateTime> _nextAttend;
	string EventCode { get { return "DAILY" + _eventStart.ToString("yyyyMMdd"); } }

	// Event league: a week-long league that started on this week's Monday, 00:00 UTC.
	readonly DateTime _leagueStart = DateTime.UtcNow.Date.AddDays(-(((int)DateTime.UtcNow.DayOfWeek + 6) % 7));
	readonly Dictionary<string, int> _rankingPts;   // "league/user" -> points
	readonly HashSet<string> _rewarded;
	static readonly object[][] LeagueRewards = { new object[] { 1000, 500, "GOLD" }, new object[] { 3000, 5, "STAR" } };
	string LeagueId { get { return "EL" + _leagueStart.ToString("yyyyMMdd"); } }

	// Gacha shops: id, name, level limit, one-time cost, multiple cost, draws of a multiple buy, prizes.
	static readonly object[][] Shops = {
		new object[] { "GOLD_CAPSULE", "Gold Capsule", 1, 5, 20, 5, new[] { "GOLD:500", "GOLD:1000", "GOLD:2000", "STAR:1" } },
		new object[] { "STAR_CAPSULE", "Star Capsule", 3, 10, 40, 5, new[] { "STAR:2", "STAR:5", "GOLD:5000", "GOLD:10000" } },
		new object[] { "SHIRT_CAPSULE", "Shirt Capsule", 1, 3, 12, 4, new[] { "NORMAL:0" } },
		new object[] { "SET_CAPSULE", "Set Capsule", 1, 4, 16, 4, new[] { "SET:0" } },
		new object[] { "BOOSTER_CAPSULE", "Booster Capsule", 1, 2, 8, 4, new[] { "BOOST_GOLD:0" } },
	};
	const string DefaultPrize = "GOLD:300";
	readonly Dictionary<string, string> _openPurchase = new Dictionary<string, string>();   // user -> purchase id
	int _purchaseSeq;

	// Ranking: best score per board and player id, and each player's name.
	readonly Dictionary<string, Dictionary<string, long>> _scores;
	readonly Dictionary<string, string> _names;

	public HttpServices(ServerStub server, ServerState s)
	{
		_server = server;
		_lock = s;
		_eventStart = s.EventStart;
		_eventEnd = s.EventStart.AddDays(24);
		_attendCount = s.AttendCount;
		_nextAttend = s.NextAttend;
		_rankingPts = s.RankingPts;
		_rewarded = s.Rewarded;
		_scores = s.Scores;
		_names = s.Names;
	}

	public byte[] Answer(string name, HttpRequest r)
	{
		string text;
		lock (_lock) {
			switch (name) {
			case "EventCheck": text = EventCheck(r); break;
			case "Event": text = EventStatus(r); break;
			case "EventHistory": text = EventHistory(r); break;
			case "UserAttend": text = UserAttend(r); break;
			case "ItemRecvComplete": text = ItemRecvComplete(r); break;
			case "GetTime": text = Envelope(0, DateTime.UtcNow.Ticks); break;
			case "RequestEventLeague": text = RequestEventLeague(r); break;
			case "RequestReward": text = RequestReward(r); break;
			case "UpdateRankingPts": text = UpdateRankingPts(r); break;
			case "image": r.ContentType = "image/png"; r.Note = "name=" + r.Query["name"]; return Png(230, 100);
			case "info": text = AesText.Encrypt(GachaInfo(r)); r.ContentType = "text/plain"; break;
			case "buyitem": text = AesText.Encrypt(GachaBuy(r)); r.ContentType = "text/plain"; break;
			case "finish": text = AesText.Encrypt(GachaFinish(r)); r.ContentType = "text/plain"; break;
			case "notice_v1": text = Notice(r); break;
			case "RequestRankingScores": text = Ranking(r); break;
			case "installs": r.Note = "appid=" + r.Query["appid"] + " device_id=" + r.Query["device_id"]; r.ContentType = "text/plain"; text = "OK"; break;
			default: return null;
			}
			_server.SaveState();
		}
		return Encoding.UTF8.GetBytes(text);
	}

	// ---- daily attendance -------------------------------------------------------------------

	string User(HttpRequest r)
	{
		string uuid = AesText.Decrypt(r.Body);
		if (!_attendCount.ContainsKey(uuid)) { _attendCount[uuid] = 0; _nextAttend[uuid] = _eventStart; }
		return uuid;
	}

	bool EventRunning { get { return _eventStart <= DateTime.UtcNow && DateTime.UtcNow < _eventEnd; } }

	string EventCheck(HttpRequest r)
	{
		string u = User(r);
		bool available = EventRunning && _attendCount[u] < _attendRewards.Length;
		r.Note = "uuid=" + u + " available=" + available;
		return ServerStub.Json(new Dictionary<string, object> {
			{ "ResultCode", OK }, { "CurrentTime", DateTime.UtcNow.Ticks }, { "NextAttendTime", _nextAttend[u].Ticks },
			{ "Available", available ? "True" : "False" } });
	}

	string EventStatus(HttpRequest r)
	{
		r.Note = "uuid=" + User(r) + " locale=" + r.Query["locale"];
		if (!EventRunning)
			return ServerStub.Json(new Dictionary<string, object> { { "resultCode", EMPTY_EVENT }, { "eventMsg", "" }, { "eventCode", "" } });
		string msg = string.Format("Daily attendance: come every day for a new reward!#NL#Until {0:yyyy-MM-dd}.", _eventEnd);
		return ServerStub.Json(new Dictionary<string, object> { { "resultCode", OK }, { "eventMsg", msg }, { "eventCode", EventCode } });
	}

	string EventHistory(HttpRequest r)
	{
		string u = User(r);
		r.Note = "uuid=" + u + " eventCode=" + r.Query["eventCode"];
		var items = _attendRewards.Select((code, i) => new Dictionary<string, object> { { "slotIndex", i + 1 }, { "itemCode", code } });
		return ServerStub.Json(new Dictionary<string, object> {
			{ "resultCode", r.Query["eventCode"] == EventCode ? OK : HISTORY_INVALID_EVENT }, { "eventTitle", "Daily Attendance" },
			{ "startTime", _eventStart.Ticks }, { "endTime", _eventEnd.Ticks }, { "itemList", items },
			{ "nextTime", _nextAttend[u].Ticks }, { "userAttendCount", _attendCount[u] },
			{ "totalAttendCount", _attendRewards.Length }, { "nowTime", DateTime.UtcNow.Ticks } });
	}

	string UserAttend(HttpRequest r)
	{
		string u = User(r);
		int.TryParse(r.Query["attendIdx"], out int idx);
		int code;
		string item = "";
		if (r.Query["eventCode"] != EventCode || !EventRunning) code = ATTEND_INVALID_EVENT;
		else if (idx != _attendCount[u] + 1 || idx > _attendRewards.Length) code = ERROR_UNKNOWN;
		else if (DateTime.UtcNow < _nextAttend[u]) code = NOT_YET;
		else {
			code = OK;
			_attendCount[u] = idx;
			_nextAttend[u] = DateTime.UtcNow.Date.AddDays(1);
			item = _attendRewards[idx - 1];
		}
		r.Note = string.Format("attendIdx={0} uuid={1} result={2} item={3}", idx, u, code, item);
		return ServerStub.Json(new Dictionary<string, object> {
			{ "resultCode", code }, { "userAttendCount", _attendCount[u] }, { "nextAttendTime", _nextAttend[u].Ticks },
			{ "itemCode", item }, { "eventCode", EventCode } });
	}

	string ItemRecvComplete(HttpRequest r)
	{
		r.Note = string.Format("attendIdx={0} eventCode={1} uuid={2}", r.Query["attendIdx"], r.Query["eventCode"], User(r));
		return ServerStub.Json(new Dictionary<string, object> { { "resultCode", OK } });
	}

	// ---- event league ------------------------------------------------------------------------

	static string Envelope(int code, object content)
	{
		return ServerStub.Json(new Dictionary<string, object> { { "RESULT_CODE", code }, { "RESULT_CONTENT", content } });
	}

	// NpcAI names a boxer of the game's roster (Constants' enemy attribute table); display names are the league's own.
	static readonly string[] Roster = { "Rocky", "Kenji", "Hans" };
	static readonly string[] NpcNames = { "Iron Mike", "Kid Dynamo", "Big Bear", "Fast Eddie", "Mad Dog" };

	static Dictionary<string, object> Npc(string id, string name, string ai, int pts)
	{
		return new Dictionary<string, object> { { "NpcID", id }, { "NpcDispName", name }, { "CostumeIDs", new int[0] }, { "NpcAI", ai }, { "NpcRankingPts", pts } };
	}

	static Dictionary<string, object> Difficulty(string id, string name, string gacha, double termSecs, int skipPrice, int npcs, int basePts)
	{
		var list = Enumerable.Range(0, npcs).Select(i => Npc(id + "_NPC" + (i + 1), NpcNames[i], Roster[i % Roster.Length], basePts + 100 * i)).ToList();
		return new Dictionary<string, object> { { "DiffID", id }, { "DiffName", name }, { "ClearReward", gacha }, { "NpcDatas", list },
			{ "LeagueTermSecs", termSecs }, { "LeagueTermSkipPrice", skipPrice } };
	}

	string RequestEventLeague(HttpRequest r)
	{
		r.Note = "locale=" + r.Query["locale"] + " league=" + LeagueId;
		var league = new Dictionary<string, object> {
			{ "LeagueID", LeagueId }, { "LeagueStartTime", _leagueStart.ToString("yyyy-MM-ddTHH:mm:ss") },
			{ "LeagueEndTime", _leagueStart.AddDays(7).ToString("yyyy-MM-ddTHH:mm:ss") },
			{ "LeagueName", "Weekly Cup " + _leagueStart.ToString("yyyy-MM-dd") }, { "LeagueInfoUrl", "/image?name=" + LeagueId + ".png" },
			{ "LeagueClearReward", LeagueRewards.Select(Reward).ToList() },
			{ "LeagueDifficultData", new[] {
				Difficulty("ROOKIE", "Rookie", "GOLD_CAPSULE", 1800, 5, 3, 100),
				Difficulty("PRO", "Pro", "STAR_CAPSULE", 3600, 10, 5, 500),
				Difficulty("CHAMPION", "Champion", "STAR_CAPSULE", 7200, 20, 5, 1500) } } };
		return Envelope(0, league);
	}

	static Dictionary<string, object> Reward(object[] x)
	{
		return new Dictionary<string, object> { { "ConditionScore", x[0] }, { "RewardValue", x[1] }, { "RewardType", x[2] } };
	}

	string RequestReward(HttpRequest r)
	{
		JsonNode body = JsonNode.Parse(r.Body);
		string key = (string)body["LEAGUE_ID"] + "/" + (string)body["USER_UID"];
		_rankingPts.TryGetValue(key, out int pts);
		object[] best = LeagueRewards.Where(x => (int)x[0] <= pts).LastOrDefault();
		r.Note = string.Format("league={0} user={1} pts={2}", body["LEAGUE_ID"], body["USER_UID"], pts);
		if (best == null || !_rewarded.Add(key)) {
			r.Note += " reward=none";
			return Envelope(1, "no reward");
		}
		r.Note += " reward=" + best[1] + " " + best[2];
		return Envelope(0, Reward(best));
	}

	string UpdateRankingPts(HttpRequest r)
	{
		JsonNode body = JsonNode.Parse(r.Body);
		string key = (string)body["LEAGUE_ID"] + "/" + (string)body["USER_UID"];
		_rankingPts.TryGetValue(key, out int old);
		_rankingPts[key] = Math.Max(old, (int)body["USER_RANKING_PTS"]);
		r.Note = string.Format("league={0} user={1} pts={2}", body["LEAGUE_ID"], body["USER_UID"], _rankingPts[key]);
		return Envelope(0, new Dictionary<string, object> { { "USER_RANKING_PTS", _rankingPts[key] } });
	}

	/// <summary>A plain one-colour PNG for the league info image.</summary>
	static byte[] Png(int w, int h)
	{
		var raw = new MemoryStream();
		using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			for (int y = 0; y < h; y++) {
				z.WriteByte(0);
				for (int x = 0; x < w; x++) { z.WriteByte(200); z.WriteByte(40); z.WriteByte(40); }
			}
		var png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
		var ihdr = new MemoryStream();
		ihdr.Write(BigEndian(w)); ihdr.Write(BigEndian(h)); ihdr.Write(new byte[] { 8, 2, 0, 0, 0 });
		Chunk(png, "IHDR", ihdr.ToArray());
		Chunk(png, "IDAT", raw.ToArray());
		Chunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}

	static byte[] BigEndian(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

	static void Chunk(Stream s, string type, byte[] data)
	{
		byte[] head = Encoding.ASCII.GetBytes(type);
		uint crc = 0xFFFFFFFF;
		foreach (byte b in head.Concat(data)) {
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
		}
		s.Write(BigEndian(data.Length)); s.Write(head); s.Write(data); s.Write(BigEndian((int)~crc));
	}

	// ---- gacha -------------------------------------------------------------------------------

	string GachaInfo(HttpRequest r)
	{
		JsonNode q = JsonNode.Parse(AesText.Decrypt(r.Body));
		r.Note = string.Format("GAME_ID={0} VENDOR={1} LOCALE={2}", q["GAME_ID"], q["VENDOR"], q["LOCALE"]);
		var list = Shops.Select(s => new Dictionary<string, object> {
			{ "GACHAITEM_ID", s[0] }, { "SHOP_NAME", s[1] },
			{ "GACHAITEM_INFO", ServerStub.Json(new Dictionary<string, object> {
				{ "LimitLevel", s[2] }, { "OneTimeCost", s[3] }, { "MultipleCost", s[4] }, { "BuyLimit", s[5] }, { "PrizeCount", s[6] } }) } });
		return ServerStub.Json(new Dictionary<string, object> { { "RESULT_CODE", 0 }, { "GACHAITEM_LIST", list } });
	}

	/// <summary>Closes the user's open purchase when the client reports it applied (LAST_BUYITEM_GACHA_ID).</summary>
	string ClosePurchase(JsonNode q)
	{
		string user = (string)q["UUID"], last = (string)q["LAST_BUYITEM_GACHA_ID"];
		if (!_openPurchase.TryGetValue(user, out string open) || open != last) return "";
		_openPurchase.Remove(user);
		return " closed=" + last + " log=" + string.Join(",", q["LAST_BUYITEM_LOG"].AsArray().Select(x => (string)x["INGAME_ITEMID"]));
	}

	string GachaBuy(HttpRequest r)
	{
		JsonNode q = JsonNode.Parse(AesText.Decrypt(r.Body));
		string user = (string)q["UUID"], gacha = (string)q["GACHA_ID"];
		int count = (int)q["USER_BUY_COUNT"];
		r.Note = string.Format("UUID={0} GACHA_ID={1} USER_BUY_COUNT={2}", user, gacha, count) + ClosePurchase(q);
		object[] shop = Shops.FirstOrDefault(s => (string)s[0] == gacha);
		if (shop == null || count < 1 || count > (int)shop[5]) {
			r.Note += " rejected";
			return ServerStub.Json(new Dictionary<string, object> { { "RESULT_CODE", 1 } });
		}
		string id = "P" + (++_purchaseSeq);
		string[] prizes = (string[])shop[6];
		var items = Enumerable.Range(1, count).Select(i => new Dictionary<string, object> {
			{ "INGAME_UID", id + "-" + i }, { "INGAME_ITEMID", prizes[_random.Next(prizes.Length)] },
			{ "INGAME_BUYTIME", DateTime.UtcNow.ToString("yyyyMMddHHmmss") } }).ToList();
		_openPurchase[user] = id;
		r.Note += " purchase=" + id + " items=" + string.Join(",", items.Select(x => x["INGAME_ITEMID"]));
		return ServerStub.Json(new Dictionary<string, object> {
			{ "RESULT_CODE", 0 }, { "INGAME_GACHA_ID", id }, { "INGAME_DEFAULT_ITEMID", DefaultPrize }, { "BUY_ITEM_LIST", items } });
	}

	string GachaFinish(HttpRequest r)
	{
		JsonNode q = JsonNode.Parse(AesText.Decrypt(r.Body));
		r.Note = "UUID=" + q["UUID"] + " LAST_BUYITEM_GACHA_ID=" + q["LAST_BUYITEM_GACHA_ID"] + ClosePurchase(q);
		return ServerStub.Json(new Dictionary<string, object> { { "RESULT_CODE", 0 } });
	}

	// ---- notice, ranking -----------------------------------------------------------------------

	string Notice(HttpRequest r)
	{
		r.Note = "gameid=" + r.Query["gameid"] + " locale=" + r.Query["locale"];
		return ServerStub.Json(new Dictionary<string, object> {
			{ "ResultCode", 0 }, { "Title", "Notice" }, { "Msg", "Notice of " + DateTime.UtcNow.ToString("yyyy-MM-dd") + ". Good luck in the ring!" } });
	}

	/// <summary>
	/// GET .../RequestRankingScores?board=&amp;uid=&amp;name=&amp;score= (NetEventHandler) keeps each player's best
	/// score and name per board and answers RankListRoot: the top ten, and the player's own rank and score.
	/// </summary>
	string Ranking(HttpRequest r)
	{
		string board = r.Query["board"] ?? "", uid = r.Query["uid"] ?? "", name = r.Query["name"] ?? uid;
		long.TryParse(r.Query["score"], out long score);
		if (!_scores.TryGetValue(board, out var scores)) _scores[board] = scores = new Dictionary<string, long>();
		scores.TryGetValue(uid, out long best);
		scores[uid] = Math.Max(best, score);
		_names[uid] = name;
		var ranked = scores.OrderByDescending(x => x.Value).ThenBy(x => x.Key, StringComparer.Ordinal).ToList();
		int rank = ranked.FindIndex(x => x.Key == uid) + 1;
		r.Note = string.Format("board={0} uid={1} name={2} score={3} rank={4}", board, uid, name, scores[uid], rank);
		var list = ranked.Take(10).Select((x, i) => new Dictionary<string, object> { { "_name", _names[x.Key] }, { "_rank", i + 1 }, { "_score", x.Value } });
		return ServerStub.Json(new Dictionary<string, object> { { "_rankList", list }, { "_rank", rank }, { "_score", scores[uid] } });
	}
}
