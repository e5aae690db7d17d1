/*
 * Register maps each Loader.Scene name to a builder that Engine runs on load. Builders make
 * objects with Child and Add and fill private fields by reflection through Set. Engine's Wake does
 * nothing while a builder runs, so Awake sees every field set here. Kitchen builds the data first
 * (food prefabs, plate, recipes, sound clips), then the player, counters and canvas UI, because
 * later Set calls refer to earlier objects. countersPlaced is the only state kept between calls,
 * and it gives each counter its slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's three scenes in code, setting serialized fields as the engine would. Sprites,
/// sounds and models are blank placeholders named after what they stand for. The counters stand in
/// one row at z = 2, two apart from x = 0; the player starts at the origin facing them.
/// </summary>
public static class Scenes
{
    private static int countersPlaced;

    public static void Register()
    {
        Engine.AddScene(Loader.Scene.MainScene.ToString(), MainScene);
        Engine.AddScene(Loader.Scene.LoadingScene.ToString(), () => Add<LoadingSceneHandler>("LoadingSceneHandler", null));
        Engine.AddScene(Loader.Scene.Kitchen.ToString(), Kitchen);
    }

    private static void MainScene()
    {
        var menu = Add<MainMenuUI>("MainMenuUI", null);
        Set(menu, "playButton", Add<Button>("Play", menu.transform), "quitButton", Add<Button>("Quit", menu.transform));
    }

    private static void Kitchen()
    {
        var camera = Add<Camera>("Main Camera", null);
        // (0, -0.8, 0.6) is already unit length, since 0.64 + 0.36 = 1, so it needs no
        // normalizing.
        camera.transform.position = new Vector3(8, 10, -6);
        camera.transform.forward = new Vector3(0, -.8f, .6f);
        Add<GameManager>("GameManager", null);

        var prefabs = Child("Prefabs", null);
        // The holder goes inactive before any prefab is added, so AddComponent never wakes a
        // prefab; copies made by Instantiate take the prefab's own active flag and do wake under
        // an active parent.
        prefabs.gameObject.SetActive(false);
        // Meat is built from its last stage back, so each friedKitchenObjectSO can name a stage
        // that already exists: MeatUncooked points to MeatCooked, which points to MeatBurned.
        var burned = Food<KitchenObject>("MeatBurned", prefabs);
        var cooked = Food<KitchenObject>("MeatCooked", prefabs, "friedKitchenObjectSO", burned);
        var uncooked = Food<KitchenObject>("MeatUncooked", prefabs, "friedKitchenObjectSO", cooked);
        var slices = Food<KitchenObject>("TomatoSlices", prefabs);
        var tomato = Food<KitchenObject>("Tomato", prefabs, "kitchenObjectPisesSO", slices, "maxCutTimes", 3);
        var bread = Food<KitchenObject>("Bread", prefabs);
        // TryAddIngredient on the plate accepts only these three, so a whole Tomato, uncooked meat
        // or burned meat is refused.
        var ingredients = new List<KitchenObjectSO> { slices, bread, cooked };
        var plateSO = Food<PlateKitchenObject>("Plate", prefabs, "validKitchenObjectSOList", ingredients);
        // PlateComplete and PlateIconUI go under the plate prefab itself, so Instantiate copies
        // them along with every plate.
        var plate = plateSO.prefab.GetComponent<PlateKitchenObject>();
        var plateComplete = Add<PlateComplete>("PlateComplete", plate.transform);
        // PlateCompleteList is private and its element type is not named here, so the list is read
        // by reflection and each element is created from the list's generic argument.
        var parts = (IList)typeof(PlateComplete).GetField("PlateCompleteList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(plateComplete);
        foreach (var ingredient in ingredients)
        {
            object part = Activator.CreateInstance(parts.GetType().GetGenericArguments()[0]);
            Set(part, "kitchenObjectSO", ingredient, "kitchenObject", Child(ingredient.name + "Part", plateComplete.transform).gameObject);
            parts.Add(part);
        }
        Set(plateComplete, "plateKitchenObject", plate);
        var plateIcons = Add<PlateIconUI>("PlateIconUI", plate.transform);
        Set(plateIcons, "plateKitchenObject", plate, "IconSample", IconTemplate(plateIcons.transform));
        var plateVisual = Child("PlateVisual", prefabs);

        var deliveryManager = Add<DeliveryManager>("DeliveryManager", null);
        // The recipes reuse the KitchenObjectSO instances made above, which are the same objects a
        // plate's ingredient list holds.
        Set(deliveryManager, "AllRecipeSOList", new List<RecipeSO>
        {
            Recipe("Salad", slices), Recipe("Burger", bread, cooked), Recipe("Tomato Burger", bread, cooked, slices)
        });

        var audioManager = Add<AudioManager>("AudioManager", null);
        var clips = ScriptableObject.CreateInstance<AudioClipRefsSO>();
        // Each public field of AudioClipRefsSO gets a one-clip array named after the field;
        // SetValue throws unless every such field accepts an AudioClip array.
        foreach (var field in typeof(AudioClipRefsSO).GetFields())
        {
            field.SetValue(clips, new[] { new AudioClip { name = field.Name } });
        }
        var music = audioManager.gameObject.AddComponent<AudioSource>();
        music.volume = .5f;
        music.Play();
        Set(audioManager, "audioClipRefsSo", clips, "audioSource", music);

        var player = Add<Player>("Player", null);
        var holdPoint = Child("HoldPoint", player.transform);
        holdPoint.localPosition = Vector3.up;
        Set(player, "kitchenObjectHoldPoint", holdPoint);

        // The field is static and outlives an earlier kitchen, so it is reset here; otherwise a
        // reload would place the counters further along x.
        countersPlaced = 0;
        // Counter order fixes the x slots: the tomato, bread and uncooked meat containers at 0, 2
        // and 4, then cutting at 6, stove 8, clear 10, plates 12, delivery 14 and trash 16.
        foreach (var food in new[] { tomato, bread, uncooked })
        {
            var container = Counter<ContainerCounter>(food.name + "Container");
            Set(container, "kitchenObjectSO", food);
            var visual = Add<ContainerCounterVisual>(food.name + "ContainerVisual", container.transform);
            Set(visual, "animator", visual.gameObject.AddComponent<Animator>(), "containerCounter", container);
        }
        var cutting = Counter<CuttingCounter>("CuttingCounter");
        Set(cutting, "ProgressUI", ProgressBar(cutting.transform));
        var cuttingVisual = Add<CuttingCounterVisual>("CuttingCounterVisual", cutting.transform);
        Set(cuttingVisual, "animator", cuttingVisual.gameObject.AddComponent<Animator>(), "cuttingCounter", cutting);
        var stove = Counter<StoveCounter>("StoveCounter");
        Set(stove, "ProgressUI", ProgressBar(stove.transform), "StoveSoundTransform", Add<AudioSource>("StoveSound", stove.transform).transform);
        Counter<ClearCounter>("ClearCounter");
        var platesCounter = Counter<PlatesCounter>("PlatesCounter");
        Set(platesCounter, "plateSO", plateSO);
        var platesVisual = Add<PlatesCounterVisual>("PlatesCounterVisual", platesCounter.transform);
        Set(platesVisual, "PlatesCounter", platesCounter, "CounterTopPoint", platesCounter.GetKitchenObjectFromTransform(), "PlatePrefab", plateVisual);
        Counter<DeliveryCounter>("DeliveryCounter");
        Counter<TrashCounter>("TrashCounter");

        var canvas = Child("Canvas", null);
        var gameStart = Add<GameStartUI>("GameStartUI", canvas);
        var timeBg = Child("TimeBg", gameStart.transform);
        Set(gameStart, "countdownText", Add<TextMeshProUGUI>("Countdown", gameStart.transform), "TimeBg", timeBg, "countdownImage", Add<Image>("Timer", timeBg));

        var gameOver = Add<GameOverUI>("GameOverUI", canvas);
        var gameOverBg = Child("Background", gameOver.transform);
        Set(gameOver, "background", gameOverBg, "recipesDeliveredText", Add<TextMeshProUGUI>("RecipesDelivered", gameOverBg),
            "retryButton", Add<Button>("Retry", gameOverBg), "exitButton", Add<Button>("Exit", gameOverBg));

        var option = Add<OptionUI>("OptionUI", canvas);
        var optionBg = Child("Background", option.transform);
        Set(option, "background", optionBg, "soundEffectSlider", Slider("SoundEffects", optionBg), "musicSlider", Slider("Music", optionBg),
            "close", Add<Button>("Close", optionBg));

        var gamePause = Add<GamePauseUI>("GamePauseUI", canvas);
        var gamePauseBg = Child("Background", gamePause.transform);
        Set(gamePause, "background", gamePauseBg, "resume", Add<Button>("Resume", gamePauseBg), "option", Add<Button>("Options", gamePauseBg),
            "mainMenu", Add<Button>("MainMenu", gamePauseBg), "optionUI", option);

        var deliveryUI = Add<DeliveryManagerUI>("DeliveryManagerUI", canvas);
        var orders = Child("Container", deliveryUI.transform);
        // The single card sits in the container and is handed to DeliveryManagerUI as its
        // RecipeSample template.
        var card = Add<RecipeSample>("RecipeSample", orders);
        Set(card, "recipeName", Add<TextMeshProUGUI>("RecipeName", card.transform), "IconSample", IconTemplate(card.transform));
        Set(deliveryUI, "Container", orders, "RecipeSample", card.transform);
    }

    private static Transform Child(string name, Transform parent)
    {
        // The object joins Engine's object list at once; with a null parent it is a root, one of
        // those Show walks from.
        var transform = new GameObject(name).transform;
        transform.parent = parent;
        return transform;
    }

    private static T Add<T>(string name, Transform parent) where T : Component, new()
    {
        // AddComponent calls Engine.Wake, which returns at once while a builder runs, so Awake
        // waits until the whole scene is wired.
        return Child(name, parent).gameObject.AddComponent<T>();
    }

    // Sets serialized fields, given as name and value pairs, as the engine does when it loads a scene.
    private static void Set(object target, params object[] fieldsAndValues)
    {
        // Expects name and value pairs: an even count of arguments, with a field name string at
        // each even index.
        for (int i = 0; i < fieldsAndValues.Length; i += 2)
        {
            Type type = target.GetType();
            FieldInfo field;
            // Climbs the base types because GetField does not return private fields declared on a
            // base class; a name declared nowhere ends with type null and a
            // NullReferenceException.
            while ((field = type.GetField((string)fieldsAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) == null)
            {
                type = type.BaseType;
            }
            field.SetValue(target, fieldsAndValues[i + 1]);
        }
    }

    // A prefab with its KitchenObjectSO; the prefabs sit under an inactive holder, so they never run.
    private static KitchenObjectSO Food<T>(string name, Transform prefabs, params object[] fieldsAndValues) where T : KitchenObject, new()
    {
        var kitchenObjectSO = ScriptableObject.CreateInstance<KitchenObjectSO>();
        kitchenObjectSO.name = kitchenObjectSO.objectName = name;
        kitchenObjectSO.sprite = new Sprite { name = name + "Sprite" };
        var kitchenObject = Add<T>(name, prefabs);
        Set(kitchenObject, "kitchenObjectSO", kitchenObjectSO);
        // The params array is passed on as it is, so the pairs arrive unwrapped; with no extras,
        // nothing more is set.
        Set(kitchenObject, fieldsAndValues);
        kitchenObjectSO.prefab = kitchenObject.transform;
        return kitchenObjectSO;
    }

    private static RecipeSO Recipe(string name, params KitchenObjectSO[] ingredients)
    {
        var recipe = ScriptableObject.CreateInstance<RecipeSO>();
        recipe.name = name;
        Set(recipe, "recipeKitchenObjectSOList", new List<KitchenObjectSO>(ingredients));
        return recipe;
    }

    private static T Counter<T>(string name) where T : BaseCounter, new()
    {
        var counter = Add<T>(name, null);
        // The post-increment gives x = 2 × the number of counters placed before, e.g. the fourth
        // counter at (6, 0, 2).
        counter.transform.position = new Vector3(2 * countersPlaced++, 0, 2);
        // The box is 2 wide like its slot, so neighbours touch; its near face at z = 1.5 lies
        // within the player's 2-unit reach from the origin.
        counter.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 1, 1);
        var counterTop = Child("CounterTopPoint", counter.transform);
        counterTop.localPosition = Vector3.up;
        Set(counter, "counterTopTransform", counterTop);
        return counter;
    }

    private static Transform ProgressBar(Transform counter)
    {
        var progress = Add<LookAtCamera>("ProgressUI", counter);
        // Disabled and inactive, so LookAtCamera runs no LateUpdate; activating the object alone
        // would not start it while enabled stays false.
        progress.enabled = false;
        progress.gameObject.SetActive(false);
        Add<Image>("Bar", progress.transform).fillAmount = 0;
        return progress.transform;
    }

    // An icon template as PlateIconUI and RecipeSample use it: an object with a child "Icon" Image.
    private static Transform IconTemplate(Transform parent)
    {
        var template = Child("IconSample", parent);
        Add<Image>("Icon", template);
        return template;
    }

    private static Slider Slider(string name, Transform parent)
    {
        var slider = Add<Slider>(name, parent);
        slider.value = .5f;
        return slider;
    }
}
