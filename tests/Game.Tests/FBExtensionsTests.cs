/*
 * Tests the extension methods that read Facebook SDK replies. TryParse on FBResult fails for error
 * objects, empty text and non-JSON, and succeeds with either a dictionary or a bool. ToFBGift
 * turns a deserialized app request into an FBGift holding its id, sender name, creation time and
 * gift counts.
 */
using System;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;
using Xunit;

// How the game reads the Facebook SDK's answers: results, and app requests carrying gifts.
public class FBExtensionsTests
{
    [Fact]
    public void ResultsParseToObjectsOrBoolsAndErrorsOrEmptyTextFail()
    {
        Dictionary<string, object> response;
        // The text before the '?' does not stop the JSON object after it from parsing.
        Assert.True(new FBResult("fbconnect://success?{\"id\":\"42\",\"score\":7}").TryParse(out response));
        Assert.Equal("42", response["id"]);
        Assert.False(new FBResult("{\"error\":{\"message\":\"expired\",\"code\":190}}").TryParse(out response));
        Assert.False(new FBResult("").TryParse());
        bool posted;
        Assert.True(new FBResult("true").TryParse(out posted));
        Assert.True(posted);
        Assert.False(new FBResult("not json").TryParse(out posted));
    }

    [Fact]
    public void RequestsBecomeGiftsWithTheirDataAndUnknownDataCountsAsOneUnknownGift()
    {
        // ToFBGiftData turns gift counts into the request's data value, which the lambda below
        // serializes into the request JSON.
        var data = new Dictionary<FBGifts, int> { { FBGifts.gift, 3 } }.ToFBGiftData();
        Func<string, object> request = d => Json.Deserialize("{\"id\":\"r1\",\"from\":{\"id\":\"f1\",\"name\":\"Ann\"},\"created_time\":\"2024-03-01T10:00:00+0000\",\"data\":"
            + Json.Serialize(d) + "}");
        var gift = request(data).ToFBGift();
        Assert.Equal("r1", gift.req_id);
        Assert.Equal("Ann", gift.from_name);
        // The +0000 time is compared in UTC, so the check holds in any local time zone.
        Assert.Equal(new DateTime(2024, 3, 1, 10, 0, 0, DateTimeKind.Utc), gift.created_time.ToUniversalTime());
        Assert.Equal(3, gift.data[FBGifts.gift]);
        // Data that names no known gift becomes a single unknown gift instead of failing.
        Assert.Equal(1, request("{\"coins\":5}").ToFBGift().data[FBGifts.unknown]);
    }
}
