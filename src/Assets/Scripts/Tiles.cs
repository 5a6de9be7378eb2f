/*
 * Runs one tile of a grid. Setup methods give the tile a type code, a look and a saveValue. Each
 * frame, Update fades or unfades its colour, highlights it in yellow while it lies on the
 * Character's or clone's route, and fires the button, portal and finish triggers when a character
 * stands close enough. A button links to every tile tagged "Tile" whose buttonIndex equals the
 * button's buttonValue and calls Swap on it, which toggles that tile between fading out and fading
 * back in. Collapse counts hits down and passes the break or destroy animation to
 * TileAnimationEvents.
 */
using UnityEngine;

public class Tiles : MonoBehaviour {

    /// <summary>
    /// Only ever compared with whole numbers. Single sets -1, which no branch in Update matches, so
    /// such a tile reacts only through Collapse.
    /// </summary>
    public float Tiletype = 100;
    /* Tiletype :
	 * 100 = default (undefined)
	 * 0 = infinite
	 * 1 = collapse
	 * 2 = button
	 * 3 = teleport
	 * 4 = finish
	 */

    public bool fading = false;
    public Material material1, cracked1, cracked2, uncracked;
    /// <summary>
    /// Buttons use buttonValue - 1 as the index here, and a button that is also a target or is
    /// faded uses index 12, so the array needs at least 13 entries.
    /// </summary>
    public Material[] button;
    public Material infinite;
    public Material startmat;
    public Material finish;
    public Material[] teleport;
    /// <summary>
    /// Indexed directly by the portal number passed to Teleport.
    /// </summary>
    public Texture[] teleporttex;
    public GameObject CollectablePrefab;
    public GameObject Particles;
    /// <summary>
    /// Set once the last hit starts destruction; after that Swap does nothing, so a dying tile
    /// cannot be brought back.
    /// </summary>
    private bool breaking = false;

    /// <summary>
    /// Collapse lowers it while it is above 1. At 1 or below, the next hit destroys the tile.
    /// </summary>
    public float hits; //liczba uderzen ktore tile zniesie

    public bool InPath = false;
    private bool unfade = false; //animacja zanikania

    private Color start; //kolor startowy tile (do zanikania)
    private Color transparent;
    private Color lerpedColor;

    /// <summary>
    /// alpha is lerp progress, raised by smoothDeltaTime each frame, so a full fade takes about one
    /// second. glow is set to 1 by ButtonGlow, and Start then skips caching colours, which keeps
    /// the glow colour.
    /// </summary>
    public float alpha, glow;

    /// <summary>
    /// Portals pair by this value. Update looks for any other tile that has the same value.
    /// </summary>
    public int teleportIndex = 0;
    /// <summary>
    /// The button number this tile answers to; 0 means no button targets it.
    /// </summary>
    public int buttonIndex = 0;

    private Color color; //kolor podswietlenia

    /// <summary>
    /// The number this tile controls when it is a button. It must be at least 1 before Button or
    /// ButtonTarget read button[buttonValue - 1].
    /// </summary>
    public int buttonValue = 0;
    /// <summary>
    /// Code for saving: 1 single-hit, 2 two-hit, 3 infinite, 4 start, 5 finish, 7 clone start, 8
    /// button, 9 portal.
    /// </summary>
    public int saveValue = 0;

    private GameObject player;
    private GameObject clone;

    /// <summary>
    /// Latches so that a button or portal fires once per visit. It is cleared only when neither
    /// character is within range.
    /// </summary>
    private bool swapped;
    private bool ported;


    public Texture[] tex;

    /// <summary>
    /// Must run before the first Update, which reads player, clone and start. The clone is looked
    /// up only when the Character reports Clone.
    /// </summary>
    void Start() {
        InPath = false;
        breaking = false;
        player = GameObject.Find("Character");
        if (player.GetComponent<Character>().Clone) {
            clone = GameObject.Find("Clone");
        }
        if (glow != 1) {
            start = gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.color;
            // The faded colour borrows cracked1's RGB at alpha 0.3. ButtonTarget later replaces it
            // for button-linked tiles.
            transparent = new Color(cracked1.color.r, cracked1.color.g, cracked1.color.b, 0.3f);
        }
    }


    /// <summary>
    /// Used on a button tile. It recolours every target with that target's own colour, which
    /// ButtonTarget computed earlier, and resets the fade colours at alpha 0.25. It does nothing
    /// when buttonValue is 0.
    /// </summary>
    public void ButtonGlow() {
        if (buttonValue != 0) {
            foreach (GameObject tile in GameObject.FindGameObjectsWithTag("Tile")) {
                if (tile != null && tile.GetComponent<Tiles>().buttonIndex == buttonValue) {
                    tile.GetComponentInChildren<SkinnedMeshRenderer>().material.color = tile.GetComponent<Tiles>().color;
                    tile.GetComponent<Tiles>().start = tile.GetComponent<Tiles>().color;
                    tile.GetComponent<Tiles>().transparent = new Color(tile.GetComponent<Tiles>().color.r, tile.GetComponent<Tiles>().color.g, tile.GetComponent<Tiles>().color.b, 0.25f);
                    tile.GetComponent<Tiles>().glow = 1;
                }
            }
        }
    }

    void Update() {

        if (fading) { //zanikanie kafelka
            // Color.Lerp clamps its factor, so a small overshoot of alpha past 1 holds the fully
            // faded colour.
            gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.color = Color.Lerp(start, transparent, alpha);
            if (alpha < 1) {
                alpha += Time.smoothDeltaTime;
            }
        }

        if (!fading) {
            // A route of a single entry does not count, so no tile is highlighted until the route
            // has at least two tiles.
            if (player.GetComponent<Character>().route.Count > 1) {  //zaznaczanie sciezki
                if (player.GetComponent<Character>().route.Contains(gameObject)) {
                    gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.color = Color.yellow;
                }
                else {
                    gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.color = start;
                }
            }
            else {
                gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.color = start;
            }
            // Runs after the player's block, so whatever it writes replaces the player's highlight
            // in the same frame.
            if (player.GetComponent<Character>().CloneActive) {
                if (clone.GetComponent<CloneCharacter>().route.Count > 1) {
                    if (clone.GetComponent<CloneCharacter>().route.Contains(gameObject)) {
                        gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.color = Color.yellow;
                    }
                    else {
                        gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.color = start;
                    }
                }
                else {
                    gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.color = start;
                }
            }
        }

        // Comes after the route block, so during an unfade it overrides the start colour that
        // block just wrote, until alpha reaches 1.
        if (unfade && (alpha < 1)) {
            gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.color = Color.Lerp(transparent, start, alpha);
            if (alpha < 1) {
                alpha += Time.smoothDeltaTime;
            }
        }


        // Range is measured in the XZ plane only, with a radius of 0.09. The player is checked
        // first; the clone is checked only when the player is not on the button.
        if (Tiletype == 2) { //przelacznik
            Vector2 tilepos = new Vector2(transform.position.x, transform.position.z);
            Vector2 playerpos = new Vector2(player.transform.position.x, player.transform.position.z);
            Vector2 clonepos = Vector2.zero;
            if (player.GetComponent<Character>().Clone) {
                clonepos = new Vector2(clone.transform.position.x, clone.transform.position.z);
            }
            if (Vector2.Distance(tilepos, playerpos) < 0.09) {
                if (!swapped) { //zeby nie swapowal sie co frame
                    // Example: a button with buttonValue 3 swaps every tile whose buttonIndex is
                    // 3, and calls Stop once for each tile it swaps.
                    foreach (GameObject tile in GameObject.FindGameObjectsWithTag("Tile")) {
                        if (tile != null && tile.GetComponent<Tiles>().buttonIndex == buttonValue) {
                            tile.GetComponent<Tiles>().Swap();
                            swapped = true;
                            player.GetComponent<Character>().Stop(gameObject);
                        }
                    }
                    ;
                }
            }
            else if (player.GetComponent<Character>().Clone && Vector2.Distance(tilepos, clonepos) < 0.09) {
                if (!swapped) { //zeby nie swapowal sie co frame
                    foreach (GameObject tile in GameObject.FindGameObjectsWithTag("Tile")) {
                        if (tile != null && tile.GetComponent<Tiles>().buttonIndex == buttonValue) {
                            tile.GetComponent<Tiles>().Swap();
                            swapped = true;
                            clone.GetComponent<CloneCharacter>().Stop(gameObject);
                        }
                    }
                    ;
                }
            }
            else {
                // Leaving the button re-arms it, so stepping off and on again toggles the targets
                // back.
                swapped = false;
            }
        }


        if (Tiletype == 3) { //portale
            Vector2 tilepos = new Vector2(transform.position.x, transform.position.z);
            Vector2 playerpos = new Vector2(player.transform.position.x, player.transform.position.z);
            Vector2 clonepos = Vector2.zero;
            if (player.GetComponent<Character>().Clone) {
                clonepos = new Vector2(clone.transform.position.x, clone.transform.position.z);
            }
            if (Vector2.Distance(tilepos, playerpos) < 0.09) {
                if (!ported) { //zeby portal nie dzialal co frame
                    foreach (GameObject tile in GameObject.FindGameObjectsWithTag("Tile")) { //znajdz sasiedni portal
                        // The call passes the destination tile first and this portal second. Every
                        // other tile with the same teleportIndex that the loop finds gets its own
                        // Teleport call.
                        if (tile != null && tile != gameObject && tile.GetComponent<Tiles>().teleportIndex == teleportIndex) {
                            player.GetComponent<Character>().Teleport(tile, gameObject);
                            ported = true;
                            player.GetComponent<Character>().Stop(gameObject);
                            // Points the camera at whichever character moved.
                            Camera.main.GetComponent<CameraToCharacter>().target = GameObject.Find("Character");
                            Camera.main.GetComponent<CameraToCharacter>().timer = 0.1f;
                        }
                    }
                }
            }
            else if (player.GetComponent<Character>().Clone && Vector2.Distance(tilepos, clonepos) < 0.09) {
                if (!ported) { //zeby portal nie dzialal co frame
                    foreach (GameObject tile in GameObject.FindGameObjectsWithTag("Tile")) { //znajdz sasiedni portal
                        if (tile != null && tile != gameObject && tile.GetComponent<Tiles>().teleportIndex == teleportIndex) {
                            clone.GetComponent<CloneCharacter>().Teleport(tile, gameObject);
                            ported = true;
                            clone.GetComponent<CloneCharacter>().Stop(gameObject);
                            Camera.main.GetComponent<CameraToCharacter>().target = GameObject.Find("Clone");
                            Camera.main.GetComponent<CameraToCharacter>().timer = 0.1f;
                        }
                    }
                }
            }
            else {
                ported = false;
            }
        }


        // Uses a wider 0.25 radius and has no latch, so SwapToFinish and Stop repeat every frame
        // while the player stays on the tile. Only the player is checked, not the clone.
        if (Tiletype == 4) { //wykrywanie wejscia gracza na finish
            Vector2 tilepos = new Vector2(transform.position.x, transform.position.z);
            Vector2 playerpos = new Vector2(player.transform.position.x, player.transform.position.z);
            if (Vector2.Distance(tilepos, playerpos) < 0.25) {
                Camera.main.GetComponent<GameGUI>().SwapToFinish();
                player.GetComponent<Character>().Stop(gameObject);
            }
        }


    }

    public void Swap() { //animacja zanikania, zaczyna sie na becie przy pierwszym uzyciu
        if (breaking) {
            return;
        }
        // The first call starts fading out and the next call fades back in. Each call restarts
        // alpha at 0.
        if (!fading) {
            fading = true;
            unfade = false;
            alpha = 0f;
            if (Tiletype == 2) {
                // Called after fading is updated, because ButtonTarget reads it to choose between
                // button[12] and the numbered button material.
                ButtonTarget(buttonIndex); //jesli przycisk to wypychanie celu przycisku
            }
        }
        else {
            fading = false;
            unfade = true;
            alpha = 0f;
            if (Tiletype == 2) {
                ButtonTarget(buttonIndex);
                color = new Color(1, 1, 1);
                gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.color = color;
                start = gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.color;
                transparent = new Color(color.r, color.g, color.b, 0.3f);
            }
        }
    }

    /// <summary>
    /// Finish and infinite tiles ignore hits, and so do buttons and portals. A default or
    /// single-hit tile falls through to the hit count without changing its material.
    /// </summary>
    public void Collapse() {
        if (Tiletype == 0 || Tiletype == 4) {
            return;
        }
        if (Tiletype == 1) {
            // Random.Range with ints excludes 100, so the draw is 1..99 and cracked1 comes up on
            // 49 of those 99 values.
            if (Random.Range(1, 100) % 2 == 0) {
                GetComponentInChildren<SkinnedMeshRenderer>().material = cracked1;
            }
            else {
                GetComponentInChildren<SkinnedMeshRenderer>().material = cracked2;
            }
        }
        else if (Tiletype == 2) {
            return;
        }
        else if (Tiletype == 3) {
            return;
        }

        // Example: after TwoHits sets hits to 2, the first hit leaves 1 and plays Break, and the
        // second hit fades the tile and plays Destroy.
        if (hits > 1) {
            hits = hits - 1;
            gameObject.GetComponent<TileAnimationEvents>().Break();
        }
        else {
            fading = true;
            unfade = false;
            alpha = 0f;
            breaking = true;
            gameObject.GetComponent<TileAnimationEvents>().Destroy();
        }
    }

    public void Destroyed() {
        Destroy(gameObject);
    }


    /// <summary>
    /// Turns the tile into one that breaks on its next hit: hits becomes 1 and Tiletype becomes -1.
    /// A button target keeps its target texture instead of a cracked material.
    /// </summary>
    public void Single() {
        gameObject.GetComponent<TileAnimationEvents>().Break();
        if (buttonIndex != 0) {    //oznaczanie celu przycisku
            GetComponentInChildren<SkinnedMeshRenderer>().material.mainTexture = tex[2];
        }
        else if (Random.Range(1, 100) % 2 == 0) {
            GetComponentInChildren<SkinnedMeshRenderer>().material = cracked1;
        }
        else {
            GetComponentInChildren<SkinnedMeshRenderer>().material = cracked2;
        }
        Tiletype = -1;
        hits = 1;
        saveValue = 1;
    }

    /// <summary>
    /// Records the tile in the Loader's StartFaded list, then starts it fading out at once.
    /// </summary>
    public void Fade() {
        GameObject.Find("Grid").GetComponent<Loader>().StartFaded.Add(gameObject);
        Swap();
    }

    public void TwoHits() {
        Tiletype = 1;
        hits = 2;
        GetComponentInChildren<SkinnedMeshRenderer>().material = uncracked;
        saveValue = 2;
    }
    public void Infintie() {
        Tiletype = 0;
        GetComponentInChildren<SkinnedMeshRenderer>().material = infinite;
        saveValue = 3;
    }
    /// <summary>
    /// Changing the tag removes the tile from the "Tile" searches that buttons and portals make.
    /// </summary>
    public void Starter() {
        tag = "Start";
        GetComponentInChildren<SkinnedMeshRenderer>().material = startmat;
        saveValue = 4;
    }
    public void Finish() {
        Tiletype = 4;
        GetComponentInChildren<SkinnedMeshRenderer>().material = finish;
        saveValue = 5;
    }
    public void CloneStarter() {
        tag = "CloneStart";
        GetComponentInChildren<SkinnedMeshRenderer>().material = startmat;
        saveValue = 7;
    }

    public void Collectable() {
        GameObject collect = Instantiate(CollectablePrefab, new Vector3(transform.position.x, 0.025f, transform.position.z), Quaternion.identity);
        // The tile's GameObject name must parse as an int, otherwise int.Parse throws a
        // FormatException.
        collect.GetComponent<Collectables>().tile = int.Parse(gameObject.name);
    }

    public void Button(int buttonNumber) {  //kolejne przyciski maja inne materialy
        buttonValue = buttonNumber;
        gameObject.layer = 11;
        Tiletype = 2;
        saveValue = 8;
        // A tile that is already a button target shows button[12] instead of its numbered
        // material.
        if (buttonIndex == 0) {
            GetComponentInChildren<SkinnedMeshRenderer>().material = button[buttonValue - 1];
        }
        else {
            GetComponentInChildren<SkinnedMeshRenderer>().material = button[12];
        }
    }

    /// <summary>
    /// Picks a texture by type, then a colour by button number. Numbers outside 1..11 keep green,
    /// and a button that is not faded turns white. The result becomes start, and the same colour at
    /// alpha 0.3 becomes the faded colour.
    /// </summary>
    public void ButtonTarget(int buttonNumber) { //kolejne cele maja inne materialy
        buttonIndex = buttonNumber;
        color = Color.green;
        if (Tiletype == 0) {
            GetComponentInChildren<SkinnedMeshRenderer>().material.mainTexture = tex[0];
        }
        else if (Tiletype == 1) {
            GetComponentInChildren<SkinnedMeshRenderer>().material.mainTexture = tex[1];
        }
        else if (Tiletype == 2) { //przyciski
            if (fading) {
                GetComponentInChildren<SkinnedMeshRenderer>().material = button[12];
            }
            else {
                GetComponentInChildren<SkinnedMeshRenderer>().material = button[buttonValue - 1];
            }
        }
        else {
            GetComponentInChildren<SkinnedMeshRenderer>().material.mainTexture = tex[2];
        }

        if (Tiletype == 2 && !fading) {
            color = new Color(1, 1, 1);
        }
        else if (buttonNumber == 1) {
            color = new Color(0.0739f, 0.02285f, 1);
        }
        else if (buttonNumber == 2) {
            color = new Color(0.631f, 0, 0.082f);
        }
        else if (buttonNumber == 3) {
            color = new Color(0, 0.925f, 0.725f);
        }
        else if (buttonNumber == 4) {
            color = new Color(0.243f, 0.937f, 0);
        }
        else if (buttonNumber == 5) {
            color = new Color(0.419f, 0, 0.737f);
        }
        else if (buttonNumber == 6) {
            color = new Color(0.929f, 0.364f, 0);
        }
        else if (buttonNumber == 7) {
            color = new Color(1, 0.16f, 0.682f);
        }
        else if (buttonNumber == 8) {
            color = new Color(0, 0.5f, 0.219f);
        }
        else if (buttonNumber == 9) {
            color = new Color(1, 0.411f, 0.29f);
        }
        else if (buttonNumber == 10) {
            color = new Color(0.933f, 1, 0.039f);
        }
        else if (buttonNumber == 11) {
            color = new Color(0, 0.65f, 0.909f);
        }

        gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.color = color;
        start = gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.color;
        transparent = new Color(color.r, color.g, color.b, 0.3f);
    }

    /// <summary>
    /// Sets the portal texture and layer 12, and adds the number to the Loader's
    /// TeleportTargetValues list.
    /// </summary>
    public void Teleport(int Number) { //kolejne portale maja inne materialy
        teleportIndex = Number;
        Tiletype = 3;
        GetComponentInChildren<SkinnedMeshRenderer>().material.mainTexture = teleporttex[Number];
        gameObject.layer = 12;
        saveValue = 9;
        GameObject.Find("Grid").GetComponent<Loader>().TeleportTargetValues.Add(Number);

    }
}
