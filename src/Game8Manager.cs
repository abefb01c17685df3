/*
 * Runs a word-order lesson round by round. Each content entry gives a picture or picture text, a
 * question, an answer sentence and optional extra words. The answer is split on spaces into empty
 * target slots and a shuffled pile of word tiles. Start and the replay handler call Setup, which
 * fixes the question order, and then CreateQuestions, which builds one round. Drops reported by
 * Slote2 reach CheckGameEnd, and the yes and no buttons give a second way to answer. A solved
 * round goes through Sonraki to Devam for the next entry, or to OyunBitti for the score, coins and
 * saved lesson time.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game8Manager : BaseLesson
{
    #region Unity Methods

    /// <summary>
    /// OyunBitti shows smile only when the score ratio is exactly 1, and sad otherwise.
    /// </summary>
    [Header("GAME VARIABLES")] public GameObject smile;

    public GameObject sad;
    public GameObject bar;

    /// <summary>
    /// Setup resets barFill to 0, and OyunBitti tweens it to correct divided by the question count.
    /// </summary>
    public Image barFill;
    public GameObject altYaziBar;

    /// <summary>
    /// Order in which ContentList entries are asked; counter indexes it, so the current entry is
    /// ContentList[randomQuestionsList[counter]].
    /// </summary>
    private List<int> randomQuestionsList = new List<int>();

    /// <summary>
    /// Shuffle order used by TumKelimeleriOlustur: tile i shows liste[randomWordList[i]] and takes
    /// that index as its id.
    /// </summary>
    List<int> randomWordList;
    /// <summary>
    /// Used only in StoriesGame4: the answer-word positions left blank for the player, at most
    /// three per round. Every other position starts prefilled.
    /// </summary>
    List<int> rastgeleKelimeler;

    /// <summary>
    /// Time.time of the last mouse release while help is pending; 0 means no idle timer is running.
    /// </summary>
    private float handTime;

    /// <summary>
    /// Score: +1 per solved round and -1 per wrong attempt, but only while above 0. It is divided
    /// by ContentList.Count for the result.
    /// </summary>
    private int correct;
    /// <summary>
    /// Index of the current round in randomQuestionsList; it reaches ContentList.Count when the
    /// game ends.
    /// </summary>
    private int counter;
    /// <summary>
    /// Tiles and target slots of the current round. CreateQuestions rebuilds both lists, and Devam
    /// or OyunBitti destroys their objects.
    /// </summary>
    private List<GameObject> orginals;
    private List<GameObject> ghosts;
    /// <summary>
    /// The current answer split on spaces. Sonraki sets it to null, which tells Update that no
    /// round is open for the N shortcut.
    /// </summary>
    private string[] answerWordArray;
    /// <summary>
    /// Counts correct drops while the help key is unset; when it reaches the number of slots to
    /// fill, the help is marked done.
    /// </summary>
    private int order;
    /// <summary>
    /// Data for the round on screen, kept so Sonraki can speak the answer after the round is
    /// solved.
    /// </summary>
    private ObjectClass objects;

    #endregion Unity Methods

    #region Setup Methods

    /// <summary>
    /// The drop event is reached through the Slote2 type, so this subscription is paired with the
    /// removal in OnDisable; without it a disabled or destroyed manager would still receive drops.
    /// </summary>
    void OnEnable()
    {
        Slote2.droppedEvent += CheckGameEnd;
    }

    void OnDisable()
    {
        Slote2.droppedEvent -= CheckGameEnd;
    }

    private void Start()
    {
        // If this PlayerPrefs key exists, the guided help for this game is finished. CheckGameEnd
        // writes it, and Update and TumKelimeleriOlustur test it.
        prefs= CaltarelConstants.LicenceKeyPrefs+"elyardim_oyun8";
        continButton.GetComponent<Button>().onClick.AddListener(() => HomeButtonClick());
        replayButton.GetComponent<Button>().onClick.AddListener(() => OyunuYenidenOyna());
        altYaziBar.GetComponent<Image>().sprite = Ui.altYaziSprite;
        replayButton.GetComponent<Image>().sprite = Ui.yenidenOyneSprite;
        continButton.GetComponent<Image>().sprite = Ui.bosSprite;
        replayButton.SetActive(false);
        // Setup must run before CreateQuestions, because CreateQuestions reads
        // randomQuestionsList[counter].
        Setup();
        StartCoroutine(CreateQuestions());
    }

    private void Setup()
    {
        // OyunuYenidenOyna calls this again, so score and round index go back to the first
        // question; order and the help key are not reset here.
        correct = 0;
        counter = 0;

        ChangeMenuVisibility(smile, false);
        ChangeMenuVisibility(sad, false);
        ChangeMenuVisibility(replayButton, false);
        ChangeMenuVisibility(continButton, false);
        ChangeMenuVisibility(bar, false);
        ChangeMenuVisibility(yesButton, false);
        ChangeMenuVisibility(noButton, false);
        ChangeMenuVisibility(soundButton, false);

        barFill.fillAmount = 0.0f;

        // sirali equal to 1 asks entries in content order; any other value asks them in the order
        // returned by RastgeleBenzersizSayilar for ContentList.Count entries.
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
    /// Builds one round from the current entry. It loads media, then starts the slot and tile
    /// coroutines without waiting for them, so the yes, no and sound buttons appear while tiles are
    /// still being added.
    /// </summary>
    private IEnumerator CreateQuestions()
    {
        #region Load Image

        // resim_metindir 0 means resim names a sprite file to load; otherwise resim itself is
        // shown as text and Image stays null.
        if (ContentList[randomQuestionsList[counter]].resim_metindir == 0)
        {
            Image = null;

            Helpers.LoadFile<Sprite>(folderName, ContentList[randomQuestionsList[counter]].resim, this, v =>
            {
                Image = v;
            });

            // LoadFile answers through a callback, so the coroutine polls until Image is set.
            // Image is cleared first so a sprite from the previous round cannot end the wait at
            // once.
            yield return new WaitWhile(() =>!Image);

            ImageText = string.Empty;
        }
        else
        {
            Image = null;
            ImageText = languageManager.CheckRTL(ContentList[randomQuestionsList[counter]].resim.Trim());
        }

        #endregion Load Image

        #region Load Text

        string Soru = string.Empty;
        string Cevap = string.Empty;
        string d = string.Empty;


        // olumlu 1 makes yes the correct button; any other value makes no correct.
        if(ContentList[randomQuestionsList[counter]].olumlu==1)
        {
            isYes = true;
        }
        else
        {
            isYes = false;
        }

        // StoriesGame4 entries use metin as both question and answer and ses as both sounds, so
        // the same clip is loaded twice.
        if (menuManager.kalip==CaltarelConstants.LessonType.StoriesGame4)
        {
            if (!string.IsNullOrEmpty(ContentList[randomQuestionsList[counter]].metin)) Soru = languageManager.CheckRTL(ContentList[randomQuestionsList[counter]].metin.Trim());
            if (!string.IsNullOrEmpty(ContentList[randomQuestionsList[counter]].metin)) Cevap = languageManager.CheckRTL(ContentList[randomQuestionsList[counter]].metin.Trim());

            // When AI speech is on, no clip is loaded and the sound fields stay empty. Playback then
            // goes through SPK with the text instead.
            QuestionSound = null;
            if (!string.IsNullOrEmpty(ContentList[randomQuestionsList[counter]].ses) && !settingsManager.aISounds)
            {
                Helpers.LoadFile<AudioClip>(folderName, ContentList[randomQuestionsList[counter]].ses, this, v =>
                {
                    QuestionSound = v;
                });
                yield return new WaitWhile(() => !QuestionSound);
            }

            AnswerSound = null;
            if (!string.IsNullOrEmpty(ContentList[randomQuestionsList[counter]].ses) && !settingsManager.aISounds)
            {
                Helpers.LoadFile<AudioClip>(folderName, ContentList[randomQuestionsList[counter]].ses, this, v =>
                {
                    AnswerSound = v;
                });
                yield return new WaitWhile(() => !AnswerSound);
            }
        }
        else
        {
            // Other lesson types read question, answer and extra words from separate fields. The
            // words in diger go into the tile pile but get no slot.
            if (!string.IsNullOrEmpty(ContentList[randomQuestionsList[counter]].soru)) Soru = languageManager.CheckRTL(ContentList[randomQuestionsList[counter]].soru.Trim());
            if (!string.IsNullOrEmpty(ContentList[randomQuestionsList[counter]].cevap)) Cevap = languageManager.CheckRTL(ContentList[randomQuestionsList[counter]].cevap.Trim());
            if (!string.IsNullOrEmpty(ContentList[randomQuestionsList[counter]].diger)) d = (languageManager.CheckRTL(ContentList[randomQuestionsList[counter]].diger));
            QuestionSound = null;
            if (!string.IsNullOrEmpty(ContentList[randomQuestionsList[counter]].soruses) && !settingsManager.aISounds)
            {
                Helpers.LoadFile<AudioClip>(folderName, ContentList[randomQuestionsList[counter]].soruses, this, v =>
                {
                    QuestionSound = v;
                });
                yield return new WaitWhile(() => !QuestionSound);
            }

            AnswerSound = null;
            if (!string.IsNullOrEmpty(ContentList[randomQuestionsList[counter]].cevapses) && !settingsManager.aISounds)
            {
                Helpers.LoadFile<AudioClip>(folderName, ContentList[randomQuestionsList[counter]].cevapses, this, v =>
                {
                    AnswerSound = v;
                });
                yield return new WaitWhile(() => !AnswerSound);
            }
        }

        
        #endregion Load Text

        objects = new ObjectClass
        {
            resim = Image,
            resimyazi = ImageText,
            soru = Soru,
            cevap = Cevap,
            kelimeler = Cevap.Split(' '),
            soruses = QuestionSound,
            cevapses = AnswerSound,
            diger = d
        };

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

        List<string> liste = new List<string>();

        // Cevap starts as an empty string, so Split returns at least one element; an empty answer
        // still makes one slot.
        answerWordArray = objects.cevap.Split(' ');

        // In-place reversal for Arabic: a b c becomes c b a. It runs before slots and tiles are
        // built, so both use the reversed positions.
        if (Singleton<LanguageManager>.Instance.caltarelLanguage == CaltarelConstants.CaltarelLanguage.Arabic)
        {
            for (int i = 0, j = answerWordArray.Length - 1; i < j; i++, j--)
            {
                var tmp = answerWordArray[i];
                answerWordArray[i] = answerWordArray[j];
                answerWordArray[j] = tmp;
            }
        }
        // At most three blanks: a five-word answer gets three positions from
        // RastgeleBenzersizSayilar, and a two-word answer gets both positions.
        if (menuManager.kalip == CaltarelConstants.LessonType.StoriesGame4)
        {
            if (answerWordArray.Length > 3)
            {
                rastgeleKelimeler = Helpers.RastgeleBenzersizSayilar(answerWordArray.Length, 3);
            }
            else
            {
                rastgeleKelimeler = Helpers.RastgeleBenzersizSayilar(answerWordArray.Length, answerWordArray.Length);
            }
        }
       
        StartCoroutine(HayaletKelimeleriOlustur(answerWordArray));

        // The nested loop keeps chosen words in sentence order. With chosen positions 4, 1, 5 the
        // pile receives words 1, 4 and 5, and TumKelimeleriOlustur shuffles them afterwards.
        if (menuManager.kalip == CaltarelConstants.LessonType.StoriesGame4)
        {
            for (int i = 0; i < answerWordArray.Length; i++)
            {
                for (int j = 0; j < rastgeleKelimeler.Count; j++)
                {
                    if (i == rastgeleKelimeler[j])
                    {
                        liste.Add(answerWordArray[i]);
                        break;
                    }
                }
            }
        }
        else
        {
            // Every answer word gets a tile at indices 0 to length-1, matching the ghost ids. The
            // extra words follow at higher indices that no ghost has.
            for (int i = 0; i < answerWordArray.Length; i++)
            {
                liste.Add(answerWordArray[i]);
            }

            if (!String.IsNullOrEmpty(objects.diger))
            {
                var modelStrings = objects.diger.Split(' ');

                if (Singleton<LanguageManager>.Instance.caltarelLanguage == CaltarelConstants.CaltarelLanguage.Arabic)
                {
                    for (int i = 0, j = modelStrings.Length - 1; i < j; i++, j--)
                    {
                        var tmp = modelStrings[i];
                        modelStrings[i] = modelStrings[j];
                        modelStrings[j] = tmp;
                    }
                }

                for (int i = 0; i < modelStrings.Length; i++)
                {
                    liste.Add(modelStrings[i]);
                }
            }
        }

        StartCoroutine(TumKelimeleriOlustur(liste));

        ChangeMenuVisibility(yesButton, true);
        ChangeMenuVisibility(noButton, true);
        ChangeMenuVisibility(soundButton, true);

        CalculatePercentage(ContentList.Count);
    }

    /// <summary>
    /// Adds one target slot per answer word every 0.1 s, each with id equal to its position and its
    /// text hidden.
    /// </summary>
    IEnumerator HayaletKelimeleriOlustur(string[] dizi)
    {
        ghosts = new List<GameObject>();

        for (int i = 0; i < dizi.Length; i++)
        {
            GameObject go = Instantiate(hayaletKelimePrefab, hayaletKelimePaneli.transform);
            ghosts.Add(go);
            go.GetComponent<KellimePrefab>().id = i;
            go.GetComponent<KellimePrefab>().yazi.text = answerWordArray[i];

            go.GetComponent<KellimePrefab>().yazi.enabled = false;

            // A position found in rastgeleKelimeler ends up as an empty, half-transparent slot.
            // For any other position the else branch marks the slot full and correct and shows its
            // word, so the player fills only the chosen blanks.
            if (menuManager.kalip == CaltarelConstants.LessonType.StoriesGame4)
            {
                for (int j = 0; j < rastgeleKelimeler.Count; j++)
                {
                    if (i==rastgeleKelimeler[j])
                    {
                        go.GetComponent<KellimePrefab>().yazi.enabled = false;

                        Color newColor = go.GetComponent<Image>().color;
                        newColor.a = 0.5f;
                        go.GetComponent<Image>().color = newColor;
                        go.GetComponent<Slote2>().isFull = false;
                        break;
                    }
                    else
                    {
                        go.GetComponent<KellimePrefab>().yazi.enabled = true;
                        go.GetComponent<Slote2>().isFull = true;
                        go.GetComponent<Slote2>().isTrueSlot = true;
                    }
                }
            }
            else
            {
                // Outside StoriesGame4 every slot is dimmed, and isFull and isTrueSlot are not set
                // here.
                Color newColor = go.GetComponent<Image>().color;
                newColor.a = 0.5f;
                go.GetComponent<Image>().color = newColor;
            }

            yield return new WaitForSeconds(0.1f);
        }

        // Disabling the GridLayoutGroup after the last slot stops it from repositioning children,
        // so slots keep their places. Devam and OyunBitti enable it again before the next board.
        hayaletKelimePaneli.GetComponent<GridLayoutGroup>().enabled = false;

    }

    /// <summary>
    /// Creates the tiles in shuffled order. For liste a b c and randomWordList 2 0 1, the tiles
    /// read c, a, b with ids 2, 0, 1, so each id is the word's index in liste.
    /// </summary>
    IEnumerator TumKelimeleriOlustur(List<string> liste)
    {
        orginals = new List<GameObject>();
        int sayi = liste.Count;

        randomWordList = Helpers.RastgeleBenzersizSayilar(sayi, sayi);

        for (int i = 0; i < liste.Count; i++)
        {
            GameObject go = Instantiate(kelimePrefab, kelimePaneli.transform);
            orginals.Add(go);
            go.GetComponent<KellimePrefab>().id = randomWordList[i];
            go.GetComponent<KellimePrefab>().yazi.text = liste[randomWordList[i]];
            yield return new WaitForSeconds(0.1f);
        }

        kelimePaneli.GetComponent<GridLayoutGroup>().enabled = false;
        // When the help key is missing, the guided help starts once all tiles exist.
        if (!PlayerPrefs.HasKey(prefs))
        {
            YardimEt();
        }
    }

    #endregion Setup Methods

    #region Game Methods

    /// <summary>
    /// Runs on every drop reported by Slote2; isTrueSlot tells whether that drop hit the correct
    /// slot. The round is solved only when every ghost is full and holds the right word.
    /// </summary>
    private void CheckGameEnd(bool isTrueSlot)
    {
        PlayGameSound(yapismaSes);

        // Example outside StoriesGame4 with a four-word answer: four correct drops make order 4,
        // which writes the key; each wrong drop or earlier correct one calls YardimEt again.
        if (!PlayerPrefs.HasKey(prefs))
        {
            if(isTrueSlot)
            {
                order++;
                if (order == (menuManager.kalip == CaltarelConstants.LessonType.StoriesGame4 ? rastgeleKelimeler.Count : answerWordArray.Length))
                {
                    PlayerPrefs.SetInt(prefs, 1);
                }
                else
                {
                    YardimEt();
                }
            }
            else
            {
                YardimEt();
            }
            
        }

        bool isAllGhostFull = true;
        bool isAllGhostTrueSlot = true;

        for (int i = 0; i < ghosts.Count; i++)
        {
            if (!ghosts[i].GetComponent<Slote2>().isFull)
            {
                isAllGhostFull = false;
                break;
            }
        }

        // Until every slot is full nothing is scored, so partial boards neither gain nor lose
        // points.
        if (!isAllGhostFull) return;

        for (int i = 0; i < ghosts.Count; i++)
        {
            if (!ghosts[i].GetComponent<Slote2>().isTrueSlot)
            {
                isAllGhostTrueSlot = false;
                break;
            }
        }

        if (isAllGhostTrueSlot)
        {
            correct++;
            foreach (var item in orginals)
            {
                // Removes the SurukleBirak2 component from every tile after 0.1 s, before Sonraki
                // closes the round.
                Destroy(item.GetComponent<SurukleBirak2>(), 0.1f);
            }
            StartCoroutine(Sonraki());
        }

        else
        {
            
            // A full board with a wrong word costs one point, but never below zero. From a score
            // of 2, one wrong board and then a solved one leaves 2.
            PlayGameSound(falseSounds[UnityEngine.Random.Range(0, falseSounds.Length)]);

            if (correct!=0)
            {
                correct--;
            }
        }
    }

    /// <summary>
    /// Closes the round. It speaks the answer, waits at least 0.5 s and then until the speak source
    /// is silent, plays trueSound and advances counter.
    /// </summary>
    private IEnumerator Sonraki()
    {
        
        ChangeMenuVisibility(yesButton, false);
        ChangeMenuVisibility(noButton, false);
        ChangeMenuVisibility(soundButton, false);
        // Clearing this makes the N shortcut in Update ignore presses until the next round sets it
        // again.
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

        yield return new WaitForSeconds(0.5f);

        yield return new WaitWhile(() => soundManager.speakSoundSource.isPlaying);

        PlayGameSound(trueSound);

        counter++;

        // With 5 entries, the fifth solved round makes counter 5 and ends the game.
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
    /// After 1 s, clears both boards and re-enables the grids so the new children are laid out,
    /// then builds the next round.
    /// </summary>
    private IEnumerator Devam()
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
    /// Shows the result bar and stores coins and lesson time. Coins are computed and saved at once,
    /// while the face and buttons wait for the 1.5 s fill tween to finish.
    /// </summary>
    private IEnumerator OyunBitti()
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

        // With 10 entries and correct 8, yuzde is 0.8: the bar fills to 80%, 80 coins are saved,
        // and the sad face appears.
        float yuzde = (float)correct / (float)ContentList.Count;

        barFill.DOFillAmount(yuzde, 1.5f).OnComplete(() =>
        {

            // Exactly 1 only when correct equals ContentList.Count; then 50 bonus coins are saved
            // in addition to the 100 from the thresholds below.
            if (yuzde== 1)
            {
                PlayGameSound(effectSound);
                ChangeMenuVisibility(smile, true);
                GameObject effect = Instantiate(soundManager.effect2);
                effect.transform.SetParent(transform);
                effect.transform.position = new Vector3(0, 0, 5);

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


        int yildizSayisi = 0;

        // 0.9 or more gives 100, 0.8 up to 0.9 gives 80, 0.5 up to 0.8 gives 50, anything lower 0;
        // 7 of 10 gives 50.
        if (yuzde >= 0.9f)
        {
            yildizSayisi = 100;
        }
        else if (yuzde >= 0.8f)
        {
            yildizSayisi = 80;
        }
        else if (yuzde >= 0.5f)
        {
            yildizSayisi = 50;
        }
        else
        {
            yildizSayisi = 0;
        }

        Singleton<CoinManager>.Instance.SaveCoin(yildizSayisi);
        endTime = DateTime.Now;
        timeSpan = endTime.Subtract(startTime);
        // The duration is passed truncated to whole seconds.
        Singleton<DataManager>.Instance.SaveLesson(startTime, endTime, (int)timeSpan.TotalSeconds);
    }

    /// <summary>
    /// Starts over from Setup; OyunBitti has already destroyed the boards, so CreateQuestions can
    /// rebuild them.
    /// </summary>
    public void OyunuYenidenOyna()
    {
        Setup();
        StartCoroutine(CreateQuestions());
    }

    /// <summary>
    /// N counts a correct answer for the round on the board and advances; F subtracts a point with
    /// no floor. Both work regardless of the help state.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.N) && answerWordArray != null)
        {
            correct++;
            StartCoroutine(Sonraki());
        }

        if(Input.GetKeyDown(KeyCode.F))
        {
            correct--;
        }

        // PlayerPrefs.GetInt gives 0 for a missing key, so the idle-help timer below runs until
        // CheckGameEnd stores 1.
        if (PlayerPrefs.GetInt(prefs) == 1)
        {
            return;
        }

        // A press hides the help hand and stops the timer; a release starts it.
        if (Input.GetMouseButtonDown(0))
        {
            hand.GetComponent<El>().Kaybol();
            handTime = 0.0f;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            handTime = Time.time; ;
        }

        if (handTime == 0)
        {
            return;
        }

        // Release at 12.3 s with no new press: on the first frame after 13.3 s help is shown once,
        // and the timer stays cleared until the next release.
        if (Time.time - handTime > 1.0f)
        {
            handTime = 0.0f;
            YardimEt();

        }

    }

    void YardimEt()
    {
    }

    #endregion Game Methods

    #region Define Slots

    [Header("Buttons")] public GameObject replayButton;
    public GameObject continButton;

    /// <summary>
    /// CreateQuestions shows these buttons and Sonraki hides them again.
    /// </summary>
    public GameObject yesButton;
    public GameObject noButton;

    /// <summary>
    /// trueSounds plays one random clip on a perfect result, and falseSounds one random clip per
    /// wrong answer.
    /// </summary>
    [Header("Sounds")] public AudioClip[] trueSounds;

    public AudioClip[] falseSounds;
    public AudioClip lastFalseSound;
    public AudioClip trueSound;
    public AudioClip falseSound;
    public AudioClip effectSound;
    public AudioClip tutmaSes;
    public AudioClip yapismaSes;
    /// <summary>
    /// kelimePrefab becomes the tiles in kelimePaneli and hayaletKelimePrefab the slots in
    /// hayaletKelimePaneli. Both prefabs need KellimePrefab; slots also need Image and Slote2; both
    /// panels need a GridLayoutGroup.
    /// </summary>
    [Header("Prefabs")] public GameObject kelimePrefab;

    public GameObject kelimePaneli;
    public GameObject hayaletKelimePrefab;
    public GameObject hayaletKelimePaneli;

    public GameObject foto;

    public Text soruYazi;

    /// <summary>
    /// One entry after loading: texts trimmed and passed through CheckRTL (diger only through
    /// CheckRTL), plus the sprite and clips, which are null for text pictures or when no clip was
    /// loaded.
    /// </summary>
    [Serializable]
    public class ObjectClass
    {
        public string soru;
        public string cevap;
        public string[] kelimeler;
        public Sprite resim;
        public string resimyazi;
        public AudioClip soruses;
        public AudioClip cevapses;

        public string diger="";
    }

    #endregion Define Slots

    string prefs;

    bool isYes;

    /// <summary>
    /// Answer path for the yes button, scored like a full board in CheckGameEnd: correct when
    /// olumlu was 1, otherwise one point is lost, stopping at 0.
    /// </summary>
    public void Yesbuttton()
    {
        if (isYes)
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

            PlayGameSound(falseSounds[UnityEngine.Random.Range(0, falseSounds.Length)]);

            if (correct != 0)
            {
                correct--;
            }
        }
    }

    /// <summary>
    /// Same as Yesbuttton with the expected answer inverted.
    /// </summary>
    public void NoButton()
    {
        if (!isYes)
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

            PlayGameSound(falseSounds[UnityEngine.Random.Range(0, falseSounds.Length)]);

            if (correct != 0)
            {
                correct--;
            }
        }
    }
}
