/*
 * Runs a three-choice picking game. Every lesson item is loaded into objects. Each round fills
 * three of the question boxes with the current answer and the next two items in objects, and
 * CheckGameEnd judges each click on a box. Start builds the order and loads assets in a coroutine
 * before the first round, and Goster must run for the last box before clicks count. Correct picks
 * advance orderID and go through NextQuestion to the next round or to OyunBitti, which turns the
 * net correct count into a bar, a coin score and a saved lesson record.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Game5Manager : BaseLesson
{
    #region Parameters
    [Header("GAME VARIABLES")]
    public GameObject smile = null;
    public GameObject sad = null;
    public GameObject bar = null;
    /// <summary>
    /// OyunBitti tweens this fill to correct/total; Setup puts it back to 0.
    /// </summary>
    public Image barFill = null;
    public Color dragColor;

    [Header("Buttons")]
    public GameObject replayButton;
    public GameObject continButton;

    [Header("Prefabs")]
    public GameObject[] questions = null;
    public List<GameObject> planes;
    /// <summary>
    /// Index of the plane flown last round. It starts at 0, so the first round never picks
    /// planes[0], because the do-while rejects a repeat.
    /// </summary>
    private int planeID;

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
    /// Index into objects. It is advanced past the three shown items while the boxes are filled,
    /// then set back to the answer's index by Goster.
    /// </summary>
    private int currentOrder;
    /// <summary>
    /// Number of rounds answered correctly; orderList[orderID] gives the objects index of the
    /// current answer.
    /// </summary>
    private int orderID;
    /// <summary>
    /// The box that holds the correct answer; the hint hand is placed on it.
    /// </summary>
    private GameObject trueQuestionbox;
    /// <summary>
    /// False from Setup until Goster shows the last box, and again after each correct pick, so
    /// clicks during animations and speech are ignored.
    /// </summary>
    private bool isClikable;
    /// <summary>
    /// Time.time when the idle-hint timer started; 0 means the timer is stopped.
    /// </summary>
    private float handTime;
    /// <summary>
    /// Net score: plus one for each correct pick, minus one for each wrong pick, never below 0.
    /// </summary>
    private int correct;
    private int total;
    private GameObject plane;
    /// <summary>
    /// PlayerPrefs key. Once it holds 1, the hint hand in Update is switched off.
    /// </summary>
    string prefs;
    #endregion

    #region Get Set
    private List<ObjectClass> objects = new List<ObjectClass>();
    private List<int> orderList = new List<int>();
    /// <summary>
    /// One loaded item. resim is the sprite for image items and null otherwise, resimyazi is the
    /// caption for text items, metin is the answer text, and id is its position in load order.
    /// </summary>
    [Serializable] private class ObjectClass
    {
        public int id;
        public Sprite resim;
        public string resimyazi;
        public string metin;

        public AudioClip TextSound;
    }
    #endregion

    private void Start()
    {
        prefs = CaltarelConstants.LicenceKeyPrefs + "elyardim_oyun5";
        continButton.GetComponent<Button>().onClick.AddListener(() => HomeButtonClick());
        replayButton.GetComponent<Button>().onClick.AddListener(() => RePlay());
        replayButton.GetComponent<Image>().sprite = Ui.yenidenOyneSprite;
        continButton.GetComponent<Image>().sprite = Ui.bosSprite;

        // Setup runs before loading so the boxes stay hidden and counters are zeroed while assets
        // arrive; CreateObjectList starts the first round itself once everything is loaded.
        Setup();
        CreateOrderList();
        StartCoroutine(CreateObjectList());
    }
    private void Setup()
    {
        ChangeMenuVisibility(smile, false);
        ChangeMenuVisibility(sad, false);
        ChangeMenuVisibility(bar, false);
        ChangeMenuVisibility(replayButton, false);
        ChangeMenuVisibility(continButton, false);
        ChangeMenuVisibility(soundButton, false);

        foreach (var item in questions)
            item.GetComponent<Animator>().SetBool("gorun", false);

        barFill.fillAmount = 0;
        correct = 0;
        isClikable = false;
        orderID = 0;
    }
    private void CreateOrderList()
    {
        // sirali == 1 keeps the content order 0, 1, 2 and so on; otherwise the list comes from
        // Helpers.RastgeleBenzersizSayilar. Each entry is used as an index into ContentList.
        if (sirali == 1)
        {
            for (int i = 0; i < ContentList.Count; i++)
                orderList.Add(i);
        }
        else
        {
            orderList = Helpers.RastgeleBenzersizSayilar(ContentList.Count, ContentList.Count);
        }
    }
    /// <summary>
    /// Loads items in orderList order, one at a time, waiting for each asset callback before moving
    /// on. So objects[k] describes ContentList[orderList[k]], and its id is k.
    /// </summary>
    IEnumerator CreateObjectList()
    {
        for (int i = 0; i < orderList.Count; i++)
        {
            if (ContentList[orderList[i]].resim_metindir == (short)BaseLesson.IMAGE_TYPE.IMAGE)
            {
                Image = null;
                Helpers.LoadFile<Sprite>(folderName, ContentList[orderList[i]].resim, this, v => Image = v);
                // The wait ends only when the LoadFile callback sets a non-null sprite; clearing
                // Image first stops the previous item's sprite from ending it at once.
                yield return new WaitWhile(() => Image == null);
                ImageText = string.Empty;
            }
            else
            {
                Image = null;
                ImageText = ContentList[orderList[i]].resim;
            }

            // TextSound is cleared first, so an item without a sound file carries no clip from the
            // item before.
            TextSound = null;
            // A clip is loaded only when a file name is given and AI speech is off; with aISounds
            // on, the text is spoken through SPK instead.
            if (!string.IsNullOrEmpty(ContentList[orderList[i]].ses) && !settingsManager.aISounds)
            {
                Helpers.LoadFile<AudioClip>(folderName, ContentList[orderList[i]].ses, this, v => TextSound = v);
                yield return new WaitWhile(() => TextSound == null);
            }

            Text = ContentList[orderList[i]].metin.Trim();
            objects.Add(new ObjectClass() { id = i, resim = Image, resimyazi = ImageText, metin = Text, TextSound = TextSound });
        }

        // Setup does not reset total, so a replay scores against the same item count.
        total = objects.Count;
        CreateQuestionsAndAnswers();
    }
    /// <summary>
    /// The item at currentOrder goes into questions[random[0]], the correct box, and the next two
    /// items in objects, wrapping to 0, are the distractors. Example: with five objects and
    /// currentOrder 4, the boxes get objects 4, 0 and 1.
    /// </summary>
    private void CreateQuestionsAndAnswers()
    {
        #region Create Questions and Answers
        List<int> random = Helpers.RastgeleBenzersizSayilar(3, 3);
        int prefabCounter = 0;

        currentOrder = orderList[orderID];

        for (int i = 0; i < 3; i++)
        {
            Game5Question game5Question = questions[random[prefabCounter]].GetComponent<Game5Question>();
            if (i == 0)
            {
                trueQuestionbox = questions[random[prefabCounter]];
            }

            game5Question.id = objects[currentOrder].id;

            // Image items show the sprite and keep metin in the hidden text, which Game5Question
            // still sends on click; text items clear the sprite and show resimyazi.
            if (objects[currentOrder].resim != null)
            {
                game5Question.resim.GetComponent<Image>().sprite = objects[currentOrder].resim;
                game5Question.yazi.GetComponent<Text>().text = Singleton<LanguageManager>.Instance.CheckRTL(objects[currentOrder].metin);
                game5Question.yazi.SetActive(false);
            }
            else
            {
                game5Question.resim.GetComponent<Image>().sprite = null;
                game5Question.yazi.GetComponent<Text>().text = Singleton<LanguageManager>.Instance.CheckRTL(objects[currentOrder].resimyazi);
                game5Question.yazi.SetActive(true);
            }

            currentOrder++;
            if (currentOrder >= orderList.Count)
                currentOrder = 0;

            prefabCounter++;
        }

        int randomSayi;
        // Rerolls until the index differs from last round's plane.
        do { randomSayi = UnityEngine.Random.Range(0, planes.Count); } while (planeID == randomSayi);
        planeID = randomSayi;
        plane = planes[planeID];
        plane.GetComponent<Animator>().SetBool("uc", true);
        PlayGameSound(planeSound);
        // Starts the idle-hint timer for the new round.
        handTime = Time.time;
        #endregion

        CalculatePercentage(objects.Count);
    }
    /// <summary>
    /// Shows box id with a particle effect destroyed after 3 seconds. When the last box in
    /// questions appears, clicks are enabled, currentOrder is reset to the answer's index, and the
    /// answer is spoken as a clip or through SPK.
    /// </summary>
    public void Goster(int id)
    {
        GameObject effect = Instantiate(ps);
        effect.transform.SetParent(questions[id].transform);
        effect.transform.position = new Vector3(questions[id].transform.position.x, questions[id].transform.position.y, 5);
        Destroy(effect, 3);

        PlayGameSound(questionSound);
        questions[id].GetComponent<Animator>().SetBool("gorun", true);

        if (id == questions.Length - 1)
        {
            isClikable = true;
            currentOrder = orderList[orderID];

            if (!settingsManager.aISounds)
            {
                ActiveSound = objects[currentOrder].TextSound;
                soundManager.speakSoundSource.PlayOneShot(ActiveSound);
            }
            else
            {
                SPK(objects[currentOrder].metin, soundManager.speakSoundSource, true);
            }
            ChangeMenuVisibility(soundButton, true);
        }
    }
    public void CheckGameEnd(string text, int id)
    {
        if (!isClikable)
            return;

        // A click is accepted when the box's id matches the answer's id, which the correct box
        // received during filling, or when its text equals the answer's metin.
        if (string.Equals(text, objects[currentOrder].metin) || objects[currentOrder].id == id)
        {
            PlayGameSound(trueSound);
            ChangeMenuVisibility(soundButton, false);
            foreach (var item in questions)
                item.GetComponent<Animator>().SetBool("gorun", false);

            if (!settingsManager.aISounds)
            {
                ActiveSound = objects[currentOrder].TextSound;
                soundManager.speakSoundSource.PlayOneShot(ActiveSound);
            }
            else
            {
                SPK(objects[currentOrder].metin, soundManager.speakSoundSource, true);
            }

            // Clicks stay off until the next round's Goster; orderID moves on before NextQuestion
            // reads it.
            isClikable = false;
            correct++;
            orderID++;
            StartCoroutine(NextQuestion());
        }
        else
        {
            // Example: over four rounds, picks of right, wrong, right, right make correct 1, 0, 1,
            // 2. That is 2 of 4, or 0.5, which scores 50.
            if (correct != 0)
                correct--;

            PlayGameSound(falseSounds[UnityEngine.Random.Range(0, falseSounds.Length)]);
        }
    }
    IEnumerator NextQuestion()
    {
        #region Tutorial 
        // The first correct answer stores the tutorial key, which stops the hint hand in Update.
        if (!PlayerPrefs.HasKey(prefs))
            PlayerPrefs.SetInt(prefs, 1);
        #endregion

        // Waits for the answer speech to finish before the boxes are refilled.
        yield return new WaitWhile(() => soundManager.speakSoundSource.isPlaying);

        if (orderID < objects.Count)
        {
            CreateQuestionsAndAnswers();
        }
        else
        {
            StartCoroutine(OyunBitti());
        }
    }
    void RePlay()
    {
        // Reuses the loaded objects and orderList; Setup zeroes orderID and correct, so play
        // restarts from the first answer.
        Setup();
        CreateQuestionsAndAnswers();
    }
    private void Update()
    {
        // PlayerPrefs.GetInt gives 0 for a missing key, so the hint stays active until
        // NextQuestion stores 1.
        if (PlayerPrefs.GetInt(prefs) == 1)
            return;

        // A press hides the hand and stops the timer, and a release restarts it, so the hint
        // appears only after 5 seconds without input.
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

        if (Time.time - handTime > 5)
        {
            handTime = 0;
            YardimEt();
        }
    }
    void YardimEt()
    {
        // The hand starts on the correct box, and HelpNow then blinks it there.
        hand.transform.position = trueQuestionbox.transform.position;
        hand.GetComponent<El>().baslangicpoz = hand.transform.position;
        hand.GetComponent<El>().Gorun();
        StartCoroutine(HelpNow());
    }
    /// <summary>
    /// Alternates Gorun and Kaybol at 0.3 second steps, ending with Kaybol about 1.5 seconds after
    /// the call.
    /// </summary>
    IEnumerator HelpNow()
    {
        yield return new WaitForSeconds(0.3f);
        hand.GetComponent<El>().Kaybol();

        yield return new WaitForSeconds(0.3f);
        hand.GetComponent<El>().Gorun();

        yield return new WaitForSeconds(0.3f);
        hand.GetComponent<El>().Kaybol();

        yield return new WaitForSeconds(0.3f);
        hand.GetComponent<El>().Gorun();

        yield return new WaitForSeconds(0.3f);
        hand.GetComponent<El>().Kaybol();
    }
    /// <summary>
    /// Waits 0.5 seconds and for speech to end, then fills the bar to correct/total over 1.5
    /// seconds. Only a ratio of exactly 1 gives the smile, the effect and the 50 bonus coins.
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
        // Example: 9 of 10 gives 0.9 and 100 coins, 4 of 5 gives 0.8 and 80, and 1 of 2 gives 0.5
        // and 50. The score is saved at once, before the bar tween ends.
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
