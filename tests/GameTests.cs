/*
 * Drives the game through text commands and checks what it shows, holds and prints, one xUnit test
 * per feature: menus, countdown and timer, pause and options, walking, each kind of counter,
 * plates and delivery. Every test first loads a scene, then steers the player with Face and Use,
 * which place the player before a counter by its index and send keys. Results are read back from
 * the held item, the counters, active components and the captured console text. Order replaces the
 * random waiting orders with one named recipe, so each delivery has a known target.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// These indexes must match the order in which Engine.Active lists the kitchen's counters,
    /// because On picks a counter by that order while Face places the player by the same number.
    /// </summary>
    private const int TomatoContainer = 0, BreadContainer = 1, MeatContainer = 2, Cutting = 3, Stove = 4, Clear = 5, Plates = 6, Delivery = 7, Trash = 8;
    /// <summary>
    /// The constructor points the console here, so Printed can hand tests the game's printed lines.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // The engine's state is static and shared between tests, so the output capture, time scale
        // and quit flag are reset before each one; a test that stopped while paused would
        // otherwise leave the next with time frozen.
        Console.SetOut(output);
        Scenes.Register();
        Time.timeScale = 1;
        Engine.QuitCalled = false;
    }

    private static void Do(params string[] commands)
    {
        // Commands run in order: key names such as E, F, W or Escape, a key with seconds such as D
        // 0.4, wait with seconds, click with a button name and slide with a slider name and value.
        foreach (var command in commands) Program.Execute(command);
    }

    // What the game printed since the last call.
    private string Printed()
    {
        string printed = output.ToString();
        // Clearing the buffer makes each call return only new text, which is why tests call
        // Printed and drop the result just before the action they check.
        output.GetStringBuilder().Clear();
        return printed;
    }

    private static T One<T>(string name = null) where T : Component
    {
        // First throws when nothing matches, so a missing object fails the test here instead of
        // giving null.
        return Engine.Active<T>().First(component => name == null || component.name == name);
    }

    private static bool Shown(string name)
    {
        return Engine.Active<Transform>().Any(transform => transform.name == name);
    }

    private static void Load(Loader.Scene scene)
    {
        SceneManager.LoadScene(scene.ToString());
        Do("wait 0.02");
    }

    // Loads the kitchen and waits through the countdown into play.
    private static void Play()
    {
        Load(Loader.Scene.Kitchen);
        // The countdown test shows 3 at 1.1 s, 2 at 2.1 s, 1 at 3.1 s and nothing at 4.1 s, so 4.1
        // s is the first whole step past it.
        Do("wait 4.1");
        Assert.True(GameManager.Instance.IsGameBegin());
    }

    // Puts the player in front of a counter, facing it.
    private static void Face(int counter)
    {
        // Counter n is taken to stand at x = 2n, facing +z; for example Cutting (3) puts the
        // player at (6, 0, 0).
        Player.Instance.transform.position = new Vector3(2 * counter, 0, 0);
        Player.Instance.transform.forward = new Vector3(0, 0, 1);
    }

    private static void Use(int counter, params string[] keys)
    {
        Face(counter);
        Do(keys);
    }

    private static string Held()
    {
        return Player.Instance.GetKitchenObject()?.GetKitchenObjectSO().objectName;
    }

    private static string On(int counter)
    {
        // The ?. gives null for an empty counter.
        return Engine.Active<BaseCounter>().ElementAt(counter).GetKitchenObject()?.GetKitchenObjectSO().objectName;
    }

    private static void TakePlate()
    {
        // Plates are stacked about every 4 s, so waiting 4 s makes sure one is there even when an
        // earlier TakePlate emptied the stack.
        Do("wait 4");
        Use(Plates, "E");
        Assert.Equal("Plate", Held());
    }

    // Cuts a tomato and leaves the slices on the clear counter.
    private static void SlicesOnClearCounter()
    {
        Use(TomatoContainer, "E");
        // The first E sets the tomato down, three F presses turn it into slices, as the cutting
        // test shows, and the last E picks them up.
        Use(Cutting, "E", "F", "F", "F", "E");
        Use(Clear, "E");
        Assert.Equal("TomatoSlices", On(Clear));
    }

    private static void Order(string recipeName)
    {
        // GetField gives null if the private field AllRecipeSOList is renamed, and GetValue then
        // throws NullReferenceException; First throws if no recipe has the given name.
        var recipes = (List<RecipeSO>)typeof(DeliveryManager).GetField("AllRecipeSOList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(DeliveryManager.Instance);
        // Clearing the random waiting orders leaves the named recipe as the only one, so a
        // delivery's outcome depends only on the plate.
        DeliveryManager.Instance.GetWaitingRecipeSOList().Clear();
        DeliveryManager.Instance.GetWaitingRecipeSOList().Add(recipes.First(recipe => recipe.name == recipeName));
    }

    [Fact]
    public void MainMenuPlayLoadsKitchenThroughLoadingAndQuitQuits()
    {
        Load(Loader.Scene.MainScene);
        // Play loads through the loading scene: 1.9 s after the click it is still active, and by
        // 2.1 s the kitchen has replaced it.
        Do("click Play", "wait 1.9");
        Assert.NotEmpty(Engine.Active<LoadingSceneHandler>());
        Do("wait 0.2");
        Assert.NotEmpty(Engine.Active<GameManager>());
        Assert.Empty(Engine.Active<LoadingSceneHandler>());

        Load(Loader.Scene.MainScene);
        Do("click Quit");
        Assert.True(Engine.QuitCalled);
    }

    [Fact]
    public void GameFlowCountsDownPlaysAMinuteAndEndsWithRetryAndExit()
    {
        Load(Loader.Scene.Kitchen);
        Do("wait 1.1");
        Assert.Equal("3", One<TextMeshProUGUI>("Countdown").text);
        Do("wait 1");
        Assert.Equal("2", One<TextMeshProUGUI>("Countdown").text);
        Do("wait 1");
        Assert.Equal("1", One<TextMeshProUGUI>("Countdown").text);
        Do("wait 1");
        // By 4.1 s after loading, the countdown is hidden and play has begun.
        Assert.False(Shown("Countdown"));
        Do("wait 15");
        // 15 s into play the timer is a quarter full, as expected for a 60 s round: 15 / 60 =
        // 0.25.
        Assert.Equal(.25f, One<Image>("Timer").fillAmount, 2);
        SlicesOnClearCounter();
        TakePlate();
        Use(Clear, "E");
        Order("Salad");
        Use(Delivery, "E");
        // With the 4 s inside TakePlate, 45 s more takes play past 60 s, so the round is over with
        // the one salad counted.
        Do("wait 45");
        Assert.True(GameManager.Instance.IsGameOver());
        Assert.Equal("1", One<TextMeshProUGUI>("RecipesDelivered").text);

        var oldManager = GameManager.Instance;
        Do("click Retry");
        Assert.NotSame(oldManager, GameManager.Instance);
        Assert.False(Shown("RecipesDelivered"));
        // The new round needs about 4.1 s of countdown plus its minute, so 65 s reaches its end
        // before Exit is clicked.
        Do("wait 65", "click Exit");
        Assert.NotEmpty(Engine.Active<MainMenuUI>());
    }

    [Fact]
    public void PauseFreezesTimeAndResumesByEscapeOrResume()
    {
        Load(Loader.Scene.Kitchen);
        // Escape during the countdown opens no pause menu.
        Do("Escape");
        Assert.False(Shown("Resume"));
        Do("wait 4.1", "Escape", "wait 1");
        // Paused, timeScale is 0 and the timer read below stays the same over another second of
        // waiting.
        Assert.Equal(0, Time.timeScale);
        float timer = GameManager.Instance.GetGameBeginTimer();
        Do("wait 1");
        Assert.Equal(timer, GameManager.Instance.GetGameBeginTimer());
        Do("click Options");
        Assert.True(Shown("Close"));
        // One Escape closes the options and the pause menu together and brings timeScale back to
        // 1.
        Do("Escape");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("Resume"));
        Assert.False(Shown("Close"));

        Do("Escape", "click Resume");
        Assert.True(GameManager.Instance.IsGameBegin());
        Assert.False(Shown("Resume"));

        Do("Escape", "click MainMenu");
        Assert.Equal(1, Time.timeScale);
        Assert.NotEmpty(Engine.Active<MainMenuUI>());
    }

    [Fact]
    public void OptionSlidersSetSoundEffectAndMusicVolumes()
    {
        Play();
        // Music volume lands on the AudioManager's own AudioSource, while the effects value shows
        // up on one-shot sounds such as footsteps; the 0.### format drops trailing zeros, and
        // stripping \r makes the match independent of the line ending.
        Do("Escape", "click Options", "slide SoundEffects 0.2", "slide Music 0.8", "click Close", "Escape");
        Assert.Equal(.8f, One<AudioManager>().GetComponent<AudioSource>().volume);
        Printed();
        Do("D 0.2");
        Assert.Contains("sound: footstep at volume 0.2\n", Printed().Replace("\r", ""));
    }

    [Fact]
    public void PlayerWalksSelectsTheCounterInFrontAndUsesItOnlyDuringPlay()
    {
        Load(Loader.Scene.Kitchen);
        // 2 s into the countdown, E is ignored.
        Do("wait 2", "E");
        Assert.Null(Held());
        // Holding D for 0.4 s ends at x = 2, which by Face's rule is the bread container's place.
        Do("wait 2.1", "D 0.4");
        Assert.Equal(2, Player.Instance.transform.position.x, 1);
        Assert.Contains("sound: footstep", Printed());
        // Still facing the way it walked, the player selects nothing; after W the bread container
        // is in front and E gives bread.
        Do("E");
        Assert.Null(Held());
        Do("W", "E");
        Assert.Equal("Bread", Held());
        // F on the clear counter falls through to the base counter's message.
        Use(Clear, "F");
        Assert.Contains("baseCounter.InteractF", Printed());
    }

    [Fact]
    public void ContainerGivesEmptyHandsAnIngredientOnly()
    {
        Play();
        Use(TomatoContainer, "E");
        Assert.Equal("Tomato", Held());
        Assert.Contains("animator: TomatoContainerVisual OpenClose", Printed());
        var tomato = Player.Instance.GetKitchenObject();
        // E with full hands keeps the same tomato, leaves nothing on the container and plays no
        // open animation.
        Do("E");
        Assert.Same(tomato, Player.Instance.GetKitchenObject());
        Assert.Null(On(TomatoContainer));
        Assert.DoesNotContain("OpenClose", Printed());
    }

    [Fact]
    public void ClearCounterTakesAndGivesAndPutsAnIngredientOnAPlateOnEitherSide()
    {
        Play();
        Use(BreadContainer, "E");
        Use(Clear, "E");
        Assert.Equal("Bread", On(Clear));
        Assert.Null(Held());
        Do("E");
        Assert.Equal("Bread", Held());
        // The bread goes back on the clear counter so the plate can take it from there.
        Do("E");

        TakePlate();
        // With a plate in hand, E moves the counter's bread onto the plate and empties the
        // counter.
        Use(Clear, "E");
        Assert.Null(On(Clear));
        Assert.Equal(new[] { "Bread" }, ((PlateKitchenObject)Player.Instance.GetKitchenObject()).GetKitchenObjectSOList().Select(so => so.objectName));

        // The plate is set down on the clear counter, where the cooked meat will join it.
        Do("E");
        Use(MeatContainer, "E");
        // Raw meat cooks in about 5 s, so 5.3 s in all leaves it cooked.
        Use(Stove, "E", "wait 5.2", "wait 0.1");
        Assert.Equal("MeatCooked", On(Stove));
        // Cooked meat in hand goes onto the plate on the counter, which then holds two items.
        Use(Stove, "E");
        Use(Clear, "E");
        Assert.Null(Held());
        Assert.Equal(2, ((PlateKitchenObject)Engine.Active<BaseCounter>().ElementAt(Clear).GetKitchenObject()).GetKitchenObjectSOList().Count);
    }

    [Fact]
    public void CuttingCounterCutsOnlyCuttableItemsAndFillsItsBar()
    {
        Play();
        Use(BreadContainer, "E");
        // Bread cannot be cut, so the counter refuses it and it goes to the trash.
        Use(Cutting, "E");
        Assert.Equal("Bread", Held());
        Use(Trash, "E");

        Use(TomatoContainer, "E");
        Use(Cutting, "E");
        // Each of the three cuts adds a third to the bar and plays a chop.
        Assert.Equal(0, One<Image>("Bar").fillAmount);
        Printed();
        Do("F");
        Assert.Equal(1 / 3f, One<Image>("Bar").fillAmount, 3);
        Assert.Contains("sound: chop", Printed());
        Do("F");
        Assert.Equal("Tomato", On(Cutting));
        Do("F");
        Assert.Equal("TomatoSlices", On(Cutting));
        Assert.Equal(1, One<Image>("Bar").fillAmount);
        Do("E");
        Assert.Equal("TomatoSlices", Held());
        // Taking the slices hides the progress bar.
        Assert.False(Shown("ProgressUI"));
    }

    [Fact]
    public void StoveFriesRawMeatIntoCookedThenBurnedAndStopsWhenTakenOff()
    {
        Play();
        var states = new List<StoveCounter.StoveState>();
        // Every state event is recorded, repeats included, so the exact sequence can be compared.
        One<StoveCounter>().OnStoveStateChanged += (sender, e) => states.Add(e.stoveState);
        Use(TomatoContainer, "E");
        Use(Stove, "E");
        Assert.Equal("Tomato", Held());
        Use(Trash, "E");

        Use(MeatContainer, "E");
        Use(Stove, "E", "wait 2.5");
        // Half the bar after 2.5 s means about 5 s to cook; burning takes about as long again, so
        // the meat is cooked by 5.2 s and burned by 10.4 s.
        Assert.Equal(.5f, One<Image>("Bar").fillAmount, 1);
        Assert.True(One<AudioSource>("StoveSound").isPlaying);
        Do("wait 2.7");
        Assert.Equal("MeatCooked", On(Stove));
        Do("wait 5.2");
        Assert.Equal("MeatBurned", On(Stove));
        // Once the meat is burned, the frying sound stops.
        Assert.False(One<AudioSource>("StoveSound").isPlaying);
        Assert.Equal(new[] { StoveCounter.StoveState.Frying, StoveCounter.StoveState.Frying, StoveCounter.StoveState.Frying, StoveCounter.StoveState.Burned }, states);

        // Taking, putting back and taking the burned meat again ends in the Normal state, with the
        // meat in hand.
        Use(Stove, "E", "E", "wait 1", "E", "wait 1");
        Assert.Equal("MeatBurned", Held());
        Assert.Equal(StoveCounter.StoveState.Normal, states.Last());

        Use(Trash, "E");
        Use(MeatContainer, "E");
        // Meat taken off after 2 s stays uncooked in hand for 4 s more, and the sound and the bar
        // stop.
        Use(Stove, "E", "wait 2", "E", "wait 4");
        Assert.Equal("MeatUncooked", Held());
        Assert.False(One<AudioSource>("StoveSound").isPlaying);
        Assert.False(Shown("ProgressUI"));
    }

    [Fact]
    public void PlatesCounterStacksAPlateEveryFourSecondsUpToFiveForEmptyHands()
    {
        Load(Loader.Scene.Kitchen);
        // The first plate appears between 3.92 s and 4.12 s after loading.
        Do("wait 3.9");
        Assert.False(Shown("PlateVisual(Clone)"));
        Do("wait 0.2");
        Assert.Single(Engine.Active<Transform>(), transform => transform.name == "PlateVisual(Clone)");
        // After 20 s more the stack holds five plates, each 0.1 higher than the one below.
        Do("wait 20");
        var stack = Engine.Active<Transform>().Where(transform => transform.name == "PlateVisual(Clone)").ToList();
        Assert.Equal(new[] { 0f, .1f, .2f, .3f, .4f }, stack.Select(plate => (float)Math.Round(plate.localPosition.y, 2)));

        // The second E finds the hands full and takes nothing, so four plates stay stacked.
        Use(Plates, "E", "E");
        Assert.Equal("Plate", Held());
        Assert.Equal(4, Engine.Active<Transform>().Count(transform => transform.name == "PlateVisual(Clone)"));
    }

    [Fact]
    public void PlateShowsAcceptedIngredientsAndRefusesInvalidOrRepeatedOnes()
    {
        Play();
        Use(BreadContainer, "E");
        Use(Clear, "E");
        TakePlate();
        // The short waits let the plate's visuals update before they are checked.
        Do("wait 0.02");
        Assert.False(Shown("BreadPart"));
        Use(Clear, "E", "wait 0.02");
        Assert.True(Shown("BreadPart"));
        Assert.False(Shown("MeatCookedPart"));
        // Only active icon slots count; the one shown carries the bread sprite.
        var icons = Player.Instance.GetKitchenObject().transform.Find("PlateIconUI").Cast<Transform>().Where(icon => icon.gameObject.activeSelf);
        Assert.Equal(new[] { "BreadSprite" }, icons.Select(icon => icon.Find("Icon").GetComponent<Image>().sprite.name));

        // With the plate set down, a second bread is refused as a repeat and a whole tomato is
        // refused too; both stay in hand and the plate keeps its single item.
        Do("E");
        Use(BreadContainer, "E");
        Use(Clear, "E");
        Assert.Equal("Bread", Held());
        Use(Trash, "E");
        Use(TomatoContainer, "E");
        Use(Clear, "E");
        Assert.Equal("Tomato", Held());
        Assert.Single(((PlateKitchenObject)Engine.Active<BaseCounter>().ElementAt(Clear).GetKitchenObject()).GetKitchenObjectSOList());
    }

    [Fact]
    public void DeliveryShowsOrdersAndCompletesAMatchingPlate()
    {
        Play();
        // 4 s into play one order waits, and its card shows the recipe name and one active icon
        // per ingredient.
        Do("wait 4");
        var card = One<RecipeSample>("RecipeSample(Clone)");
        var recipe = DeliveryManager.Instance.GetWaitingRecipeSOList().Single();
        Assert.Equal(recipe.name, card.GetComponent<Transform>().Find("RecipeName").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(recipe.GetRecipeKitchenObjectSOList().Count, card.transform.Cast<Transform>().Count(child => child.gameObject.activeSelf && child.name == "IconSample(Clone)"));
        // 16 s later four orders wait, each with its own card.
        Do("wait 16");
        Assert.Equal(4, DeliveryManager.Instance.GetWaitingRecipeSOList().Count);
        Assert.Equal(4, Engine.Active<RecipeSample>().Count());

        SlicesOnClearCounter();
        TakePlate();
        Use(Clear, "E");
        Order("Salad");
        Printed();
        Use(Delivery, "E");
        Assert.Contains("sound: deliverySuccess", Printed());
        Assert.Equal(1, DeliveryManager.Instance.GetRecipeSuccessCount());
        // A match removes the order and takes the plate from the player's hands.
        Assert.Empty(DeliveryManager.Instance.GetWaitingRecipeSOList());
        Assert.Null(Held());
    }

    [Fact]
    public void DeliveryFailsForAnEmptyPlateOrOneNobodyOrdered()
    {
        Play();
        TakePlate();
        Order("Salad");
        Use(Delivery, "E");
        // An empty plate is refused with an EmptyDelivery message.
        Assert.Contains("EmptyDelivery", Printed());

        // A burger is a recipe, but only a salad waits.
        Use(BreadContainer, "E");
        Use(Clear, "E");
        Use(MeatContainer, "E");
        // 5.3 s is enough to cook the meat.
        Use(Stove, "E", "wait 5.3");
        TakePlate();
        Use(Stove, "E");
        Use(Clear, "E");
        Order("Salad");
        Printed();
        Use(Delivery, "E");
        Assert.Contains("sound: deliveryFail", Printed());
        // The unmatched burger leaves the salad waiting and the success count at 0.
        Assert.Single(DeliveryManager.Instance.GetWaitingRecipeSOList());
        Assert.Equal(0, DeliveryManager.Instance.GetRecipeSuccessCount());

        // As many ingredients as the salad, but not its own.
        Use(BreadContainer, "E");
        Use(Clear, "E");
        TakePlate();
        Use(Clear, "E");
        Printed();
        Use(Delivery, "E");
        Assert.Contains("sound: deliveryFail", Printed());

        // Delivering with empty hands prints no error.
        Use(Delivery, "E");
        Assert.DoesNotContain("error", Printed());
    }

    [Fact]
    public void TrashDestroysWhatIsHeldWithItsSound()
    {
        Play();
        Use(TomatoContainer, "E");
        Printed();
        // The short wait lets the destroyed tomato disappear from the scene.
        Use(Trash, "E", "wait 0.02");
        Assert.Null(Held());
        Assert.False(Shown("Tomato(Clone)"));
        Assert.Contains("sound: trash", Printed());
        // Trash with empty hands plays no sound.
        Use(Trash, "E");
        Assert.DoesNotContain("sound: trash", Printed());
    }

    [Fact]
    public void APlateThatRefusesAnItemLeavesItCookingOrCutting()
    {
        Play();
        Use(MeatContainer, "E");
        Use(Stove, "E");
        Use(TomatoContainer, "E");
        // One F leaves the tomato only partly cut.
        Use(Cutting, "E", "F");
        TakePlate();
        // The plate accepts neither raw meat nor a whole tomato, so both stay where they were, the
        // stove keeps sounding and both progress bars stay enabled.
        Use(Stove, "E");
        Use(Cutting, "E");
        Assert.Equal("MeatUncooked", On(Stove));
        Assert.Equal("Tomato", On(Cutting));
        Assert.True(One<AudioSource>("StoveSound").isPlaying);
        Assert.Equal(2, Engine.Active<LookAtCamera>().Count(bar => bar.enabled));
        // Cooking went on meanwhile: with TakePlate's 4 s already passed, one more second leaves
        // the meat cooked.
        Do("wait 1");
        Assert.Equal("MeatCooked", On(Stove));
    }
}
