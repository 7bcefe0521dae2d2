// Menu-side objects the tests need, built with the example's helpers (Scenes.Obj, Text, Box).
using UnityEngine;

public static class Builders
{
    /// <summary>A clickable object with a collider and the given script.</summary>
    public static T Clickable<T>(string name, Transform parent, float x, float y) where T : MonoBehaviour, new()
    {
        // The 1 × 1 box gives Host.Click something to hit at (x, y). The script is added last,
        // onto an object that already has its name, parent, position and collider.
        GameObject go = Scenes.Obj(name, parent, x, y);
        Scenes.Box(go, 1f, 1f);
        return go.AddComponent<T>();
    }

    public static ButtonBehaviour Button(ButtonBehaviour.buttonType type, Transform parent, float x, float y, int levelToLoad = 0)
    {
        // The object is named after the enum value, so each button type gets its own name in the
        // scene.
        ButtonBehaviour b = Clickable<ButtonBehaviour>(type.ToString(), parent, x, y);
        b.TypeOFButton = type;
        b.LevelToLoad = levelToLoad;
        return b;
    }

    /// <summary>An inactive loader: a LoadScene with its spinner child.</summary>
    public static LoadScene Loader(string scene)
    {
        // The loader is created inactive, so LoadScene's Awake and Update wait until something
        // switches it on. The Spinner child already exists when the component is added.
        GameObject go = Scenes.Obj("Loader", active: false);
        Scenes.Obj("Spinner", go.transform);
        LoadScene l = go.AddComponent<LoadScene>();
        l.levelName = scene;
        l.rotateSpeed = 90f;
        return l;
    }

    /// <summary>The save-slot screen: three slots of three labels (level, crystals, coins).</summary>
    public static SaveSlots SlotScreen(GameObject menu)
    {
        // The screen also starts inactive. Slots sit at x = −4, 0 and 4 for i = 0, 1 and 2, and
        // each slot's three labels sit at y = 0, −1 and −2.
        GameObject screen = Scenes.Obj("SaveSlots", active: false);
        for (int i = 0; i < 3; i++)
        {
            Transform slot = Scenes.Obj("Slot" + (i + 1), screen.transform, -4 + 4 * i, 0).transform;
            for (int j = 0; j < 3; j++) Scenes.Text("Label" + j, slot, 0, -j);
        }
        SaveSlots s = screen.AddComponent<SaveSlots>();
        s.mnPat = menu;
        return s;
    }
    /// <summary>
    /// This reads by child index, so slot 0 is Slot1 and label j is Labelj. It depends on the slots
    /// being the screen's first children, in the order they were built.
    /// </summary>
    public static string Label(SaveSlots s, int slot, int label) { return s.transform.GetChild(slot).GetChild(label).GetComponent<TextMesh>().text; }

    public static RuletkaCard Card(RuletkaCard.CardType type, Transform parent = null)
    {
        GameObject go = Scenes.Obj(type.ToString(), parent);
        Scenes.Text("Value", go.transform);
        RuletkaCard c = go.AddComponent<RuletkaCard>();
        c.CrdTp = type;
        c.STP = Scenes.Clips(2);
        return c;
    }

    /// <summary>The roulette: a strip of 15 points 2 units apart, its labels, the award, win-back and buy cards.</summary>
    public static Ruletka Roulette(params RuletkaCard.CardType[] kinds)
    {
        // The root is inactive, so the roulette's scripts stay idle until it is turned on.
        GameObject root = Scenes.Obj("Roulette", active: false);
        Ruletka r = root.AddComponent<Ruletka>();
        r.line = Scenes.Obj("Line", root.transform).transform;
        r.CardsSpPnts = new Transform[15];
        // Points run from x = −14 (i = 0) to x = 14 (i = 14) in steps of 2.
        for (int i = 0; i < 15; i++) r.CardsSpPnts[i] = Scenes.Obj("Point" + i, root.transform, -14 + 2 * i, 0).transform;
        r.cards = new GameObject[kinds.Length];
        // Each kind becomes a prefab built from its own Card, in the order given.
        for (int i = 0; i < kinds.Length; i++) r.cards[i] = Scenes.Prefab(Card(kinds[i]).gameObject);
        Transform panel = Scenes.Obj("Panel", root.transform, active: false).transform;
        r.valuesMeshs = new TextMesh[13];
        for (int i = 0; i < 13; i++)
        {
            // Slot 6 is a bare text on the root. Every other slot gets its own holder at (0, −3).
            if (i == 6) { r.valuesMeshs[i] = Scenes.Text("Hint", root.transform); continue; }
            // Only holders 0, 1, 4 and 11 start active, and 11 sits under the inactive panel.
            // Holders 7, 9, 10 and 12 start hidden.
            Transform holder = Scenes.Obj("Holder" + i, i == 11 ? panel : root.transform, 0, -3, active: i < 2 || i == 4 || i == 11).transform;
            r.valuesMeshs[i] = Scenes.Text("Label" + i, holder);
        }
        GameObject loader = Loader("Intro").gameObject;
        // The button cards go on the holders of text slots: 12 holds the award, 10 the win-back
        // and 9 the advert.
        RuletkaCard award = r.valuesMeshs[12].transform.parent.gameObject.AddComponent<RuletkaCard>();
        award.CrdTp = RuletkaCard.CardType.PickAward;
        award.ActiveDeactiveObgs = new[] { root, loader };
        Scenes.Box(award.gameObject, 2f, 1f);
        RuletkaCard winBack = r.valuesMeshs[10].transform.parent.gameObject.AddComponent<RuletkaCard>();
        winBack.CrdTp = RuletkaCard.CardType.ReturnLosig;
        // The win-back's list holds holder 9, the award and holder 7. The award's list holds the
        // roulette root and the loader.
        winBack.ActiveDeactiveObgs = new[] { r.valuesMeshs[9].transform.parent.gameObject, award.gameObject, r.valuesMeshs[7].transform.parent.gameObject };
        Scenes.Box(winBack.gameObject, 2f, 1f);
        winBack.transform.localPosition = new Vector3(3, -3, 0);
        // The advert holder moves to (−3, −3), mirroring the win-back card at (3, −3).
        Scenes.Box(r.valuesMeshs[9].transform.parent.gameObject, 2f, 1f).transform.localPosition = new Vector3(-3, -3, 0);
        Reclam ad = r.valuesMeshs[9].transform.parent.gameObject.AddComponent<Reclam>();
        ad.myReclamType = Reclam.reclTp.reclShowWithPlus;
        ad.FSCounter = root;
        ad.ErMes = Scenes.Message("No video");
        return r;
    }
}
