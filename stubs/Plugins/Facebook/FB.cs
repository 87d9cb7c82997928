// Stand-in for the Facebook SDK facade (FB, FBResult, delegates): one local user signs in; calls are answered by FBGraph on the next frame.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isGameShown);
public enum HttpMethod { GET, POST, DELETE }

public class FBResult
{
    public FBResult(string text) { Text = text; }
    public string Text { get; private set; }
    public string Error { get; private set; }
    public override string ToString() { return Error ?? Text; }
}

public static class FB
{
    static FBGraph graph;

    static FBGraph G
    {
        get
        {
            if (!graph)
            {
                var go = new GameObject("FacebookStandIn");
                Object.DontDestroyOnLoad(go);
                graph = go.AddComponent<FBGraph>();
                WWW.RegisterHost("graph.facebook.com", url => new Texture2D(50, 50).EncodeToPNG());
            }
            return graph;
        }
    }

    public static string AppId { get { return FBGraph.App; } }
    public static bool IsLoggedIn { get { return graph && graph.Permissions != null; } }
    public static string UserId { get { return IsLoggedIn ? FBGraph.Me : string.Empty; } }

    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
    {
        G.Later(() => onInitComplete());
    }

    // The login dialog answers as a user who grants every permission asked for.
    public static void Login(string scope, FacebookDelegate callback)
    {
        G.Permissions = (scope ?? string.Empty).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
        G.Answer(callback, "{\"is_logged_in\":true,\"user_id\":\"" + FBGraph.Me + "\"}");
    }

    public static void Logout()
    {
        if (graph) graph.Permissions = null;
    }

    public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
    {
        G.Answer(callback, G.Graph(query, method, formData ?? new Dictionary<string, string>()));
    }

    // Form fields cannot be read back from a WWWForm; the call is answered without them.
    public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData)
    {
        API(query, method, callback, (Dictionary<string, string>)null);
    }

    public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
        string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
    {
        G.Answer(callback, G.Feed());
    }

    public static void AppRequest(string message, string[] to = null, string filters = "", string[] excludeIds = null,
        int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
    {
        G.Answer(callback, G.AppRequest(message, to, filters, excludeIds, maxRecipients, data));
    }

    // Not the SDK's: the start's way for a friend (id or name) to send the local user a request from their own device.
    public static bool FriendRequest(string friend, string message, string data)
    {
        return G.FriendRequest(friend, message, data);
    }
}
