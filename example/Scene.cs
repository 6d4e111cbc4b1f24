/*
 * Builds either the rhythm recorder or the full game as a tree of objects under one root, fills in
 * every field the scripts read, and then drives the result from text commands. Run splits a
 * command line and turns it into engine calls: frames of 1/64 s, pointer presses at a strip's
 * point on the tap strip, key and GUI events, or a reflection call to a script's public method.
 * Show and its helpers walk the same tree to print the active views, the notes on each strip
 * measured from the tap strip, and every audio source. Find and Click see only objects active in
 * the hierarchy, so the hidden views and the inactive prefab templates cannot be clicked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds the game's one scene, or the rhythm recorder's, with the fields the engine's scene
    /// would set, and plays it from typed commands. Art is blank and clips are silent.
    /// </summary>
    public class Scene
    {
        /// <summary>
        /// A frame lasts 1/64 s, which floats hold exactly, so the charts' times fall on frames.
        /// </summary>
        public const float FrameSeconds = 1f / 64;

        /// <summary>
        /// Parent of every object the scene builds; Find, Click and Show all search from it.
        /// </summary>
        private readonly GameObject _root;
        /// <summary>
        /// Stays empty in the rhythm recorder, so Show prints no strip lines there; in the game it
        /// holds the three strips in order, and StripPoint indexes it by strip number minus one.
        /// </summary>
        private RectTransform[] _strips = new RectTransform[0];
        /// <summary>
        /// Reference height for StripPoint and Above: a note's height is its world y minus this
        /// strip's world y.
        /// </summary>
        private RectTransform _tapStrip;

        public Scene(bool rhythmRecorder = false)
        {
            Engine.Reset();
            _root = new GameObject("Scene");
            // The root stays inactive while it is filled, so the components added below are only
            // activated after every field they read has been set.
            _root.SetActive(false);
            if (rhythmRecorder)
                BuildRhythmRecorder();
            else
                BuildGame();
            _root.SetActive(true);
        }

        private void BuildRhythmRecorder()
        {
            // The reader and its audio source sit on separate children of the root, and the source
            // is given a silent clip 60 s long.
            var reader = Add<RhythmReader>(_root, "RhythmReader");
            reader.AudioSource = Add<AudioSource>(_root, "RhythmAudio");
            reader.AudioSource.clip = new AudioClip("Rhythm", 60);
        }

        private void BuildGame()
        {
            var scores = Add<ScoresManager>(_root, "ScoresManager");
            // Score thresholds run upwards from C to S, and a Perfect is worth five times a Good
            // (100 against 20).
            scores.CScores = 300;
            scores.BScores = 800;
            scores.AScores = 1400;
            scores.SScores = 2000;
            scores.PerfectScores = 100;
            scores.GreatScores = 50;
            scores.GoodScores = 20;
            // Combos of 3, 6 and 9 reach multipliers of 2, 3 and 4, which match the labels built
            // for the multipliers panel.
            scores.Multiplier1CombosCount = 3;
            scores.Multiplier1Value = 2;
            scores.Multiplier2CombosCount = 6;
            scores.Multiplier2Value = 3;
            scores.Multiplier3CombosCount = 9;
            scores.Multiplier3Value = 4;

            var levels = Add<LevelManager>(_root, "LevelManager");
            levels.XPForLevel = 1000;
            levels.MaxLevel = 10;

            var sfx = Add<SFXManager>(_root, "SFXManager");
            // The three sources are children of the SFXManager object, so Show lists them by these
            // names.
            sfx.SongsAudioSource = Add<AudioSource>(sfx.gameObject, "SongAudio");
            sfx.VoicesAudioSource = Add<AudioSource>(sfx.gameObject, "VoiceAudio");
            sfx.BackgroundMusicAudioSource = Add<AudioSource>(sfx.gameObject, "MusicAudio");
            sfx.TitleVoices = new[] { new AudioClip("TitleVoice1", 2), new AudioClip("TitleVoice2", 2) };
            sfx.MainMenuMusic = new AudioClip("MenuMusic", 120);
            sfx.WinViewMusic = new AudioClip("WinMusic", 120);
            sfx.LoseViewMusic = new AudioClip("LoseMusic", 120);
            sfx.SongSelectViewMusic = new AudioClip("SongSelectMusic", 120);
            sfx.ScoresManager = scores;

            var notesGenerator = Add<LevelNotesGenerator>(_root, "LevelNotesGenerator");
            var facebook = Add<FacebookManager>(_root, "FacebookManager");
            // Templates for notes and hit effects; kept inactive, so Find and Show pass over them.
            var prefabs = Make("Prefabs", _root);
            prefabs.SetActive(false);

            // Each view is 720 by 1280 and sits directly under the root.
            var splash = View<SplashView>("SplashView");
            var menu = View<MenuView>("MenuView");
            var login = View<LoginView>("LoginView");
            var characters = View<CharacterSelectView>("CharacterSelectView");
            var songs = View<SongsView>("SongsView");
            var game = View<GameView>("GameView");
            var result = View<GameResultView>("GameResultView");
            var gallery = View<GalleryView>("GalleryView");
            var shop = View<ShopView>("ShopView");
            var settings = View<SettingsView>("SettingsView");
            var audioSettings = View<AudioSettingsView>("AudioSettingsView");
            var tutorial = View<TutorialView>("TutorialView");
            // The splash is left out of this list, so it is the only view shown when the root is
            // activated.
            foreach (var view in new ViewBase[] { menu, login, characters, songs, game, result, gallery, shop, settings, audioSettings, tutorial })
            {
                view.gameObject.SetActive(false);
            }

            splash.FirstImage = Picture(splash, "SplashImage1").gameObject;
            splash.SecondImage = Picture(splash, "SplashImage2").gameObject;
            splash.ThirdImage = Picture(splash, "SplashImage3").gameObject;
            splash.FourthImage = Picture(splash, "SplashImage4").gameObject;
            splash.EffectDuration = 0.5f;
            splash.MenuView = menu;

            menu.SettingsView = settings;
            menu.LoginView = login;
            menu.CharacterSelectView = characters;
            menu.FacebookManager = facebook;

            login.MenuView = menu;
            login.CharacterSelectView = characters;
            login.FacebookManager = facebook;

            characters.MenuView = menu;
            characters.SongsView = songs;

            result.SongsView = songs;
            result.ScoresManager = scores;
            result.LevelManager = levels;
            result.Scores = Label(result, "Scores");
            result.CharacterName = Label(result, "CharacterName");
            result.WinPart = Make("Win", result.gameObject);
            result.GameOverPart = Make("GameOver", result.gameObject);
            // Built in the order S, A, B, C, F, the order of the Rank enum, so an index by rank
            // picks the matching image.
            result.Ranks = new[] { "S", "A", "B", "C", "F" }.Select(r => Picture(result, "Rank" + r).gameObject).ToArray();
            result.CurrentLevel = Label(result, "CurrentLevel");
            result.NextLevel = Label(result, "NextLevel");
            result.LevelProgress = Picture(result, "LevelProgress");

            // Each character is created under the select view, and its win and game-over images go
            // under the result view's Win and GameOver parts.
            var mia = Character(characters, result, "Mia");
            var leo = Character(characters, result, "Leo");
            // Both arrays list the characters in the same order, Mia first and Leo second.
            result.CharacterGameWins = new[] { mia.GameWinImage, leo.GameWinImage };
            result.CharacterGameOvers = new[] { mia.GameOverImage, leo.GameOverImage };

            songs.GameView = game;
            songs.ScoresManager = scores;
            songs.CharacterSelectView = characters;
            songs.ShopView = shop;
            songs.GalleryView = gallery;
            songs.SettingsView = settings;
            songs.InputField = Add<InputField>(songs.gameObject, "Search");
            // Songs are children of this list object, which is placed 300 above the view's centre.
            songs.SongsHoster = Make("SongsList", songs.gameObject, 0, 300).transform;
            // Sprites in the same S to F order as the result ranks; all three songs share this one
            // array.
            var rankSprites = new[] { "S", "A", "B", "C", "F" }.Select(r => new Sprite { name = "Rank" + r }).ToArray();
            // Each song loads its chart from disk at this point, so a missing chart file makes the
            // constructor throw.
            songs.Songs = new[]
            {
                Song(songs, rankSprites, "Sunrise", "Aurora Lane", "0:11", 11, 1),
                Song(songs, rankSprites, "Night Drive", "The Long Notes", "0:12", 12, 1),
                Song(songs, rankSprites, "Thunder Step", "Volt", "0:12", 12, 2)
            };
            // The popup is a child of the songs view, so it is shown or hidden together with that
            // view.
            var popup = Add<DifficultyPopup>(songs.gameObject, "DifficultyPopup");
            popup.Title = Label(popup, "Title");
            popup.Artist = Label(popup, "Artist");
            popup.Duration = Label(popup, "Duration");
            songs.DifficultyPopup = popup;

            gallery.CharacterSelectView = characters;
            gallery.SongsView = songs;
            gallery.ShopView = shop;
            gallery.SettingsView = settings;
            gallery.InputField = Add<InputField>(gallery.gameObject, "Search");
            // Must follow the song list, because each gallery item copies its song's name and
            // artist label; items keep the songs' order.
            gallery.GalleryItems = songs.Songs.Select(song => GalleryItem(gallery, song)).ToArray();

            shop.CharacterSelectView = characters;
            shop.SongsView = songs;
            shop.GalleryView = gallery;
            shop.SettingsView = settings;

            settings.AudioSettingsView = audioSettings;
            settings.TutorialView = tutorial;
            audioSettings.SettingsView = settings;
            tutorial.SettingsView = settings;

            // Done last because the game view needs references to the scores, result, songs and
            // SFX objects built above.
            BuildGameView(game, prefabs, scores, result, notesGenerator, sfx, songs);
        }

        /// <summary>
        /// The field: notes spawn 1000 above the tap strip on three strips 200 wide, and leave it
        /// 200 below. The circles are 200 high, so a tap lands on one up to 100 from its centre.
        /// </summary>
        private void BuildGameView(GameView game, GameObject prefabs, ScoresManager scores, GameResultView result,
            LevelNotesGenerator notesGenerator, SFXManager sfx, SongsView songs)
        {
            // Tap strip at y -400 and 600 wide, the same width as the three strips together; the
            // spawn pivot at 600 and the destroy pivot at -600 give the 1000 above and 200 below.
            game.TapStrip = (RectTransform)Picture(game, "TapStrip", 0, -400, 600, 40).transform;
            _tapStrip = game.TapStrip;
            game.YSpawnPivot = Make("SpawnPivot", game.gameObject, 0, 600).transform;
            game.DestroyPivot = Make("DestroyPivot", game.gameObject, 0, -600).transform;
            var strips = Make("Strips", game.gameObject);
            // Strip centres at x -200, 0 and 200, named Strip1 to Strip3 from left to right; each
            // is 1400 high, spanning y -700 to 700 around its parent.
            _strips = new[] { -200, 0, 200 }.Select((x, i) => (RectTransform)Picture(strips, "Strip" + (i + 1), x, 0, 200, 1400).transform).ToArray();
            game.Strips = _strips;
            game.EasySpeed = 250;
            game.MediumSpeed = 500;
            game.HardSpeed = 1000;
            game.PauseAfterSongFinish = 1;
            // All three limits are under the 100 within which a tap still lands on a circle, so a
            // tap 80 from the centre lands on the circle but is beyond GoodDistance.
            game.PerfectDistance = 20;
            game.GreatDistance = 45;
            game.GoodDistance = 75;
            game.ComboTextEffectDuration = 1;
            game.ScoresTextComponent = Label(game, "Scores");
            game.ComboTextComponent = Label(game, "ComboText");
            game.CharacterIcon = Picture(game, "CharacterIcon", 500, 500);
            game.ScoresManager = scores;
            game.GameResultView = result;
            game.LevelNotesGenerator = notesGenerator;
            game.SFXManager = sfx;
            game.SongsView = songs;

            var multipliers = Add<MultipliersPanel>(game.gameObject, "Multipliers");
            // Label texts match the multiplier values set on the ScoresManager.
            multipliers.Multiplayer1 = Label(multipliers, "Multiplier1", "x2").gameObject;
            multipliers.Multiplayer2 = Label(multipliers, "Multiplier2", "x3").gameObject;
            multipliers.Multiplayer3 = Label(multipliers, "Multiplier3", "x4").gameObject;
            multipliers.ScoresManager = scores;

            // Hidden until something activates it.
            game.PausePopup = Add<PausePopup>(game.gameObject, "PausePopup");
            game.PausePopup.gameObject.SetActive(false);

            // A 200 by 200 image that carries a TapCircle component; GameView receives the
            // component, not the object.
            var circle = Picture(prefabs, "TapCircle", 0, 0, 200, 200);
            game.TapCirclePrefab = circle.gameObject.AddComponent<TapCircle>();

            // The long note grows up from its first circle: the container's pivot is its bottom,
            // the first circle sits there and the last circle is anchored to its top.
            var longNote = Picture(prefabs, "LongNote", 0, 0, 200, 0);
            // Height 0 at build time, so both circles start at the same height until the container
            // is stretched.
            var container = (RectTransform)longNote.transform;
            container.pivot = new Vector2(0.5f, 0);
            var item = longNote.gameObject.AddComponent<LongTapItem>();
            item.LongTapItemContainer = container;
            item.InactiveStrip = Make("InactiveStrip", longNote.gameObject);
            item.ActiveStrip = Make("ActiveStrip", longNote.gameObject);
            item.FirstCircle = (RectTransform)Picture(longNote, "FirstCircle", 0, 0, 200, 200).transform;
            item.FirstCircle.anchorMin = new Vector2(0.5f, 0);
            // FirstPivot is anchored to the bottom like FirstCircle, while LastPivot is a child of
            // LastCircle and follows it; Note reads the two pivots as the note's ends.
            item.FirstPivot = Make("FirstPivot", longNote.gameObject).transform;
            ((RectTransform)item.FirstPivot).anchorMin = new Vector2(0.5f, 0);
            item.LastCircle = (RectTransform)Picture(longNote, "LastCircle", 0, 0, 200, 200).transform;
            item.LastCircle.anchorMin = new Vector2(0.5f, 1);
            item.LastPivot = Make("LastPivot", item.LastCircle.gameObject).transform;
            game.LongTapItemContainerPrefab = container;

            // Effects are plain text labels under the inactive prefabs object.
            game.PerfectEffectPrefab = Label(prefabs, "PerfectEffect", "PERFECT").gameObject;
            game.GreatEffectPrefab = Label(prefabs, "GreatEffect", "GREAT").gameObject;
            game.GoodEffectPrefab = Label(prefabs, "GoodEffect", "GOOD").gameObject;
            game.MissEffectPrefab = Label(prefabs, "MissEffect", "MISS").gameObject;
        }

        private Character Character(CharacterSelectView view, GameResultView result, string name)
        {
            // The portrait is a child of the character object, so Show prints it beneath the
            // character's line.
            var character = Add<Character>(view.gameObject, name);
            Picture(character, name + "Portrait");
            character.Name = name;
            character.GameIcon = new Sprite { name = name + "Icon" };
            character.GameWinImage = Picture(result.WinPart, name + "Win").gameObject;
            character.GameOverImage = Picture(result.GameOverPart, name + "GameOver").gameObject;
            character.ChooseDifficulty = new AudioClip(name + "ChooseDifficulty", 1);
            character.ChooseSong = new AudioClip(name + "ChooseSong", 1);
            character.SongStart = new AudioClip(name + "SongStart", 1);
            character.HighScore = new AudioClip(name + "HighScore", 1);
            character.SongEndSuccess = new AudioClip(name + "SongEndSuccess", 1);
            character.SongEndFail = new AudioClip(name + "SongEndFail", 1);
            return character;
        }

        private Song Song(SongsView view, Sprite[] rankSprites, string name, string artist, string duration, float length, int unlockLevel)
        {
            // Spaces are dropped to give one id, for example "Night Drive" becomes "NightDrive",
            // used as the object name, the clip name and the chart file name.
            var id = name.Replace(" ", "");
            var song = Add<Song>(view.SongsHoster.gameObject, id);
            song.Button = song.gameObject.AddComponent<Button>();
            song.Name = name;
            song.UnlockLevel = unlockLevel;
            song.RankSprites = rankSprites;
            song.NameTextComponent = Label(song, "Name", name);
            song.ArtistTextComponent = Label(song, "Artist", artist);
            song.DurationTextComponent = Label(song, "Duration", duration);
            song.Scores = Label(song, "Scores");
            song.EasyRank = Picture(song, "EasyRank");
            song.MediumRank = Picture(song, "MediumRank");
            song.HardRank = Picture(song, "HardRank");
            foreach (var rank in new[] { song.EasyRank, song.MediumRank, song.HardRank })
            {
                // Show reports an enabled Outline as "glow", so a rank's outline shows up in the
                // screen text when a script turns it on.
                rank.gameObject.AddComponent<Outline>();
            }
            // The chart is read as text from a Charts folder beside the program, for example
            // Charts/ThunderStep.txt.
            song.Notes = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Charts", id + ".txt")));
            // The clip length matches the duration label, for example 12 s for "0:12".
            song.SongAudioClip = new AudioClip(id, length);
            return song;
        }

        private GalleryItem GalleryItem(GalleryView view, Song song)
        {
            var item = Add<GalleryItem>(view.gameObject, song.gameObject.name + "Wallpaper");
            // The search text joins name and artist, for example "Sunrise Aurora Lane".
            item.SearchData = song.Name + " " + song.ArtistTextComponent.text;
            item.Song = song;
            // A blank 64 by 64 texture named after the song id.
            item.WallpaperTexture = new Texture2D(64, 64) { name = song.gameObject.name };
            // Both buttons are children of the gallery item, named from the item, for example
            // "SunriseWallpaperLocked" and "SunriseWallpaperSave".
            item.LockedButton = Add<Button>(item.gameObject, item.name + "Locked").gameObject;
            item.UnLockedButton = Add<Button>(item.gameObject, item.name + "Save").gameObject;
            return item;
        }

        private T View<T>(string name) where T : ViewBase, new()
        {
            return Add<T>(_root, name, 0, 0, 720, 1280);
        }

        private static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, float width = 0, float height = 0)
        {
            var gameObject = new GameObject(name);
            // The object is parented first, so the position set below is relative to its parent.
            gameObject.transform.SetParent(parent.transform);
            ((RectTransform)gameObject.transform).sizeDelta = new Vector2(width, height);
            gameObject.transform.localPosition = new Vector3(x, y);
            return gameObject;
        }

        /// <summary>
        /// Every built object goes through here: a new child object of the given name, size and
        /// local position carrying one added component.
        /// </summary>
        private static T Add<T>(GameObject parent, string name, float x = 0, float y = 0, float width = 0, float height = 0) where T : Component, new()
        {
            return Make(name, parent, x, y, width, height).AddComponent<T>();
        }

        private static Text Label(Component parent, string name, string text = "")
        {
            return Label(parent.gameObject, name, text);
        }

        private static Text Label(GameObject parent, string name, string text = "")
        {
            var label = Add<Text>(parent, name);
            label.text = text;
            return label;
        }

        private static Image Picture(Component parent, string name, float x = 0, float y = 0, float width = 0, float height = 0)
        {
            return Picture(parent.gameObject, name, x, y, width, height);
        }

        private static Image Picture(GameObject parent, string name, float x = 0, float y = 0, float width = 0, float height = 0)
        {
            var image = Add<Image>(parent, name, x, y, width, height);
            // Each picture gets its own sprite named after the object, which Show prints as "image
            // NAME".
            image.sprite = new Sprite { name = name };
            return image;
        }

        /// <summary>
        /// The active object of that name, or null.
        /// </summary>
        public GameObject Find(string name)
        {
            // Returns the first match in the order Engine.Tree walks, so with duplicate names only
            // that first active object can be found.
            return Engine.Tree(_root).FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>
        /// Runs one command line and returns what it prints.
        /// </summary>
        public string Run(string line)
        {
            // Splits off only the first word, so the argument keeps its inner spaces, as "click"
            // needs for its text argument.
            var words = line.Trim().Split(' ', 2);
            var argument = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                // A blank line does nothing.
                case "":
                    return "";
                case "wait":
                    // Rounds the seconds to whole frames: "wait 0.5" runs 32 frames and "wait
                    // 0.01" runs one (0.64 rounds up); zero or negative runs none, and the loop
                    // stops early once the game quits.
                    for (int i = (int)Math.Round(float.Parse(argument) / FrameSeconds); i > 0 && !Engine.HasQuit; i--)
                    {
                        Engine.Frame(FrameSeconds);
                    }
                    return "";
                case "click":
                    return Click(argument);
                case "tap":
                    // No frame passes between down and up, or after them, so the effects only show
                    // after the next wait.
                    Engine.PointerDown(StripPoint(argument));
                    Engine.PointerUp(StripPoint(argument));
                    return "";
                case "press":
                    // Press and release are separate so a long note can be held over several
                    // waits.
                    Engine.PointerDown(StripPoint(argument));
                    return "";
                case "release":
                    Engine.PointerUp(StripPoint(argument));
                    return "";
                case "key":
                    // Each half advances one frame, so a key takes two frames and returns the
                    // keyup's output.
                    Run("keydown " + argument);
                    return Run("keyup " + argument);
                case "keydown":
                    // Key names ignore case, so "escape" parses as KeyCode.Escape; an unknown name
                    // throws, and Main prints the error.
                    Engine.KeyDown(Enum.Parse<KeyCode>(argument, true));
                    Engine.Frame(FrameSeconds);
                    return "";
                case "keyup":
                    Engine.KeyUp(Enum.Parse<KeyCode>(argument, true));
                    Engine.Frame(FrameSeconds);
                    return "";
                case "gui":
                    // The argument is passed as it stands, and one frame follows.
                    Engine.ClickGui(argument);
                    Engine.Frame(FrameSeconds);
                    return "";
                case "show":
                    return Show();
                default:
                    // Only the first word is echoed, without the argument.
                    return "unknown command: " + words[0] + "\n";
            }
        }

        private Vector2 StripPoint(string strip)
        {
            // Strips are numbered from 1: "2" gives the middle strip's world x at the tap strip's
            // world y; a number outside 1 to 3 or a non-number throws.
            return new Vector2(_strips[int.Parse(strip) - 1].position.x, _tapStrip.position.y);
        }

        /// <summary>
        /// A button press: calls the public method on the named active object, or on the first of its
        /// parents that has it, with a text or an object of that name as its argument.
        /// </summary>
        private string Click(string argument)
        {
            // The first word has the form object.method, and the rest is the argument text.
            var words = argument.Split(' ', 2);
            // Splitting at the last dot lets object names contain dots: "A.B.Open" targets object
            // "A.B"; no dot, or a dot at the start, gives no target.
            var dot = words[0].LastIndexOf('.');
            var target = dot > 0 ? Find(words[0].Substring(0, dot)) : null;
            if (target == null)
                return "no active object " + words[0] + "\n";
            var button = target.GetComponent<Button>();
            // An object with a Button that is not interactable refuses the click, as a real press
            // would.
            if (button != null && !button.interactable)
                return target.name + " is not interactable\n";
            var methodName = words[0].Substring(dot + 1);
            // Searches the target, then each parent up to the top, and calls the first method
            // found on any script there.
            for (var transform = target.transform; transform != null; transform = transform.parent)
            {
                foreach (var script in transform.gameObject.GetComponents<MonoBehaviour>())
                {
                    // GetMethods also returns inherited and static public methods; a name with
                    // overloads picks the first one that has at most one parameter.
                    var method = script.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                    if (method == null)
                        continue;
                    var parameters = method.GetParameters();
                    // A method with no parameter gets none; otherwise the text after the method
                    // name, or "" if there is none, is turned into an argument.
                    var arguments = parameters.Length == 0 ? new object[0] : new[] { Argument(parameters[0].ParameterType, words.Length > 1 ? words[1] : "") };
                    // DoNotWrapExceptions lets the script's own exception reach Main instead of a
                    // TargetInvocationException.
                    method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, arguments, null);
                    return "";
                }
            }
            return "no method " + methodName + " on " + target.name + "\n";
        }

        private object Argument(Type type, string text)
        {
            // Text arguments pass through raw, even when empty.
            if (type == typeof(string))
                return text;
            var gameObject = Find(text);
            // For other types the text names an active object; when none is found null is passed,
            // whatever the parameter type.
            if (type == typeof(GameObject) || gameObject == null)
                return gameObject;
            // Returns the object's first component of the parameter's type, or null if it has
            // none, so "SelectCharacter Mia" passes Mia's Character component.
            return gameObject.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);
        }

        /// <summary>
        /// The screen as text: the shown views with their texts, images and buttons, the notes on
        /// each strip with their distance above the tap strip, and what each AudioSource plays.
        /// </summary>
        public string Show()
        {
            var screen = new StringBuilder();
            // Time is printed to two decimals, for example "time 1.50".
            screen.AppendFormat("time {0:0.00}\n", Time.time);
            // Each active object carrying a ViewBase starts a block at the left margin.
            foreach (var view in Engine.Tree(_root).Where(g => g.activeInHierarchy && g.GetComponent<ViewBase>() != null))
            {
                ShowObject(view, "", screen);
            }
            // Strips are printed only while the game view is active; the loop stops at the first
            // strip that is not active in the hierarchy.
            for (int i = 0; i < _strips.Length && _strips[i].gameObject.activeInHierarchy; i++)
            {
                // Children that are neither long notes nor circles give null and are dropped, so
                // an empty strip prints "strip 1: ".
                screen.AppendFormat("strip {0}: {1}\n", i + 1, string.Join(", ", Engine.Children(_strips[i].gameObject).Select(Note).Where(n => n != null)));
            }
            // Lists sources on inactive objects too, since the tree is not filtered by activity.
            foreach (var source in Engine.Tree(_root).SelectMany(g => g.GetComponents<AudioSource>()))
            {
                screen.AppendFormat("audio {0}: {1}, {2}\n", source.name, source.clip == null ? "none" : source.clip.name, source.isPlaying ? "playing" : "not playing");
            }
            return screen.ToString();
        }

        private string Note(GameObject note)
        {
            var item = note.GetComponent<LongTapItem>();
            if (item != null)
                return string.Format("long {0:+0;-0;0} to {1:+0;-0;0}{2}", Above(item.FirstPivot), Above(item.LastPivot), item.ActiveStrip.activeSelf ? " held" : "");
            // A TapCircle prints as "circle" with its height; any other child returns null.
            return note.GetComponent<TapCircle>() != null ? string.Format("circle {0:+0;-0;0}", Above(note.transform)) : null;
        }

        private float Above(Transform transform)
        {
            // Positive above the tap strip and negative below it, using world positions so the
            // heights do not depend on parenting.
            return transform.position.y - _tapStrip.position.y;
        }

        private void ShowObject(GameObject gameObject, string indent, StringBuilder screen)
        {
            // The strips are printed separately as strip lines, so their subtree is skipped here.
            if (gameObject.name == "Strips")
                return;
            var parts = new List<string>();
            // Each component matches at most one case, so the order decides, for example, that a
            // Button is reported as a button and nothing else.
            foreach (var component in gameObject.GetComponents<Component>())
            {
                if (component is Text text)
                    parts.Add("\"" + text.text + "\"");
                else if (component is Image image)
                    parts.Add("image " + (image.sprite == null ? "none" : image.sprite.name) + (image.fillAmount < 1 ? string.Format(" {0:0.00} full", image.fillAmount) : ""));
                else if (component is Button button)
                    parts.Add(button.interactable ? "button" : "button, not interactable");
                else if (component is Outline outline && outline.enabled)
                    parts.Add("glow");
                else if (component is CanvasGroup group && group.alpha < 1)
                    parts.Add(string.Format("alpha {0:0.00}", group.alpha));
                else if (component is InputField field)
                    parts.Add("input \"" + field.text + "\"");
                else if (component is MonoBehaviour && component.GetType().Namespace == "Assets.Scripts")
                    parts.AddRange(Buttons(component.GetType()));
            }
            // An object prints a line only if it has something to show, or if it is a view;
            // objects with nothing to show are not printed, and their children take their place at
            // the same indent.
            if (parts.Count > 0 || indent == "")
                screen.AppendFormat("{0}{1}: {2}\n", indent, gameObject.name, string.Join(", ", parts));
            foreach (var child in Engine.Children(gameObject).Where(c => c.activeSelf))
            {
                // Only children that are active themselves are followed, since the parent is
                // already known to be active.
                ShowObject(child, parts.Count > 0 || indent == "" ? indent + "  " : indent, screen);
            }
        }

        /// <summary>
        /// The script's public methods that the click command can call.
        /// </summary>
        private static IEnumerable<string> Buttons(Type type)
        {
            // Engine message methods are left out of the list even though they are public.
            var messages = new[] { "Awake", "OnEnable", "OnDisable", "Update", "OnGUI" };
            // DeclaredOnly lists just the script's own methods; methods inherited from a base
            // class are not listed, though Click can still call them.
            foreach (var method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                var parameters = method.GetParameters();
                // Property accessors, methods with a return value and methods with two or more
                // parameters are skipped.
                if (method.ReturnType != typeof(void) || method.IsSpecialName || messages.Contains(method.Name) || parameters.Length > 1)
                    continue;
                // The parameter shows what the click needs: "GoBack()" takes nothing, "(TEXT)"
                // takes text, and "SelectCharacter(CHARACTER)" takes an object name; other
                // parameter types are not listed.
                if (parameters.Length == 0)
                    yield return method.Name + "()";
                else if (parameters[0].ParameterType == typeof(string))
                    yield return method.Name + "(TEXT)";
                else if (typeof(Component).IsAssignableFrom(parameters[0].ParameterType))
                    yield return method.Name + "(" + parameters[0].ParameterType.Name.ToUpperInvariant() + ")";
            }
        }
    }
}
