/*
 * Builds three lesson screens as prefabs under Prefabs: the multiple-choice test, the PDF viewer
 * and the Plus lesson. Each creates its root, adds its controller and assigns the created parts
 * straight to that controller's members. The test screen wires its option, navigation, check,
 * restart and review buttons to TestManager methods here. The Plus screen only hands over its
 * panels, images, texts and buttons.
 */
using Paroxe.PdfRenderer;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    public partial class Scene
    {
        /// <summary>The test (TestManager): a picture, options A-D, back/next/check/restart, the results panel.</summary>
        private GameObject TestScreen()
        {
            var root = Go("TestScreen", Prefabs.transform);
            var test = Add<TestManager>(root);
            Add<LocalizeParameter>(root);
            test.objectPanelHomeButton = Button("HomeButton", root.transform, null, -860, 470).gameObject;
            var questions = Go("QuestionsPanel", root.transform);
            test.questionsPanel = questions;
            test.questionTitle = Text("QuestionTitle", questions.transform, "Question", 0, 470);
            // The title text is localized through I2's Localize, using a term that holds a
            // {[QuestionId]} placeholder.
            Add<I2.Loc.Localize>(test.questionTitle.gameObject).Term = "Question {[QuestionId]}";
            test.objectImage = Image("QuestionImage", questions.transform, null, 0, 150).gameObject;
            // One option sprite is loaded once and shared by all four buttons.
            var optionSprite = Sprite("option");
            test.options = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                // 'A' + i yields the letters A to D, and the options sit 300 apart at x = -450,
                // -150, 150 and 450.
                var letter = ((char)('A' + i)).ToString();
                var option = Button("Option" + letter, questions.transform, letter, -450 + 300 * i, -250);
                option.GetComponent<Image>().sprite = optionSprite;
                // Each option's click passes its own GameObject to OptionClicked.
                OnClick(option, test, "OptionClicked", option.gameObject);
                test.options[i] = option.gameObject;
            }
            test.selectedSprite = Sprite("selected");
            test.trueSprite = Sprite("true");
            test.backQuestionButton = OnClick(Button("BackQuestionButton", questions.transform, "Back", -800, 0), test, "BackQuestion").gameObject;
            test.nextQuestionButton = OnClick(Button("NextQuestionButton", questions.transform, "Next", 800, 0), test, "NextQuestion").gameObject;
            test.checkButton = OnClick(Button("CheckButton", questions.transform, "Check", 800, -420), test, "CheckButtonClicked").gameObject;
            test.restartButton = OnClick(Button("RestartButton", questions.transform, "Restart", -800, -420), test, "Restart").gameObject;
            // Samples of the selected and right-answer sprites are placed at the top right, each
            // with a caption.
            test.selectedSample = Image("SelectedSample", questions.transform, "selected", 400, 470).gameObject;
            Text("Text", test.selectedSample.transform, "Your answer");
            test.trueSample = Image("TrueSample", questions.transform, "true", 700, 470).gameObject;
            Text("Text", test.trueSample.transform, "Right answer");
            var results = Go("ResultsPanel", root.transform);
            test.resultsPanel = results;
            // The inner Text call makes the label and the outer one makes the count. The count is
            // a child of its label, offset 300 to the right, and starts at "0".
            test.trueText = Text("TrueText", Text("RightLabel", results.transform, "Right", -300, 200).transform, "0", 300);
            test.falseText = Text("FalseText", Text("WrongLabel", results.transform, "Wrong", -300, 50).transform, "0", 300);
            test.emptyText = Text("EmptyText", Text("EmptyLabel", results.transform, "Empty", -300, -100).transform, "0", 300);
            // The Review button is wired to CloseResultPanel but is not kept in a member.
            OnClick(Button("ReviewButton", results.transform, "Review", 0, -300), test, "CloseResultPanel");
            return root;
        }

        /// <summary>The PDF lesson: the viewer with a home button and a share button.</summary>
        private GameObject PdfScreen()
        {
            var root = Go("PdfScreen", Prefabs.transform);
            var pdf = Add<PDFManager>(root);
            var viewer = Add<PDFViewer>(root);
            // Home sits at the top left and share at the top right, the same corners the other
            // screens use.
            pdf.homeButton = OnClick(Button("HomeButton", root.transform, null, -860, 470), pdf, "Home_Button_Click").gameObject;
            var share = Button("ShareButton", root.transform, "Share", 860, 470);
            Add<PaylasDugme>(share.gameObject).pdf = viewer;
            // GetComponent returns the PaylasDugme added just above, so the click goes to Tiklandi
            // on the component that holds the viewer.
            OnClick(share, share.GetComponent<PaylasDugme>(), "Tiklandi");
            return root;
        }

        /// <summary>The Plus lessons (PlusManager): BaseLesson's start panel and object panel, each with a home button.</summary>
        private GameObject PlusScreen()
        {
            var root = Go("PlusScreen", Prefabs.transform);
            var plus = Add<PlusManager>(root);
            plus.selectedColor = new Color(1f, .8f, 0f);
            var start = Go("StartPanel", root.transform);
            plus.startPanel = start;
            plus.startImage = Image("StartImage", start.transform, null, 0, 150);
            plus.startBar = Image("StartBar", start.transform, null, 0, -250).gameObject;
            plus.startText = Text("StartText", plus.startBar.transform).gameObject;
            // The home and start buttons are passed as GameObjects, with no click target attached
            // here.
            plus.startPanelHomeButton = Button("StartHomeButton", start.transform, null, -860, 470).gameObject;
            plus.letStartsButton = Button("LetStartsButton", start.transform, "Start", 0, -420).gameObject;
            var obj = Go("ObjectPanel", root.transform);
            plus.objectPanel = obj;
            plus.objectPanelHomeButton = Button("ObjectHomeButton", obj.transform, null, -860, 470).gameObject;
            plus.objectImage = Image("ObjectImage", obj.transform, null, 0, 100).gameObject;
            plus.objectTitle = Text("ObjectTitle", obj.transform, "", 0, -300).gameObject;
            plus.buttons = Go("Buttons", obj.transform, 0, -420);
            return root;
        }
    }
}
