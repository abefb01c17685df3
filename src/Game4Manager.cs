/*
 * Runs a sentence-building game. For each content entry in turn it loads a picture or picture
 * text, the question, the answer and their sounds. It then splits the answer into words and spawns
 * one slot (ghost) per word and shuffled draggable tiles. Slote2 reports each drop through a
 * static event to CheckGameEnd, which scores the round once every slot is full and then chains
 * Sonraki, Devam and CreateQuestions until all entries are done. OyunBitti then fills the result
 * bar and saves coins and lesson time. Until the help key exists in PlayerPrefs, a hand animation
 * points from the next tile to its slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Game4Manager : BaseLesson
{
    /// <summary>
    /// Content of the round on the board, built fresh by CreateQuestions; kelimeler and the slot
    /// words both come from splitting cevap on single spaces.
    /// </summary>
    [System.Serializable]
    public class ObjectClass
    {
        public string soru;
        public string cevap;
        public string[] kelimeler;
        public Sprite resim;
        public string resimyazi;
        public AudioClip soruses;
        public AudioClip cevapses;

        public string diger = "";
    }

    [Header("GAME VARIABLES")]
    public GameObject smile;
    public GameObject sad;
    public GameObject bar;
    public Image barFill;
    public GameObject altYaziBar;

    //status
    private List<int> randomWordList;
    /// <summary>
    /// Indexes into answerWordArray of the words left blank in StoriesGame4, sorted ascending.
    /// </summary>
    private List<int> rastgeleKelimeler;

    /// <summary>
    /// Time of the last mouse release, or 0 while the help timer is off.
    /// </summary>
    float handTime;

    //sorular
    private int correct;
    /// <summary>
    /// Position in randomQuestionsList of the round on the board.
    /// </summary>
    private int counter;

    //prefabs
    private List<GameObject> orginals;
    /// <summary>
    /// Slots of the current round, one per answer word, each with id equal to the word's index.
    /// </summary>
    private List<GameObject> ghosts;

    //objects
    private string[] answerWordArray;

    /// <summary>
    /// Count of correct drops made while help is on; it selects the tile id YardimEt points at
    /// next.
    /// </summary>
    int order;

    ObjectClass objects;

    [Header("Buttons")]
    public GameObject replayButton;
    public GameObject continButton;

    [Header("Sounds")]
    public AudioClip[] trueSounds;
    public AudioClip[] falseSounds;
    public AudioClip lastFalseSound;

    public AudioClip trueSound;
    public AudioClip falseSound;
    public AudioClip effectSound;

    public AudioClip tutmaSes;
    public AudioClip yapismaSes;

    [Header("Prefabs")]
    public GameObject kelimePrefab;
    public GameObject kelimePaneli;
    public GameObject hayaletKelimePrefab;
    public GameObject hayaletKelimePaneli;

    public GameObject foto;

    public Text soruYazi;
    List<int> randomQuestionsList = new List<int>();

    /// <summary>
    /// PlayerPrefs key whose stored value of 1 turns the help hand off.
    /// </summary>
    string prefs;

    /// <summary>
    /// droppedEvent is static, so the handler is attached only while this manager is enabled and
    /// removed again on disable, leaving no subscriber behind.
    /// </summary>
    void OnEnable()
    {
        Slote2.droppedEvent += CheckGameEnd;
    }

    void OnDisable()
    {
        Slote2.droppedEvent -= CheckGameEnd;
    }

    // Start is called before the first frame update
    void Start()
    {
        prefs = CaltarelConstants.LicenceKeyPrefs + "elyardim_oyun4";

        continButton.GetComponent<Button>().onClick.AddListener(() =>
        {
            HomeButtonClick();
        });
        replayButton.GetComponent<Button>().onClick.AddListener(() =>
        {
            OyunuYenidenOyna();
        });

        altYaziBar.GetComponent<Image>().sprite = Ui.altYaziSprite;

        replayButton.GetComponent<Image>().sprite = Ui.yenidenOyneSprite;
        continButton.GetComponent<Image>().sprite = Ui.bosSprite;

        replayButton.SetActive(false);

        // StoriesGame4 hides the question text line.
        if (menuManager.kalip == CaltarelConstants.LessonType.StoriesGame4)
        {
            soruYazi.gameObject.SetActive(false);
        }

        // Setup must build randomQuestionsList before CreateQuestions reads from it by counter.
        Setup();
        StartCoroutine(CreateQuestions());
    }

    /// <summary>
    /// Resets the score and round counter, hides the result UI and picks the question order: in
    /// sequence when sirali is 1, otherwise from Helpers.RastgeleBenzersizSayilar with
    /// ContentList.Count as both range and count.
    /// </summary>
    void Setup()
    {
        correct = 0;
        counter = 0;

        ChangeMenuVisibility(smile, false);
        ChangeMenuVisibility(sad, false);
        ChangeMenuVisibility(replayButton, false);
        ChangeMenuVisibility(continButton, false);
        ChangeMenuVisibility(bar, false);

        barFill.fillAmount = 0;

        if (sirali == 1)
        {
            for (int i = 0; i < ContentList.Count; i++)
            {
                randomQuestionsList.Add(i);
            }
        }

        else
        {
            randomQuestionsList = Helpers.RastgeleBenzersizSayilar(ContentList.Count, ContentList.Count);
        }
    }

    /// <summary>
    /// Builds one round from ContentList[randomQuestionsList[counter]]; each file load is awaited
    /// until its callback sets a non-null value, and the coroutine does not continue until that
    /// happens.
    /// </summary>
    IEnumerator CreateQuestions()
    {
        // resim_metindir 0 means resim names an image file; any other value means resim is itself
        // the text shown in place of a picture.
        if (ContentList[randomQuestionsList[counter]].resim_metindir == 0)
        {
            Image = null;
            Helpers.LoadFile(folderName, ContentList[randomQuestionsList[counter]].resim,
                this, (Sprite v) => { Image = v; });
            yield return new WaitWhile(() => Image == null);
            ImageText = string.Empty;
        }
        else
        {
            Image = null;
            ImageText = languageManager.CheckRTL(ContentList[randomQuestionsList[counter]].resim.Trim());
        }

        string Soru = string.Empty;
        string Cevap = string.Empty;
        string Diger = string.Empty;
        // StoriesGame4 takes both question and answer text from metin and both sounds from the
        // single ses file.
        if (menuManager.kalip == CaltarelConstants.LessonType.StoriesGame4)
        {
            if (!string.IsNullOrEmpty(ContentList[randomQuestionsList[counter]].metin))
            {
                Soru = languageManager.CheckRTL(ContentList[randomQuestionsList[counter]].metin.Trim());
            }

            if (!string.IsNullOrEmpty(ContentList[randomQuestionsList[counter]].metin))
            {
                Cevap = languageManager.CheckRTL(ContentList[randomQuestionsList[counter]].metin.Trim());
            }

            QuestionSound = null;
            // With aISounds on, no clip is loaded; the text is spoken through SPK instead.
            if (!string.IsNullOrEmpty(ContentList[randomQuestionsList[counter]].ses) && !settingsManager.aISounds)
            {
                Helpers.LoadFile(folderName, ContentList[randomQuestionsList[counter]].ses,
                    this, (AudioClip v) => { QuestionSound = v; });
                yield return new WaitWhile(() => QuestionSound == null);
            }

            AnswerSound = null;
            if (!string.IsNullOrEmpty(ContentList[randomQuestionsList[counter]].ses) && !settingsManager.aISounds)
            {
                Helpers.LoadFile(folderName, ContentList[randomQuestionsList[counter]].ses,
                    this, (AudioClip v) => { AnswerSound = v; });
                yield return new WaitWhile(() => AnswerSound == null);
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(ContentList[randomQuestionsList[counter]].soru))
            {
                Soru = languageManager.CheckRTL(ContentList[randomQuestionsList[counter]].soru.Trim());
            }

            if (!string.IsNullOrEmpty(ContentList[randomQuestionsList[counter]].cevap))
            {
                Cevap = languageManager.CheckRTL(ContentList[randomQuestionsList[counter]].cevap.Trim());
            }

            if (!string.IsNullOrEmpty(ContentList[randomQuestionsList[counter]].diger))
            {
                Diger = languageManager.CheckRTL(ContentList[randomQuestionsList[counter]].diger);
            }

            QuestionSound = null;
            if (!string.IsNullOrEmpty(ContentList[randomQuestionsList[counter]].soruses) && !settingsManager.aISounds)
            {
                Helpers.LoadFile(folderName, ContentList[randomQuestionsList[counter]].soruses,
                    this, (AudioClip v) => { QuestionSound = v; });
                yield return new WaitWhile(() => QuestionSound == null);
            }

            AnswerSound = null;
            if (!string.IsNullOrEmpty(ContentList[randomQuestionsList[counter]].cevapses) && !settingsManager.aISounds)
            {
                Helpers.LoadFile(folderName, ContentList[randomQuestionsList[counter]].cevapses,
                    this, (AudioClip v) => { AnswerSound = v; });
                yield return new WaitWhile(() => AnswerSound == null);
            }
        }

        objects = new ObjectClass
        {
            resim = Image,
            resimyazi = ImageText,
            soru = Soru,
            cevap = Cevap,
            kelimeler = Cevap.Split(' '),
            soruses = QuestionSound,
            cevapses = AnswerSound,
            diger = Diger
        };

        // With aISounds off, the loaded question clip is played and kept as ActiveSound; with it
        // on, SPK speaks the question text.
        if (!settingsManager.aISounds)
        {
            ActiveSound = objects.soruses;
            soundManager.speakSoundSource.PlayOneShot(objects.soruses);
        }
        else
        {
            SPK(objects.soru, soundManager.speakSoundSource, true);
        }

        soruYazi.text = objects.soru;
        foto.GetComponent<Image>().sprite = objects.resim;
        foto.SetActive(true);

        List<string> tempList = new List<string>();
        // The answer is split on single spaces, so two spaces in a row yield an empty word and
        // therefore an empty slot.
        answerWordArray = objects.cevap.Split(' ');

        // For Arabic the word order is reversed in place: "a b c" becomes "c b a", and slot ids
        // follow the reversed order.
        if (Singleton<LanguageManager>.Instance.caltarelLanguage == CaltarelConstants.CaltarelLanguage.Arabic)
        {
            for (int i = 0, j = answerWordArray.Length - 1; i < j; i++, j--)
            {
                string temp = answerWordArray[i];
                answerWordArray[i] = answerWordArray[j];
                answerWordArray[j] = temp;
            }
        }


        if (menuManager.kalip == CaltarelConstants.LessonType.StoriesGame4)
        {
            // At most three words are blanked: an answer of five words gets three random indexes,
            // and one of two words gets both.
            if (answerWordArray.Length > 3)
            {
                rastgeleKelimeler = Helpers.RastgeleBenzersizSayilar(answerWordArray.Length, 3);
            }
            else
            {
                rastgeleKelimeler = Helpers.RastgeleBenzersizSayilar(answerWordArray.Length, answerWordArray.Length);
            }
            // In word order, so the order-th tile (tile ids index the blanked words) has the
            // order-th blank as its slot.
            rastgeleKelimeler.Sort();
        }

        // Slots and tiles are spawned by two coroutines running side by side, one item every 0.1 s
        // each.
        StartCoroutine(HayaletKelimeleriOlustur(answerWordArray));

        if (menuManager.kalip == CaltarelConstants.LessonType.StoriesGame4)
        {
            // In StoriesGame4 the tiles are only the blanked words, kept in word order, so tile id
            // k names the k-th blank.
            for (int j = 0; j < answerWordArray.Length; j++)
            {
                for (int i = 0; i < rastgeleKelimeler.Count; i++)
                {
                    if (j == rastgeleKelimeler[i])
                    {
                        tempList.Add(answerWordArray[j]);
                        break;
                    }
                }
            }
        }
        else
        {
            // Otherwise the tiles are all answer words, whose ids 0..n-1 match the slot ids,
            // followed by the diger words as distractors with ids n and up.
            for (int j = 0; j < answerWordArray.Length; j++)
            {
                tempList.Add(answerWordArray[j]);
            }
            if (!string.IsNullOrEmpty(objects.diger))
            {
                string[] temp = objects.diger.Split(' ');
                if (Singleton<LanguageManager>.Instance.caltarelLanguage == CaltarelConstants.CaltarelLanguage.Arabic)
                {
                    for (int i = 0, j = temp.Length - 1; i < j; i++, j--)
                    {
                        string w = temp[i];
                        temp[i] = temp[j];
                        temp[j] = w;
                    }
                }

                for (int j = 0; j < temp.Length; j++)
                {
                    tempList.Add(temp[j]);
                }
            }
        }
        StartCoroutine(TumKelimeleriOlustur(tempList));
        CalculatePercentage(ContentList.Count);
    }

    /// <summary>
    /// Spawns one slot per answer word, with id equal to its index and the word as hidden text that
    /// Slote2 compares against a dropped tile.
    /// </summary>
    IEnumerator HayaletKelimeleriOlustur(string[] dizi)
    {
        ghosts = new List<GameObject>();
        for (int i = 0; i < dizi.Length; i++)
        {
            var a = Instantiate(hayaletKelimePrefab, hayaletKelimePaneli.transform);
            ghosts.Add(a);
            a.GetComponent<KellimePrefab>().id = i;
            a.GetComponent<KellimePrefab>().yazi.text = answerWordArray[i];
            a.GetComponent<KellimePrefab>().yazi.enabled = false;
            // In StoriesGame4 a word whose index is in rastgeleKelimeler becomes a
            // half-transparent empty slot; any other word shows its text and counts as already
            // filled and correct, so CheckGameEnd waits only for the blanks.
            if (menuManager.kalip == CaltarelConstants.LessonType.StoriesGame4)
            {
                for (int j = 0; j < rastgeleKelimeler.Count; j++)
                {
                    if (i == rastgeleKelimeler[j])
                    {
                        a.GetComponent<KellimePrefab>().yazi.enabled = false;
                        Color temp = a.GetComponent<Image>().color;
                        temp.a = 0.5f;
                        a.GetComponent<Image>().color = temp;
                        a.GetComponent<Slote2>().isFull = false;
                        break;
                    }
                    else
                    {
                        a.GetComponent<KellimePrefab>().yazi.enabled = true;
                        a.GetComponent<Slote2>().isFull = true;
                        a.GetComponent<Slote2>().isTrueSlot = true;
                    }
                }
            }
            else
            {
                // Outside StoriesGame4 every slot is a half-transparent blank.
                Color temp = a.GetComponent<Image>().color;
                temp.a = 0.5f;
                a.GetComponent<Image>().color = temp;
            }
            yield return new WaitForSeconds(0.1f);
        }

        // Turning the grid off after spawning freezes the positions it gave the slots; Devam and
        // OyunBitti turn it back on before the next round.
        hayaletKelimePaneli.GetComponent<GridLayoutGroup>().enabled = false;
    }

    /// <summary>
    /// Spawns the tiles in shuffled order; the entries of randomWordList index liste, so they must
    /// lie in 0..Count-1.
    /// </summary>
    IEnumerator TumKelimeleriOlustur(List<string> liste)
    {
        orginals = new List<GameObject>();
        int range = liste.Count;
        randomWordList = Helpers.RastgeleBenzersizSayilar(range, range);

        for (int i = 0; i < liste.Count; i++)
        {
            var a = Instantiate(kelimePrefab, kelimePaneli.transform);
            orginals.Add(a);
            a.GetComponent<KellimePrefab>().id = randomWordList[i];
            a.GetComponent<KellimePrefab>().yazi.text = liste[randomWordList[i]];
            yield return new WaitForSeconds(0.1f);
        }
        kelimePaneli.GetComponent<GridLayoutGroup>().enabled = false;

        // The first hint starts here, once all tiles exist, if help has not yet been turned off.
        if (!PlayerPrefs.HasKey(prefs))
        {
            YardimEt();
        }
    }

    /// <summary>
    /// Runs after every drop on a slot: it first moves the help along, then scores the board once
    /// every slot is full.
    /// </summary>
    void CheckGameEnd(bool isTrueSlot)
    {
        PlayGameSound(yapismaSes);

        if (!PlayerPrefs.HasKey(prefs))
        {
            // While help is on, a correct drop advances order, and once order reaches the number
            // of blanks (rastgeleKelimeler.Count in StoriesGame4, otherwise the word count) the
            // key is saved and help stops; otherwise, or after a wrong drop, the hand is shown
            // again.
            if (isTrueSlot)
            {
                order += 1;
                if (order == (menuManager.kalip == CaltarelConstants.LessonType.StoriesGame4 ? rastgeleKelimeler.Count : answerWordArray.Length))
                {
                    //artık gösterme.
                    PlayerPrefs.SetInt(prefs, 1);
                }
                else //eleman daha var kaydır.
                {
                    YardimEt();
                }
            }

            else
            {
                YardimEt();
            }
        }

        // Nothing is scored while any slot is still empty.
        bool ghostState = true;
        for (int i = 0; i < ghosts.Count; i++)
        {
            if (!ghosts[i].GetComponent<Slote2>().isFull)
            {
                ghostState = false;
                break;
            }
        }
        if (!ghostState) return;
        bool ghostFullFill = true;
        for (int i = 0; i < ghosts.Count; i++)
        {
            if (!ghosts[i].GetComponent<Slote2>().isTrueSlot)
            {
                ghostFullFill = false;
                break;
            }
        }
        // With every slot right, the round counts, and the drag scripts on the tiles are removed
        // after 0.1 s so the tiles can no longer be moved.
        if (ghostFullFill)
        {
            correct++;
            foreach (var item in orginals)
            {
                Destroy(item.GetComponent<SurukleBirak2>(), 0.1f);
            }
            StartCoroutine(Sonraki());
        }
        else
        {
            // A full board with any wrong slot plays a failure sound and takes one point back,
            // unless correct is already 0; tiles can then be dragged out and placed again.
            PlayGameSound(falseSounds[UnityEngine.Random.Range(0, falseSounds.Length)]);

            if (correct != 0)
            {
                correct--;
            }
        }
    }

    /// <summary>
    /// Ends a solved round: plays or speaks the answer, waits for the speaking source to go quiet,
    /// then moves on to the next question or to the end screen.
    /// </summary>
    IEnumerator Sonraki()
    {
        answerWordArray = null;

        if (!settingsManager.aISounds)
        {
            ActiveSound = objects.cevapses;

            soundManager.speakSoundSource.PlayOneShot(objects.cevapses);
        }
        else
        {
            SPK(objects.cevap, soundManager.speakSoundSource, true);
        }

        // The half-second delay comes before the isPlaying wait, giving the playback started above
        // time to begin before it is polled.
        yield return new WaitForSeconds(0.5f);

        yield return new WaitWhile(() => soundManager.speakSoundSource.isPlaying);

        PlayGameSound(trueSound);

        counter++;
        if (counter == ContentList.Count)
        {
            StartCoroutine(OyunBitti());
        }
        else
        {
            StartCoroutine(Devam());
        }
    }

    /// <summary>
    /// Clears the finished round after one second, turns both grids back on so the new items are
    /// laid out, and starts the next question.
    /// </summary>
    IEnumerator Devam()
    {
        yield return new WaitForSeconds(1f);

        for (int i = 0; i < ghosts.Count; i++)
        {
            Destroy(ghosts[i].gameObject);
        }

        for (int i = 0; i < orginals.Count; i++)
        {
            Destroy(orginals[i].gameObject);
        }

        hayaletKelimePaneli.GetComponent<GridLayoutGroup>().enabled = true;
        kelimePaneli.GetComponent<GridLayoutGroup>().enabled = true;

        StartCoroutine(CreateQuestions());
    }

    /// <summary>
    /// Shows the result: the bar animates to correct / ContentList.Count over 1.5 s, and when it
    /// completes, a full score shows the smile, an effect and a 50-coin bonus, while anything less
    /// shows the sad face; both buttons appear after that.
    /// </summary>
    IEnumerator OyunBitti()
    {
        yield return new WaitForSeconds(1f);

        for (int i = 0; i < ghosts.Count; i++)
        {
            Destroy(ghosts[i].gameObject);
        }

        for (int i = 0; i < orginals.Count; i++)
        {
            Destroy(orginals[i].gameObject);
        }

        hayaletKelimePaneli.GetComponent<GridLayoutGroup>().enabled = true;
        kelimePaneli.GetComponent<GridLayoutGroup>().enabled = true;

        foto.SetActive(false);
        soruYazi.text = "";

        ChangeMenuVisibility(bar, true);

        float yuzde = (float)correct / (float)ContentList.Count;
        barFill.DOFillAmount(yuzde, 1.5f).OnComplete(() =>
        {
            if (yuzde == 1f)
            {
                PlayGameSound(effectSound);
                ChangeMenuVisibility(smile, true);

                var effect2 = Instantiate(soundManager.effect2);
                effect2.transform.SetParent(transform);
                effect2.transform.position = new Vector3(0, 0, 5);
                PlaySound(trueSounds[UnityEngine.Random.Range(0, trueSounds.Length)]);

                Singleton<CoinManager>.Instance.SaveBonusCoin(50);
            }
            else
            {
                PlaySound(lastFalseSound);
                ChangeMenuVisibility(sad, true);
            }
            ChangeMenuVisibility(replayButton, true);
            ChangeMenuVisibility(continButton, true);
        });

        // Coins follow the share of correct rounds: 9 of 10 (0.9) gives 100, 8 of 10 gives 80, 7
        // of 10 gives 50, and 4 of 10 gives 0.
        int coin = 0;
        if (yuzde >= 0.9f)
        {
            coin = 100;
        }
        else if (yuzde >= 0.8f)
        {
            coin = 80;
        }
        else if (yuzde >= 0.5f)
        {
            coin = 50;
        }
        else
        {
            coin = 0;
        }

        Singleton<CoinManager>.Instance.SaveCoin(coin);
        // Lesson time is saved in whole seconds since startTime.
        endTime = DateTime.Now;
        timeSpan = endTime.Subtract(startTime);
        Singleton<DataManager>.Instance.SaveLesson(startTime, endTime, (int)timeSpan.TotalSeconds);
    }

    /// <summary>
    /// Restarts from the first round with a newly chosen question order.
    /// </summary>
    public void OyunuYenidenOyna()
    {
        Setup();
        StartCoroutine(CreateQuestions());
    }

    void Update()
    {
        // Keyboard shortcuts: N counts the round on the board as correct and moves on, F takes one
        // point away.
        if (Input.GetKeyDown(KeyCode.N) && answerWordArray != null)
        {
            correct += 1;
            StartCoroutine(Sonraki());
        }

        if (Input.GetKeyDown(KeyCode.F))
        {
            correct -= 1;
        }

        // Once help is off, the hand timer below no longer runs.
        if (PlayerPrefs.GetInt(prefs) == 1) return;

        // A press hides the hand and stops the timer; a release starts it, and one second without
        // a new press shows the hint again.
        if (Input.GetMouseButtonDown(0))
        {
            hand.GetComponent<El>().Kaybol();
            handTime = 0;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            handTime = Time.time;
        }

        if (handTime == 0) return;

        if (Time.time - handTime > 1)
        {
            handTime = 0;
            YardimEt();
        }
    }

    /// <summary>
    /// Moves the hand from the tile whose id equals order to the slot with the same id (in
    /// StoriesGame4 the order-th blank); it does nothing if no tile matches.
    /// </summary>
    void YardimEt()
    {
        for (int i = 0; i < orginals.Count; i++)
        {
            if (orginals[i].GetComponent<KellimePrefab>().id == order)
            {
                hand.transform.position = orginals[i].transform.position;
                hand.GetComponent<El>().baslangicpoz = hand.transform.position;
                for (int j = 0; j < ghosts.Count; j++)
                {
                    // If no slot matches, the hand stays on the tile without moving.
                    if (ghosts[j].GetComponent<KellimePrefab>().id == (menuManager.kalip == CaltarelConstants.LessonType.StoriesGame4 ? rastgeleKelimeler[order] : order))
                    {
                        hand.GetComponent<El>().HedefeKaydir(ghosts[j].transform.position);
                        break;
                    }
                }
                break;
            }
        }
    }
}
