/*
 * Wires the friends screen. Panel builds a list panel with its grid, row template and login
 * button. Friends builds both panels, links them to the tab, adds the share and invite buttons,
 * and finally hands the panels to the screen. b maps handler names to their controls, and its
 * OnToggleValueChange control becomes the tab.
 */
using System.Collections.Generic;
using Lanbenex;
using UnityEngine;
using static Build;

// The friends screen: the friends panel and the leaderboard panel (one shown at a time, swapped by the tab), each with its
// Facebook login button, and share and invite buttons.
public static partial class GameScene
{
    static void Friends(FriendsUIState s, Dictionary<string, GameObject> b)
    {
        var friends = Panel<FacebookScores>(s.gameObject, "Friends", row =>
        {
            // Each row has three layouts. The normal one holds the check and receive buttons, and
            // the check button also gets UIButtonEnabled.
            GameObject notInvited = Obj("layoutNotInvited", row), newFriend = Obj("layoutNewFriend", row), normal = Obj("layoutNormal", row);
            var check = Button(normal, "btnCheck");
            check.AddComponent<UIButtonEnabled>();
            var receive = Button(normal, "btnReceiveNormal");
            Obj("labReceive", receive).AddComponent<UILabel>();
            // Set assigns these fields by name. Fill then creates children only for public widget
            // fields that are still null, so the ones set here and just below are kept.
            var score = row.Add<FacebookScore>("layoutNotInvited", notInvited, "layoutNewFriend", newFriend, "layoutNormal", normal,
                "btnInviteNewFriend", Button(notInvited, "btnInviteNewFriend"), "btnReceiveNewFriend", Button(newFriend, "btnReceiveNewFriend"),
                "btnCheck", check, "btnReceiveNormal", receive, "RewardNewFriend", 100, "RewardFriendThank", 10, "RewardPerCheck", 50, "PerCheck", 500);
            foreach (var f in new[] { "numUncheck", "labUncheck" }) Set(score, f, Obj(f, normal).AddComponent<UILabel>());
            Set(score, "pgbUncheck", Obj("pgbUncheck", normal).AddComponent<UISlider>());
            Fill(score);
        });
        var board = Panel<LeaderboardScores>(s.gameObject, "Leaderboard", row => Fill(row.AddComponent<LeaderboardScore>()));
        // The leaderboard starts hidden. Tab flips both panels on every click, so exactly one
        // stays shown only because they start opposite.
        board.gameObject.SetActive(false);
        Tab(b["OnToggleValueChange"], friends.gameObject, board.gameObject);
        var share = Button(s.gameObject, "btnShare");
        share.AddComponent<UISprite>();
        var reward = Obj("Reward", share);
        reward.AddComponent<UILabel>();
        share.Add<FacebookShare>("goReward", reward, "reward", 500);
        Button(s.gameObject, "btnInvite").Add<FacebookAction>("action", FacebookAction.Action.Invite);
        Set(s, "Friends", friends, "Leaderboard", board);
    }

    // A panel with its grid, the row template (made by row) and the login button with its reward badge.
    static T Panel<T>(GameObject screen, string name, System.Action<GameObject> row) where T : Component
    {
        var panel = Obj(name, screen);
        panel.AddComponent<UIPanel>();
        var grid = Obj("Grid", panel);
        grid.AddComponent<UIGrid>();
        var temp = Obj("temp", grid);
        // row builds the template under Grid before the list component is added and given it.
        row(temp);
        var login = Obj("btnFacebook", panel);
        login.AddComponent<BoxCollider>();
        Obj("labReward", Obj("Bonuses", login)).AddComponent<UILabel>();
        var list = panel.Add<T>("temp", temp, "btnFacebook", login);
        // Fill runs after temp and btnFacebook are set, so it only fills the list's remaining
        // unset widget fields.
        Fill(list);
        return list;
    }
}
