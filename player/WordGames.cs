using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    public partial class Scene
    {
        private GameObject wordPrefab, slotPrefab;

        private GameObject Game4Screen() { return WordGame<Game4Manager>("Game4Screen").gameObject; }

        /// <summary>Game4's screen plus the yes/no buttons (Yesbuttton/NoButton, spelled so) and the sound button.</summary>
        private GameObject Game8Screen()
        {
            var game = WordGame<Game8Manager>("Game8Screen");
            var t = game.transform;
            game.yesButton = OnClick(Button("YesButton", t, "Yes", -700, 0), game, "Yesbuttton").gameObject;
            game.noButton = OnClick(Button("NoButton", t, "No", 700, 0), game, "NoButton").gameObject;
            game.soundButton = Button("SoundButton", t, null, -700, 280).gameObject;
            return game.gameObject;
        }

        /// <summary>A sentence game: picture, question on the subtitle bar, slot and tile grids, hint hand, result bar.</summary>
        private T WordGame<T>(string name) where T : BaseLesson
        {
            var game = Add<T>(Go(name, Prefabs.transform));
            var t = game.transform;
            Set(game, "foto", Image("Picture", t, null, 0, 300).gameObject);
            var bar = Image("SubtitleBar", t, null, 0, 120);
            Set(game, "altYaziBar", bar.gameObject);
            Set(game, "soruYazi", Text("Question", bar.transform));
            Set(game, "hayaletKelimePaneli", Grid("Slots", t, -60));
            Set(game, "kelimePaneli", Grid("Words", t, -280));
            Set(game, "hayaletKelimePrefab", slotPrefab ?? (slotPrefab = Tile("Slot", new Sprite[0], typeof(Slote2))));
            Set(game, "kelimePrefab", wordPrefab ?? (wordPrefab = Tile("Word", new[] { Sprite("tile1"), Sprite("tile2"), Sprite("tile3") }, typeof(SurukleBirak2))));
            GameBase(game, t);
            foreach (var s in new[] { "tutmaSes", "yapismaSes" }) Set(game, s, Clip(s, 0.3f));
            return game;
        }

        private GameObject Grid(string name, Transform parent, float y)
        {
            var grid = Add<GridLayoutGroup>(Go(name, parent, 0, y));
            grid.cellSize = new Vector2(220, 90);
            grid.constraintCount = 6;
            return grid.gameObject;
        }

        /// <summary>A word tile or slot prefab: Image, KellimePrefab with its Text, and the drag or drop part.</summary>
        private GameObject Tile(string name, Sprite[] sprites, System.Type part)
        {
            var go = Go(name, Prefabs.transform);
            Add<Image>(go);
            var word = Add<KellimePrefab>(go);
            word.sprites = sprites;
            word.yazi = Text("Text", go.transform);
            go.AddComponent(part);
            Add<TileName>(go);
            return go;
        }
    }

    /// <summary>Host aid, not in the Unity scene: names a tile clone "Word:text" and a slot clone "SlotN" (its place), so a user can drag by name.</summary>
    public class TileName : MonoBehaviour
    {
        private void Start()
        {
            var word = GetComponent<KellimePrefab>();
            name = GetComponent<Slote2>() != null ? "Slot" + (word.id + 1) : "Word:" + word.yazi.text;
        }
    }
}
