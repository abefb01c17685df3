/*
 * Runs one lesson screen: it reads the chosen lesson's settings from MenuManager, skins and wires
 * the UI, and steps the learner through rows of content. Awake picks a content table for the
 * lesson type (kalip), then builds rastgeleListe (display order) and kalanlarListe (rows not yet
 * completed). Start loads the row at orderNumber and speaks the intro. Button clicks then go
 * through NextOrBackContent. That method either advances a per-row stage counter (clickCounter)
 * for question types, or moves orderNumber and runs LoadContent then IShowContent. EndChecker
 * removes completed rows, and once none remain the end button appears. EndLesson awards coins,
 * shows the closing panel, then returns home or offers the video.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

#region Special Classes
/// <summary>
/// MonoBehaviour base for every lesson screen. Awake and EndLesson are protected virtual, so a
/// subclass that overrides them must call the base versions to keep the setup and the coin award.
/// </summary>
public class BaseLesson : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// What resim_metindir holds: 0 means resim names an image file.
    /// </summary>
    public enum IMAGE_TYPE
    {
        IMAGE = 0
    }

    /// <summary>
    /// Parent transform for the video panel that ShowYoutubePanel instantiates.
    /// </summary>
    [HeaderAttribute("BASE LESSON VARIABLES")]
    public Transform spawnHolder;

    /// <summary>
    /// Instantiated at most once while applicationManager.youtubePanel is null; the instance is
    /// then kept on applicationManager rather than on this lesson.
    /// </summary>
    public GameObject youtubePanelPrefab;
    /// <summary>
    /// Blinked on and off by HelpTextInfoDelay; Awake hides it.
    /// </summary>
    public GameObject hand;
    public GameObject startPanel;
    public GameObject startPanelHomeButton;
    public Image startImage;
    public GameObject startTitle;
    public GameObject startText;
    public GameObject startBar;
    public GameObject objectPanel;
    public GameObject objectPanelHomeButton;
    public GameObject objectImage;
    public GameObject objectTitle;
    public GameObject objectText;
    public GameObject objectBar;
    /// <summary>
    /// Hidden in Awake and enabled by IStartProcess one second after the intro text starts
    /// speaking.
    /// </summary>
    public GameObject letStartsButton;
    /// <summary>
    /// Its click either advances like Next or replays ActiveSound, depending on
    /// settingsManager.windowMenu; see ListenOrNextButtonClick.
    /// </summary>
    public GameObject listenVoiceOrNextButton;
    /// <summary>
    /// LoadContent makes every Button child non-interactable while a row loads. In BasicStories
    /// lessons, Update hides the whole group after a stretch with no input.
    /// </summary>
    public GameObject buttons;
    public GameObject nextButton;
    public GameObject backButton;
    public GameObject soundButton;
    public GameObject endButton;
    public GameObject voiceRecordButton;
    public GameObject repeatVoiceButton;
    public GameObject hintButton;
    /// <summary>
    /// Hidden by EndChecker once every row has been completed.
    /// </summary>
    public GameObject deleteMemoryButton;
    /// <summary>
    /// The story mask image and Mask are switched off in Awake and switched back on only for the
    /// two ImageAndInfoStories lesson types.
    /// </summary>
    public Image storyMaskImage;
    public Mask storyMask;
    public GameObject storyFrame;

    /// <summary>
    /// Localization key picked in Awake from menuManager.giris_metin; Start resolves it through
    /// ConfigRemoteManager and writes the result into startText.
    /// </summary>
    [NonSerialized]
    internal string firstText;
    [NonSerialized]
    public List<CaltarelConstants.TableClass> ContentList = new List<CaltarelConstants.TableClass>();
    [NonSerialized]
    internal MenuManager menuManager;
    [NonSerialized]
    internal SoundManager soundManager;
    [NonSerialized]
    internal RemoteManager remoteManager;
    [NonSerialized]
    internal SettingsManager settingsManager;
    [NonSerialized]
    internal ApplicationManager applicationManager;
    YoutubeYonetim youtubeYonetim;
    LessonManager lessonManager;
    [NonSerialized]
    internal LanguageManager languageManager;
    ConfigRemoteManager configRemote;
    MessageManager messageManager;


    #region Content
    [NonSerialized]
    internal AudioClip Sound, TextSound, QuestionSound, AnswerSound, QuestionSound2, AnswerSound2, ActiveSound;
    /// <summary>
    /// Last text passed to Speak or SetActiveSound. PlaySound spells it letter by letter for
    /// TextAndInfoDelay when AI sounds are on.
    /// </summary>
    string activeString;
    /// <summary>
    /// Handle to the running PlayLetter coroutine, so that a new spelling run stops the old one
    /// first.
    /// </summary>
    Coroutine coroutine;
    [NonSerialized]
    internal string folderName; //Tüm içerik son dizinde bu eklenmiş halde

    [NonSerialized]
    internal int kategoriid;
    [NonSerialized]
    internal int siraid;
    [NonSerialized]
    internal string bolum;     //1, 2 vs
    [NonSerialized]
    internal int icerikid;
    [NonSerialized]
    internal int sirali; // ardışık mı yoksa rastgele mi
    /// <summary>
    /// Display order as indices into ContentList, built by CreateLists. orderNumber is a position
    /// in this list.
    /// </summary>
    [NonSerialized]
    internal List<int> rastgeleListe; //Sonunda rastgele ya da şıralı şekilde gösterilecek liste
    /// <summary>
    /// Indices still to be completed. It starts as a copy of rastgeleListe, and EndChecker removes
    /// entries; when it is empty the lesson can end.
    /// </summary>
    [NonSerialized]
    internal List<int> kalanlarListe;
    [NonSerialized]
    internal CaltarelConstants.LessonType kalip;   //d kalıpta olan bölüm için
    /// <summary>
    /// Current position in rastgeleListe. OrderChecker wraps it in both directions, so it stays
    /// within 0 to ContentList.Count - 1.
    /// </summary>
    [NonSerialized]
    internal int orderNumber;   //ContentList'te kaçıncı sırada olduğu
    /// <summary>
    /// Stage within the current row for the question and Past lesson types. ResetClickCounter sets
    /// it back to 0 and moves to the next row; OralTencePractice uses it as a two-step toggle.
    /// </summary>
    [NonSerialized]
    internal int clickCounter;  //soru cevap gösterimi için sayac

    /// <summary>
    /// Set by the Helpers.LoadFile callbacks. LoadContent nulls them first and polls until they are
    /// non-null again.
    /// </summary>
    [NonSerialized]
    internal Sprite Image, Image2;
    [NonSerialized]
    internal string Question, Question2, Answer, Answer2, youtubeURL, ImageText, Text;   // Text, Resimli kısımda altta yazacak, Metinli kısımda resimin yerine yazacak veya question
    [NonSerialized]
    internal string[] words;
    /// <summary>
    /// True when the current row's olumlu is 1. It decides how many stages the yes/no question
    /// types take before a row counts as completed.
    /// </summary>
    [NonSerialized]
    internal bool positiveAnswer;

    /// <summary>
    /// Starting colour of objectImage, captured in Awake. SetColorNesneResim changes only its
    /// alpha, so the RGB stays as authored.
    /// </summary>
    [NonSerialized]
    internal Color color;
    [NonSerialized]
    internal Image objectImg;

    #endregion
    /// <summary>
    /// Seconds without input before Update hides the buttons in BasicStories lessons. A value of 0
    /// or less turns the hiding off.
    /// </summary>
    [NonSerialized]
    internal int hideScreenControlTime = 3;
    /// <summary>
    /// Row counter used while Awake merges table3 into ContentList.
    /// </summary>
    [NonSerialized]
    internal int say;
    /// <summary>
    /// Idle time that Update accumulates. It is clamped at hideScreenControlTime once the buttons
    /// are hidden, and reset to 0 on any input.
    /// </summary>
    [NonSerialized]
    internal float hideScreenTime;
    /// <summary>
    /// Set to true by EndChecker when kalanlarListe becomes empty.
    /// </summary>
    [NonSerialized]
    internal bool lessonEnd;

    [NonSerialized]
    internal MenuManager.MenuUI Ui;
    /// <summary>
    /// True from UseHint until Update sees speech end in ImageAndInfoStoriesNoSubtitle. While it is
    /// set, further hint presses are ignored.
    /// </summary>
    [NonSerialized]
    internal bool hintStarted;
    [NonSerialized]
    internal string Word;
    /// <summary>
    /// Direction of the last Next or Back press. OrderChecker reads it, including when
    /// ResetClickCounter moves on after the final stage of a row.
    /// </summary>
    [NonSerialized]
    internal CaltarelConstants.NextBackType nextBackType;
    /// <summary>
    /// The layout values below are captured in Awake so that ResetAnchor can restore them after
    /// SetupAnchor has shifted them.
    /// </summary>
    [NonSerialized]
    internal Vector2 storyMaskOffsetMin, storyMaskOffsetMax;
    [NonSerialized]
    internal Vector3 soundButtonlocalPos, endButtonlocalPos;
    [NonSerialized]
    internal Vector2 objectTextoffsetMin, objectTextoffsetMax;

    /// <summary>
    /// Voicer setting read from PlayerPrefs (default 0). Start switches the voicer to -1 for the
    /// intro, and IStartProcess restores this value.
    /// </summary>
    [NonSerialized]
    internal int voicerTemp;

    [NonSerialized]
    internal TimeSpan timeSpan;
    /// <summary>
    /// startTime is taken at the end of Awake and endTime in EndLesson; the difference in whole
    /// seconds goes to DataManager.SaveLesson.
    /// </summary>
    [NonSerialized]
    internal DateTime startTime, endTime;
    /// <summary>
    /// Keeps the coin award and the SaveLesson call to a single run per lesson instance, even if
    /// the end button is pressed again.
    /// </summary>
    bool endLessonButtonClicked;
    /// <summary>
    /// tempCount counts calls to CalculatePercentage in this session, and tempPercentage is that
    /// count divided by the row count.
    /// </summary>
    [NonSerialized] internal float tempCount;
    [NonSerialized] internal float tempPercentage;

    /// <summary>
    /// Static callback that HomeButtonClick invokes with false just before the lesson is unloaded.
    /// </summary>
    public static UnityAction<bool> checkMenues;
    #endregion

    #region Basic Methods
    /// <summary>
    /// The order here matters: the singletons must be fetched first, the lesson settings copied,
    /// and the UI skinned and hidden; only then can the content table for kalip be chosen, followed
    /// by CreateLists and SetMenu. Each serialized UI reference is optional, and a null one is
    /// skipped.
    /// </summary>
    protected virtual void Awake()
    {
        languageManager = Singleton<LanguageManager>.Instance;
        menuManager = Singleton<MenuManager>.Instance;
        soundManager = Singleton<SoundManager>.Instance;
        remoteManager = Singleton<RemoteManager>.Instance;
        settingsManager = Singleton<SettingsManager>.Instance;
        applicationManager = Singleton<ApplicationManager>.Instance;
        lessonManager = Singleton<LessonManager>.Instance;
        configRemote = Singleton<ConfigRemoteManager>.Instance;
        messageManager = Singleton<MessageManager>.Instance;

        // These copies are read only at this point, so a later change in MenuManager does not
        // affect a lesson that is already open.
        folderName = menuManager.klasorAdi;     // Komple content için root folder
        kalip = menuManager.kalip;  // d kalıbında olan bölüm için türünü tutuyor
        siraid = menuManager.siraid; // d kalıbında olan bölüm için sırasını tutuyor
        bolum = menuManager.bolum; // d kalıbında olan bölüm için sırasını tutuyor
        icerikid = menuManager.icerikid;
        sirali = menuManager.sirali;  // d kalınında sırasız veya sırası geliyor
        youtubeURL = menuManager.youtubeAdres; // youtube url tutuyor
        // menuUi is indexed by siraid - 1, so siraid counts from 1. For example, siraid 3 selects
        // the third entry, and siraid 0 would be out of range.
        Ui = menuManager.menuUi[siraid - 1];

        if (startPanelHomeButton != null) {
            startPanelHomeButton.GetComponent<Image>().sprite = Ui.geriDugmeSprite;
        }

        if (objectPanelHomeButton != null) {
            objectPanelHomeButton.GetComponent<Image>().sprite = Ui.geriDugmeSprite;
        }

        if (startBar != null) {
            startBar.GetComponent<Image>().sprite = Ui.altYaziSprite;
        }

        if (objectBar != null) {
            objectBar.GetComponent<Image>().sprite = Ui.altYaziSprite;
        }

        if (soundButton != null) {
            soundButton.GetComponent<Image>().sprite = Ui.sesDugmeSprite;
        }

        if (backButton != null) {
            backButton.GetComponent<Image>().sprite = Ui.okDugmeSprite;
        }

        if (nextButton != null) {
            nextButton.GetComponent<Image>().sprite = Ui.okDugmeSprite;
        }

        if (endButton != null) {
            endButton.GetComponent<Image>().sprite = Ui.bitirDugmeSprite;
        }

        if (voiceRecordButton != null) {
            // The SesKaydediciDugme component has two child objects: normal gets the record sprite
            // and calisan gets bosSprite.
            voiceRecordButton.GetComponent<SesKaydediciDugme>().normal.GetComponent<Image>().sprite = Ui.kaydetSprite;
        }

        if (voiceRecordButton != null) {
            voiceRecordButton.GetComponent<SesKaydediciDugme>().calisan.GetComponent<Image>().sprite = Ui.bosSprite;
        }

        if (repeatVoiceButton != null) {
            repeatVoiceButton.GetComponent<Image>().sprite = Ui.dinleSprite;
        }

        if (storyFrame != null) {
            storyFrame.GetComponent<Image>().sprite = Ui.cerceveSprite;
        }

        if (hintButton != null) {
            hintButton.GetComponent<Image>().sprite = Ui.bosSprite;
        }

        if (deleteMemoryButton != null) {
            deleteMemoryButton.GetComponent<Image>().sprite = Ui.bosSprite;
        }

        if (objectText != null) {
            objectText.GetComponent<Text>().color = Ui.altYaziBar;
        }

        if (startImage != null) {
            // Takes the first language entry matching caltarelLanguage. With no match, ToArray()[0]
            // throws.
            startImage.sprite = languageManager.languages.Where(s => s.language == languageManager.caltarelLanguage).ToArray()[0].startSprite;
        }

        if (objectImage != null) {
            // The colour is captured before any alpha change, so SetColorNesneResim always starts
            // from the authored tint.
            objectImg = objectImage.GetComponent<Image>();
            color = objectImg.color;
        }

        if (soundButton != null) {
            // The positions and offsets are saved here, before SetupAnchor can move them, so that
            // ResetAnchor has a baseline to return to.
            soundButtonlocalPos = soundButton.transform.localPosition;
        }

        if (endButton != null) {
            endButtonlocalPos = endButton.transform.localPosition;
        }

        if (storyMask != null) {
            storyMaskOffsetMin = storyMask.GetComponent<RectTransform>().offsetMin;
            storyMaskOffsetMax = storyMask.GetComponent<RectTransform>().offsetMax;
        }

        if (objectText != null) {
            objectTextoffsetMin = objectText.GetComponent<RectTransform>().offsetMin;
            objectTextoffsetMax = objectText.GetComponent<RectTransform>().offsetMax;
        }

        if (storyMaskImage != null) {
            storyMaskImage.enabled = false;
        }

        if (storyMask != null) {
            storyMask.enabled = false;
        }

        // Everything starts hidden; the kalip switch below then turns on only what each lesson
        // type uses.
        ChangeMenuVisibility(hand, false);
        ChangeMenuVisibility(storyFrame, false);
        ChangeMenuVisibility(startPanel, false);
        ChangeMenuVisibility(objectPanel, false);
        ChangeMenuVisibility(objectImage, false);
        ChangeMenuVisibility(objectText, false);
        ChangeMenuVisibility(objectBar, false);
        ChangeMenuVisibility(objectTitle, false);
        ChangeMenuVisibility(letStartsButton, false);
        ChangeMenuVisibility(endButton, false);
        ChangeMenuVisibility(repeatVoiceButton, false);
        ChangeMenuVisibility(voiceRecordButton, false);
        ChangeMenuVisibility(hintButton, false);

        ChangeMenuVisibility(soundButton, false);
        ChangeMenuVisibility(backButton, false);
        ChangeMenuVisibility(nextButton, false);

        // Each listener calls a method by name, so a subclass override of EndLesson is the one
        // that runs when endButton is clicked.
        if (letStartsButton != null) {
            letStartsButton.GetComponent<Button>().onClick.AddListener(() => LetStartsButtonClick());
        }

        if (listenVoiceOrNextButton != null) {
            listenVoiceOrNextButton.GetComponent<Button>().onClick.AddListener(() => ListenOrNextButtonClick());
        }

        if (startPanelHomeButton != null) {
            startPanelHomeButton.GetComponent<Button>().onClick.AddListener(() => HomeButtonClick());
        }

        if (objectPanelHomeButton != null) {
            objectPanelHomeButton.GetComponent<Button>().onClick.AddListener(() => HomeButtonClick());
        }

        if (backButton != null) {
            backButton.GetComponent<Button>().onClick.AddListener(() => NextOrBackButtonClick(CaltarelConstants.NextBackType.Back));
        }

        if (nextButton != null) {
            nextButton.GetComponent<Button>().onClick.AddListener(() => NextOrBackButtonClick(CaltarelConstants.NextBackType.Next));
        }

        if (soundButton != null) {
            soundButton.GetComponent<Button>().onClick.AddListener(() => SpeakAgain());
        }

        if (endButton != null) {
            endButton.GetComponent<Button>().onClick.AddListener(() => EndLesson());
        }

        if (hintButton != null) {
            hintButton.GetComponent<Button>().onClick.AddListener(() => UseHint());
        }

        if (deleteMemoryButton != null) {
            deleteMemoryButton.GetComponent<Button>().onClick.AddListener(() => DeleteMemory());
        }

        endLessonButtonClicked = false;

        voicerTemp = PlayerPrefs.GetInt(CaltarelConstants.MenuPrefs.VoicerPrefs, 0);
        settingsManager.SetVoicer(voicerTemp);
        // Maps the intro type to a localization key. A giris_metin value not listed here leaves
        // firstText unset.
        switch (menuManager.giris_metin)
        {
            case CaltarelConstants.StartTextType.ListenAndSay:
                firstText = "LessonText_Listen_And_Say";
                break;
            case CaltarelConstants.StartTextType.AnswerTheQuestions:
                firstText = "LessonText_Answer_The_Questions";
                break;
            case CaltarelConstants.StartTextType.SayTheNumbers:
                firstText = "LessonText_Say_The_Numbers";
                break;
            case CaltarelConstants.StartTextType.SpellTheSentences:
                firstText = "LessonText_Spell_The_Centences";
                break;
            case CaltarelConstants.StartTextType.SpellTheWord:
                firstText = "LessonText_Spell_The_Words";
                break;
            case CaltarelConstants.StartTextType.GroupDiscussion:
                firstText = "LessonText_Group_Discussion";
                break;
            case CaltarelConstants.StartTextType.ListenStory:
                firstText = "LessonText_Listen_To_The_Story";
                break;
            case CaltarelConstants.StartTextType.TellStory:
                firstText = "LessonText_Tell_The_Story";
                break;
            case CaltarelConstants.StartTextType.SayTheLetters:
                firstText = "LessonText_Say_The_Letters";
                break;
            case CaltarelConstants.StartTextType.SayTheYears:
                firstText = "LessonText_Say_The_Year";
                break;
            case CaltarelConstants.StartTextType.ReadStory:
                firstText = "LessonText_Read_The_Story";
                break;
        }

        // Restores the captured layout before the switch, so that SetupAnchor's offsets are
        // applied from the same baseline.
        ResetAnchor();

        // Chooses the source table for kalip: table1 for the info and story types, table2 for the
        // question types, and dedicated tables for the Plus, Test, OpenEndedStories,
        // IrregularVerbs and OralTencePractice types. A type not listed keeps the empty list from
        // the field initializer.
        switch (kalip)
        {
            case CaltarelConstants.LessonType.ImageAndInfo:

                ContentList = remoteManager.table1.list.ToList();

                ChangeMenuVisibility(objectImage, true);
                ChangeMenuVisibility(objectBar, true);
                ChangeMenuVisibility(objectTitle, true);

                break;
            case CaltarelConstants.LessonType.TextAndInfo:

                ContentList = remoteManager.table1.list.ToList();

                ChangeMenuVisibility(objectText, true);
                ChangeMenuVisibility(objectBar, true);
                ChangeMenuVisibility(objectTitle, true);

                break;
            case CaltarelConstants.LessonType.ImageQuestionAnswer:

                ContentList = remoteManager.table2.list.ToList();

                ChangeMenuVisibility(objectImage, true);
                ChangeMenuVisibility(objectBar, true);
                ChangeMenuVisibility(objectTitle, true);

                break;
            // Row i of table3 supplies the second image, question, answer and their sounds, plus
            // olumlu, for row i of table2, so the two tables are paired by position. If table3 has
            // more rows than table2, the indexer throws ArgumentOutOfRangeException; if it has
            // fewer, the trailing rows keep their own second fields.
            case CaltarelConstants.LessonType.ImageQuestionYesNoAnswer:

                ContentList = remoteManager.table2.list.ToList();
                List<CaltarelConstants.TableClass> tempListClass = remoteManager.table3.list.ToList();

                say = 0;

                foreach (var temp in tempListClass)
                {
                    ContentList[say].resim2 = temp.resim;
                    ContentList[say].soru2 = temp.soru;
                    ContentList[say].cevap2 = temp.cevap;
                    ContentList[say].soru2ses = temp.soruses;
                    ContentList[say].cevap2ses = temp.cevapses;
                    ContentList[say].olumlu = temp.olumlu;
                    say++;
                }

                ChangeMenuVisibility(objectImage, true);
                ChangeMenuVisibility(objectBar, true);
                ChangeMenuVisibility(objectTitle, true);

                break;
            case CaltarelConstants.LessonType.TextAndInfoDelay:

                ContentList = remoteManager.table1.list.ToList();

                // Only the first row decides here whether the image or the text box is shown.
                // LoadContent and IShowContent check resim_metindir again for each row. An empty
                // ContentList throws at this line.
                if (ContentList[0].resim_metindir == 0)
                {
                    ChangeMenuVisibility(objectImage, true);
                    ChangeMenuVisibility(objectText, false);
                }
                else
                {
                    ChangeMenuVisibility(objectImage, false);
                    ChangeMenuVisibility(objectText, true);
                }

                ChangeMenuVisibility(objectBar, true);
                ChangeMenuVisibility(objectTitle, false);
                ChangeMenuVisibility(voiceRecordButton, true);

                break;
            case CaltarelConstants.LessonType.ImageAndInfoPast:

                ContentList = remoteManager.table1.list.ToList();

                ChangeMenuVisibility(objectImage, true);
                ChangeMenuVisibility(objectBar, true);
                ChangeMenuVisibility(objectTitle, true);

                break;
            case CaltarelConstants.LessonType.ImageQuestionAnswerPast:

                ContentList = remoteManager.table2.list.ToList();

                ChangeMenuVisibility(objectImage, true);
                ChangeMenuVisibility(objectBar, true);
                ChangeMenuVisibility(objectTitle, true);

                break;
            case CaltarelConstants.LessonType.ImageQuestionYesNoAnswerPast:

                // Same positional merge as the ImageQuestionYesNoAnswer case above.
                ContentList = remoteManager.table2.list.ToList();
                List<CaltarelConstants.TableClass> tempListClass2 = remoteManager.table3.list.ToList();

                say = 0;

                foreach (var temp in tempListClass2)
                {
                    ContentList[say].resim2 = temp.resim;
                    ContentList[say].soru2 = temp.soru;
                    ContentList[say].cevap2 = temp.cevap;
                    ContentList[say].soru2ses = temp.soruses;
                    ContentList[say].cevap2ses = temp.cevapses;
                    ContentList[say].olumlu = temp.olumlu;
                    say++;
                }

                ChangeMenuVisibility(objectImage, true);
                ChangeMenuVisibility(objectBar, true);
                ChangeMenuVisibility(objectTitle, true);
                break;
            case CaltarelConstants.LessonType.ImageAndInfoStoriesSubtitle:

                ContentList = remoteManager.table1.list.ToList();

                // These two references are used without a null check, so the stories lesson types
                // need both assigned.
                storyMaskImage.enabled = true;
                storyMask.enabled = true;

                ChangeMenuVisibility(storyFrame, true);
                ChangeMenuVisibility(objectImage, true);
                ChangeMenuVisibility(objectBar, true);
                ChangeMenuVisibility(objectTitle, true);

                break;
            case CaltarelConstants.LessonType.ImageAndInfoStoriesNoSubtitle:

                ContentList = remoteManager.table1.list.ToList();

                storyMaskImage.enabled = true;
                storyMask.enabled = true;

                ChangeMenuVisibility(storyFrame, true);
                ChangeMenuVisibility(objectImage, true);
                ChangeMenuVisibility(objectBar, true);
                ChangeMenuVisibility(objectTitle, true);
                ChangeMenuVisibility(hintButton, true);
                ChangeMenuVisibility(voiceRecordButton, true);

                break;
            case CaltarelConstants.LessonType.PlusA:

                ContentList = remoteManager.plus.list.ToList();

                break;
            case CaltarelConstants.LessonType.PlusBD:

                ContentList = remoteManager.plus.list.ToList();

                break;
            case CaltarelConstants.LessonType.PlusC:

                ContentList = remoteManager.plus.list.ToList();

                break;
            case CaltarelConstants.LessonType.PlusE:

                ContentList = remoteManager.plus.list.ToList();

                break;
            case CaltarelConstants.LessonType.PlusF:

                ContentList = remoteManager.plus.list.ToList();

                break;
            case CaltarelConstants.LessonType.PlusG:

                ContentList = remoteManager.plus.list.ToList();

                break;

            case CaltarelConstants.LessonType.Test:

                ContentList = remoteManager.test.list.ToList();

                break;
            case CaltarelConstants.LessonType.OpenEndedStories:

                ContentList = remoteManager.openEndedStories.list.ToList();
                // OpenEndedStories and both BasicStories types use the shifted layout from
                // SetupAnchor.
                SetupAnchor();

                ChangeMenuVisibility(objectImage, true);

                break;
            case CaltarelConstants.LessonType.IrregularVerbs:

                ContentList = remoteManager.irregularVerbs.list.ToList();

                ChangeMenuVisibility(objectText, true);
                ChangeMenuVisibility(objectBar, true);
                ChangeMenuVisibility(objectTitle, true);

                break;
            case CaltarelConstants.LessonType.OralTencePractice:

                ContentList = remoteManager.oralTencePractice.list.ToList();

                ChangeMenuVisibility(objectText, true);
                ChangeMenuVisibility(objectBar, true);
                ChangeMenuVisibility(objectTitle, true);

                break;
            case CaltarelConstants.LessonType.BasicStories:

                ContentList = remoteManager.table1.list.ToList();
                SetupAnchor();

                ChangeMenuVisibility(objectPanel, true);
                ChangeMenuVisibility(objectText, true);

                break;
            case CaltarelConstants.LessonType.BasicStoriesText:

                ContentList = remoteManager.table1.list.ToList();
                SetupAnchor();

                ChangeMenuVisibility(objectPanel, true);

                break;

            case CaltarelConstants.LessonType.Game1:

                ContentList = remoteManager.table1.list.ToList();

                break;
            case CaltarelConstants.LessonType.Game2:

                ContentList = remoteManager.table1.list.ToList();

                break;
            case CaltarelConstants.LessonType.Game3:

                ContentList = remoteManager.table2.list.ToList();

                break;
            case CaltarelConstants.LessonType.Game4:

                ContentList = remoteManager.table3.list.ToList();

                break;
            case CaltarelConstants.LessonType.Game5:

                ContentList = remoteManager.table1.list.ToList();

                break;
            case CaltarelConstants.LessonType.Game6:

                ContentList = remoteManager.table1.list.ToList();

                break;
            case CaltarelConstants.LessonType.Game7:

                ContentList = remoteManager.table2.list.ToList();

                break;
            case CaltarelConstants.LessonType.Game8:

                ContentList = remoteManager.table3.list.ToList();

                break;

            case CaltarelConstants.LessonType.StoriesGame4:

                ContentList = remoteManager.table1.list.ToList();

                break;
        }
        // CreateLists needs ContentList already filled, because it sizes both index lists from
        // ContentList.Count.
        CreateLists();
        SetMenu();

        // The lesson timer starts here, at the end of Awake, not when the start button is pressed.
        startTime = System.DateTime.Now;
    }

    /// <summary>
    /// Puts the sound and end buttons, the story mask and the object text back to the values
    /// captured in Awake.
    /// </summary>
    private void ResetAnchor()
    {
        if (soundButton != null)
        {
            soundButton.transform.localPosition = soundButtonlocalPos;
        }

        if (endButton != null)
        {
            endButton.transform.localPosition = endButtonlocalPos;
        }

        if (storyMask != null)
        {
            storyMask.GetComponent<RectTransform>().offsetMin = storyMaskOffsetMin;
            storyMask.GetComponent<RectTransform>().offsetMax = storyMaskOffsetMax;
        }

        if (objectText != null)
        {
            objectText.GetComponent<RectTransform>().offsetMin = objectTextoffsetMin;
            objectText.GetComponent<RectTransform>().offsetMax = objectTextoffsetMax;
        }
    }

    /// <summary>
    /// Moves the sound and end buttons 170 units down and insets the story mask and the object text
    /// by 10 units on every side. For example, a sound button at local y -300 moves to -470.
    /// </summary>
    private void SetupAnchor()
    {
        if (soundButton != null)
        {
            soundButton.transform.localPosition = new Vector3(soundButtonlocalPos.x, soundButtonlocalPos.y - 170f, soundButtonlocalPos.z);
        }

        if (endButton != null)
        {
            endButton.transform.localPosition = new Vector3(endButtonlocalPos.x, endButtonlocalPos.y - 170f, endButtonlocalPos.z);
        }

        if (storyMask != null)
        {
            storyMask.GetComponent<RectTransform>().offsetMin = new Vector2(10f, 10f);
            storyMask.GetComponent<RectTransform>().offsetMax = new Vector2(-10f, -10f);
        }

        if (objectText != null)
        {
            objectText.GetComponent<RectTransform>().offsetMin = new Vector2(10f, 10f);
            objectText.GetComponent<RectTransform>().offsetMax = new Vector2(-10f, -10f);
        }
    }

    /// <summary>
    /// Fills rastgeleListe with 0..Count-1 in order when sirali is 1. Otherwise it uses the list
    /// Helpers.RastgeleBenzersizSayilar returns for ContentList.Count. kalanlarListe gets its own
    /// copy, so removals never change the display order. With 4 rows and sirali 1, both lists
    /// become [0, 1, 2, 3]; with an empty ContentList both stay empty.
    /// </summary>
    public void CreateLists() //Rastgele
    {
        rastgeleListe = new List<int>();
        kalanlarListe = new List<int>();



        if (sirali == 1)
        {
            for (int i = 0; i < ContentList.Count; i++)
            {
                rastgeleListe.Add(i);
            }
        }
        else
        {
            rastgeleListe = Helpers.RastgeleBenzersizSayilar(ContentList.Count, ContentList.Count);
        }


        for (int i = 0; i < rastgeleListe.Count; i++)
        {
            kalanlarListe.Add(rastgeleListe[i]);
        }
    }

    /// <summary>
    /// When windowMenu is false, back and next are hidden and navigation goes through
    /// listenVoiceOrNextButton; the sound button is shown only for the listed lesson types. When
    /// windowMenu is true, back and next are shown instead.
    /// </summary>
    public void SetMenu()
    {
        if (!settingsManager.windowMenu)
        {
            if (kalip == CaltarelConstants.LessonType.ImageAndInfo ||
                kalip == CaltarelConstants.LessonType.TextAndInfo ||
                kalip == CaltarelConstants.LessonType.ImageQuestionAnswer ||
                kalip == CaltarelConstants.LessonType.ImageQuestionYesNoAnswer ||
                kalip == CaltarelConstants.LessonType.TextAndInfoDelay ||
                kalip == CaltarelConstants.LessonType.ImageAndInfoStoriesSubtitle ||
                kalip == CaltarelConstants.LessonType.OpenEndedStories ||
                kalip == CaltarelConstants.LessonType.IrregularVerbs ||
                kalip == CaltarelConstants.LessonType.OralTencePractice ||
                kalip == CaltarelConstants.LessonType.BasicStories ||
                kalip == CaltarelConstants.LessonType.BasicStoriesText)
            {
                ChangeMenuVisibility(soundButton, true);
            }
            ChangeMenuVisibility(backButton, false);
            ChangeMenuVisibility(nextButton, false);
        }
        else
        {
            ChangeMenuVisibility(backButton, true);
            ChangeMenuVisibility(nextButton, true);
        }
    }

    /// <summary>
    /// Unity runs this coroutine after Awake. The first row (orderNumber 0) loads while the start
    /// panel is up, and the intro text is written only after loading finishes. The BasicStories
    /// types skip IStartProcess, because LoadContent has already started IShowContent for them.
    /// </summary>
    private IEnumerator Start()
    {
        // The voicer is set to -1 for the intro; IStartProcess restores voicerTemp after one
        // second.
        settingsManager.SetVoicer(-1);

        ChangeMenuVisibility(startPanel, true);

        yield return StartCoroutine(LoadContent());

        startText.GetComponent<Text>().text = Singleton<LanguageManager>.Instance.CheckRTL(Singleton<ConfigRemoteManager>.Instance.GetLocalizationText(firstText));

        if (kalip != CaltarelConstants.LessonType.BasicStories && kalip != CaltarelConstants.LessonType.BasicStoriesText)
        {
            StartCoroutine(IStartProcess());
        }
    }

    /// <summary>
    /// Blinks the hand four times, 0.3 seconds on and 0.3 seconds off, for 2.4 seconds in total,
    /// and ends with it hidden.
    /// </summary>
    private IEnumerator HelpTextInfoDelay()
    {
        ChangeMenuVisibility(hand, true);
        yield return new WaitForSeconds(0.3f);
        ChangeMenuVisibility(hand, false);
        yield return new WaitForSeconds(0.3f);
        ChangeMenuVisibility(hand, true);
        yield return new WaitForSeconds(0.3f);
        ChangeMenuVisibility(hand, false);
        yield return new WaitForSeconds(0.3f);
        ChangeMenuVisibility(hand, true);
        yield return new WaitForSeconds(0.3f);
        ChangeMenuVisibility(hand, false);
        yield return new WaitForSeconds(0.3f);
        ChangeMenuVisibility(hand, true);
        yield return new WaitForSeconds(0.3f);
        ChangeMenuVisibility(hand, false);
    }

    /// <summary>
    /// Speaks the intro text that Start wrote into startText, skipping an empty one. It waits one
    /// second regardless of how long the speech lasts, restores the saved voicer and then enables
    /// the start button.
    /// </summary>
    private IEnumerator IStartProcess()
    {
        string text = startText.GetComponent<Text>().text;
        if (!string.IsNullOrEmpty(text))
        {
            SPK(text, soundManager.speakSoundSource);
        }

        yield return new WaitForSeconds(1f);

        settingsManager.SetVoicer(voicerTemp);
        letStartsButton.SetActive(true);

        Debug.Log("<color=yellow>Start Button Enabled</color>");
    }

    /// <summary>
    /// Has two jobs. In ImageAndInfoStoriesNoSubtitle it clears the hint title on the first frame
    /// after a hint in which speech is not playing. In the BasicStories types it runs the idle
    /// timer that hides the buttons.
    /// </summary>
    void Update()
    {
        if (kalip == CaltarelConstants.LessonType.ImageAndInfoStoriesNoSubtitle)
        {
            if (!hintStarted)
            {
                return;
            }

            if (soundManager.speakSoundSource.isPlaying)
            {
                return;
            }

            hintStarted = false;
            SetObjectTitle("");
        }
        else
        {
            if (kalip == CaltarelConstants.LessonType.BasicStories || kalip == CaltarelConstants.LessonType.BasicStoriesText)
            {
                if (hideScreenControlTime > 0)
                {
                    // Any input shows the buttons again and restarts the count. For example, with
                    // hideScreenControlTime 3, the buttons vanish once about three seconds pass
                    // without a touch, a click or mouse movement.
                    if (UserInteract())
                    {
                        hideScreenTime = 0f;
                        ChangeMenuVisibility(buttons, true);
                    }
                    else
                    {
                        hideScreenTime += Time.deltaTime;

                        if (hideScreenTime >= hideScreenControlTime)
                        {
                            // The value is clamped so it stops growing while the buttons stay
                            // hidden.
                            hideScreenTime = hideScreenControlTime;
                            ChangeMenuVisibility(buttons, false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// On mobile, any touch counts. On other platforms, a left click in this frame or any change on
    /// the Mouse X or Mouse Y axis counts.
    /// </summary>
    private bool UserInteract()
    {
        if (Application.isMobilePlatform)
        {
            if (Input.touches.Length >= 1)
            {
                return true;
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                return true;
            }

            if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
            {
                return true;
            }
        }

        return false;
    }
    #endregion

    /// <summary>
    /// Text goes through CheckRTL before display so that right-to-left languages render correctly;
    /// SetObjectTitle does the same.
    /// </summary>
    public void SetObjectText(string text)
    {
        objectText.GetComponent<Text>().text = Singleton<LanguageManager>.Instance.CheckRTL(text);
    }

    public void SetObjectTitle(string text)
    {
        objectTitle.GetComponent<Text>().text = Singleton<LanguageManager>.Instance.CheckRTL(text);
    }

    public void SetObjectImage(Sprite sprite)
    {
        objectImage.GetComponent<Image>().sprite = sprite;
    }

    /// <summary>
    /// Removes the current row's index from kalanlarListe. List.Remove does nothing when the index
    /// is already gone, so revisiting a row never counts twice. For example, with 3 rows,
    /// completing each once empties the list and reveals the end button. This must run before
    /// OrderChecker moves orderNumber.
    /// </summary>
    public void EndChecker()
    {
        kalanlarListe.Remove(rastgeleListe[orderNumber]);
        if (kalanlarListe.Count == 0)
        {
            lessonEnd = true;
            ChangeMenuVisibility(endButton, true);
            ChangeMenuVisibility(deleteMemoryButton, false);
        }
    }

    /// <summary>
    /// Steps orderNumber one place in the direction of nextBackType and wraps at both ends. With 5
    /// rows, Next from 4 gives 0 and Back from 0 gives 4. The bound is ContentList.Count, which
    /// CreateLists makes equal to the length of rastgeleListe.
    /// </summary>
    public void OrderChecker()
    {
        if (nextBackType == CaltarelConstants.NextBackType.Next)
        {
            orderNumber += 1;

            if (orderNumber == ContentList.Count)
            {
                orderNumber = 0;
            }
        }
        else
        {
            orderNumber -= 1;

            if (orderNumber < 0)
            {
                orderNumber = ContentList.Count - 1;
            }
        }
    }

    /// <summary>
    /// Null-tolerant SetActive, so optional UI references can be toggled without checks.
    /// </summary>
    public void ChangeMenuVisibility(GameObject gameObject, bool state)
    {
        if (gameObject != null)
        {
            gameObject.SetActive(state);
        }
    }

    /// <summary>
    /// The first call instantiates the panel under spawnHolder, stores it on applicationManager and
    /// runs Setup. Later calls only swap the message. youtubeYonetim is assigned only in the
    /// instantiation branch.
    /// </summary>
    public void ShowYoutubePanel(string message)
    {
        //Sadece buna mahsus bir yerde prefaba göre tekrar tekrar instantiate yapılmasına gerek yok, gerekirse gönderilen mesajı değiştirebilirdik.
        if (applicationManager.youtubePanel == null)
        {
            applicationManager.youtubePanel = Instantiate(youtubePanelPrefab, spawnHolder);
            youtubeYonetim = applicationManager.youtubePanel.GetComponent<YoutubeYonetim>();
            youtubeYonetim.Setup(Ui, siraid, youtubeURL, message);
        }
        else
        {
            applicationManager.youtubePanel.GetComponent<YoutubeYonetim>().ChangeMessage(message);
        }
    }

    /// <summary>
    /// Returns the trimmed string, or an empty string for null or empty input, so the display
    /// fields never hold null.
    /// </summary>
    public string GetString(string s)
    {
        if (!string.IsNullOrEmpty(s))
        {
            return s.Trim();
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// Plays a loaded clip as a one-shot on the speech source and records it as ActiveSound for
    /// replay. A null clip is ignored and leaves ActiveSound as it was.
    /// </summary>
    void SpeakNow(AudioClip sound)
    {
        if (sound != null)
        {
            ActiveSound = sound;
            soundManager.speakSoundSource.PlayOneShot(sound);

            StartCoroutine(WaitSpeak());
        }
    }

    /// <summary>
    /// Removes straight and curly double quotes before speech synthesis. As an async void method it
    /// returns to the caller at the first await, so callers never wait for the speech to start.
    /// </summary>
    public async void SPK(string text, AudioSource source, bool changeActiveString = true)
    {
        text = text.Replace("\"", "");
        text = text.Replace("”", "");

        await Speak(text, source, changeActiveString);
    }

    /// <summary>
    /// Fire-and-forget wrapper that prepares a synthesized clip for later replay without playing
    /// it.
    /// </summary>
    public async void SAS(string text)
    {
        await SetActiveSound(text);
    }

    /// <summary>
    /// Stops the source first, so any earlier speech ends even if synthesis yields no clip. Unlike
    /// SpeakNow, it sets source.clip and calls Play. When changeActiveString is false, activeString
    /// keeps its value; PlayLetter relies on this so the whole word stays stored while single
    /// letters are spoken.
    /// </summary>
    async Task Speak(string text, AudioSource source, bool changeActiveString)
    {
        source.Stop();

        var clip = await lessonManager.Engine.Speak(text, lessonManager.Voice.VoiceModel);
        if (clip != null)
        {
            source.clip = clip;
            source.loop = false;
            source.Play();
            ActiveSound = clip;

            if (changeActiveString)
            {
                activeString = text;
            }
            StartCoroutine(WaitSpeak());
        }
    }

    /// <summary>
    /// Synthesizes the text and stores the clip and the text as the current replay target without
    /// playing anything. A null clip leaves both unchanged.
    /// </summary>
    async Task SetActiveSound(string text)
    {
        var clip = await lessonManager.Engine.Speak(text, lessonManager.Voice.VoiceModel);
        if (clip != null)
        {
            ActiveSound = clip;
            activeString = text;
        }
    }

    /// <summary>
    /// TextAndInfoDelay with AI sounds on spells activeString instead of replaying a clip.
    /// Whitespace is removed first, then every character outside letters, digits, space, underscore
    /// and hyphen. For example, "Hi there!" becomes "Hithere", and its 7 letters are spoken one
    /// second apart. Every other case plays the given clip through SpeakNow.
    /// </summary>
    public void PlaySound(AudioClip sound)
    {
        soundManager.speakSoundSource.Stop();
        if (kalip == CaltarelConstants.LessonType.TextAndInfoDelay)
        {
            if (settingsManager.aISounds)
            {
                string text = new string(activeString.Where(c => !char.IsWhiteSpace(c)).ToArray());
                text = Regex.Replace(text, "[^0-9A-Za-z _-]", "");

                string[] letters = new string[text.Length];

                for (int i = 0; i < text.Length; i++)
                {
                    letters[i] = text[i].ToString();
                }

                if (coroutine != null)
                {
                    StopCoroutine(coroutine);
                }

                coroutine = StartCoroutine(PlayLetter(letters));
            }
            else
            {
                SpeakNow(sound);
            }
        }
        else
        {
            SpeakNow(sound);
        }
    }

    /// <summary>
    /// Speaks one letter per second. Each SPK call stops the previous letter before the next one
    /// plays.
    /// </summary>
    private IEnumerator PlayLetter(string[] letters)
    {
        for (int i = 0; i < letters.Length; i++)
        {
            SPK(letters[i], soundManager.speakSoundSource, false);
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Uses the separate game source, so effect sounds do not cut off speech.
    /// </summary>
    public void PlayGameSound(AudioClip sound)
    {
        if (sound != null)
        {
            soundManager.gameSoundSource.PlayOneShot(sound);
        }
    }

    /// <summary>
    /// Waits half a second, then reads the panel title aloud and waits 3 more seconds. Without a
    /// video URL, the lesson returns home. Otherwise the panel's buttons and logo reappear, the
    /// message changes and the new title is read.
    /// </summary>
    private IEnumerator IEndLesson()
    {
        yield return new WaitForSeconds(0.5f);
        SPK(youtubeYonetim.youtubeBaslikYazi.GetComponent<Text>().text, soundManager.speakSoundSource);

        yield return new WaitForSeconds(3f);

        if (string.IsNullOrEmpty(youtubeURL))
        {
            HomeButtonClick();
        }
        else
        {
            ChangeMenuVisibility(applicationManager.youtubePanel.GetComponent<YoutubeYonetim>().dugmelerPanel, true);
            ChangeMenuVisibility(applicationManager.youtubePanel.GetComponent<YoutubeYonetim>().youtubeLogo, true);
            ShowYoutubePanel("LessonText_Listen_And_Sing");
            SPK(youtubeYonetim.youtubeBaslikYazi.GetComponent<Text>().text, soundManager.speakSoundSource);
        }
    }

    /// <summary>
    /// Stops the recorder's playback, speech and game sounds, raises checkMenues(false) and asks
    /// LessonManager to unload the lesson.
    /// </summary>
    public void HomeButtonClick()
    {
        if (voiceRecordButton != null)
        {
            voiceRecordButton.GetComponent<SesKaydediciDugme>().audioSource.Stop();
        }

        soundManager.speakSoundSource.Stop();
        soundManager.gameSoundSource.Stop();

        checkMenues?.Invoke(false);
        Singleton<LessonManager>.Instance.UnloadLesson();
    }

    /// <summary>
    /// Clears ActiveSound and activeString so that a replay does not repeat the intro. It then
    /// swaps the start panel for the object panel and shows the row that Start already loaded.
    /// </summary>
    public void LetStartsButtonClick()
    {
        ActiveSound = null;
        activeString = string.Empty;
        soundManager.speakSoundSource.Stop();

        ChangeMenuVisibility(startPanel, false);
        ChangeMenuVisibility(objectPanel, true);

        StartCoroutine(IShowContent());
    }

    /// <summary>
    /// For active users with isWaitSound on, presses are ignored while speech plays. When
    /// windowMenu is off, the button acts as Next; when it is on, it replays ActiveSound.
    /// voiceRecordButton must be assigned here.
    /// </summary>
    public void ListenOrNextButtonClick()
    {
        if (applicationManager.userType == CaltarelConstants.UserType.Active && configRemote.isWaitSound)
        {
            if (soundManager.speakSoundSource.isPlaying)
            {
                return;
            }
        }

        voiceRecordButton.GetComponent<SesKaydediciDugme>().audioSource.Stop();
        soundManager.speakSoundSource.Stop();

        if (!Singleton<SettingsManager>.Instance.windowMenu)
        {
            NextOrBackButtonClick(CaltarelConstants.NextBackType.Next);
            return;
        }

        PlaySound(ActiveSound);
    }

    /// <summary>
    /// Stops any playback, records the direction for OrderChecker and hands over to
    /// NextOrBackContent.
    /// </summary>
    public void NextOrBackButtonClick(CaltarelConstants.NextBackType type)
    {
        voiceRecordButton.GetComponent<SesKaydediciDugme>().audioSource.Stop();
        soundManager.speakSoundSource.Stop();
        nextBackType = type;
        NextOrBackContent();
    }

    /// <summary>
    /// Shows Text as the title and replays ActiveSound once per hint. Update clears the title and
    /// hintStarted after the speech ends.
    /// </summary>
    public void UseHint()
    {
        if (hintStarted)
        {
            return;
        }

        hintStarted = true;

        SetObjectTitle(Text);
        soundManager.speakSoundSource.Stop();
        PlaySound(ActiveSound);
    }

    /// <summary>
    /// Recursively deletes the folder at Helpers.devicePath, shows the localized confirmation and
    /// leaves the lesson. Directory.Delete throws if the folder does not exist.
    /// </summary>
    private void DeleteMemory()
    {
        Directory.Delete(Helpers.devicePath, true);
        applicationManager.isExitApp = false;
        messageManager.ShowMessage(languageManager.CheckRTL(configRemote.GetLocalizationText("Message_Cache_Deleted")));
        HomeButtonClick();
    }

    /// <summary>
    /// For TextAndInfoDelay, it also reveals the title, which NextOrBackContent hides again on each
    /// step.
    /// </summary>
    public void SpeakAgain()
    {
        if (voiceRecordButton != null)
        {
            voiceRecordButton.GetComponent<SesKaydediciDugme>().audioSource.Stop();
        }

        soundManager.speakSoundSource.Stop();

        PlaySound(ActiveSound);

        if (kalip == CaltarelConstants.LessonType.TextAndInfoDelay)
        {
            ChangeMenuVisibility(objectTitle, true);
        }
    }

    /// <summary>
    /// Active users get the session saved and coins awarded once. After that, every user gets the
    /// voicer reset, audio stopped, the congratulation panel with its buttons and logo hidden, a
    /// spawned effect, and IEndLesson.
    /// </summary>
    protected virtual void EndLesson()
    {
        if (applicationManager.userType == CaltarelConstants.UserType.Active)
        {
            if (!endLessonButtonClicked)
            {
                endLessonButtonClicked = true;
                endTime = System.DateTime.Now;
                timeSpan = endTime.Subtract(startTime);
                Singleton<DataManager>.Instance.SaveLesson(startTime, endTime, (int)timeSpan.TotalSeconds);

                // The key is LicenceKeyPrefs, then "Lesson:", then the four menu ids joined with "_".
                // For example, ids 2, 5, 1, 3 end in "Lesson:2_5_1_3". The stored value counts
                // completions and stops at 6.
                var lessonName = CaltarelConstants.LicenceKeyPrefs + "Lesson:" + menuManager.kategoriid.ToString() + "_" + menuManager.menuid.ToString() + "_" + menuManager.altmenuid.ToString() + "_" + menuManager.enaltmenuid.ToString();
                // The stored count picks the reward. Counts 0 to 4 pay 100, 80, 60, 50 and 40
                // coins and store count+1. Count 5 or more pays 10 and stores 6. For example, a
                // third completion finds 2, pays 60 and stores 3.
                var lessonScore = PlayerPrefs.GetInt(lessonName, 0);

                switch (lessonScore)
                {
                    case 0:
                        Singleton<CoinManager>.Instance.SaveCoin(100);
                        PlayerPrefs.SetInt(lessonName, 1);
                        break;
                    case 1:
                        Singleton<CoinManager>.Instance.SaveCoin(80);
                        PlayerPrefs.SetInt(lessonName, 2);
                        break;
                    case 2:
                        Singleton<CoinManager>.Instance.SaveCoin(60);
                        PlayerPrefs.SetInt(lessonName, 3);
                        break;
                    case 3:
                        Singleton<CoinManager>.Instance.SaveCoin(50);
                        PlayerPrefs.SetInt(lessonName, 4);
                        break;
                    case 4:
                        Singleton<CoinManager>.Instance.SaveCoin(40);
                        PlayerPrefs.SetInt(lessonName, 5);
                        break;
                    case 5:
                        Singleton<CoinManager>.Instance.SaveCoin(10);
                        PlayerPrefs.SetInt(lessonName, 6);
                        break;
                    default:
                        Singleton<CoinManager>.Instance.SaveCoin(10);
                        PlayerPrefs.SetInt(lessonName, 6);
                        break;
                }
            }
        }

        // The voicer goes back to -1 for the end speech; it is not restored within this lesson.
        settingsManager.SetVoicer(-1);

        if (voiceRecordButton != null)
        {
            voiceRecordButton.GetComponent<SesKaydediciDugme>().audioSource.Stop();
        }

        soundManager.speakSoundSource.Stop();

        ShowYoutubePanel("LessonText_Congratulations");
        ChangeMenuVisibility(applicationManager.youtubePanel.GetComponent<YoutubeYonetim>().dugmelerPanel, false);
        ChangeMenuVisibility(applicationManager.youtubePanel.GetComponent<YoutubeYonetim>().youtubeLogo, false);

        // The celebration effect is parented to this lesson at world position (0, 0, 5), so it is
        // destroyed along with the lesson.
        GameObject effect1 = Instantiate(soundManager.effect1);
        effect1.transform.SetParent(this.transform);
        effect1.transform.position = new Vector3(0f, 0f, 5f);

        StartCoroutine(IEndLesson());
    }

    #region Basic Content Methods

    /// <summary>
    /// Disables the buttons, resets the media fields, reads the text fields of the current row and
    /// loads the files for kalip through Helpers.LoadFile. Each load is followed by a poll that
    /// waits until its callback supplies a non-null value. If a callback never does, the coroutine
    /// waits for good and the buttons stay disabled.
    /// </summary>
    private IEnumerator LoadContent()
    {
        foreach (Transform child in buttons.transform)
        {
            if (child.TryGetComponent<Button>(out var button))
            {
                button.interactable = false;
            }
        }

        Debug.Log($"<color=yellow>Order Number: {orderNumber} Content is loading</color>");

        // The old clips and sprites are cleared so that a row without its own audio cannot replay
        // the previous row's sound.
        TextSound = QuestionSound = AnswerSound = QuestionSound2 = AnswerSound2 = null;
        Image = Image2 = null;

        // The text fields are read only when the index is within ContentList. The type branches
        // below index the row without this check.
        if (ContentList.Count > rastgeleListe[orderNumber])
        {
            Text = GetString(ContentList[rastgeleListe[orderNumber]].metin);
            Word = GetString(ContentList[rastgeleListe[orderNumber]].kelime);
            ImageText = GetString(ContentList[rastgeleListe[orderNumber]].resim);
            Question = GetString(ContentList[rastgeleListe[orderNumber]].soru);
            Answer = GetString(ContentList[rastgeleListe[orderNumber]].cevap);
            Question2 = GetString(ContentList[rastgeleListe[orderNumber]].soru2);
            Answer2 = GetString(ContentList[rastgeleListe[orderNumber]].cevap2);
        }

        if (kalip == CaltarelConstants.LessonType.ImageAndInfo || kalip == CaltarelConstants.LessonType.ImageAndInfoPast)
        {
            Image = null;
            Helpers.LoadFile<Sprite>(folderName, ContentList[rastgeleListe[orderNumber]].resim, this, v =>
            {
                Image = v;
            });

            yield return new WaitWhile(() => Image == null);

            // An audio file is loaded only when the row names one and AI sounds are off. In AI
            // mode, IShowContent synthesizes speech from Text instead.
            if (!string.IsNullOrEmpty(ContentList[rastgeleListe[orderNumber]].ses) && !settingsManager.aISounds)
            {
                TextSound = null;
                Helpers.LoadFile<AudioClip>(folderName, ContentList[rastgeleListe[orderNumber]].ses, this, v =>
                {
                    TextSound = v;
                });

                yield return new WaitWhile(() => TextSound == null);
            }
        }
        else if (kalip == CaltarelConstants.LessonType.TextAndInfo || kalip == CaltarelConstants.LessonType.TextAndInfoDelay)
        {
            // resim_metindir 0 means the row shows an image. Any other value skips the image, and
            // IShowContent shows ImageText in the text box instead.
            if (ContentList[rastgeleListe[orderNumber]].resim_metindir == 0)
            {
                Image = null;
                Helpers.LoadFile<Sprite>(folderName, ContentList[rastgeleListe[orderNumber]].resim, this, v =>
                {
                    Image = v;
                });

                yield return new WaitWhile(() => Image == null);
            }

            if (!string.IsNullOrEmpty(ContentList[rastgeleListe[orderNumber]].ses) && !settingsManager.aISounds)
            {
                TextSound = null;
                Helpers.LoadFile<AudioClip>(folderName, ContentList[rastgeleListe[orderNumber]].ses, this, v =>
                {
                    TextSound = v;
                });

                yield return new WaitWhile(() => TextSound == null);
            }
        }
        else if (kalip == CaltarelConstants.LessonType.ImageQuestionAnswer || kalip == CaltarelConstants.LessonType.ImageQuestionAnswerPast)
        {
            Image = null;
            Helpers.LoadFile<Sprite>(folderName, ContentList[rastgeleListe[orderNumber]].resim, this, v =>
            {
                Image = v;
            });

            yield return new WaitWhile(() => Image == null);

            // The question and answer clips are loaded one after the other, each only if the row
            // names a file.
            if (Singleton<SettingsManager>.Instance.aISounds == false)
            {
                if (!string.IsNullOrEmpty(ContentList[rastgeleListe[orderNumber]].soruses))
                {
                    QuestionSound = null;
                    Helpers.LoadFile<AudioClip>(folderName, ContentList[rastgeleListe[orderNumber]].soruses, this, v =>
                    {
                        QuestionSound = v;
                    });

                    yield return new WaitWhile(() => QuestionSound == null);
                }

                if (!string.IsNullOrEmpty(ContentList[rastgeleListe[orderNumber]].cevapses))
                {
                    AnswerSound = null;
                    Helpers.LoadFile<AudioClip>(folderName, ContentList[rastgeleListe[orderNumber]].cevapses, this, v =>
                    {
                        AnswerSound = v;
                    });

                    yield return new WaitWhile(() => AnswerSound == null);
                }
            }
        }
        else if (kalip == CaltarelConstants.LessonType.ImageQuestionYesNoAnswer || kalip == CaltarelConstants.LessonType.ImageQuestionYesNoAnswerPast)
        {
            // Both images are loaded: Image2 from the merged table3 fields is shown first, and
            // Image is shown later for rows with a negative answer.
            Image = null;
            Helpers.LoadFile<Sprite>(folderName, ContentList[rastgeleListe[orderNumber]].resim, this, v =>
            {
                Image = v;
            });

            yield return new WaitWhile(() => Image == null);

            Image2 = null;
            Helpers.LoadFile<Sprite>(folderName, ContentList[rastgeleListe[orderNumber]].resim2, this, v =>
            {
                Image2 = v;
            });

            yield return new WaitWhile(() => Image2 == null);

            // All four clips are optional, and each is awaited in turn before the next one starts
            // loading.
            if (Singleton<SettingsManager>.Instance.aISounds == false)
            {
                if (!string.IsNullOrEmpty(ContentList[rastgeleListe[orderNumber]].soruses))
                {
                    QuestionSound = null;
                    Helpers.LoadFile<AudioClip>(folderName, ContentList[rastgeleListe[orderNumber]].soruses, this, v =>
                    {
                        QuestionSound = v;
                    });

                    yield return new WaitWhile(() => QuestionSound == null);
                }

                if (!string.IsNullOrEmpty(ContentList[rastgeleListe[orderNumber]].cevapses))
                {
                    AnswerSound = null;
                    Helpers.LoadFile<AudioClip>(folderName, ContentList[rastgeleListe[orderNumber]].cevapses, this, v =>
                    {
                        AnswerSound = v;
                    });

                    yield return new WaitWhile(() => AnswerSound == null);
                }

                if (!string.IsNullOrEmpty(ContentList[rastgeleListe[orderNumber]].soru2ses))
                {
                    QuestionSound2 = null;
                    Helpers.LoadFile<AudioClip>(folderName, ContentList[rastgeleListe[orderNumber]].soru2ses, this, v =>
                    {
                        QuestionSound2 = v;
                    });

                    yield return new WaitWhile(() => QuestionSound2 == null);
                }

                if (!string.IsNullOrEmpty(ContentList[rastgeleListe[orderNumber]].cevap2ses))
                {
                    AnswerSound2 = null;
                    Helpers.LoadFile<AudioClip>(folderName, ContentList[rastgeleListe[orderNumber]].cevap2ses, this, v =>
                    {
                        AnswerSound2 = v;
                    });

                    yield return new WaitWhile(() => AnswerSound2 == null);
                }
            }
        }
        else if (kalip == CaltarelConstants.LessonType.ImageAndInfoStoriesSubtitle || kalip == CaltarelConstants.LessonType.ImageAndInfoStoriesNoSubtitle)
        {
            Image = null;
            Helpers.LoadFile<Sprite>(folderName, ContentList[rastgeleListe[orderNumber]].resim, this, v =>
            {
                Image = v;
            });

            yield return new WaitWhile(() => Image == null);

            if (!string.IsNullOrEmpty(ContentList[rastgeleListe[orderNumber]].ses) && !settingsManager.aISounds)
            {
                TextSound = null;
                Helpers.LoadFile<AudioClip>(folderName, ContentList[rastgeleListe[orderNumber]].ses, this, v =>
                {
                    TextSound = v;
                });

                yield return new WaitWhile(() => TextSound == null);
            }
        }
        else if (kalip == CaltarelConstants.LessonType.OpenEndedStories)
        {
            Image = null;
            Helpers.LoadFile<Sprite>(folderName, ContentList[rastgeleListe[orderNumber]].resim, this, v =>
            {
                Image = v;
            });

            yield return new WaitWhile(() => Image == null);

            if (!string.IsNullOrEmpty(ContentList[rastgeleListe[orderNumber]].ses) && !settingsManager.aISounds)
            {
                TextSound = null;
                Helpers.LoadFile<AudioClip>(folderName, ContentList[rastgeleListe[orderNumber]].ses, this, v =>
                {
                    TextSound = v;
                });

                yield return new WaitWhile(() => TextSound == null);
            }
        }
        else if (kalip == CaltarelConstants.LessonType.IrregularVerbs)
        {
            if (!string.IsNullOrEmpty(ContentList[rastgeleListe[orderNumber]].ses) && !settingsManager.aISounds)
            {
                TextSound = null;
                Helpers.LoadFile<AudioClip>(folderName, ContentList[rastgeleListe[orderNumber]].ses, this, v =>
                {
                    TextSound = v;
                });

                yield return new WaitWhile(() => TextSound == null);
            }
        }
        else if (kalip == CaltarelConstants.LessonType.OralTencePractice)
        {
            // For this type, metinses fills TextSound and kelimeses fills QuestionSound.
            if (!Singleton<SettingsManager>.Instance.aISounds)
            {
                if (!string.IsNullOrEmpty(ContentList[rastgeleListe[orderNumber]].metinses))
                {
                    TextSound = null;
                    Helpers.LoadFile<AudioClip>(folderName, ContentList[rastgeleListe[orderNumber]].metinses, this, v =>
                    {
                        TextSound = v;
                    });

                    yield return new WaitWhile(() => TextSound == null);
                }

                if (!string.IsNullOrEmpty(ContentList[rastgeleListe[orderNumber]].kelimeses))
                {
                    QuestionSound = null;
                    Helpers.LoadFile<AudioClip>(folderName, ContentList[rastgeleListe[orderNumber]].kelimeses, this, v =>
                    {
                        QuestionSound = v;
                    });

                    yield return new WaitWhile(() => QuestionSound == null);
                }
            }
        }
        else if (kalip == CaltarelConstants.LessonType.BasicStories)
        {
            // The row at position 0 puts its text into the text box straight away; later positions
            // clear it.
            if (orderNumber == 0)
            {
                SetObjectText(Text);
            }
            else
            {
                SetObjectText("");
            }

            Image = null;
            Helpers.LoadFile<Sprite>(folderName, ContentList[rastgeleListe[orderNumber]].resim, this, v =>
            {
                Image = v;
            });

            yield return new WaitWhile(() => Image == null);

            if (!string.IsNullOrEmpty(ContentList[rastgeleListe[orderNumber]].ses) && !settingsManager.aISounds)
            {
                TextSound = null;
                Helpers.LoadFile<AudioClip>(folderName, ContentList[rastgeleListe[orderNumber]].ses, this, v =>
                {
                    TextSound = v;
                });

                yield return new WaitWhile(() => TextSound == null);
            }

            // The BasicStories types start IShowContent from here, which is why Start and
            // LoadAndShowContent skip it for them.
            StartCoroutine(IShowContent());
        }
        else if (kalip == CaltarelConstants.LessonType.BasicStoriesText)
        {
            Image = null;
            Helpers.LoadFile<Sprite>(folderName, ContentList[rastgeleListe[orderNumber]].resim, this, v =>
            {
                Image = v;
            });

            yield return new WaitWhile(() => Image == null);

            if (!string.IsNullOrEmpty(ContentList[rastgeleListe[orderNumber]].ses) && !settingsManager.aISounds)
            {
                TextSound = null;
                Helpers.LoadFile<AudioClip>(folderName, ContentList[rastgeleListe[orderNumber]].ses, this, v =>
                {
                    TextSound = v;
                });

                yield return new WaitWhile(() => TextSound == null);
            }

            StartCoroutine(IShowContent());
        }

        // After each load the title is cleared, the image alpha returns to 1 (undoing the Past
        // types' fades), and positiveAnswer is set from the row.
        SetObjectTitle("");
        SetColorNesneResim(1);
        SetPositiveOrNegativeAnswer();

        foreach (Transform child in buttons.transform)
        {
            if (child.TryGetComponent<Button>(out var button))
            {
                button.interactable = true;
            }
        }

        Debug.Log($"<color=yellow>Order Number: {orderNumber} Content is loaded</color>");
    }


    /// <summary>
    /// Counts progress, then fills the title, image or text for kalip and speaks it: from the
    /// loaded clip when AI sounds are off, or synthesized when they are on. The info-style types
    /// mark the row completed at once. The question and Past types leave completion to
    /// NextOrBackContent.
    /// </summary>
    private IEnumerator IShowContent()
    {
        Debug.Log("<color=green>Show Content</color>");

        CalculatePercentage(ContentList.Count);

        if (kalip == CaltarelConstants.LessonType.ImageAndInfo)
        {
            SetObjectTitle(Text);
            SetObjectImage(Image);

            if (!settingsManager.aISounds)
            {
                SpeakNow(TextSound);
            }
            else
            {
                SPK(Text, soundManager.speakSoundSource);
            }

            EndChecker();
        }
        else if (kalip == CaltarelConstants.LessonType.TextAndInfo)
        {
            SetObjectTitle(Text);
            SetObjectText(ImageText);

            if (!settingsManager.aISounds)
            {
                SpeakNow(TextSound);
            }
            else
            {
                SPK(Text, soundManager.speakSoundSource);
            }

            EndChecker();
        }
        else if (kalip == CaltarelConstants.LessonType.ImageQuestionAnswer)
        {
            // Only the question is shown here; the next click shows the answer.
            ChangeMenuVisibility(voiceRecordButton, true);
            SetObjectTitle(Question);
            SetObjectImage(Image);

            if (!settingsManager.aISounds)
            {
                SpeakNow(QuestionSound);
            }
            else
            {
                SPK(Question, soundManager.speakSoundSource);
            }
        }
        else if (kalip == CaltarelConstants.LessonType.ImageQuestionYesNoAnswer)
        {
            // Yes/no rows open with the second question and image, which come from the table3
            // fields merged in Awake.
            ChangeMenuVisibility(voiceRecordButton, true);
            SetObjectTitle(Question2);
            SetObjectImage(Image2);

            if (!settingsManager.aISounds)
            {
                SpeakNow(QuestionSound2);
            }
            else
            {
                SPK(Question2, soundManager.speakSoundSource);
            }
        }
        else if (kalip == CaltarelConstants.LessonType.TextAndInfoDelay)
        {
            // The hand animation plays only the first time on a device, because the PlayerPrefs
            // key is written right after it starts.
            if (!PlayerPrefs.HasKey("Helper_TextAndInfoDelay"))
            {
                StartCoroutine(HelpTextInfoDelay());
                PlayerPrefs.SetInt("Helper_TextAndInfoDelay", 1);
            }

            if (ContentList[rastgeleListe[orderNumber]].resim_metindir == 0)
            {
                SetObjectImage(Image);
            }
            else
            {
                SetObjectText(ImageText);
            }

            SetObjectTitle(Text);

            if (!settingsManager.aISounds)
            {
                SpeakNow(TextSound);
            }
            else
            {
                // In AI mode the text is prepared but not spoken. SpeakAgain then spells it
                // through PlaySound.
                SAS(Text);
            }

            EndChecker();
        }
        else if (kalip == CaltarelConstants.LessonType.ImageAndInfoPast)
        {
            // The Past types show only the image here; NextOrBackContent reveals the text or
            // question at the first click.
            SetObjectImage(Image);
        }
        else if (kalip == CaltarelConstants.LessonType.ImageQuestionAnswerPast)
        {
            SetObjectImage(Image);
        }
        else if (kalip == CaltarelConstants.LessonType.ImageQuestionYesNoAnswerPast)
        {
            SetObjectImage(Image2);
        }
        else if (kalip == CaltarelConstants.LessonType.ImageAndInfoStoriesSubtitle)
        {
            SetObjectImage(Image);
            SetObjectTitle(Text);

            if (!settingsManager.aISounds)
            {
                SpeakNow(TextSound);
            }
            else
            {
                SPK(Text, soundManager.speakSoundSource);
            }

            EndChecker();
        }
        else if (kalip == CaltarelConstants.LessonType.ImageAndInfoStoriesNoSubtitle)
        {
            // The title stays blank and the clip is only stored, not played, so the story is heard
            // only when UseHint replays it.
            SetObjectImage(Image);
            SetObjectTitle("");

            if (!settingsManager.aISounds)
            {
                ActiveSound = TextSound;
            }
            else
            {
                SAS(Text);
            }

            EndChecker();
        }
        else if (kalip == CaltarelConstants.LessonType.OpenEndedStories)
        {
            SetObjectImage(Image);

            if (!settingsManager.aISounds)
            {
                SpeakNow(TextSound);
            }
            else
            {
                SPK(Text, soundManager.speakSoundSource);
            }

            EndChecker();
        }
        else if (kalip == CaltarelConstants.LessonType.IrregularVerbs)
        {
            SetObjectTitle(Text);
            SetObjectText(Text);

            if (!settingsManager.aISounds)
            {
                SpeakNow(TextSound);
            }
            else
            {
                SPK(Text, soundManager.speakSoundSource);
            }

            EndChecker();
        }
        else if (kalip == CaltarelConstants.LessonType.OralTencePractice)
        {
            SetObjectTitle(Word);
            SetObjectText(Text);

            if (!settingsManager.aISounds)
            {
                SpeakNow(TextSound);
            }
            else
            {
                SPK(Text, soundManager.speakSoundSource);
            }

            EndChecker();
        }
        else if (kalip == CaltarelConstants.LessonType.BasicStories)
        {
            // Position 0 shows the text box, and every later position shows the image. At position
            // 1 the intro text or clip plays first, followed by a 2.5-second pause before the
            // row's own text is read.
            if (orderNumber == 0)
            {
                SetObjectText(Text);
                ChangeImageOrTextVisibility(true);
            }
            else
            {
                SetObjectImage(Image);
                ChangeImageOrTextVisibility(false);

                if (orderNumber == 1)
                {
                    string text = startText.GetComponent<Text>().text;

                    if (!settingsManager.aISounds)
                    {
                        SpeakNow(TextSound);
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(text))
                        {
                            SPK(text, soundManager.speakSoundSource);
                        }
                    }

                    yield return new WaitForSeconds(2.5f);
                }
            }

            // The row's metin is spoken whether or not AI sounds are on.
            if (!string.IsNullOrEmpty(ContentList[rastgeleListe[orderNumber]].metin))
            {
                SPK(ContentList[rastgeleListe[orderNumber]].metin, soundManager.speakSoundSource);
            }

            EndChecker();
        }
        else if (kalip == CaltarelConstants.LessonType.BasicStoriesText)
        {
            SetObjectImage(Image);
            ChangeImageOrTextVisibility(false);

            if (!settingsManager.aISounds)
            {
                SpeakNow(TextSound);
            }
            else
            {
                if (!string.IsNullOrEmpty(ContentList[rastgeleListe[orderNumber]].metin))
                {
                    SPK(ContentList[rastgeleListe[orderNumber]].metin, soundManager.speakSoundSource);
                }
            }

            EndChecker();
        }
    }

    /// <summary>
    /// Counts shows, not distinct rows, and back presses count too. With 4 rows, two shows store
    /// 0.5 and five shows store 1.25. Until the stored value is exactly 1, each show overwrites it
    /// with this session's ratio, even a lower one. An exact 1 is kept. The key joins the four menu
    /// ids with "_", as MenuButton reads it.
    /// </summary>
    public void CalculatePercentage(int count)
    {
        tempCount += 1;

        tempPercentage = tempCount / count;

        var lessonPercentagePrefs = "LessonPercentage:" + menuManager.kategoriid.ToString() + "_" + menuManager.menuid.ToString() + "_" + menuManager.altmenuid.ToString() + "_" + menuManager.enaltmenuid.ToString();

        // GetFloat returns 0 for a missing key, so the first show of a new lesson always writes.
        if (PlayerPrefs.GetFloat(lessonPercentagePrefs) != 1)
        {
            PlayerPrefs.SetFloat(lessonPercentagePrefs, tempPercentage);
        }
    }


    /// <summary>
    /// Applies only for active users with isWaitSound on. While speech plays it hides back and next
    /// (if windowMenu is on) and then shows them again. The one-second wait comes first, so even a
    /// very short clip keeps them hidden for a second.
    /// </summary>
    private IEnumerator WaitSpeak()
    {
        if (configRemote.isWaitSound && applicationManager.userType == CaltarelConstants.UserType.Active)
        {
            if (settingsManager.windowMenu)
            {
                ChangeMenuVisibility(backButton, false);
                ChangeMenuVisibility(nextButton, false);
            }

            yield return new WaitForSeconds(1f);

            while (soundManager.speakSoundSource.isPlaying)
            {
                yield return null;
            }

            if (settingsManager.windowMenu)
            {
                ChangeMenuVisibility(backButton, true);
                ChangeMenuVisibility(nextButton, true);
            }
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Sets only the alpha of objectImage. LoadContent uses 1, the Past types fade to 0.1 behind
    /// the text, and 0 hides the image before the next row.
    /// </summary>
    private void SetColorNesneResim(float v)
    {
        color.a = v;
        objectImage.GetComponent<Image>().color = color;
    }

    private void SetPositiveOrNegativeAnswer()
    {
        if (ContentList[rastgeleListe[orderNumber]].olumlu == 1)
        {
            positiveAnswer = true;
        }
        else
        {
            positiveAnswer = false;
        }
    }

    /// <summary>
    /// Shows exactly one of the text box and the image.
    /// </summary>
    private void ChangeImageOrTextVisibility(bool textvisibilty)
    {
        ChangeMenuVisibility(objectText, textvisibilty);
        ChangeMenuVisibility(objectImage, !textvisibilty);
    }
    #endregion

    #region Next or Back Button Methods
    /// <summary>
    /// Routes a Next or Back press by kalip. Stage-based types count clicks with clickCounter and
    /// move on through ResetClickCounter after their final stage. The other types move orderNumber
    /// and reload, except OralTencePractice, which moves inside LoadAndShowContent. The stage types
    /// count Back presses as clicks as well.
    /// </summary>
    private void NextOrBackContent()
    {
        if (kalip == CaltarelConstants.LessonType.ImageAndInfo || kalip == CaltarelConstants.LessonType.TextAndInfo)
        {
            OrderChecker();
            StartCoroutine(LoadAndShowContent());
        }
        else if (kalip == CaltarelConstants.LessonType.ImageQuestionAnswer)
        {
            // Click 1 shows the answer and completes the row. Click 2 moves to the next row in the
            // direction pressed.
            clickCounter += 1;

            if (clickCounter == 1)
            {
                SetObjectTitle(Answer);

                if (!settingsManager.aISounds)
                {
                    SpeakNow(AnswerSound);
                }
                else
                {
                    SPK(Answer, soundManager.speakSoundSource);
                }

                EndChecker();
            }
            else
            {
                ChangeMenuVisibility(repeatVoiceButton, false);
                ResetClickCounter();
            }
        }
        else if (kalip == CaltarelConstants.LessonType.ImageQuestionYesNoAnswer)
        {
            // For a positive answer: click 1 shows Answer2 and completes the row, and click 2
            // moves on. For a negative answer: click 1 shows Answer2, click 2 shows the first
            // question and image, click 3 shows Answer and completes the row, and click 4 moves
            // on.
            clickCounter += 1;

            if (clickCounter == 1)
            {
                SetObjectTitle(Answer2);

                if (!settingsManager.aISounds)
                {
                    SpeakNow(AnswerSound2);
                }
                else
                {
                    SPK(Answer2, soundManager.speakSoundSource);
                }

                if (positiveAnswer)
                {
                    EndChecker();
                }
            }
            else if (clickCounter == 2)
            {
                ChangeMenuVisibility(repeatVoiceButton, false);

                if (positiveAnswer)
                {
                    ResetClickCounter();
                }
                else
                {
                    SetObjectTitle(Question);
                    SetObjectImage(Image);

                    if (!settingsManager.aISounds)
                    {
                        SpeakNow(QuestionSound);
                    }
                    else
                    {
                        SPK(Question, soundManager.speakSoundSource);
                    }
                }
            }
            else if (clickCounter == 3)
            {
                SetObjectTitle(Answer);

                if (!settingsManager.aISounds)
                {
                    SpeakNow(AnswerSound);
                }
                else
                {
                    SPK(Answer, soundManager.speakSoundSource);
                }

                EndChecker();
            }
            else
            {
                ChangeMenuVisibility(repeatVoiceButton, false);
                ResetClickCounter();
            }
        }
        else if (kalip == CaltarelConstants.LessonType.TextAndInfoDelay)
        {
            // The title is hidden on each step and reappears only through SpeakAgain.
            ChangeMenuVisibility(objectTitle, false);
            ChangeMenuVisibility(repeatVoiceButton, false);
            OrderChecker();
            StartCoroutine(LoadAndShowContent());
        }
        else if (kalip == CaltarelConstants.LessonType.ImageAndInfoPast)
        {
            // Click 1 fades the image to 0.1, shows and speaks Text, and completes the row. Click
            // 2 clears the replay target, hides the image and moves on.
            clickCounter += 1;

            if (clickCounter == 1)
            {
                if (!settingsManager.windowMenu)
                {
                    ChangeMenuVisibility(soundButton, true);
                }

                SetColorNesneResim(0.1f);
                SetObjectTitle(Text);

                if (!settingsManager.aISounds)
                {
                    SpeakNow(TextSound);
                }
                else
                {
                    SPK(Text, soundManager.speakSoundSource);
                }

                EndChecker();
            }
            else
            {
                if (!settingsManager.windowMenu)
                {
                    ChangeMenuVisibility(soundButton, false);
                }

                ActiveSound = null;
                activeString = string.Empty;

                SetColorNesneResim(0f);
                ResetClickCounter();
            }
        }
        else if (kalip == CaltarelConstants.LessonType.ImageQuestionAnswerPast)
        {
            // Click 1 fades the image and asks the question, click 2 gives the answer and
            // completes the row, and click 3 resets the buttons and moves on.
            clickCounter += 1;

            if (clickCounter == 1)
            {
                ChangeMenuVisibility(voiceRecordButton, true);

                if (!settingsManager.windowMenu)
                {
                    ChangeMenuVisibility(soundButton, true);
                }

                SetColorNesneResim(0.1f);
                SetObjectTitle(Question);

                if (!settingsManager.aISounds)
                {
                    SpeakNow(QuestionSound);
                }
                else
                {
                    SPK(Question, soundManager.speakSoundSource);
                }
            }
            else if (clickCounter == 2)
            {
                SetObjectTitle(Answer);

                if (!settingsManager.aISounds)
                {
                    SpeakNow(AnswerSound);
                }
                else
                {
                    SPK(Answer, soundManager.speakSoundSource);
                }

                EndChecker();
            }
            else
            {
                ChangeMenuVisibility(voiceRecordButton, false);
                ChangeMenuVisibility(repeatVoiceButton, false);

                if (!settingsManager.windowMenu)
                {
                    ChangeMenuVisibility(soundButton, false);
                }

                ActiveSound = null;
                activeString = string.Empty;

                ResetClickCounter();
            }
        }
        else if (kalip == CaltarelConstants.LessonType.ImageQuestionYesNoAnswerPast)
        {
            // For a positive answer: Question2, then Answer2 (completes the row), then move on on
            // click 3. For a negative answer: Question2, Answer2, the first Question with its
            // image, Answer (completes the row), and then move on on click 5.
            clickCounter += 1;

            if (clickCounter == 1)
            {
                ChangeMenuVisibility(voiceRecordButton, true);

                if (!settingsManager.windowMenu)
                {
                    ChangeMenuVisibility(soundButton, true);
                }

                SetColorNesneResim(0.1f);
                SetObjectTitle(Question2);

                if (!settingsManager.aISounds)
                {
                    SpeakNow(QuestionSound2);
                }
                else
                {
                    SPK(Question2, soundManager.speakSoundSource);
                }
            }
            else if (clickCounter == 2)
            {
                SetObjectTitle(Answer2);

                if (!settingsManager.aISounds)
                {
                    SpeakNow(AnswerSound2);
                }
                else
                {
                    SPK(Answer2, soundManager.speakSoundSource);
                }

                if (positiveAnswer)
                {
                    EndChecker();
                }
            }
            else if (clickCounter == 3)
            {
                if (positiveAnswer)
                {
                    ChangeMenuVisibility(voiceRecordButton, false);
                    ChangeMenuVisibility(repeatVoiceButton, false);

                    if (!settingsManager.windowMenu)
                    {
                        ChangeMenuVisibility(soundButton, false);
                    }

                    ActiveSound = null;

                    ResetClickCounter();
                }
                else
                {
                    ChangeMenuVisibility(repeatVoiceButton, false);
                    SetObjectTitle(Question);
                    SetObjectImage(Image);

                    if (!settingsManager.aISounds)
                    {
                        SpeakNow(QuestionSound);
                    }
                    else
                    {
                        SPK(Question, soundManager.speakSoundSource);
                    }
                }
            }
            else if (clickCounter == 4)
            {
                SetObjectTitle(Answer);

                if (!settingsManager.aISounds)
                {
                    SpeakNow(AnswerSound);
                }
                else
                {
                    SPK(Answer, soundManager.speakSoundSource);
                }

                EndChecker();
            }
            else
            {
                ChangeMenuVisibility(voiceRecordButton, false);
                ChangeMenuVisibility(repeatVoiceButton, false);

                if (!settingsManager.windowMenu)
                {
                    ChangeMenuVisibility(soundButton, false);
                }

                ActiveSound = null;
                activeString = string.Empty;

                ResetClickCounter();
            }
        }
        else if (kalip == CaltarelConstants.LessonType.ImageAndInfoStoriesSubtitle)
        {
            OrderChecker();
            StartCoroutine(LoadAndShowContent());
        }
        else if (kalip == CaltarelConstants.LessonType.ImageAndInfoStoriesNoSubtitle)
        {
            ChangeMenuVisibility(repeatVoiceButton, false);
            OrderChecker();
            StartCoroutine(LoadAndShowContent());
        }
        else if (kalip == CaltarelConstants.LessonType.OpenEndedStories)
        {
            OrderChecker();
            StartCoroutine(LoadAndShowContent());
        }
        else if (kalip == CaltarelConstants.LessonType.IrregularVerbs)
        {
            OrderChecker();
            StartCoroutine(LoadAndShowContent());
        }
        else if (kalip == CaltarelConstants.LessonType.OralTencePractice)
        {
            // No OrderChecker here, because LoadAndShowContent advances only on its first stage.
            StartCoroutine(LoadAndShowContent());
        }
        else if (kalip == CaltarelConstants.LessonType.BasicStories || kalip == CaltarelConstants.LessonType.BasicStoriesText)
        {
            // EndChecker runs before OrderChecker so the row being left is marked, not the one
            // arriving.
            EndChecker();
            OrderChecker();
            StartCoroutine(LoadAndShowContent());
        }
    }
    #endregion

    #region Load Content And Show Content
    /// <summary>
    /// OralTencePractice shows each row in two presses. The first press advances, loads the row,
    /// shows the word with "..." in place of the text and speaks the word. The second press shows
    /// the full text. Every other type loads the row and then shows it, except the BasicStories
    /// types, which LoadContent already shows.
    /// </summary>
    IEnumerator LoadAndShowContent()
    {
        if (kalip == CaltarelConstants.LessonType.OralTencePractice)
        {
            if (clickCounter == 0)
            {
                // case 1  
                ChangeMenuVisibility(voiceRecordButton, true);
                ChangeMenuVisibility(repeatVoiceButton, false);
                OrderChecker();
                yield return StartCoroutine(LoadContent());
                SetObjectTitle(Word);
                SetObjectText("...");
                SPK(ContentList[rastgeleListe[orderNumber]].kelime, soundManager.speakSoundSource);
                clickCounter += 1;
            }
            else if (clickCounter == 1)
            {
                //case 2
                StartCoroutine(IShowContent());
                // Back to the first stage, so the next press advances to a new row.
                clickCounter = 0;
            }
        }
        else
        {
            yield return StartCoroutine(LoadContent());
            // LoadContent shows the BasicStories types itself.
            if (kalip != CaltarelConstants.LessonType.BasicStories && kalip != CaltarelConstants.LessonType.BasicStoriesText)
            {
                StartCoroutine(IShowContent());
            }
        }
    }
    /// <summary>
    /// Ends the current row's stages: resets the counter, moves orderNumber in the last pressed
    /// direction and loads the row found there.
    /// </summary>
    private void ResetClickCounter()
    {
        clickCounter = 0;
        OrderChecker();
        StartCoroutine(LoadAndShowContent());
    }
    #endregion
}
#endregion
