/*
 * Tests for the menu, settings and scene-setup components. Each test builds objects with Add,
 * fills in their public fields, advances the Host by frames or seconds, and then checks
 * PlayerPrefs, mixer parameters, sprites, object state or the scene. Stage's constructor resets
 * the Host, redirects the error stream into log and empties KeepPersistant's static id list, so
 * each test starts without earlier objects or taken ids. Fields are always set before the
 * Host.Frame call that the assertions follow.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Stage
{
    [Fact]
    public void MenuButtons()
    {
        ButtonMethodsMainMenu menu = Add<ButtonMethodsMainMenu>("Menu");
        menu.mixer = new AudioMixer();
        menu.bgmNormalLevel = -10;
        menu.seNormalLevel = -5;
        // The clone of this template is named "Sound(Clone)", which is how the played sound is
        // found again below.
        menu.tempSoundPlayer = Host.Prefab("Sound");
        // The template carries both components, with aus pointing at its own AudioSource, so every
        // clone is ready to play.
        menu.tempSoundPlayer.AddComponent<PlayClipAndDestroy>().aus = menu.tempSoundPlayer.AddComponent<AudioSource>();
        Host.Frame();

        // The sound object outlives the call, plays the clip and then removes itself.
        menu.PlayPersistantSound(AudioClip.Create("click", 22050, 1, 44100, false));
        GameObject sound = Host.world.Single(go => go.name == "Sound(Clone)");
        // The clip is 22050 samples at 44100 Hz, which is 0.5 s. It is still playing at 0.4 s and
        // gone by 0.6 s.
        Host.Run(0.4f);
        Assert.True(sound.GetComponent<AudioSource>().isPlaying);
        Host.Run(0.2f);
        // Unity's overloaded == reports a destroyed object as null even though the C# reference
        // remains, so Assert.Null would not work here.
        Assert.True(sound == null);

        // The toggle works on whether the key exists: the first call creates it and the second
        // deletes it.
        menu.TogglePref("Vibrate");
        Assert.True(PlayerPrefs.HasKey("Vibrate"));
        menu.TogglePref("Vibrate");
        Assert.False(PlayerPrefs.HasKey("Vibrate"));
        PlayerPrefs.SetInt("Coins", 10);
        // The argument packs the key and the amount into one comma-separated string. Coins goes 10
        // + 5 - 3 = 12.
        menu.IncrementPrefInt("Coins,5");
        menu.DecrementPrefInt("Coins,3");
        menu.IncrementPrefInt("Gems,5");
        // Gems goes up by 5 and back to 0, and the test expects the key to be removed rather than
        // stored as 0.
        menu.DecrementPrefInt("Gems,5");
        Assert.Equal(12, PlayerPrefs.GetInt("Coins"));
        Assert.False(PlayerPrefs.HasKey("Gems"));

        // Each toggle mutes from its normal level and restores it; Set forms set it directly.
        float[] master = { Toggle(menu.ToggleMute, "MasterVolume"), Toggle(menu.ToggleMute, "MasterVolume") };
        float[] music = { Toggle(menu.ToggleMuteBGM, "BackgroundMusic"), Toggle(menu.ToggleMuteBGM, "BackgroundMusic") };
        float[] effects = { Toggle(menu.ToggleMuteSE, "InGameSounds"), Toggle(menu.ToggleMuteSE, "InGameSounds") };
        // The pairs are mute then restore for each channel. Master returns to 0, music to
        // bgmNormalLevel (-10) and effects to seNormalLevel (-5).
        Assert.Equal(new float[] { -80, 0, -80, -10, -80, -5 }, master.Concat(music).Concat(effects));
        menu.SetMute(true);
        menu.SetMuteBGM(true);
        menu.SetMuteSE(false);
        // SetMute(true) forces -80, and SetMuteSE(false) restores the effects level of -5.
        Assert.Equal(new float[] { -80, -80, -5 }, new[] { Volume(menu, "MasterVolume"), Volume(menu, "BackgroundMusic"), Volume(menu, "InGameSounds") });

        menu.OpenWebPage("https://example.org/more-games");
        // The page request is only observable through what it writes to the error stream, which
        // Stage captured in log.
        Assert.Contains("https://example.org/more-games", log.ToString());

        menu.GoToScene("Settings");
        Host.Frame();
        // After one frame, the loaded scene is Settings at build index 1, and the menu object was
        // destroyed with the old scene.
        Assert.Equal(1, SceneManager.GetSceneByName("Settings").buildIndex);
        Assert.True(menu == null);

        // Each call reads the mixer right after the toggle. The array initializers evaluate left
        // to right, so the elements follow the order of the toggles.
        float Toggle(System.Action toggle, string name)
        {
            toggle();
            return Volume(menu, name);
        }
    }

    /// <summary>
    /// The bool returned by GetFloat is discarded, so only the out value is compared.
    /// </summary>
    static float Volume(ButtonMethodsMainMenu menu, string name)
    {
        menu.mixer.GetFloat(name, out float value);
        return value;
    }

    [Fact]
    public void SettingsToggles()
    {
        // Two separate instances let Assert.Same show which sprite the image displays.
        Sprite off = new Sprite(), on = new Sprite();
        ButtonToggleImage button = Add<ButtonToggleImage>("Vibrate");
        Image image = button.gameObject.AddComponent<Image>();
        button.tex1 = off;
        button.tex2 = on;
        button.saveToPref = "Vibrate";
        ToggleContainer music = Add<ToggleContainer>("Music");
        Toggle toggle = music.gameObject.AddComponent<Toggle>();
        music._pref = "Music";
        // Music has no stored key, so this initial value is used. Hints gets 0 stored below
        // instead.
        music.initalValue = 1;
        ToggleContainer hints = Add<ToggleContainer>("Hints");
        Toggle hintsToggle = hints.gameObject.AddComponent<Toggle>();
        hints._pref = "Hints";
        PlayerPrefs.SetInt("Hints", 0);
        ToggleMethods methods = Add<ToggleMethods>();
        Host.Frame();
        // With no Vibrate key at the first frame, the image shows tex1.
        Assert.Same(off, image.sprite);
        // Each Toggle flips the key's presence and the sprite together.
        button.Toggle();
        Assert.True(PlayerPrefs.HasKey("Vibrate"));
        Assert.Same(on, image.sprite);
        button.Toggle();
        Assert.False(PlayerPrefs.HasKey("Vibrate"));
        Assert.Same(off, image.sprite);

        // A toggle shows what is saved, or stores its initial value; it writes 1 or 0, only into a
        // key that exists.
        Assert.False(hintsToggle.isOn);
        // Music had no key, so 1 was stored and the toggle starts on.
        Assert.True(toggle.isOn);
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        toggle.isOn = false;
        methods.setProperty(music);
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        // Once the key is deleted, the next setProperty must leave PlayerPrefs without it.
        PlayerPrefs.DeleteKey("Music");
        methods.setProperty(music);
        Assert.False(PlayerPrefs.HasKey("Music"));
    }

    [Fact]
    public void SceneSetupFromPreferences()
    {
        PlayerPrefs.SetInt("Old", 1);
        // ClearPrefsAlways removes every key, not just chosen ones, during the first frame.
        Add<ClearPrefsAlways>();
        Host.Frame();
        Assert.False(PlayerPrefs.HasKey("Old"));

        // Reset removes the clearing object so it cannot wipe the prefs set next.
        Host.Reset();
        PlayerPrefs.SetInt("Tutorial", 1);
        PlayerPrefs.SetInt("NoAnimation", 0);
        Add<ClearSpecificPref>().property = "Tutorial";
        SetSpecificPref set = Add<SetSpecificPref>();
        set.prefName = "Coins";
        set.to = 2;
        DisplayPref display = Add<DisplayPref>();
        Text coins = display.gameObject.AddComponent<Text>();
        display.prefName = "Coins";
        // Coins is set to 2 and shown with add 1, so the text must read "3". That requires the set
        // to happen before the display reads it within the same frame.
        display.add = 1;
        bool ran = false, ranMissing = false;
        RunMethodIfPrefSet run = Add<RunMethodIfPrefSet>();
        // NoAnimation is stored as 0, yet the method still runs, so the key's presence decides
        // this case, not its value.
        run.prefName = "NoAnimation";
        run.theMethod.AddListener(() => ran = true);
        RunMethodIfPrefSet missing = Add<RunMethodIfPrefSet>();
        missing.prefName = "Missing";
        missing.theMethod.AddListener(() => ranMissing = true);
        SetObjectStateIfPref state = Add<SetObjectStateIfPref>();
        state.obj = new GameObject("Hint");
        state.prefName = "Missing";
        Animator animator = Add<Animator>();
        // The Animator sits on the same object, and it is disabled because the NoAnimation key
        // exists.
        animator.gameObject.AddComponent<DisableAnimationIfPref>().prefName = "NoAnimation";
        Add<SetTimescaleOnStart>().to = 0.5f;
        Host.Frame();
        Assert.False(PlayerPrefs.HasKey("Tutorial"));
        Assert.Equal("3", coins.text);
        Assert.True(ran);
        Assert.False(ranMissing);
        // A missing key reads as 0, which matches val 0.
        Assert.False(state.obj.activeSelf);
        Assert.False(animator.enabled);
        Assert.Equal(0.5f, Time.timeScale);
    }

    public class Counter : MonoBehaviour
    {
        public int level = 1;
    }

    /// <summary>
    /// The base field still holds 1, so the two differing values reveal which member a lookup by
    /// name read.
    /// </summary>
    public class ShownCounter : Counter
    {
        public new int level {
            get { return 2; }
        }
    }

    [Fact]
    public void StateFromAnotherObjectsVariable()
    {
        // The frame runs before data.data is written to. The name "Saves" is also how
        // DisableIfVarIs finds this object.
        GlobalData data = Add<GlobalData>("Saves");
        Host.Frame();
        data.data.score = 700;
        SetPrefToVarStart best = Add<SetPrefToVarStart>();
        best.obj = data;
        best.prefName = "Best";
        // The names form a path: field data, then its score. So 700 is copied into Best.
        best.varNames = new[] { "data", "score" };
        SetPrefToVarStart missing = Add<SetPrefToVarStart>();
        missing.obj = data;
        missing.prefName = "Coins";
        // The first name does not resolve, so Coins is left unwritten.
        missing.varNames = new[] { "nothing", "score" };
        DisableIfVarIs badge = Add<DisableIfVarIs>("Badge");
        // This component finds the object by name instead of by reference.
        badge.objName = "Saves";
        badge.varNames = new[] { "j" };
        // A property wins over a field of the same name: level reads 2 here, not 1.
        SetStateIfVarIsPref star = Add<SetStateIfVarIsPref>();
        star.obj = Add<ShownCounter>();
        star.varNames = new[] { "level" };
        star.prefName = "Level";
        star.objToSet = new GameObject("Star");
        star.objToSet.SetActive(false);
        star.to = true;
        // Level 2 matches the value the property reads, so objToSet is switched to the to value,
        // true, from inactive.
        PlayerPrefs.SetInt("Level", 2);
        Host.Frame();
        Assert.Equal(700, PlayerPrefs.GetInt("Best"));
        Assert.False(PlayerPrefs.HasKey("Coins"));
        Assert.False(badge.gameObject.activeSelf);
        Assert.True(star.objToSet.activeSelf);
    }

    [Fact]
    public void ObjectsKeptAcrossScenes()
    {
        // The builder runs on every load of "Menu", so the second load creates fresh copies with
        // the same ids.
        Host.scenes["Menu"] = () => {
            Add<KeepPersistant>("Music").uniqueId = "music";
            KeepPersistant intro = Add<KeepPersistant>("Intro");
            intro.uniqueId = "intro";
            intro.destroyOnRepeat = true;
            KeepPersistant shop = Add<KeepPersistant>("Shop");
            shop.uniqueId = "shop";
            shop.sceneName = "Game";
            Add<KeepPersistant>("Score").useObjectHash = true;
        };
        SceneManager.LoadScene("Menu");
        Host.Run(0.1f);
        // References from the first load are kept to compare identity after the reload.
        GameObject music = GameObject.Find("Music"), intro = GameObject.Find("Intro"), shop = GameObject.Find("Shop"), score = GameObject.Find("Score");

        // Reloaded: the later copy of an id goes, unless the first one ends on repeat.
        SceneManager.LoadScene("Menu");
        Host.Run(0.1f);
        // Music keeps its original object. Intro is replaced because of destroyOnRepeat. Shop
        // keeps its original, and Score, which is keyed by object hash, does too.
        Assert.Same(music, Host.world.Single(go => go.name == "Music"));
        Assert.NotSame(intro, Host.world.Single(go => go.name == "Intro"));
        Assert.Same(shop, Host.world.Single(go => go.name == "Shop"));
        Assert.Same(score, Host.world.Single(go => go.name == "Score"));

        SceneManager.LoadScene("Game");
        Host.Run(0.1f);
        // Shop names "Game" as its sceneName and is destroyed on loading it, while music carries
        // on.
        Assert.True(shop == null);
        Assert.False(music == null);
    }
}
