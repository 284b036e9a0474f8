/*
 * Tests the ending: the rescued passengers' portraits, a scroll and a fade, then the credits and a
 * return to the main menu. Ending builds the sequence inactive and fills its fields. It adds the
 * saved passenger IDs to the train and only then activates the sequence, so the IDs are in place
 * when it is enabled. Escape presses Cancel and steps the given number of frames. The credits
 * start 3 s plus 0.5 s per saved passenger after the ending begins.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using Xunit;

public class EndingTests : GameTest
{
    AudioSource music;
    readonly AudioClip endClip = new AudioClip(), creditsClip = new AudioClip();

    EndingSequence Ending(params int[] saved)
    {
        var root = Scene.Root();
        Scene.World(root);
        music = Host.Child(root, "Source", typeof(AudioSource)).GetComponent<AudioSource>();
        Scene.Add<MusicManager>(root, "Music", ("source", music));
        var e = Scene.Add<EndingSequence>(root, "Ending");
        var go = e.gameObject;
        go.AddComponent<PlayableDirector>();
        go.SetActive(false);
        // Three passengers with IDs 7 to 9 and portraits named P7 to P9, so the order of the list
        // can be read back.
        e.database = Host.Asset<PassengerDatabase>(d => d.passenger = new[] { 7, 8, 9 }.Select(i => new PassengerData { ID = i, Portrait = new Sprite { name = "P" + i } }).ToArray());
        e.content = Host.Child(go, "Content").transform;
        var template = e.passengerTemplate = Host.Child(e.content.gameObject, "Template", typeof(EndingPassenger));
        template.GetComponent<EndingPassenger>().image = Scene.Image(template);
        // The template is kept inactive, so GetComponentsInChildren counts only its copies.
        template.SetActive(false);
        e.creditsPrefab = Host.Prefab("Credits", typeof(CreditsSequence));
        e.creditsPrefab.GetComponent<CreditsSequence>().creditsMusic = creditsClip;
        e.endingMusic = endClip;
        e.scrollbar = Scene.Add<Scrollbar>(go, "Scroll");
        e.bw = new[] { Host.Child(go, "BW", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>() };
        root.SetActive(true);
        Train.Instance.savedPassengers.AddRange(saved);
        go.SetActive(true);
        return e;
    }

    static CreditsSequence[] Credits() => Object.FindObjectsOfType<CreditsSequence>();

    static void Escape(int frames = 1)
    {
        Host.Press("Cancel");
        Host.Steps(frames);
    }

    [Fact]
    public void EndingListsTheRescuedThenCreditsThenTheMenu()
    {
        var e = Ending(9, 7, 8);
        // Starting the ending hides both the UI and the train.
        Assert.False(UI.Instance.gameObject.activeSelf || Train.Instance.gameObject.activeSelf);
        // Portraits follow the saved order 9, 7, 8, not the order of the database.
        Assert.Equal(new[] { "P9", "P7", "P8" }, e.content.GetComponentsInChildren<EndingPassenger>().Select(p => p.image.sprite.name));
        Assert.Equal(PlayState.Playing, e.GetComponent<PlayableDirector>().state);
        Host.RunFor(2);
        Assert.Same(endClip, music.clip);
        // The list scrolls and the grey layer fades over all but the last two of the 4.5 seconds.
        Assert.Equal((0.8, 0.2), (System.Math.Round(e.scrollbar.value, 2), System.Math.Round(e.bw[0].color.a, 2)));
        // At 3 s the 2.5 s of scrolling and fading are over. At 2 s the scroll value was 2 / 2.5 =
        // 0.8 and the alpha 1 − 0.8 = 0.2.
        Host.RunFor(1);
        Assert.Equal((1f, 0f), (e.scrollbar.value, e.bw[0].color.a));
        Assert.Empty(Credits());
        // Three passengers put the credits at 3 + 3 × 0.5 = 4.5 s, which has passed at 5 s.
        Host.RunFor(2);
        Assert.Single(Credits());
        Host.RunFor(2);
        Assert.Same(creditsClip, music.clip);
        Escape(2);
        Assert.Empty(Credits());
        Assert.Equal("MainMenu", Host.LoadedScene);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(2)]
    public void CreditsFollowAfterThreeSecondsAndHalfASecondEach(int passengers)
    {
        Ending(Enumerable.Repeat(7, passengers).ToArray());
        // Stops 0.1 s short of 3 + passengers / 2, which is 3 s for none and 4 s for two.
        // Passenger 7 repeated counts twice.
        Host.RunFor(2.9f + passengers / 2f);
        Assert.Empty(Credits());
        Host.RunFor(0.2f);
        Assert.Single(Credits());
    }

    [Fact]
    public void EscapeSkipsToOneCreditsAndASecondEscapeClosesThem()
    {
        Ending(7);
        Host.RunFor(0.5f);
        // Cancel at 0.5 s skips ahead. Five more seconds still show a single credits object, and
        // no scene is loaded while they run.
        Escape();
        Host.RunFor(5);
        Assert.Single(Credits());
        Assert.Null(Host.LoadedScene);
        Escape(2);
        Assert.Empty(Credits());
        Assert.Equal("MainMenu", Host.LoadedScene);
        // Once the credits are closed, another Cancel creates none.
        Escape();
        Assert.Empty(Credits());
    }

    [Fact]
    public void DisabledEndingIgnoresEscape()
    {
        Ending().gameObject.SetActive(false);
        Escape();
        Assert.Empty(Credits());
    }

    [Fact]
    public void SplashLoadsTheSceneAtBuildIndexOne()
    {
        var root = Scene.Root();
        var splash = Scene.Add<SplashScreen>(root, "Splash");
        root.SetActive(true);
        splash.LoadNextScene();
        // Here LoadedScene holds a build index, while the other tests compare it with a scene
        // name.
        Assert.Equal(1, Host.LoadedScene);
    }
}
