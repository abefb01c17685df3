/*
 * Runs a drag-and-drop matching game in rounds of three. Every lesson item is loaded into objects,
 * and each round fills three question slots and three draggable answers that share ids.
 * Slote.droppedEvent delivers each drop to CheckGameEnd, which scores it and, after every third
 * correct drop, starts the next round through Yeniden or ends the game through OyunBitti. counter
 * is both the number of correct drops so far and the start of the current round in
 * randomQuestionsList, while count holds the rounds still to play. Until the tutorial key is
 * stored, Update moves a hint hand from a free answer to its slot after one idle second.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Game6Manager : BaseLesson
{
    #region Parameters
    [Header("GAME VARIABLES")]
    public GameObject smile = null;
    public GameObject sad = null;
    public GameObject bar = null;
    public Image barFill = null;
    public Color dragColor;

    [Header("Buttons")]
    public GameObject replayButton;
    public GameObject continButton;
    public List<GameObject> soundButtons;

    [Header("Prefabs")]
    public GameObject[] questions = null;
    /// <summary>
    /// answers are only animated in by CevaplarGorunsun; answersDrag hold the CevapPrefab data and
    /// SurukleBirak drag state.
    /// </summary>
    public GameObject[] answers = null;
    public GameObject[] answersDrag = null;
    public List<GameObject> planes;

    [Header("Sounds")]
    public AudioClip[] trueSounds;
    public AudioClip[] falseSounds;
    public AudioClip lastFalseSound;
    public AudioClip trueSound;
    public AudioClip falseSound;
    public AudioClip effectSound;
    public AudioClip questionSound;
    public AudioClip answerSound;
    public AudioClip planeSound;

    [Header("Effects")]
    public GameObject ps = null;

    /// <summary>
    /// Maps each slot position to the answersDrag index that carries its answer; it is rebuilt
    /// every round.
    /// </summary>
    private List<int> randomAnswersList;

    private float handTime;
    /// <summary>
    /// Correct drops since Setup. Because a round only ends after three of them, it is a multiple
    /// of 3 whenever a round is built and marks that round's start.
    /// </summary>
    private int counter;
    /// <summary>
    /// Rounds still to play; CheckGameEnd ends the game when it reaches 0.
    /// </summary>
    private int count;
    private int correct;
    /// <summary>
    /// Grows by 3 each round, so OyunBitti scores per item.
    /// </summary>
    private int total;
    private GameObject plane;
    string prefs;

    /// <summary>
    /// Index for the N-key shortcut in Update; it is always back at 0 afterwards.
    /// </summary>
    private int testcounter = 0;
    #endregion

    #region Get Set 
    /// <summary>
    /// new hides an inherited member of the same name. This list picks which entries of objects are
    /// asked, while load order comes from rastgeleListe.
    /// </summary>
    private new List<int> randomQuestionsList = new List<int>();
    private List<ObjectClass> objects = new List<ObjectClass>();
    [Serializable]
    private class ObjectClass
    {
        public Sprite resim;
        public string resimyazi;
        public string metin;

        public AudioClip TextSound;
    }
    #endregion

    /// <summary>
    /// droppedEvent is reached through the type name, so it is static; unsubscribing on disable
    /// keeps it from calling into a disabled manager.
    /// </summary>
    private void OnEnable()
    {
        Slote.droppedEvent += CheckGameEnd;
    }
    private void OnDisable()
    {
        Slote.droppedEvent -= CheckGameEnd;
    }

    private void Start()
    {
        prefs = CaltarelConstants.LicenceKeyPrefs + "elyardim_oyun6";
        continButton.GetComponent<Button>().onClick.AddListener(() => HomeButtonClick());
        replayButton.GetComponent<Button>().onClick.AddListener(() => OyunuYenidenOyna());
        replayButton.GetComponent<Image>().sprite = Ui.yenidenOyneSprite;
        continButton.GetComponent<Image>().sprite = Ui.bosSprite;
        foreach (var item in soundButtons)
            item.GetComponent<Image>().sprite = Ui.sesDugmeSprite;

        Setup();
        StartCoroutine(CreateObjectList());
    }
    private void Setup()
    {
        ChangeMenuVisibility(smile, false);
        ChangeMenuVisibility(sad, false);
        ChangeMenuVisibility(bar, false);
        ChangeMenuVisibility(replayButton, false);
        ChangeMenuVisibility(continButton, false);

        barFill.fillAmount = 0;
        correct = 0;
        total = 0;
        counter = 0;

        // Picked at random, so the same plane can fly again.
        plane = planes[UnityEngine.Random.Range(0, planes.Count)];

        //---- Oluşturulacak soru sayısı 3'e tam bölünsün
        count = (ContentList.Count - ContentList.Count % 3) / 3;

        // With 8 items count is 2, so six questions are asked over two rounds and two items are
        // left out. sirali == 1 takes objects 0 to 5 in order; otherwise the six come from
        // Helpers.RastgeleBenzersizSayilar.
        if (sirali == 1)
        {
            for (int i = 0; i < count * 3; i++)
                randomQuestionsList.Add(i);
        }
        else
        {
            randomQuestionsList = Helpers.RastgeleBenzersizSayilar(ContentList.Count, count * 3);
        }
    }
    /// <summary>
    /// Loads every item, including those outside full rounds, in rastgeleListe order, so objects[k]
    /// describes ContentList[rastgeleListe[k]]. Each load is awaited before the next starts, and
    /// round one begins only after all are in.
    /// </summary>
    IEnumerator CreateObjectList()
    {
        for (int i = 0; i < ContentList.Count; i++)
        {
            if (ContentList[rastgeleListe[i]].resim_metindir == (short)BaseLesson.IMAGE_TYPE.IMAGE)
            {
                Image = null;
                Helpers.LoadFile<Sprite>(folderName, ContentList[rastgeleListe[i]].resim, this, v => Image = v);
                // Image is cleared first, so the wait lasts until this item's sprite arrives.
                yield return new WaitWhile(() => Image == null);
                ImageText = string.Empty;
            }
            else
            {
                Image = null;
                ImageText = ContentList[rastgeleListe[i]].resim;
            }

            //---- Ses dosyası olmayabilir.
            TextSound = null;
            // The clip is loaded only when AI speech is off; otherwise answers are spoken from
            // saltText.
            if (!string.IsNullOrEmpty(ContentList[rastgeleListe[i]].ses) && !settingsManager.aISounds)
            {
                Helpers.LoadFile<AudioClip>(folderName, ContentList[rastgeleListe[i]].ses, this, v => TextSound = v);
                yield return new WaitWhile(() => TextSound == null);
            }

            Text = ContentList[rastgeleListe[i]].metin.Trim();
            objects.Add(new ObjectClass() { resim = Image, resimyazi = ImageText, metin = Text, TextSound = TextSound });
        }
        CreateQuestionsAndAnswers();
    }
    /// <summary>
    /// Slot p gets objects[randomQuestionsList[counter + p]], and the answer with the same id goes
    /// to answersDrag[randomAnswersList[p]]. Positions are shuffled, but ids pair them. Example:
    /// with counter at 3, the round reads entries 3 to 5.
    /// </summary>
    private void CreateQuestionsAndAnswers()
    {
        #region Create Question and Answers
        int prefabCounter = 0;
        randomAnswersList = Helpers.RastgeleBenzersizSayilar(3, 3);

        for (int i = counter; i < counter + 3; i++)
        {
            if (objects[randomQuestionsList[i]].resim != null)
            {
                questions[prefabCounter].GetComponent<SoruPrefab>().resim.GetComponent<Image>().sprite = objects[randomQuestionsList[i]].resim;
                questions[prefabCounter].GetComponent<SoruPrefab>().yazi.GetComponent<Text>().text = Singleton<LanguageManager>.Instance.CheckRTL(objects[randomQuestionsList[i]].metin);
                questions[prefabCounter].GetComponent<SoruPrefab>().yazi.SetActive(false);
            }
            else
            {
                questions[prefabCounter].GetComponent<SoruPrefab>().resim.GetComponent<Image>().sprite = null;
                questions[prefabCounter].GetComponent<SoruPrefab>().yazi.GetComponent<Text>().text = Singleton<LanguageManager>.Instance.CheckRTL(objects[randomQuestionsList[i]].resimyazi);
                questions[prefabCounter].GetComponent<SoruPrefab>().yazi.SetActive(true);
            }
            // Each slot loses its previous drop and gets the question's id, which YardimEt
            // compares with the answer ids.
            questions[prefabCounter].GetComponent<Slote>().isTrueSlot = false;
            questions[prefabCounter].GetComponent<Slote>().dropped = null;
            questions[prefabCounter].GetComponent<Slote>().id = randomQuestionsList[i];
            questions[prefabCounter].GetComponent<SoruPrefab>().id = randomQuestionsList[i];

            answersDrag[randomAnswersList[prefabCounter]].GetComponent<CevapPrefab>().id = randomQuestionsList[i];
            // saltText keeps the raw text for SPK, while the shown text goes through CheckRTL.
            answersDrag[randomAnswersList[prefabCounter]].GetComponent<CevapPrefab>().saltText = objects[randomQuestionsList[i]].metin;
            answersDrag[randomAnswersList[prefabCounter]].GetComponent<CevapPrefab>().yazi.GetComponent<Text>().text = Singleton<LanguageManager>.Instance.CheckRTL(objects[randomQuestionsList[i]].metin);
            answersDrag[randomAnswersList[prefabCounter]].GetComponent<CevapPrefab>().ses = objects[randomQuestionsList[i]].TextSound;

            prefabCounter++;
        }
        total += 3;

        PlayGameSound(planeSound);
        plane.GetComponent<Animator>().SetBool("uc", true);
        #endregion

        // Progress counts one per round of three, so a full play reaches 1.
        CalculatePercentage(objects.Count / 3);
    }
    /// <summary>
    /// Called for every drop through Slote.droppedEvent; isTrueSlot says whether the dragged answer
    /// matched the slot.
    /// </summary>
    void CheckGameEnd(bool isTrueSlot, GameObject sorunesne, GameObject cevapyazi)
    {
        if (isTrueSlot)
        {
            PlayGameSound(trueSound);
            if (!settingsManager.aISounds)
            {
                ActiveSound = cevapyazi.GetComponent<CevapPrefab>().ses;
                soundManager.speakSoundSource.PlayOneShot(cevapyazi.GetComponent<CevapPrefab>().ses);
            }
            else
            {
                SPK(cevapyazi.GetComponent<CevapPrefab>().saltText, soundManager.speakSoundSource, true);
            }

            // Clearing the text and hiding both the slot and the answer's afterDragParent takes
            // the matched pair off the board.
            cevapyazi.GetComponent<CevapPrefab>().yazi.GetComponent<Text>().text = "";

            GameObject effect = Instantiate(ps);
            effect.transform.SetParent(sorunesne.transform);
            effect.transform.position = new Vector3(sorunesne.transform.position.x, sorunesne.transform.position.y, 5f);
            sorunesne.GetComponent<Animator>().SetBool("gorun", false);
            Destroy(effect, 3);

            cevapyazi.GetComponent<SurukleBirak>().afterDragParent.GetComponent<Animator>().SetBool("gorun", false);
            correct++;
            // Every third correct drop closes a round; counter then points at the next round's
            // first entry.
            counter++;

            if (counter % 3 == 0)
            {
                #region Tutorial
                if (!PlayerPrefs.HasKey(prefs))
                    PlayerPrefs.SetInt(prefs, 1);
                #endregion

                // When count reaches 0 the last round is done; otherwise Yeniden builds the next
                // round after speech ends.
                count--;
                if (count == 0)
                    StartCoroutine(OyunBitti());
                else
                    StartCoroutine(Yeniden());
            }
        }
        else
        {
            // Example: two rounds with one wrong drop after the first correct one make correct go
            // 1, 0 and end at 5 of 6, or about 0.83, which scores 80.
            PlayGameSound(falseSounds[UnityEngine.Random.Range(0, falseSounds.Length)]);
            if (correct != 0)
                correct--;
        }
    }
    public void Sayy(AudioClip c, string a)
    {
        // Plays clip c when AI speech is off, otherwise passes text a to SPK.
        if (!settingsManager.aISounds)
        {
            soundManager.speakSoundSource.PlayOneShot(c);
        }
        else
        {
            SPK(a, soundManager.speakSoundSource, true);
        }
    }
    private void Update()
    {
        #region Test
        // Pressing N reports correct drops for slot and answer pairs 0, 1 and 2, which completes
        // the current round. It runs before the tutorial check, so it works at any time.
        if (Input.GetKeyDown(KeyCode.N))
        {
            CheckGameEnd(true, questions[testcounter], answersDrag[testcounter]);
            testcounter++;

            CheckGameEnd(true, questions[testcounter], answersDrag[testcounter]);
            testcounter++;

            CheckGameEnd(true, questions[testcounter], answersDrag[testcounter]);
            testcounter = 0;
        }
        #endregion

        // GetInt gives 0 while the key is missing, so the hint stays active until the first round
        // is finished.
        if (PlayerPrefs.GetInt(prefs) == 1)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            hand.GetComponent<El>().Kaybol();
            handTime = 0;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            handTime = Time.time;
        }

        if (handTime == 0)
            return;

        // One idle second after a release, or after the answers finish appearing, brings up the
        // hint.
        if (Time.time - handTime > 1)
        {
            handTime = 0;
            YardimEt();
        }
    }
    /// <summary>
    /// Takes the first answer in answersDrag that has no slot, starts the hand there and sends it
    /// with HedefeKaydir to the slot with the same id. When every answer already has a slot,
    /// nothing happens. The loop needs at least questions.Length entries in answersDrag.
    /// </summary>
    void YardimEt()
    {
        for (int i = 0; i < questions.Length; i++)
        {
            if (answersDrag[i].GetComponent<SurukleBirak>().slote == null)
            {
                hand.transform.position = answersDrag[i].transform.position;
                hand.GetComponent<El>().baslangicpoz = hand.transform.position;

                for (int k = 0; k < questions.Length; k++)
                {
                    if (answersDrag[i].GetComponent<CevapPrefab>().id == questions[k].GetComponent<SoruPrefab>().id)
                    {
                        hand.GetComponent<El>().HedefeKaydir(questions[k].transform.position);
                        break;
                    }
                }
                break;
            }
        }
    }
    /// <summary>
    /// Shows slot id with a particle effect destroyed after 3 seconds.
    /// </summary>
    public void Goster(int id)
    {
        GameObject effect = Instantiate(ps);
        effect.transform.SetParent(questions[id].transform);
        effect.transform.position = new Vector3(questions[id].transform.position.x, questions[id].transform.position.y, 5);
        Destroy(effect, 3);

        questions[id].GetComponent<Animator>().SetBool("gorun", true);
        PlayGameSound(questionSound);
    }
    public void Cevaplar()
    {
        StartCoroutine(CevaplarGorunsun());
    }
    /// <summary>
    /// Shows the answers one by one, 0.2 seconds apart; with three answers, the hint timer starts
    /// about 0.6 seconds after the call.
    /// </summary>
    IEnumerator CevaplarGorunsun()
    {
        for (int i = 0; i < answers.Length; i++)
        {
            answers[i].GetComponent<Animator>().SetBool("gorun", true);
            PlayGameSound(answerSound);
            yield return new WaitForSeconds(0.2f);
        }
        handTime = Time.time;
    }
    /// <summary>
    /// Waits 0.5 seconds and for speech to end, picks a plane, resets every drag with Sifirla and
    /// fills the next round from counter.
    /// </summary>
    IEnumerator Yeniden()
    {
        yield return new WaitForSeconds(0.5f);
        yield return new WaitWhile(() => soundManager.speakSoundSource.isPlaying);

        plane = planes[UnityEngine.Random.Range(0, planes.Count)];
        for (int i = 0; i < answersDrag.Length; i++)
        {
            answersDrag[i].GetComponent<SurukleBirak>().Sifirla();
        }
        CreateQuestionsAndAnswers();
    }
    /// <summary>
    /// Replays with the loaded objects. Drags are reset first, then Setup zeroes correct, total and
    /// counter and recomputes count before round one is rebuilt.
    /// </summary>
    public void OyunuYenidenOyna()
    {
        for (int i = 0; i < answersDrag.Length; i++)
        {
            answersDrag[i].GetComponent<SurukleBirak>().Sifirla();
        }
        Setup();
        CreateQuestionsAndAnswers();
    }
    /// <summary>
    /// yuzde reaches exactly 1, and with it the smile and the 50 bonus coins, only when no wrong
    /// drop took a point back.
    /// </summary>
    IEnumerator OyunBitti()
    {
        yield return new WaitForSeconds(0.5f);
        yield return new WaitWhile(() => soundManager.speakSoundSource.isPlaying);

        ChangeMenuVisibility(bar, true);
        float yuzde = (float)correct / (float)total;

        barFill.DOFillAmount(yuzde, 1.5f).OnComplete(() =>
        {
            if (yuzde == 1)
            {
                PlayGameSound(effectSound);
                ChangeMenuVisibility(smile, true);
                var effect = Instantiate(soundManager.effect2);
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

        int score;
        // Example: 9 of 9 gives 100 coins, 8 of 9 (about 0.89) gives 80, and 5 of 9 gives 50. The
        // score is saved before the bar tween ends.
        if (yuzde >= 0.9f)
            score = 100;
        else if (yuzde >= 0.8f)
            score = 80;
        else if (yuzde >= 0.5f)
            score = 50;
        else
            score = 0;

        Singleton<CoinManager>.Instance.SaveCoin(score);
        // Lesson time is measured from startTime and stored in whole seconds.
        endTime = DateTime.Now;
        timeSpan = endTime.Subtract(startTime);
        Singleton<DataManager>.Instance.SaveLesson(startTime, endTime, (int)timeSpan.TotalSeconds);
    }
}
