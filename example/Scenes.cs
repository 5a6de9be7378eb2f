// The host's part: the Menu and Game scenes as the Unity editor's scene files would hold them,
// the scripts' public fields filled in, with blank placeholder art named after its field and index.
using System.Linq;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Must run before Engine.Boot or any scene load, since LoadNow calls scenes[name] directly and
    /// a name missing here throws KeyNotFoundException. Builders run while Engine.building is set,
    /// so no object is woken until the whole scene exists. After that, every active object gets
    /// Awake, and Start comes in the next Frame.
    /// </summary>
    public static void Register()
    {
        Engine.scenes["Menu"] = BuildMenu;
        Engine.scenes["Game"] = BuildGame;
    }

    /// <summary>
    /// A texture carries only a name, and that name is what Engine.ScreenText prints on a look.
    /// </summary>
    static Texture Tex(string name) => new Texture { name = name };

    /// <summary>
    /// Names each texture after the field and its index, so Texs("level_stars", 3) gives
    /// "level_stars 0", "level_stars 1" and "level_stars 2". A look then tells which array entry is
    /// on screen.
    /// </summary>
    static Texture[] Texs(string field, int count) => Enumerable.Range(0, count).Select(i => Tex(field + " " + i)).ToArray();

    static Material Mat(string name) => new Material { name = name };

    static Material[] Mats(string field, int count) => Enumerable.Range(0, count).Select(i => Mat(field + " " + i)).ToArray();

    static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };

    /// <summary>
    /// A screen-sized rectangle centred on the origin: at 540x960 it is (-270, -480, 540, 960). The
    /// halves use integer division, so a width of 541 still gives x = -270.
    /// </summary>
    static Rect FullScreen => new Rect(-Screen.width / 2, -Screen.height / 2, Screen.width, Screen.height);

    /// <summary>
    /// Adds one Animation holding every clip under its own name, the name the scripts pass to Play.
    /// </summary>
    static void Animate(GameObject obj, params (string name, float length)[] clips)
    {
        Animation animation = obj.AddComponent<Animation>();
        foreach (var clip in clips)
            animation.AddClip(new AnimationClip { name = clip.name, length = clip.length }, clip.name);
    }

    /// <summary>
    /// Gives obj an AudioSource and a SoundEvents whose clips get fixed lengths in seconds, and
    /// hands the music object to SoundEvents through HasSound.
    /// </summary>
    static void Sounds(GameObject obj, GameObject music)
    {
        obj.AddComponent<AudioSource>();
        SoundEvents sounds = obj.AddComponent<SoundEvents>();
        sounds.collectable = Clip("collectable", 0.5f);
        sounds.flip = Clip("flip", 0.5f);
        sounds.button = Clip("button", 0.3f);
        sounds.win = Clip("win", 2);
        sounds.lose = Clip("lose", 2);
        sounds.start = Clip("start", 1.5f);
        sounds.open = Clip("open", 5);
        sounds.teleport = Clip("teleport", 0.5f);
        sounds.HasSound = music;
    }

    /// <summary>
    /// A 40-second clip that loops and plays on Awake, with BGMLOOPFIX beside it. Each scene builds
    /// its own, because loading a scene removes every object of the last one.
    /// </summary>
    static GameObject Music()
    {
        GameObject music = new GameObject("Music");
        AudioSource source = music.AddComponent<AudioSource>();
        source.clip = Clip("music", 40);
        source.loop = true;
        source.playOnAwake = true;
        music.AddComponent<BGMLOOPFIX>();
        return music;
    }

    /// <summary>
    /// Tagged MainCamera, the tag Unity's Camera.main looks up; Loader reaches the Game scene's
    /// Tutorials through Camera.main.
    /// </summary>
    static Camera MainCamera()
    {
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        Camera main = camera.AddComponent<Camera>();
        camera.AddComponent<Ratio>();
        return main;
    }

    /// <summary>
    /// T picks the renderer: MeshRenderer for the menu's pages, SkinnedMeshRenderer for the game's.
    /// Each page gets a 0.5 s Flip clip and a material named page.
    /// </summary>
    static GameObject Page<T>(string name, Vector3 position, Transform parent = null) where T : Renderer, new()
    {
        GameObject page = new GameObject(name);
        page.transform.parent = parent;
        page.transform.position = position;
        page.AddComponent<Page>();
        Animate(page, ("Flip", 0.5f));
        page.AddComponent<T>().material = Mat("page");
        return page;
    }

    /// <summary>
    /// A full-screen GUITexture with no texture yet, so ScreenText skips it until
    /// FadeInTextures.FadeIn gives it one; FadeOut empties it again.
    /// </summary>
    static GameObject Faded(string name)
    {
        GameObject faded = new GameObject(name);
        faded.AddComponent<GUITexture>().pixelInset = FullScreen;
        faded.AddComponent<FadeInTextures>();
        return faded;
    }

    /// <summary>
    /// The camera stands 10 units back on z and carries Menu. Its Page1 sits 0.1 nearer the camera
    /// than Page2 at the origin.
    /// </summary>
    static void BuildMenu()
    {
        Camera camera = MainCamera();
        camera.transform.position = new Vector3(0, 0, -10);
        Menu menu = camera.gameObject.AddComponent<Menu>();
        menu.skin = new GUISkin { name = "skin" };
        menu.SWTOR = new Font { name = "SWTOR" };
        menu.level_stars = Texs("level_stars", 3);
        menu.menu_options = Texs("menu_options", 10);
        menu.SplashScreenTexture = Tex("SplashScreenTexture");
        menu.chapters_mats = Mats("chapters_mats", 4);
        menu.menu_mats = Mats("menu_mats", 3);
        menu.level_mats = Mats("level_mats", 1);

        // The clips are short, but BookAnimations holds their speed at 0.2, so the 0.2 s Open
        // takes 1 s and the 0.1 s Flip takes half a second.
        GameObject book = new GameObject("book");
        Animate(book, ("Open", 0.2f), ("Flip", 0.1f));
        book.AddComponent<Book>();
        book.AddComponent<BookAnimations>();
        book.AddComponent<MeshRenderer>().material = Mat("book");

        menu.Page1 = Page<MeshRenderer>("Page 1", new Vector3(0, 0, -0.1f));
        menu.Page2 = Page<MeshRenderer>("Page 2", Vector3.zero);

        GameObject music = Music();
        Sounds(new GameObject("Sound"), music);
        Faded("Lock");
        GameObject background = new GameObject("Background");
        background.AddComponent<GUITexture>().texture = Tex("background");
        background.AddComponent<Background>();
    }

    // A tile, button or teleport prefab: the tile kinds are its materials.
    static GameObject TilePrefab(string name, int layer, GameObject collectable)
    {
        GameObject tile = GameObject.CreatePrefab(name);
        tile.tag = "Tile";
        // The three kinds differ only in name and layer: 10 for Tile, 11 for Button, 12 for
        // Teleport. Everything else is built the same.
        tile.layer = layer;
        Tiles tiles = tile.AddComponent<Tiles>();
        tiles.hits = 1;
        tiles.cracked1 = Mat("cracked1");
        tiles.cracked2 = Mat("cracked2");
        tiles.uncracked = Mat("uncracked");
        tiles.button = Mats("button", 13);
        tiles.infinite = Mat("infinite");
        tiles.startmat = Mat("startmat");
        tiles.finish = Mat("finish");
        tiles.teleporttex = Texs("teleporttex", 10);
        tiles.tex = Texs("tex", 3);
        tiles.CollectablePrefab = collectable;
        tile.AddComponent<TileAnimationEvents>();
        Animate(tile, ("Break", 0.3f), ("Destroy", 0.5f), ("ButtonTile", 0.3f));
        SkinnedMeshRenderer renderer = tile.AddComponent<SkinnedMeshRenderer>();
        renderer.material = Mat("tile");
        renderer.size = new Vector3(1, 0.2f, 1);
        tile.AddComponent<BoxCollider>().size = new Vector3(1, 0.2f, 1);
        return tile;
    }

    static GameObject Avatar(string name, int layer)
    {
        // Tagged Player on the given layer: 17 for the character, 22 for the clone.
        GameObject avatar = new GameObject(name) { tag = "Player", layer = layer };
        Animate(avatar, ("Start_new", 1), ("Lose", 1), ("Win", 1), ("Idle", 1), ("Run", 0.5f), ("Swap", 0.3f));
        avatar.AddComponent<SkinnedMeshRenderer>().material = Mat(name);
        BoxCollider body = avatar.AddComponent<BoxCollider>();
        // Lifting the 1-high box by 0.5 makes it span y from 0 to 1, standing on the object's
        // origin.
        body.center = new Vector3(0, 0.5f, 0);
        body.size = new Vector3(0.6f, 1, 0.6f);
        return avatar;
    }

    static void BuildGame()
    {
        // Orthographic, turned 45 degrees about the vertical and looking down; it stands at the
        // avatar, so its near plane lies behind it. A box on layer 4 covers the on-screen controls.
        Camera camera = MainCamera();
        camera.nearClipPlane = -20;
        camera.transform.rotation = Quaternion.Euler(new Vector3(60, 45, 0));
        camera.gameObject.layer = 4;
        // In the camera's own axes the box spans y from -19.95 to -1.65 and z from -19.5 to -18.5.
        BoxCollider controls = camera.gameObject.AddComponent<BoxCollider>();
        controls.center = new Vector3(0, -10.8f, -19);
        controls.size = new Vector3(20, 18.3f, 1);
        GameGUI gui = camera.gameObject.AddComponent<GameGUI>();
        gui.LevelComplete = Texs("LevelComplete", 4);
        gui.helpScreens = Texs("helpScreens", 4);
        gui.loadingScreens = Mats("loadingScreens", 1);
        CameraToCharacter follow = camera.gameObject.AddComponent<CameraToCharacter>();
        Tutorials tutorials = camera.gameObject.AddComponent<Tutorials>();
        tutorials.skin = new GUISkin { name = "skin" };
        tutorials.tex1 = Tex("tex1");

        GameObject music = Music();
        GameObject grid = new GameObject("Grid");

        GameObject character = Avatar("Character", 17);
        Character player = character.AddComponent<Character>();
        player.Grid = grid;
        player.ControlsTex = Texs("ControlsTex", 3);
        character.AddComponent<CharacterAnimation>();
        Sounds(character, music);
        // The camera's CameraToCharacter follows the character, which shares the Grid object and
        // the music with the rest of the scene.
        follow.target = character;

        GameObject clone = Avatar("Clone", 22);
        CloneCharacter cloneCharacter = clone.AddComponent<CloneCharacter>();
        cloneCharacter.Grid = grid;
        cloneCharacter.Clone = true;
        clone.AddComponent<CloneAnimation>();
        // Inactive, so LoadNow does not wake it and Engine.Live leaves it out: its scripts get no
        // Awake, Start or Update until something activates it. MakeGrid keeps it in its clone
        // field.
        clone.SetActive(false);

        GameObject plane = new GameObject("Plane") { layer = 13 };
        plane.transform.position = new Vector3(0, -0.2f, 0);
        MeshRenderer floor = plane.AddComponent<MeshRenderer>();
        floor.material = Mat("floor");
        floor.size = new Vector3(20, 0, 20);
        // The floor draws 20 x 20 at y = -0.2, while its collider is 30 x 30, reaching 5 units
        // past each drawn edge.
        plane.AddComponent<BoxCollider>().size = new Vector3(30, 0.1f, 30);

        new GameObject("Border");
        Faded("Stars");
        // Children of the camera, just past its near plane, so they cover the view wherever it goes;
        // Page 4 nearest, as they stack.
        Transform view = camera.transform;
        gui.page1 = Page<SkinnedMeshRenderer>("Page 1", view.rotation * new Vector3(0, 0, -19.6f), view);
        gui.page2 = Page<SkinnedMeshRenderer>("Page 2", view.rotation * new Vector3(0, 0, -19.7f), view);
        gui.page3 = Page<SkinnedMeshRenderer>("Page 3", view.rotation * new Vector3(0, 0, -19.8f), view);
        gui.page4 = Page<SkinnedMeshRenderer>("Page 4", view.rotation * new Vector3(0, 0, -19.9f), view);

        // A second camera without the MainCamera tag, handed to the background's Scaler.
        GameObject backgroundCamera = new GameObject("Background Camera");
        Scaler scaler = new GameObject("Background").AddComponent<Scaler>();
        scaler.BGcam = backgroundCamera.AddComponent<Camera>();
        scaler.gameObject.AddComponent<MeshRenderer>().material = Mat("background");

        // One collectable prefab serves both MakeGrid and every tile kind's CollectablePrefab.
        GameObject collectable = GameObject.CreatePrefab("Collectable");
        collectable.tag = "Collectable";
        collectable.AddComponent<Collectables>();
        Animate(collectable, ("Collectable_Idle", 1), ("Collectable_Break", 0.5f));
        collectable.AddComponent<MeshRenderer>().material = Mat("collectable");

        MakeGrid maker = grid.AddComponent<MakeGrid>();
        maker.Plane = plane;
        maker.TilePrefab = maker.TileTemplate = TilePrefab("Tile", 10, collectable);
        maker.ButtonPrefab = TilePrefab("Button", 11, collectable);
        maker.TeleportPrefab = TilePrefab("Teleport", 12, collectable);
        maker.CollectablePrefab = collectable;
        maker.clone = clone;
        // Loader's Start, in the first frame after building, reads the level and drives MakeGrid
        // with it.
        grid.AddComponent<Loader>();
    }
}
