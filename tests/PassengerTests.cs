/*
 * Covers passenger boarding, thanks translations, reward tiers and localized text. Db builds a
 * three-station world, places the train at one station and wraps a passenger list in a database
 * asset, so boarding is judged against the train's current station. Four supplies passengers whose
 * from and to fields decide where each may board. Tiers builds three reward tiers that share item
 * pools, and Draw renders one tier-0 draw as text.
 */
using System;
using System.Linq;
using InfinityEngine.Localization;
using InfinityEngine.UI;
using UnityEngine;
using Xunit;
using PT = PassengerDataTranslations.PassengerTranslations;

public class PassengerTests : GameTest
{
    /// <summary>
    /// Fills several fields with the name so each passenger can be identified by name alone.
    /// </summary>
    static PassengerData P(string n, string to, string from, int tier = 0) => new PassengerData(n, "F", n, to, from, tier, null, null, n, n);

    /// <summary>
    /// Per the boarding cases below, a passenger boards only where its from-station matches or is
    /// empty, and never at its destination: Ann only at Oakridge, Bob everywhere but Pinecrest, Cy
    /// only at Millbrook, Di everywhere but Oakridge.
    /// </summary>
    static PassengerData[] Four() => new[] { P("Ann", "Millbrook", "Oakridge"), P("Bob", "Pinecrest", ""), P("Cy", "", "Millbrook"), P("Di", "Oakridge", "") };

    static PassengerDatabase Db(string at, PassengerData[] ps, Action<PassengerDatabase> init = null)
    {
        var root = Scene.Root();
        Scene.World(root, "Oakridge", "Millbrook", "Pinecrest");
        root.SetActive(true);
        // Set before the asset is built; every draw below is filtered against this station.
        Train.Instance.CurrentPlayerStation = StationsController.Instance.GetStation(at);
        return Host.Asset<PassengerDatabase>(d => { d.passenger = ps; init?.Invoke(d); });
    }

    static Translation Tr(Language l, string text) => new Translation { language = l, text = text };

    [Fact]
    public void APassengerBoardsHereInTheCurrentLanguage()
    {
        ISILocalization.CurrentLanguage = Language.French;
        var ps = Four();
        var db = Db("Pinecrest", ps, d => d.thanksTranslations = new[] { new TranslationsCollection { translations = new[] { Tr(Language.English, "Thanks"), Tr(Language.French, "Merci") } } });
        // At Pinecrest only Di may board, so the random draw must be exactly ps[3].
        Assert.Same(ps[3], db.GetRandomPassengerData());
        // Ann's thanks takes the French text, while Bob's stays his own name.
        Assert.Equal("Merci", ps[0].Thanks);
        Assert.Equal("Bob", ps[1].Thanks);
        Assert.Same(ps[2], db.GetPassengerData(ps[2].ID));
    }

    [Theory]
    [InlineData("Oakridge", "Ann Bob")]
    [InlineData("Millbrook", "Bob Cy Di")]
    [InlineData("Pinecrest", "Di")]
    public void EachPassengerWhoMayBoardComesUpOnceInTurn(string at, string names)
    {
        var db = Db(at, Four());
        var n = names.Split(' ');
        // Draws one more than the number of eligible passengers. The first n draws must be a
        // permutation of the eligible names, and the extra draw must repeat the first, so each
        // round shows everyone once before any repeat.
        var drawn = n.Append("").Select(_ => db.GetRandomPassengerData().FullName).ToList();
        Assert.Equal(n, drawn.Take(n.Length).Order());
        Assert.Equal(drawn[0], drawn[n.Length]);
    }

    [Fact]
    public void UnknownIdsCodesAndNamesFallBack()
    {
        var ps = Four();
        var db = Db("Pinecrest", ps);
        // An unknown id logs a warning and falls back to a random eligible passenger, which at
        // Pinecrest can only be Di.
        Assert.Same(ps[3], db.GetPassengerData(-5));
        // A database holding only Bob, who cannot board at Pinecrest, returns null and logs the
        // error.
        Assert.Null(Host.Asset<PassengerDatabase>(d => d.passenger = new[] { ps[1] }).GetRandomPassengerData());
        Assert.Equal(new[] { "Warning: Passenger -5 not found", "Error: No passengers available to spawn" }, Host.Logs);

        var tr = Host.Asset<PassengerDataTranslations>(t => t.translations = new[] { new PT { language = "de", passengers = new[] { new PT.PassengerTranslation { name = "Bob", thanks = "Danke" } } } });
        // An unknown language code leaves Thanks unchanged.
        tr.GetTranslation("xx", 0, ps[1]);
        Assert.Equal("Bob", ps[1].Thanks);
        tr.GetTranslation("de", 1, ps[1]);
        Assert.Equal("Danke", ps[1].Thanks);
        // A German set with no entry for Ann sets her thanks to null; the three lookups add
        // exactly two log lines to the earlier two.
        tr.GetTranslation("de", 0, ps[0]);
        Assert.Null(ps[0].Thanks);
        Assert.Equal(4, Host.Logs.Count);
    }

    /// <summary>
    /// Every tier gets the same quantity range and the same one-item food, fuel and other pools, so
    /// only the tier's position in the array tells them apart.
    /// </summary>
    static Rewards Tiers(int min, int max) => Host.Asset<Rewards>(r =>
    {
        var pools = new[] { Scene.Item(1, "Bread", true), Scene.Item(2, "Coal", true), Scene.Item(3, "Scrap", true) };
        r.reward = new[] { "small", "medium", "large" }.Select(n => new Reward { name = n, minQuantity = min, maxQuantity = max, foods = pools[..1], fuels = pools[1..2], others = pools[2..] }).ToArray();
        Host.Set(r, "itemPrefab", Scene.ItemPrefab());
    });

    /// <summary>
    /// Draws tier 0 with no parent and formats each item as "name xN".
    /// </summary>
    static string Draw(Rewards r) => string.Join(", ", r.RandomizeReward(0, null).Select(i => i.ItemSpecs.itemName + " x" + i.Quantity));

    [Fact]
    public void APassengerGivesTheRewardOfItsTier()
    {
        var rewards = Tiers(2, 2);
        // The raw tier 5 goes through RewardTier; the assert below needs it to resolve to the
        // third tier, "large".
        var tier = P("Ann", "", "", 5).RewardTier;
        var parent = new GameObject("Bag").transform;
        Assert.Equal("large", rewards.GetReward(tier).name);
        var items = rewards.RandomizeReward(tier, parent);
        // A budget of exactly 2 yields one Bread and one Coal, so food is filled first, then fuel,
        // until the budget is spent.
        Assert.Equal(new[] { "Bread", "Coal" }, items.Select(i => i.ItemSpecs.itemName));
        Assert.All(items, i => Assert.Same(parent, i.transform.parent));
    }

    [Fact]
    public void EachTierGivesItsRewardElseARandomOne()
    {
        var rewards = Tiers(1, 1);
        for (int t = 0; t < 3; t++) Assert.Same(rewards.reward[t], rewards.GetReward(t));
        // Tiers -1 and 3 lie outside the array, so the result only has to be one of the three
        // rewards.
        Assert.Contains(rewards.GetReward(-1), rewards.reward);
        Assert.Contains(rewards.GetReward(3), rewards.reward);
    }

    [Fact]
    public void FoodsFuelsAndOthersShareOneBudget()
    {
        Assert.Equal("Bread x1", Draw(Tiers(1, 1)));
        Assert.Equal("Bread x1, Coal x1", Draw(Tiers(2, 2)));
        var rewards = Tiers(2, 5);
        // Thirty draws check the shared budget: totals must stay between 2 and 4 even though
        // maxQuantity is 5.
        for (int i = 0; i < 30; i++) Assert.InRange(rewards.RandomizeReward(0, null).Sum(x => x.Quantity), 2, 4);
    }

    [Fact]
    public void TextAndSubtitlesFollowTheLanguage()
    {
        var text = Host.Asset<GameText>(g => g.translations = new[] { Tr(Language.English, "Hello"), Tr(Language.French, "Bonjour") });
        var subs = Host.Asset<SubtitleCollection>(s => s.subtitles = new[] { new SubtitleCollection.Subtitles("English", 2), new SubtitleCollection.Subtitles("French", 1) });
        ISILocalization.CurrentLanguage = Language.French;
        Assert.Equal("Bonjour", text.Text);
        Assert.Single(subs.GetSubtitles("French").line);
        ISILocalization.CurrentLanguage = Language.German;
        // A language with no entry gives null for both the text and the subtitles.
        Assert.Null(text.Text);
        Assert.Null(subs.GetSubtitles("German"));
    }
}
