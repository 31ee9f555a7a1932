// The example host: plays the engine's part for the loading scene (0) and the main menu (1), built and
// wired as those scenes would be, with blank art. Reads commands from standard input:
//   click NAME [N]   a pointer click on the Nth active object of that name, then frames until it has settled
//   wait SECONDS     runs frames for that long
//   show             prints each active object with what a player would see of it
// Settings: KART_SERVER_URL (the game server, default http://localhost:5080/), KART_SAVE_DIR (the save folder).
using System;
using System.Linq;
using System.Threading;
using RGSK;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static string ServerURL = Environment.GetEnvironmentVariable("KART_SERVER_URL") ?? "http://localhost:5080/";

    static void Main()
    {
        Start();
        string line;
        // Start leaves the loading scene built and awake; after that, frames run only when a
        // command asks for them, so game time stands still between commands, and the loop ends
        // when standard input closes.
        while ((line = Console.ReadLine()) != null)
            Run(line);
    }

    // The game starts in the loading scene.
    public static void Start()
    {
        // BuildScene has to be set first: LoadScene only records the scene, and the Frame below
        // does the load, clearing the scene and calling Build("0"); the new components get Awake
        // at the end of that frame and Start in the next one.
        Engine.BuildScene = Build;
        SceneManager.LoadScene(0);
        Frame();
    }

    public static void Run(string line)
    {
        // Words are split on single spaces, so two spaces in a row give an empty word; an empty or
        // unknown command does nothing.
        string[] words = line.Trim().Split(' ');
        if (words[0] == "wait")
        {
            // The limit is parsed again on every pass; at the default Step of 0.02, wait 1 runs
            // about 50 frames, one more if the float sum falls just short of 1, and each frame
            // also sleeps Step in real time.
            for (float t = 0; t < float.Parse(words[1]); t += Engine.Step)
                Frame();
        }
        else if (words[0] == "click")
        {
            // N counts from 1; a zero or negative N makes Skip skip nothing, so it picks the first
            // match just as 1 does.
            int n = words.Length > 2 ? int.Parse(words[2]) : 1;
            // Names must match exactly and are taken in creation order, and only objects active in
            // the hierarchy count, so click HideFriends finds nothing while FriendsList is hidden.
            GameObject target = Engine.Find(words[1]).Where(o => o.activeInHierarchy).Skip(n - 1).FirstOrDefault();
            if (target == null)
            {
                Console.WriteLine("No active object " + words[1]);
                return;
            }
            // Only components that take pointer clicks react; a Button must also be interactable
            // and active, otherwise the click passes silently.
            Engine.Click(target);
            // one frame, more while its coroutines and scene loads run, then one for what they made to start
            Frame();
            // Busy stays true while any coroutine runs or a scene load is pending; the cap of 500
            // frames (10 seconds of game time at Step 0.02) bounds the wait, for example in the
            // loading scene, where the verifier keeps polling until the server answers.
            for (int i = 0; i < 500 && Engine.Busy; i++)
                Frame();
            // Frame starts only the components that were awake when it began, so objects built by
            // a load at the end of the last frame are started by this one.
            Frame();
        }
        else if (words[0] == "show")
        {
            // Only parentless objects start a walk; Show goes down to their children itself.
            foreach (GameObject root in Engine.Objects.Where(o => o.transform.parent == null).ToArray())
                Show(root.transform, "");
        }
    }

    static void Frame()
    {
        Engine.Frame();
        // The sleep lets HTTP requests, which run in real time, make progress between frames;
        // Account and the verifier check their tasks once per frame, so without it the click
        // loop's 500 frames could pass before any answer arrives.
        Thread.Sleep((int)(Engine.Step * 1000));
    }

    static void Show(Transform at, string indent)
    {
        // An inactive object hides its whole subtree, which matches activeInHierarchy.
        if (!at.gameObject.activeSelf)
            return;
        string line = indent + at.name;
        Text text = at.GetComponent<Text>();
        Image image = at.GetComponent<Image>();
        Button button = at.GetComponent<Button>();
        Renderer renderer = at.GetComponent<Renderer>();
        // Newlines are escaped so that each object stays on one output line.
        if (text != null)
            line += " \"" + text.text.Replace("\n", "\\n") + "\"";
        // Art always names its sprites, so this prints the art's name; alpha prints with two
        // decimals, 1 as 1.00.
        if (image != null)
            line += " [" + (image.sprite == null ? "no sprite" : image.sprite.name ?? "unnamed") + ", alpha " + image.color.a.ToString("0.00") + "]";
        if (button != null)
            line += button.interactable ? " (button)" : " (button, not interactable)";
        // The texture prints through Object.ToString, that is its name; the mesh comes from the
        // skinned renderer when there is one and from the MeshFilter otherwise, so the menu
        // character's head prints as texture MenuSkin mesh Head0.
        if (renderer != null)
            line += " texture " + renderer.material.mainTexture + " mesh " + (at.GetComponent<SkinnedMeshRenderer>() != null ? at.GetComponent<SkinnedMeshRenderer>().sharedMesh : at.GetComponent<MeshFilter>().sharedMesh);
        Console.WriteLine(line);
        // Each level of children is indented two more spaces.
        foreach (Transform child in at)
            Show(child, indent + "  ");
    }

    static void Build(string scene)
    {
        // Scene indexes arrive as their digits, 0 and 1; any other name is a race scene requested
        // by name, which this host reports and leaves empty, because the load has already removed
        // every object.
        if (scene == "0")
            BuildLoading();
        else if (scene == "1")
            BuildMenu();
        else
            Console.WriteLine("Race scene " + scene + " (not built here): RaceType " + MenuScript.RaceType + ", AIDifficulty " + MenuScript.AIDifficulty + ", isCharity " + MenuScript.isCharity);
    }

    static void BuildLoading()
    {
        // CheckURL can be set after AddComponent because Awake, which sends the first request, is
        // held back until the whole scene is built.
        new GameObject("InternetReachabilityVerifier").AddComponent<InternetReachabilityVerifier>().CheckURL = ServerURL;
        Transform canvas = Ui("Canvas", null).transform;
        Label("Loading", canvas, "Loading...");
        GameObject lost = Label("ConnectionLost", canvas, "Connection lost").gameObject;
        new GameObject("LoadingScene").AddComponent<LoadingSceneScript>().ConnectionLost = lost;
    }

    static void BuildMenu()
    {
        GameObject menuObject = new GameObject("MainMenu");
        // Components on this object wake in the order they were added, so Account sets
        // Account.Instance before MenuScript's Awake runs.
        MinionHeroesController heroes = menuObject.AddComponent<MinionHeroesController>();
        for (int i = 0; i < 3; i++)
        {
            // Three meshes of each kind, Head0 to Head2 and Body0 to Body2, so head and body types
            // 0 to 2 find a mesh; the Frost minion below uses 2 and 1.
            heroes.HeadList.Add(new Mesh { name = "Head" + i });
            heroes.BodyList.Add(new Mesh { name = "Body" + i });
        }
        menuObject.AddComponent<Account>().ServerURL = ServerURL;
        MenuScript menu = menuObject.AddComponent<MenuScript>();
        menu.screenManager = new GameObject("ScreenManager").AddComponent<ScreenManager>();

        // the kart, its effects and the character standing on the menu
        Transform karts = new GameObject("Karts").transform;
        // TheKarts[0] is Kart1 and TheKarts[11] is Kart12.
        menu.TheKarts = Enumerable.Range(1, 12).Select(i => Child("Kart" + i, karts)).ToArray();
        menu.EffectObjects = new[] { "EffectNone", "EffectFire", "EffectStars" }.Select(n => Child(n, karts)).ToArray();
        menu.menuCharacter = new GameObject("MenuCharacter");
        SkinnedMeshRenderer body = Child("MicroMale", menu.menuCharacter.transform).AddComponent<SkinnedMeshRenderer>();
        // 512 pixels square, the size that the SkinCoordinates regions assume.
        body.material = new Material { mainTexture = Texture("MenuSkin", new Color(.8f, .6f, .4f), 512) };
        body.sharedMesh = heroes.BodyList[0];
        Transform bone = menu.menuCharacter.transform;
        // Builds a seven-level chain under MenuCharacter, so the head object sits at the path
        // Root/Spine/Spine1/Spine2/Neck/Head/Head.
        foreach (string part in "Root/Spine/Spine1/Spine2/Neck/Head/Head".Split('/'))
            bone = Child(part, bone).transform;
        // A new Material but the same Texture2D as the body, so pixels written to that texture
        // show on both head and body.
        bone.gameObject.AddComponent<MeshRenderer>().material = new Material { mainTexture = body.material.mainTexture };
        bone.gameObject.AddComponent<MeshFilter>().sharedMesh = heroes.HeadList[0];
        menu.allSkins.Add(Texture("SkinRed", new Color(1, 0, 0), 512));
        menu.allSkins.Add(Texture("SkinGreen", new Color(0, 1, 0), 512));
        menu.allSkins.Add(Texture("SkinBlue", new Color(0, 0, 1), 512));

        // the player's bar, icons and achievements
        Transform canvas = Ui("Canvas", null).transform;
        menu.PlayerName = Label("PlayerName", canvas, "Guest");
        menu.PlayerGold = Label("PlayerGold", canvas, "0");
        menu.PlayerDiamonds = Label("PlayerDiamonds", canvas, "0");
        menu.PlayerIcon = Ui("PlayerIcon", canvas).AddComponent<Image>();
        menu.AccountPlayerName = Label("AccountPlayerName", canvas, "");
        menu.AccountPlayerStats = Label("AccountPlayerStats", canvas, "");
        // Colours run from (0, .5, 1) for icondefault to (1, .5, 0) for iconkart, using i/5 for i
        // = 0 to 5.
        menu.PossibleIcons = new[] { "icondefault", "iconflame", "iconstar", "iconskull", "iconcrown", "iconkart" }
            .Select((n, i) => Art(n, new Color(i / 5f, .5f, 1 - i / 5f))).ToList();
        menu.PossibleAchievements = new[] { "FirstWin", "GoldRush", "Champion" }.Select(n => Art(n, new Color(1, .8f, 0))).ToList();

        // friends
        menu.FriendsButton = Click("FriendsButton", canvas, menu.ShowFriends).gameObject;
        menu.FriendsList = Ui("FriendsList", canvas);
        // Hidden until ShowFriends; HideFriends sits inside it, so that button can be clicked only
        // while the list shows.
        menu.FriendsList.SetActive(false);
        Click("HideFriends", menu.FriendsList.transform, menu.HideFriends);
        Click("InviteFacebookFriends", canvas, menu.InviteFacebookFriends).gameObject.AddComponent<ColorFlicker>();
        Click("FindFacebookFriends", canvas, menu.FindFacebookFriends);

        // race pickers
        CircuitScript circuit = Ui("CircuitPanel", canvas).AddComponent<CircuitScript>();
        // CircuitScript and CheckpointScript share the picker layout; TimeTrial gets only a play
        // button.
        Picker("Circuit", circuit, circuit.MoveStage, circuit.MoveDifficulty, () => menu.Play("Circuit"));
        menu.CircuitRef = circuit;
        CheckpointScript checkpoint = Ui("CheckpointPanel", canvas).AddComponent<CheckpointScript>();
        Picker("Checkpoint", checkpoint, checkpoint.MoveStage, checkpoint.MoveDifficulty, () => menu.Play("Checkpoint"));
        menu.CheckpointRef = checkpoint;
        menu.TimeTrialRef = Ui("TimeTrialPanel", canvas).AddComponent<TimeTrialScript>();
        Click("TimeTrialPlay", menu.TimeTrialRef.transform, () => menu.Play("TimeTrial"));

        // minions to choose from at sign-in
        GameObject login = Ui("LoginPanel", canvas);
        // The first minion takes its data from a Minion object, the second from its separate
        // fields.
        MinionSelected first = Ui("MinionBlaze", login.transform).AddComponent<MinionSelected>();
        first.menuScript = menu;
        first.textureToSend = Texture("BlazeSkin", new Color(1, .4f, 0), 512);
        first.minion = new Minion("Blaze", "helmet", "suit", "boots", "gloves", "1", "2", "3");
        MinionSelected second = Ui("MinionFrost", login.transform).AddComponent<MinionSelected>();
        second.menuScript = menu;
        second.textureToSend = Texture("FrostSkin", new Color(.6f, .8f, 1), 512);
        second.index = 4;
        second.minionName = "Frost";
        second.minionID = "minion-frost";
        second.headType = 2;
        second.bodyType = 1;

        // the charity events panel
        Click("ShowCharities", canvas, menu.ShowCharities);
        // Built hidden with no reference kept, so it can be reached only by name, the way
        // DoozyUI.UIManager finds objects.
        Label("LoadingCharityPanel", canvas, "Loading charities...").gameObject.SetActive(false);
        GameObject panel = Ui("PanelCharity", canvas);
        panel.SetActive(false);
        // The RectTransform cast on the next line holds because Ui gives every object a
        // RectTransform.
        GameObject listing = Ui("CharityListing", panel.transform);
        ((RectTransform)listing.transform).rect = new Rect(0, 0, 600, 120);
        menu.CharityListingContent = listing.transform;
        GameObject prefab = Ui("CharityButton", Ui("Prefabs", panel.transform).transform);
        // The prefab is hidden, and Instantiate copies the active flag, so each copy is hidden too
        // until it is activated.
        prefab.SetActive(false);
        prefab.AddComponent<Button>();
        prefab.AddComponent<LayoutElement>();
        // CharityImage points at the prefab's own Image; Instantiate redirects such references to
        // the copy's Image and gives the copy's Button an empty onClick.
        prefab.AddComponent<CharityPrefab>().CharityImage = prefab.AddComponent<Image>();
        menu.CharityPrefab = prefab.transform;
        // Rows returns the five rows, and their parent is the new CharityLeaderboard content
        // object.
        menu.CharityLeaderboardContent = Rows("CharityLeaderboard", panel.transform, 5)[0].parent;
        menu.CharityName = Label("CharityName", panel.transform, "");
        menu.CharityIcon = Ui("CharityIcon", panel.transform).AddComponent<Image>();
        menu.CharityInfo = Label("CharityInfo", panel.transform, "");
        menu.EnterButton = Click("EnterCharityEvent", panel.transform, menu.EnterCharityEvent).gameObject;
        Click("PlayCharityEvent", panel.transform, menu.PlayCharityEvent);

        // the charity challenge and its list
        GameObject challenge = Ui("CharityChallenge", canvas);
        // One array, shared by CharityScript and CharityList below, so both see the same hidden
        // button.
        Button[] entered = { Click("EnteredBigBrothersBigSisters", challenge.transform, () => { }) };
        entered[0].gameObject.SetActive(false);
        CharityScript charity = challenge.AddComponent<CharityScript>();
        charity.Page1Text = Label("Page1Text", challenge.transform, "");
        charity.Page2Title = Label("Page2Title", challenge.transform, "");
        charity.Page2Text = Label("Page2Text", challenge.transform, "");
        charity.Icons = new[] { "CharityIcon1", "CharityIcon2", "BigBrothersBigSisters" }.Select(n => Art(n, new Color(0, .5f, 1))).ToArray();
        charity.IconToChange = Ui("CharityChallengeIcon", challenge.transform).AddComponent<Image>();
        charity.AlreadyEnrolledText = Label("AlreadyEnrolled", challenge.transform, "Already enrolled").gameObject;
        charity.OpenButton = Click("OpenCharity", challenge.transform, () => { }).gameObject;
        // Shows CharityAreYouSure, which is built hidden below, by its name.
        charity.JoinButton = Click("JoinCharity", challenge.transform, () => DoozyUI.UIManager.ShowUiElement("CharityAreYouSure")).gameObject;
        charity.CharitiesEntered = entered;
        charity.MenuScriptRef = menu;
        // The object's name has no spaces, but the name passed to CharityClicked does.
        Click("BigBrothersBigSisters", challenge.transform, () => charity.CharityClicked("Big Brothers Big Sisters"));
        GameObject sure = Ui("CharityAreYouSure", challenge.transform);
        sure.SetActive(false);
        Click("YesBuyItem", sure.transform, charity.YesBuyItem);
        Click("NoButton", sure.transform, charity.NoButton);
        CharityList list = challenge.AddComponent<CharityList>();
        list.CharityLeaderboardText = Label("CharityLeaderboardText", challenge.transform, "Leaderboard");
        list.CharitiesEntered = entered;
        list.LeaderboardScores = Rows("CharityListScores", challenge.transform, 3);
        Click("LoadCharityInfo", challenge.transform, list.LoadCharityInfo);

        // the shop's popup and the way back
        GameObject popup = Ui("AreYouSure", canvas);
        // GoToGold sits at AreYouSure/Window/Content; its no-op listener runs first and
        // GoldSection second, in the order they were added.
        Button goldButton = Click("GoToGold", Ui("Content", Ui("Window", popup.transform).transform).transform, () => { });
        goldButton.onClick.AddListener(goldButton.gameObject.AddComponent<GoToGold>().GoldSection);
        Button back = Click("GoToLanding", canvas, () => { });
        back.onClick.AddListener(back.gameObject.AddComponent<GoToLandingScene>().GoToLanding);
    }

    // A picker's panel: stage art, labels, lock icon and the arrows and play button wired to it.
    static void Picker(string kind, dynamic picker, Action<bool> moveStage, Action<bool> moveDifficulty, UnityAction play)
    {
        // picker is dynamic so that one body fills CircuitScript and CheckpointScript alike: each
        // member is looked up at run time, and a missing one throws while the menu is built. The
        // moves arrive as delegates because a method group cannot be taken from a dynamic value.
        Transform at = ((Component)picker).transform;
        // Six stage sprites; Circuit's stage 3, for example, is CircuitStage3 in (0.5, 0.5, 0.5).
        picker.StageImages = Enumerable.Range(1, 6).Select(i => Art(kind + "Stage" + i, new Color(i / 6f, 1 - i / 6f, .5f))).ToArray();
        picker.StageImage = Ui(kind + "StageImage", at).AddComponent<Image>();
        // Starts by showing stage 1.
        picker.StageImage.sprite = picker.StageImages[0];
        picker.StageText = Label(kind + "StageText", at, "");
        picker.DifficultyText = Label(kind + "DifficultyText", at, "");
        picker.RewardsText = Label(kind + "RewardsText", at, "");
        picker.StatsText = Label(kind + "StatsText", at, "");
        picker.LockIcon = Ui(kind + "LockIcon", at);
        picker.LockIcon.AddComponent<Image>().sprite = Art("LockIcon", new Color(.3f, .3f, .3f));
        picker.PlayButton = Click(kind + "Play", at, play);
        // The left arrows pass false and the right ones pass true.
        Click(kind + "StageLeft", at, () => moveStage(false));
        Click(kind + "StageRight", at, () => moveStage(true));
        Click(kind + "DifficultyLeft", at, () => moveDifficulty(false));
        Click(kind + "DifficultyRight", at, () => moveDifficulty(true));
    }

    // Leaderboard rows under a new content object, each with Place, Name and Score texts.
    static Transform[] Rows(string name, Transform parent, int count)
    {
        Transform content = Ui(name, parent).transform;
        return Enumerable.Range(1, count).Select(i => {
            // Each row holds Place, Name and Score texts in that order; rows come back with Row1
            // first.
            Transform row = Ui("Row" + i, content).transform;
            Label("Place", row, "");
            Label("Name", row, "");
            Label("Score", row, "");
            return row;
        }).ToArray();
    }

    static GameObject Child(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }

    static GameObject Ui(string name, Transform parent)
    {
        // Asking for RectTransform makes it the object's transform, which the rect assignment in
        // BuildMenu relies on.
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        return go;
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Ui(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Click(string name, Transform parent, UnityAction onClick)
    {
        GameObject go = Ui(name, parent);
        // Each button shows a light grey sprite named after itself, so show prints it as [Name,
        // alpha 1.00] (button).
        go.AddComponent<Image>().sprite = Art(name, new Color(.9f, .9f, .9f));
        Button button = go.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    // Blank art: a solid colour under the name it stands for.
    static Texture2D Texture(string name, Color color, int size)
    {
        Texture2D texture = new Texture2D(size, size) { name = name };
        // Fills all size*size pixels, 262144 at 512; each channel is rounded to a byte, so 0.8
        // becomes 204.
        texture.SetPixels32(Enumerable.Repeat((Color32)color, size * size).ToArray());
        return texture;
    }

    static Sprite Art(string name, Color color)
    {
        // A 4x4 texture with the sprite covering all of it, named like the texture so that show
        // prints that name.
        Sprite sprite = Sprite.Create(Texture(name, color, 4), new Rect(0, 0, 4, 4), Vector2.one * 0.5f);
        sprite.name = name;
        return sprite;
    }
}
