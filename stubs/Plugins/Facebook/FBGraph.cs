// Stand-in for Facebook's servers and dialogs: the local user, a few friends, scores, app requests and posts kept in memory; answers come on the next frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Facebook.MiniJSON;
using UnityEngine;

internal sealed class FBGraph : MonoBehaviour
{
    internal const string Me = "100000000000001", App = "100000000000000";
    internal List<string> Permissions;

    readonly List<Action> due = new List<Action>();
    readonly List<string[]> users = new List<string[]>
    {
        new[] { Me, "Local Player", "1" },
        new[] { "100000000000002", "Alex Rivers", "1" },
        new[] { "100000000000003", "Sam Hill", "1" },
        new[] { "100000000000004", "Kim Lee", "0" },
    };
    readonly Dictionary<string, long> scores = new Dictionary<string, long> { { "100000000000002", 1200 }, { "100000000000003", 800 } };
    // Scores users have in other games (none unless a test adds them), and paths ("GET app") answered as when the service is down.
    readonly Dictionary<string, long> otherAppScores = new Dictionary<string, long>();
    readonly HashSet<string> down = new HashSet<string>();
    readonly Dictionary<string, Dictionary<string, object>> requests = new Dictionary<string, Dictionary<string, object>>();
    readonly HashSet<string> posts = new HashSet<string>();
    long nextId = 500000000000000;

    internal void Later(Action a) { due.Add(a); }

    internal void Answer(FacebookDelegate callback, string text)
    {
        if (callback != null) Later(() => callback(new FBResult(text)));
    }

    void Update()
    {
        var now = due.ToArray();
        due.Clear();
        foreach (var a in now) a();
    }

    static string Error(string message, int code)
    {
        return Json.Serialize(new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "message", message }, { "type", "OAuthException" }, { "code", code } } } });
    }

    static string Data(object list) { return Json.Serialize(new Dictionary<string, object> { { "data", list } }); }

    Dictionary<string, object> Who(string id) { return new Dictionary<string, object> { { "id", id }, { "name", users.First(u => u[0] == id)[1] } }; }
    static string Picture(string id) { return string.Format("http://graph.facebook.com/{0}/picture?type=square", id); }

    internal string Graph(string query, HttpMethod method, Dictionary<string, string> form)
    {
        if (Permissions == null) return Error("An active access token must be used to query information about the current user.", 2500);
        // Everything after '?' is dropped, so parameters such as fields or limit change nothing
        // here, while the Graph API honors them.
        string path = query.Split('?')[0].Trim('/');
        if (down.Contains(method + " " + path)) return Error("An unexpected error has occurred. Please retry your request later.", 2);
        bool publish = Permissions.Contains("publish_actions");
        switch (method + " " + path)
        {
            case "GET me": return Json.Serialize(Who(Me));
            case "GET me/permissions": return Data(new[] { Permissions.ToDictionary(p => p, p => (object)1) });
            case "GET app":
                return Json.Serialize(new Dictionary<string, object> { { "id", App }, { "name", "Runner" },
                    { "link", "https://www.facebook.com/appcenter/" + App }, { "logo_url", Picture(App) } });
            case "GET me/scores":
                return Data(scores.Where(s => s.Key == Me).Select(s => new Dictionary<string, object> { { "user", Who(Me) }, { "score", s.Value },
                    { "application", new Dictionary<string, object> { { "id", App } } } }).ToList());
            case "GET me/apprequests": return Data(requests.Values.Where(r => ((Dictionary<string, object>)r["to"])["id"].Equals(Me)).ToList());
            // Only a q in the form is read here, so a q given after '?' in the query is dropped,
            // while the Graph API takes it from either place.
            case "GET fql": return Fql(form.ContainsKey("q") ? form["q"] : string.Empty);
            case "POST me/scores":
                double score;
                if (!publish) return Error("(#200) Requires extended permission: publish_actions", 200);
                if (!form.ContainsKey("score") || !(double.TryParse(form["score"], NumberStyles.Float, CultureInfo.InvariantCulture, out score) ||
                    double.TryParse(form["score"], out score))) return Error("(#100) Score is required", 100);
                scores[Me] = (long)score;
                return "true";
            case "POST me/feed":
            case "POST me/photos":
                if (!publish) return Error("(#200) Requires extended permission: publish_actions", 200);
                return Feed();
        }
        if (method == HttpMethod.DELETE && path.Length > 0 && path.IndexOf('/') < 0 && (requests.Remove(path) || posts.Remove(path))) return "true";
        return Error("Unknown path components: /" + path, 2500);
    }

    internal string Feed()
    {
        if (Permissions == null) return Error("The user is not logged in.", 2500);
        string id = Me + "_" + nextId++;
        posts.Add(id);
        return Json.Serialize(new Dictionary<string, object> { { "id", id } });
    }

    // The request dialog answers as a user who sends to the given ids, or else to every friend the filter offers.
    internal string AppRequest(string message, string[] to, string filters, string[] excludeIds, int? maxRecipients, string data)
    {
        if (Permissions == null) return Error("The user is not logged in.", 2500);
        var ids = to ?? users.Skip(1).Where(u => filters == "app_users" ? u[2] == "1" : filters == "app_non_users" ? u[2] == "0" : true)
            .Select(u => u[0]).Except(excludeIds ?? new string[0]).Take(maxRecipients ?? int.MaxValue).ToArray();
        ids = ids.Where(id => users.Any(u => u[0] == id)).ToArray();
        if (ids.Length == 0) return "{\"cancelled\":true}";
        string request = (nextId++).ToString(CultureInfo.InvariantCulture);
        foreach (var id in ids) Request(request, Me, id, message, data);
        return Json.Serialize(new Dictionary<string, object> { { "request", request }, { "to", ids } });
    }

    // A friend, by id or name, sends the local user a request from their own device; false when there is no such friend.
    internal bool FriendRequest(string friend, string message, string data)
    {
        var from = users.Skip(1).FirstOrDefault(u => u[0] == friend || u[1] == friend);
        if (from != null) Request((nextId++).ToString(CultureInfo.InvariantCulture), from[0], Me, message, data);
        return from != null;
    }

    void Request(string request, string from, string to, string message, string data)
    {
        requests[request + "_" + to] = new Dictionary<string, object> { { "id", request + "_" + to }, { "from", Who(from) }, { "to", Who(to) },
            { "message", message }, { "data", data }, { "created_time", DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'+0000'", CultureInfo.InvariantCulture) } };
    }

    string Fql(string q)
    {
        var tables = new Dictionary<string, List<Dictionary<string, object>>>
        {
            { "user", users.Select(u => new Dictionary<string, object> { { "uid", u[0] }, { "name", u[1] }, { "pic_square", Picture(u[0]) }, { "is_app_user", u[2] } }).ToList() },
            { "friend", users.Skip(1).SelectMany(u => new[] { new Dictionary<string, object> { { "uid1", Me }, { "uid2", u[0] } }, new Dictionary<string, object> { { "uid1", u[0] }, { "uid2", Me } } }).ToList() },
            { "score", scores.Select(s => new Dictionary<string, object> { { "user_id", s.Key }, { "value", s.Value }, { "app_id", App } })
                .Concat(otherAppScores.Select(s => new Dictionary<string, object> { { "user_id", s.Key }, { "value", s.Value }, { "app_id", "200000000000000" } })).ToList() },
        };
        var fql = new Fql(tables);
        try
        {
            var multi = q.TrimStart().StartsWith("{") ? Json.Deserialize(q) as Dictionary<string, object> : null;
            if (multi == null) return Data(fql.Run(q));
            var sets = new List<object>();
            foreach (var kv in multi)
            {
                var rows = fql.Run(kv.Value.ToString());
                tables["#" + kv.Key] = rows;
                sets.Add(new Dictionary<string, object> { { "name", kv.Key }, { "fql_result_set", rows } });
            }
            return Data(sets);
        }
        catch (FormatException e) { return Error("(#601) Parser error: " + e.Message, 601); }
    }
}
