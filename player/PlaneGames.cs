/*
 * Builds the three plane game screens as prefabs under Prefabs, laid out in three columns. Game1
 * and Game6 go through DragPlaneGame, which adds a slot and a draggable card per column. Only when
 * it is given a Game6Manager does it add a sound button under each card. Game5 instead makes three
 * tappable boxes. Each path ends in PlaneGame, which adds the two planes whose flight animation
 * calls back into the game, then the stars effect, the title bar, GameBase and the sounds.
 */
using System.Collections.Generic;
using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The plane games: a plane brings three pictures and the words are dragged onto them (Game1,
    /// Game6 with sound buttons), or it brings three boxes and the spoken one is tapped (Game5).
    /// </summary>
    public partial class Scene
    {
        /// <summary>
        /// Column x positions; every three-item loop here indexes this array, so a fourth item
        /// would need a fourth entry.
        /// </summary>
        private static readonly float[] PlaneGameX = { -500, 0, 500 };

        /// <summary>
        /// Passing null as the sayer leaves Game1 without sound buttons.
        /// </summary>
        private GameObject Game1Screen() { return DragPlaneGame(Add<Game1Manager>(Go("Game1Screen", Prefabs.transform)), null); }

        private GameObject Game6Screen()
        {
            var game = Add<Game6Manager>(Go("Game6Screen", Prefabs.transform));
            return DragPlaneGame(game, game);
        }

        private GameObject Game5Screen()
        {
            var game = Add<Game5Manager>(Go("Game5Screen", Prefabs.transform));
            game.questions = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                var box = Button("Box" + (i + 1), game.transform, null, PlaneGameX[i], 100);
                Add<Animator>(box.gameObject);
                var question = Add<Game5Question>(box.gameObject);
                question.game5Manager = game;
                question.resim = Image("Picture", box.transform).gameObject;
                question.yazi = Text("Text", box.transform).gameObject;
                // The array keeps the box objects in column order, and each box's click goes to
                // its own Game5Question.
                game.questions[i] = OnClick(box, question, "ButtonClicked").gameObject;
            }
            game.soundButton = Button("SoundButton", game.transform, null, 0, -250).gameObject;
            return PlaneGame(game);
        }

        /// <summary>Slots (SoruPrefab, Slote) above; below, cards (CevapPrefab, SurukleBirak) in holders that animate in.</summary>
        private GameObject DragPlaneGame(BaseLesson game, Game6Manager sayer)
        {
            GameObject[] questions = new GameObject[3], answers = new GameObject[3], cards = new GameObject[3];
            var soundButtons = new List<GameObject>();
            for (int i = 0; i < 3; i++)
            {
                var slot = questions[i] = Image("Question" + (i + 1), game.transform, "slot", PlaneGameX[i], 150).gameObject;
                Add<Animator>(slot);
                Add<Slote>(slot);
                var soru = Add<SoruPrefab>(slot);
                soru.resim = Image("Picture", slot.transform).gameObject;
                soru.yazi = Text("Text", slot.transform).gameObject;

                var holder = answers[i] = Go("Answer" + (i + 1), game.transform, PlaneGameX[i], -250);
                Add<Animator>(holder);
                var card = cards[i] = Image("Card" + (i + 1), holder.transform, "card").gameObject;
                Add<CanvasGroup>(card);
                Add<SurukleBirak>(card);
                var cevap = Add<CevapPrefab>(card);
                cevap.yazi = Text("Text", card.transform).gameObject;
                // Without a sayer the iteration stops here, so Game1 cards get no gameManager and
                // no sound button.
                if (sayer == null) continue;
                cevap.gameManager = sayer;
                soundButtons.Add(OnClick(Button("Sound" + (i + 1), holder.transform, null, 0, -100), cevap, "Say").gameObject);
            }
            // The three arrays are parallel: index i holds the slot, the animated holder and the
            // card of column i.
            Set(game, "questions", questions);
            Set(game, "answers", answers);
            Set(game, "answersDrag", cards);
            if (sayer != null) sayer.soundButtons = soundButtons;
            return PlaneGame(game);
        }

        /// <summary>What the three games share: the planes with their flight's animation events, the hint hand, the result and the sounds.</summary>
        private GameObject PlaneGame(BaseLesson game)
        {
            var planes = new List<GameObject>();
            for (int i = 0; i < 2; i++)
            {
                // Two planes, one on each side: x = -700 for the first, 700 for the second.
                var plane = Image("Plane" + (i + 1), game.transform, "plane", i == 0 ? -700 : 700, 420).gameObject;
                var flight = Add<Animator>(plane);
                // Events on the "uc" clip fire in this order: Goster with 0, 1 and 2 at 0.5, 1 and
                // 1.5 s, then Cevaplar at 2 s, then UcakBasaDon at 2.5 s.
                for (int k = 0; k < 3; k++) flight.AddClipEvent("uc", 0.5f * (k + 1), "Goster", k);
                flight.AddClipEvent("uc", 2f, "Cevaplar");
                flight.AddClipEvent("uc", 2.5f, "UcakBasaDon");
                Add<UcakAnimasyon>(plane).bolumYonetimi = game.gameObject;
                planes.Add(plane);
            }
            Set(game, "planes", planes);
            Set(game, "ps", Effect("Stars"));
            game.startBar = Image("TitleBar", game.transform, null, 0, 480).gameObject;
            GameBase(game, game.transform);
            foreach (var sound in new[] { "questionSound", "answerSound", "planeSound" })
                Set(game, sound, Clip(sound));
            return game.gameObject;
        }
    }
}
