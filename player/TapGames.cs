/*
 * Builds the tap game screens as prefabs under Prefabs. Game2Screen sets up the crab, the spawn
 * points, six target spots, two word prefabs and the sentence bar, then runs GameBase. AnswerGame
 * builds the teachers, board, question and three answer buttons shared by Game3 and Game7.
 * Game7Screen then adds a listen button to each answer it made. WordName renames each swimming
 * word every frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>Names a swimming word after its text, so the user taps it by its word; a tapped word swimming away is "Tapped".</summary>
    public class WordName : MonoBehaviour
    {
        public RastgeleHareket word;
        /// <summary>
        /// Runs every frame, so the name follows the word's text as it changes and becomes "Tapped"
        /// once bitti is set.
        /// </summary>
        private void Update() { name = word.bitti ? "Tapped" : word.yazi.GetComponent<Text>().text; }
    }

    public partial class Scene
    {
        /// <summary>Game2: the crab shows the picture; the sentence's words swim about and are tapped in order.</summary>
        private GameObject Game2Screen()
        {
            var root = Go("Game2Screen", Prefabs.transform);
            var t = root.transform;
            var g = Add<Game2Manager>(root);
            // The crab starts at x = -1000, to the left of its CrabSpot at x = -620.
            var crab = Image("Crab", t, "crab", -1000, 250);
            var yengec = Add<Yengec>(crab.gameObject);
            yengec.hedefNokta = Go("CrabSpot", t, -620, 250);
            yengec.foto = Image("CrabPicture", crab.transform).gameObject;
            yengec.yazi = Text("CrabCaption", crab.transform, "", 0, -120).gameObject;
            g.yengec = crab.gameObject;
            g.leftSpawnPoint = Go("LeftSpawn", t, -1100);
            g.rightSpawnPoint = Go("RightSpawn", t, 1100);
            g.allSpawnPoint = Go("Sea", t);
            // Two rows of three: x = -250 + 400 * (i % 3) gives -250, 150 and 550. The y value is
            // 200 for spots 1 to 3 and -100 for spots 4 to 6, so spot 5 (i = 4) sits at (150,
            // -100).
            g.targetPoints = Enumerable.Range(0, 6).Select(i => Go("Spot" + (i + 1), t, -250 + 400 * (i % 3), i < 3 ? 200 : -100)).ToArray();
            g.wordPrefabs = new[] { WordPrefab("FishWord"), WordPrefab("ShellWord") };
            var sentence = Image("SentenceBar", t, null, 0, -420);
            g.startBar = sentence.gameObject;
            g.startText = Text("SentenceText", sentence.transform).gameObject;
            GameBase(g, t);
            return root;
        }

        private GameObject WordPrefab(string name)
        {
            // The sprite name is the lowercased prefab name, so "FishWord" uses "fishword".
            var word = Image(name, Prefabs.transform, name.ToLower()).gameObject;
            var r = Add<RastgeleHareket>(word);
            r.yazi = Text("Text", word.transform).gameObject;
            Add<WordName>(word).word = r;
            return word;
        }

        /// <summary>Game3: the teacher asks about the board; one of three answers is right.</summary>
        private GameObject Game3Screen() { return AnswerGame<Game3Manager>("Game3Screen"); }

        /// <summary>Game7: Game3 with a listen button on every answer.</summary>
        private GameObject Game7Screen()
        {
            var root = AnswerGame<Game7Manager>("Game7Screen");
            var g = root.GetComponent<Game7Manager>();
            // Reads the answers that AnswerGame stored, so it relies on that call having set them.
            // Each answer gets a button named by its letter ("ListenB" for i = 1) at y = 80 inside
            // the answer, and its click calls Sayy.
            g.answersSoundButtons = g.answers.Select((a, i) =>
            {
                var b = Button("Listen" + "ABC"[i], a.transform, null, 0, 80);
                var data = Add<Game7SoundData>(b.gameObject);
                data.game7Manager = g;
                return OnClick(b, data, "Sayy").gameObject;
            }).ToArray();
            // soundButtons holds the same button objects as answersSoundButtons, copied into a
            // list.
            g.soundButtons = g.answersSoundButtons.ToList();
            g.soundButton = Button("SoundButton", root.transform, null, 250, 430).gameObject;
            return root;
        }

        private GameObject AnswerGame<T>(string name) where T : BaseLesson
        {
            var root = Go(name, Prefabs.transform);
            var t = root.transform;
            var g = Add<T>(root);
            var teachers = new List<GameObject>();
            for (int i = 1; i <= 3; i++)
            {
                // All three teachers share one spot at (-750, -100); each gets a head and two
                // animated arms.
                var teacher = Image("Teacher" + i, t, "teacher" + i, -750, -100).gameObject;
                var o = Add<Ogretmen>(teacher);
                o.kafa = Image("Head", teacher.transform, "head", 0, 160).gameObject;
                o.isaretKol = Add<Animator>(Image("PointingArm", teacher.transform, "arm", 90, 60).gameObject);
                o.sagKol = Add<Animator>(Image("RightArm", teacher.transform, "arm", -90, 60).gameObject);
                teachers.Add(teacher);
            }
            Set(g, "teachers", teachers);
            var board = Image("Board", t, "board", 250, 200);
            Set(g, "boardImage", Image("BoardPicture", board.transform));
            Set(g, "imageText", Text("BoardText", board.transform));
            Set(g, "questionText", Text("QuestionText", t, "", 250, -80));
            var answers = new GameObject[3];
            var texts = new Text[3];
            for (int i = 0; i < 3; i++)
            {
                // Answers sit at x = -350, 150 and 650, and each click calls KelimeTiklandi with
                // the clicked button's own GameObject.
                var b = Button("Answer" + "ABC"[i], t, null, -350 + 500 * i, -330);
                Add<CevapDugme>(b.gameObject);
                answers[i] = OnClick(b, g, "KelimeTiklandi", b.gameObject).gameObject;
                texts[i] = Text("Text", b.transform);
                // The same objects also go to answerBar1 to answerBar3, numbered from 1.
                Set(g, "answerBar" + (i + 1), answers[i]);
            }
            Set(g, "answers", answers);
            Set(g, "answersTexts", texts);
            GameBase(g, t);
            return root;
        }
    }
}
